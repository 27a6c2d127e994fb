/*
 * Keeps a MetroWindow's title bar in an active or inactive look that follows the window's
 * activation, leaving the styling itself to WindowTitleStateManager. Setting the attached property
 * to true on a MetroWindow subscribes Activated and Deactivated, and false unsubscribes them; on
 * any other object it has no effect.
 */
using System;
using System.Linq;
using System.Windows;
using MahApps.Metro.Controls;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.AttachedBehavior
{
    public class VaryTitleBarColorAttachedBehavior
    {
        public static DependencyProperty VaryTitleBarColorProperty =
          DependencyProperty.RegisterAttached("VaryTitleBarColor", typeof(bool), typeof(VaryTitleBarColorAttachedBehavior), new PropertyMetadata(false, OnVaryTitleColorChanged));

        public static bool GetVaryTitleBarColor(DependencyObject obj)
        {
            return (bool)obj.GetValue(VaryTitleBarColorProperty);
        }

        public static void SetVaryTitleBarColor(DependencyObject obj, bool value)
        {
            obj.SetValue(VaryTitleBarColorProperty, value);
        }

        public static void OnVaryTitleColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var metroWindow = obj as MetroWindow;
            if (metroWindow == null)
                return;

            if ((bool)e.NewValue)
            {
                // The callback runs only when the value actually changes, so the handler pair is
                // added once per false-to-true change and removed on the reverse change.
                metroWindow.Activated += w_Activated;
                metroWindow.Deactivated += w_Deactivated;
            }
            else
            {
                metroWindow.Activated -= w_Activated;
                metroWindow.Deactivated -= w_Deactivated;
            }
        }

        static void w_Activated(object sender, EventArgs e)
        {
            var window = sender as MetroWindow;
            if (window == null)
                return;

            WindowTitleStateManager.VaryToActive(window);
        }

        static void w_Deactivated(object sender, EventArgs e)
        {
            var window = sender as MetroWindow;
            if (window == null)
                return;

            // Losing activation switches to the inactive look only when GetOwnedWindows yields
            // windows; a window without owned windows keeps the active look.
            if (WindowTitleStateManager.GetOwnedWindows(window).Count() == 0)
            {
                WindowTitleStateManager.VaryToActive(window);
                return;
            }

            WindowTitleStateManager.VaryToNonActive(window);
        }
    }
}
