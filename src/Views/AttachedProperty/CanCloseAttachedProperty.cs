/*
 * Lets XAML switch off the ways a window can be closed by setting the attached CanClose flag to
 * false. The change callback only attaches or detaches two Loaded handlers, so the real work
 * happens when the element loads. One handler clears the system-menu style bit on the hosting
 * window, which removes its title-bar close button. The other installs a message hook that
 * swallows Alt+F4.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Elravo.UI.Wpf.Views.AttachedProperty
{
    /// Attached property to extend behavior of View to control whether can close with red "X" button.
    public class CanCloseAttachedProperty
    {    
        /// <summary>
        /// Win32 values used by the GetWindowLong/SetWindowLong calls and by the message hook: the
        /// style index, the system-menu style bit, the system-key-down message and the F4 virtual
        /// key.
        /// </summary>
        private static readonly int GWL_STYLE = -16;
        private static readonly int WS_SYSMENU = 0x80000;
        private static readonly int WM_SYSKEYDOWN = 0x0104;
        private static readonly int VK_F4 = 0x0073;

        /// <summary>
        /// <see cref="DependencyProperty"/> definition of <see cref="CanCloseProperty"/>.
        /// </summary>
        public static readonly DependencyProperty CanCloseProperty =
            DependencyProperty.RegisterAttached(
                "CanClose",
                typeof(bool),
                typeof(bool),
                new PropertyMetadata(true, CanClosePropertyChanged)
            );

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwLong);

        /// <summary>
        /// Gets possibility to close dialog.
        /// </summary>
        /// <param name="obj">Dependency object that uses the property.</param>
        /// <returns>Value indicates whether can close.</returns>
        public static bool GetCanClose(DependencyObject obj)
        {
            return (bool)obj.GetValue(CanCloseProperty);
        }

        /// <summary>
        /// Sets possibility to close dialog.
        /// </summary>
        /// <param name="obj">Dependency object that uses the property.</param>
        /// <param name="value">Value indicates whether can close.</param>
        public static void SetCanClose(DependencyObject obj, bool value)
        {
            obj.SetValue(CanCloseProperty, value);
        }

        private static void CanClosePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var window = sender as FrameworkElement;
            // The callback fires only when the value actually changes, so setting false twice
            // cannot subscribe twice, and removing a handler that was never added does nothing.
            // Going back to true only detaches the handlers, so a style that was already stripped
            // or a hook that was already added stays in place.
            if ((bool)e.NewValue)
            {
                window.Loaded -= PreventKeybordShortcutHookHandler;
                window.Loaded -= PriventSystemMenuHandler;
            }
            else
            {
                window.Loaded += PreventKeybordShortcutHookHandler;
                window.Loaded += PriventSystemMenuHandler;
            }
        }

        /// <summary>
        /// Read-modify-write of the window style: clearing 0x80000 from the current style value
        /// leaves every other style bit as it was.
        /// </summary>
        private static void PriventSystemMenuHandler(object sender, RoutedEventArgs e)
        {
            var hwnd = GetWindowHandle(sender as DependencyObject);
            var windowStyle = GetWindowLong(hwnd, GWL_STYLE);
            windowStyle &= ~WS_SYSMENU;
            SetWindowLong(hwnd, GWL_STYLE, windowStyle);
        }

        private static void PreventKeybordShortcutHookHandler(object sender, RoutedEventArgs e)
        {
            var hwSource = HwndSource.FromHwnd(GetWindowHandle(sender as DependencyObject));
            hwSource.AddHook(WndProc);
        }

        private static Window? GetWindow(DependencyObject sender)
        {
            return Window.GetWindow(sender);
        }

        /// <summary>
        /// Resolves the window that hosts the element, so the property also works on a child
        /// element. The handle is read at Loaded, by which time the window exists.
        /// </summary>
        private static IntPtr GetWindowHandle(DependencyObject sender)
        {
            return new WindowInteropHelper(GetWindow(sender)).Handle;
        }

        /// <summary>
        /// Marking Alt+F4's system-key-down as handled stops default processing, so the key no
        /// longer closes the window. Every other message passes through because handled stays
        /// false.
        /// </summary>
        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (
                msg == WM_SYSKEYDOWN &&
                wParam.ToInt32() == VK_F4
            )
            {
                handled = true;
            }
            return IntPtr.Zero;
        }
    }
}
