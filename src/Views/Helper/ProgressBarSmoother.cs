using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Elravo.UI.Wpf.Views.Helper
{
	/// <summary>
	/// Attached property that animates a ProgressBar toward each new value instead of jumping to
	/// it.
	/// </summary>
	public class ProgressBarSmoother
	{
		/// <summary>
		/// The smooth value property
		/// </summary>
		public static readonly DependencyProperty SmoothValueProperty =
					DependencyProperty.RegisterAttached("SmoothValue", typeof(double), typeof(ProgressBarSmoother),
						new PropertyMetadata(0.0, OnPropertyChanged));

		/// <summary>
		/// Gets the smooth value.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <returns>System.Double.</returns>
		public static double GetSmoothValue(DependencyObject obj)
		{
			return (double)obj.GetValue(SmoothValueProperty);
		}

		/// <summary>
		/// Sets the smooth value.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="value">The value.</param>
		public static void SetSmoothValue(DependencyObject obj, double value)
		{
			obj.SetValue(SmoothValueProperty, value);
		}

		/// <summary>
		/// Called when [property changed].
		/// </summary>
		/// <param name="d">The d.</param>
		/// <param name="e">The e.</param>
		private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Each change animates from the previous attached value to the new one over 250 ms.
			// Compose lets a new animation continue from the current animated value rather than
			// snapping. The target must be a ProgressBar, otherwise the cast yields null and the
			// call throws.
			var anim = new DoubleAnimation((double)e.OldValue, (double)e.NewValue,
				new Duration(System.TimeSpan.FromMilliseconds(250)));
			(d as ProgressBar).BeginAnimation(ProgressBar.ValueProperty, anim, HandoffBehavior.Compose);
		}
	}
}
