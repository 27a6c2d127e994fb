/*
 * Keeps the user from closing a WPF window through its system menu or title-bar close command,
 * using one shared instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Elravo.UI.Wpf.Services
{
    public class DialogCloseControlManager
    {
        const uint SC_CLOSE = 0xF060;
        const uint MF_BYCOMMAND = 0x00000000;
        const uint MF_GRAYED = 0x00000001;
        const int WM_SYSCOMMAND = 0x112;

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        public static DialogCloseControlManager Instance => instance;
        private static readonly DialogCloseControlManager instance = new DialogCloseControlManager();

        private DialogCloseControlManager()
        {
        }
        /// <summary>
        /// Needs the window's native handle, so it only has an effect once that handle exists. With
        /// no system menu, it returns before greying the Close item or adding the hook.
        /// </summary>
        public void DisableDialogClose(Window window)
        {
            var hwnd = new WindowInteropHelper(window).Handle;
            var systemMenu = GetSystemMenu(hwnd, false);
            if (systemMenu == IntPtr.Zero)
            {
                return;
            }
            EnableMenuItem(systemMenu, 0xF060, MF_GRAYED);

            var source = HwndSource.FromHwnd(hwnd);
            // Marking a close system command as handled stops default processing, so that command
            // does not close the window.
            source.AddHook((IntPtr windowHandle, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) =>
            {
                if (msg == WM_SYSCOMMAND && wParam.ToInt32() == SC_CLOSE)
                {
                    handled = true;
                }
                return IntPtr.Zero;
            });
        }
    }   
}
