using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.CopyView.CopyPartView;

namespace Elravo.UI.Wpf.Views.Helper
{
	/// <summary>
	/// Class WindowTitleStateManager.
	/// </summary>
	public class WindowTitleStateManager
	{
		/// <summary>
		/// Varies to active.
		/// </summary>
		/// <param name="window">The window.</param>
		public static void VaryToActive(MetroWindow window)
		{
			if (window is null)
			{
				return;
			}

			// A new dictionary is loaded from the pack URI on every call.
			window.TitleForeground = GetResourceBrush("ActiveWindowTitleForegroundBrush");

			if (ShouldHandleWindowButton(window))
			{
				window.IsCloseButtonEnabled = true;
				window.IsMaxRestoreButtonEnabled = true;
				window.IsMinButtonEnabled = true;
			}
			// Queued on the dispatcher so glow windows made during activation exist before they
			// are changed.
			Application.Current.Dispatcher.InvokeAsync(() =>
			{
				SetGlowWindowAccessibility();
			});
		}

		/// <summary>
		/// Varies to non active.
		/// </summary>
		/// <param name="window">The window.</param>
		public static void VaryToNonActive(MetroWindow window)
		{
			if (window is null)
			{
				return;
			}

			window.TitleForeground = GetResourceBrush("NonActiveWindowTitleForegroundBrush");

			// Progress and continue dialogs keep their button state; other windows get their
			// caption buttons turned off while inactive.
			if (ShouldHandleWindowButton(window))
			{
				window.IsCloseButtonEnabled = false;
				window.IsMaxRestoreButtonEnabled = false;
				window.IsMinButtonEnabled = false;
			}
		}

		/// <summary>
		/// Gets the owned windows.
		/// </summary>
		/// <param name="window">The window.</param>
		/// <returns>IEnumerable&lt;Window&gt;.</returns>
		public static IEnumerable<Window> GetOwnedWindows(Window window)
		{
			// Glow windows are matched by exact type, so subclasses are not filtered out.
			return window.OwnedWindows
				.OfType<Window>()
				.Where(w => w.GetType() != typeof(GlowWindow));
		}

		/// <summary>
		/// Gets the owned windows.
		/// </summary>
		/// <param name="app">The application.</param>
		/// <returns>IEnumerable&lt;Window&gt;.</returns>
		public static IEnumerable<Window> GetOwnedWindows(Application app)
		{
			return app.Windows
				.OfType<Window>()
				.Where(w => w.GetType() != typeof(GlowWindow));
		}

		/// <summary>Resources the brush.</summary>
		/// <param name="key">The key.</param>
		/// <returns>SolidColorBrush.</returns>
		public static SolidColorBrush GetResourceBrush(string key)
		{
			// ResourceDictionaryを使用してリソースを取得
			var resourceDictionary = new ResourceDictionary()
			{
				Source = new Uri("pack://application:,,,/Resources/Style/ColorStyle.xaml", UriKind.RelativeOrAbsolute)
			};
			return resourceDictionary[key] as SolidColorBrush;
		}

		/// <summary>
		/// Determines whether the window buttons should be handled.
		/// </summary>
		/// <param name="window"></param>
		/// <returns></returns>
		private static bool ShouldHandleWindowButton(MetroWindow window)
		{
			if (window is ProgressView)
			{
				return false;
			}

			if (window is CopyContinueDialogView)
			{
				return false;
			}

			if (window is CanContiueMessageDialogView)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Makes the glow windows non-focusable.
		/// </summary>
		private static void SetGlowWindowAccessibility()
		{
			var glowWindows = Application.Current.Windows
				.OfType<Window>()
				.Where(w => w.GetType() == typeof(GlowWindow));

			foreach (var item in glowWindows)
			{
				// Glow windows are kept out of focus and tab order so keyboard and screen-reader
				// navigation skips them.
				if (item.Focusable || item.IsTabStop)
				{
					item.Focusable = false;
					item.IsTabStop = false;
				}
			}
		}
	}
}
