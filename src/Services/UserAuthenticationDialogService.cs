/*
 * Shows the user-authentication dialog modally, centred on the main window. The view model
 * receives this service so that it can call Dismiss. Show blocks until the window closes, and the
 * service keeps only the last window it created.
 */
using Elravo.Common.Error;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    public class UserAuthenticationDialogService : IUserAuthenticationDialogService
    {
        private Window window;

        public void Show(DeviceContext context, ElravoCoreErrorCode elravoErrorCode, System.Action scanAction)
        {
            window = CreateWindow(context, elravoErrorCode, scanAction);
            window.ShowDialog();
        }

        public void Dismiss()
        {
            window?.Close();
        }

        private Window CreateWindow(DeviceContext context, ElravoCoreErrorCode elravoErrorCode, System.Action scanAction)
        {
            return new UserAuthenticationDialogView()
            {
                DataContext = new UserAuthenticationDialogViewModel(this, context, elravoErrorCode, scanAction),
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }

        public string GetLoggedInUserName()
        {
            // Returns the operating-system account name that runs this process.
            return System.Environment.UserName;
        }
    }
}
