using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Elravo.UI.Wpf.Views.Helper
{
	/// <summary>
	/// Class BalloonManager
	/// </summary>
	public class BalloonManager
	{
		/// <summary>
		/// The shadow size
		/// </summary>
		public static readonly double ShadowSize = 10;

		/// <summary>
		/// The corner radius
		/// </summary>
		private double cornerRadius;

		/// <summary>
		/// The shadow
		/// </summary>
		private double shadow;

		/// <summary>
		/// The triangle height
		/// </summary>
		private double triangleHeight;

		/// <summary>
		/// The triangle base width
		/// </summary>
		private double triangleBaseWidth;

		/// <summary>
		/// Initializes a new instance of the <see cref="BalloonManager"/> class.
		/// </summary>
		public BalloonManager()
		{
			cornerRadius = 6;
			triangleHeight = 13;
			triangleBaseWidth = 30;
			shadow = BalloonManager.ShadowSize;
		}

		/// <summary>
		/// Gets the popup path data.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <param name="triangleDirection">The triangle direction.</param>
		/// <param name="triangleHorizonPoint">The triangle horizon point.</param>
		/// <param name="strokeShickness">The stroke shickness.</param>
		/// <param name="horizontalOffset">The horizontal offset.</param>
		/// <returns>System.String.</returns>
		public string GetPopupPathData(double width, double height, TriangleDirection triangleDirection, double triangleHorizonPoint, double strokeShickness, double horizontalOffset)
		{
			// Clamps the tip so the triangle never overlaps a rounded corner, then shifts it left
			// by half the base so the value names the tip's x. With width 200: a point of 2
			// becomes 6 - 15 = -9; a point of 190 becomes 164 - 15 = 149.
			triangleHorizonPoint = AdjustTriangleHorizonPoint(triangleHorizonPoint, width);
			double triangleVerticalOffset = 0;
			double diff = 0;

			PathGeometry triangle;
			if (triangleDirection is TriangleDirection.Up)
			{
				triangle = GetUpTriangle();
				triangleVerticalOffset = triangleHeight;
			}
			else
			{
				triangle = GetDownTriangle();
				diff = height;
			}

			var balloonBody = GetPopupBody(width, height);
			// An up triangle sits above the body, so the body is pushed down by the triangle
			// height; both shapes also shift by the stroke thickness so the stroke is not clipped
			// at the top.
			var balloonBodyTranslate = new TranslateTransform(horizontalOffset, triangleVerticalOffset + strokeShickness);
			balloonBody.Transform = balloonBodyTranslate;

			// A down triangle is placed at the body's bottom edge (y = height); an up triangle
			// stays at y = 0 above the body.
			var triangleTranslate = new TranslateTransform(triangleHorizonPoint + horizontalOffset, diff + strokeShickness);
			triangle.Transform = triangleTranslate;

			// Union merges body and triangle into one outline, so the stroke shows no seam where
			// they meet.
			var combinedGeometry = Geometry.Combine(balloonBody, triangle, GeometryCombineMode.Union, null);

			// The geometry is turned into path markup text so callers can bind it as a string.
			return new Path
			{
				Data = combinedGeometry
			}.Data.ToString();

		}

		/// <summary>
		/// Adjusts the triangle horizon point.
		/// </summary>
		/// <param name="triangleHorizonPoint">The triangle horizon point.</param>
		/// <param name="width">The width.</param>
		/// <returns>System.Double.</returns>
		private double AdjustTriangleHorizonPoint(double triangleHorizonPoint, double width)
		{
			// If width is less than twice the corner radius plus the base width, the second clamp
			// wins and the result can fall left of the corner.
			if (triangleHorizonPoint < cornerRadius)
			{
				triangleHorizonPoint = cornerRadius;
			}

			if (triangleHorizonPoint > width - cornerRadius - triangleBaseWidth)
			{
				triangleHorizonPoint = width - cornerRadius - triangleBaseWidth;
			}
			return triangleHorizonPoint - triangleBaseWidth / 2d;
		}

		/// <summary>
		/// Gets the popup body.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <returns>PathGeometry.</returns>
		private PathGeometry GetPopupBody(double width, double height)
		{
			// The body is inset by the shadow size on left and right, leaving room for a drop
			// shadow inside the given width; top and bottom are not inset.
			var topLeft = new QuadraticBezierSegment(new Point(shadow, 0), new Point(shadow + cornerRadius, 0), true);
			var topRight = new QuadraticBezierSegment(new Point(width - shadow, 0), new Point(width - shadow, 0 + cornerRadius), true);
			var bottomRight = new QuadraticBezierSegment(new Point(width - shadow, height), new Point(width - shadow - cornerRadius, height), true);
			var bottomLeft = new QuadraticBezierSegment(new Point(shadow, height), new Point(shadow, height - cornerRadius), true);

			var top = new LineSegment(new Point(width - shadow - cornerRadius, 0), true);
			var right = new LineSegment(new Point(width - shadow, height - cornerRadius), true);
			var bottom = new LineSegment(new Point(shadow + cornerRadius, height), true);
			var left = new LineSegment(new Point(shadow, cornerRadius), true);
			// The figure starts just below the top-left corner and runs clockwise, each curve
			// using the true corner as its control point.
			var pathFigure = new PathFigure()
			{
				StartPoint = new Point(shadow, cornerRadius),
				Segments =
				{
					topLeft,
					top,
					topRight,
					right,
					bottomRight,
					bottom,
					bottomLeft,
					left
				}
			};
			return new PathGeometry()
			{
				Figures = { pathFigure }
			};
		}

		/// <summary>
		/// Gets the base body.
		/// </summary>
		/// <param name="width">The width.</param>
		/// <param name="height">The height.</param>
		/// <returns>System.String.</returns>
		public string GetBaseBody(double width, double height)
		{
			// Unlike the popup body, this outline has no rounded corners and only the bottom edge
			// is inset by the shadow size.
			var top = new LineSegment(new Point(width, 0), true);
			var right = new LineSegment(new Point(width, height), true);
			var bottom = new LineSegment(new Point(shadow, height), true);
			var left = new LineSegment(new Point(0, 0), true);
			var pathFigure = new PathFigure()
			{
				StartPoint = new Point(shadow, cornerRadius),
				Segments =
				{
					top,
					right,
					bottom,
					left
				}
			};
			PathGeometry pathGeometry = new PathGeometry();
			pathGeometry.Figures.Add(pathFigure);
			return new Path
			{
				Data = pathGeometry
			}.Data.ToString();
		}

		/// <summary>
		/// Gets up triangle.
		/// </summary>
		/// <returns>PathGeometry.</returns>
		private PathGeometry GetUpTriangle()
		{
			// The tip is at the top centre and the base lies on y = triangleHeight, which the
			// body's downward shift lines up with.
			var right = new LineSegment(new Point(triangleBaseWidth / 2, 0), true);
			var bottom = new LineSegment(new Point(triangleBaseWidth, triangleHeight), true);
			var left = new LineSegment(new Point(0, triangleHeight), true);

			var pathFigure = new PathFigure()
			{
				StartPoint = new Point(0, triangleHeight),
				Segments =
				{
					right,
					bottom,
					left
				}
			};
			return new PathGeometry()
			{
				Figures = { pathFigure }
			};
		}

		/// <summary>
		/// Gets down triangle.
		/// </summary>
		/// <returns>PathGeometry.</returns>
		private PathGeometry GetDownTriangle()
		{
			// The base lies on y = 0 and the tip points down at the centre, triangleHeight below.
			var top = new LineSegment(new Point(triangleBaseWidth, 0), true);
			var bottom = new LineSegment(new Point(triangleBaseWidth / 2, triangleHeight), true);
			var left = new LineSegment(new Point(0, 0), true);

			var pathFigure = new PathFigure()
			{
				StartPoint = new Point(0, 0),
				Segments =
				{
					top,
					bottom,
					left
				}
			};

			return new PathGeometry()
			{
				Figures = { pathFigure }
			};

		}
	}
}
