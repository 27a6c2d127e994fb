using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Elravo.UI.Wpf.Views.Helper
{
	/// <summary>
	/// Class DependencyObjectExtensions.
	/// </summary>
	public static class DependencyObjectExtensions
	{
		/// <summary>
		/// Finds the visual ancestor.
		/// </summary>
		/// <typeparam name="T">T.</typeparam>
		/// <param name="target">The target.</param>
		/// <returns>T.</returns>
		/// <exception cref="System.ArgumentNullException">target</exception>
		public static T FindVisualAncestor<T>(this DependencyObject target)
		where T : DependencyObject
		{
			// Only the argument is checked; the walk starts at the parent, so the target itself is
			// never returned even if it is a T.
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			var parent = VisualTreeHelper.GetParent(target);

			// Reaching the root without a match gives null, not an exception.
			if (parent is null)
			{
				return default;
			}
			if (parent is T descendant)
			{
				return descendant;
			}
			// Recursion depth equals the distance to the match or the root.
			return FindVisualAncestor<T>(parent);
		}

		/// <summary>
		/// Finds the logical ancestor.
		/// </summary>
		/// <typeparam name="T">T.</typeparam>
		/// <param name="depObj">The dep object.</param>
		/// <returns>T.</returns>
		public static T FindLogicalAncestor<T>(this DependencyObject depObj)
			where T : class
		{
			// Unlike the visual search, this follows the logical tree and does not throw on null;
			// the starting object is skipped because the loop steps to the parent first.
			DependencyObject parentDependencyObject = depObj;

			try
			{
				// If the parentDependencyObject is still not null and is not of the parent type then keep assigning it's parent to itself untill it finds parent element with it's type.
				do
				{
					parentDependencyObject = LogicalTreeHelper.GetParent(parentDependencyObject);

				} while (parentDependencyObject is not null and not T);

				// Return the parent element
				return parentDependencyObject as T;
			}
			finally
			{
				parentDependencyObject = null;
				depObj = null;
			}
		}

		/// <summary>
		/// Children the specified target.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <returns>IEnumerable&lt;DependencyObject&gt;.</returns>
		/// <exception cref="System.ArgumentNullException">target</exception>
		public static IEnumerable<DependencyObject> Children(this DependencyObject target)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			// Only direct visual children are yielded, in index order; the count is read once
			// before the loop.
			var childrenCount = VisualTreeHelper.GetChildrenCount(target);

			for (int i = 0; i < childrenCount; i++)
			{
				yield return VisualTreeHelper.GetChild(target, i);
			}
		}

		/// <summary>
		/// Descendants the specified target.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <returns>IEnumerable&lt;DependencyObject&gt;.</returns>
		/// <exception cref="System.ArgumentNullException">target</exception>
		public static IEnumerable<DependencyObject> Descendants(this DependencyObject target)
		{
			if (target is null)
			{
				throw new ArgumentNullException(nameof(target));
			}

			// Depth-first pre-order: each child comes before its own descendants. The walk is lazy
			// and recursive, so the tree is read as it is enumerated.
			foreach (var child in Children(target))
			{
				yield return child;

				foreach (var c in Descendants(child))
				{
					yield return c;
				}
			}
		}

		/// <summary>
		/// Childrens the specified object.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj">The object.</param>
		/// <returns>System.Collections.Generic.IEnumerable&lt;T&gt;.</returns>
		public static IEnumerable<T> Children<T>(this DependencyObject obj)
			where T : DependencyObject
		{
			return Children(obj).OfType<T>();
		}

		/// <summary>
		/// Descendantses the specified object.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj">The object.</param>
		/// <returns>IEnumerable&lt;T&gt;.</returns>
		public static IEnumerable<T> Descendants<T>(this DependencyObject obj)
			where T : DependencyObject
		{
			return Descendants(obj).OfType<T>();
		}
	}
}
