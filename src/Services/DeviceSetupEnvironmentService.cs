/*
 * Supplies two environment values for device setup: a native window handle to parent the setup
 * dialogs, taken from the active WPF window or else the main window, and the folder that holds the
 * running assembly, which serves as the driver package directory.
 */
using Elravo.UI.Core.Services;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;

namespace Elravo.UI.Wpf.Services
{

    public class DeviceSetupEnvironmentService : IDeviceSetupEnvironmentService
    {
        /// <summary>
        /// デバイスセットアップのダイアログの親ウィンドウハンドルを取得する
        /// </summary>
        public nint GetApplicationWindowHandle()
        {
            // 親ウィンドウを取得
            Window activeWindow = null;
            try
            {
                // SingleOrDefault throws when more than one window reports IsActive, and the catch
                // then falls back to the main window; no active window gives null, which the check
                // below also turns into the main window.
                activeWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive);           
            }
            catch (System.Exception)
            {
                // Windowsを取得できない場合はMainWindowを使用する
                Application.Current.MainWindow.Activate();
                activeWindow = Application.Current.MainWindow;
            }

            if (activeWindow == null)
            {
                // activeなwindowが取得できない場合はMainWindowを取得
                Application.Current.MainWindow.Activate();
                activeWindow = Application.Current.MainWindow;
            }

            // Handle is zero if the window's native source has not been created yet.
            var mainWindowHandle = new WindowInteropHelper(activeWindow);

            return mainWindowHandle.Handle;
        }

        public string GetDriverPackageDirectory()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

    }
}
