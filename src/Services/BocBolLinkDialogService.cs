/*
 * Shows a modal link dialog whose view model gets this service, the device context and the setup
 * service. Dismiss closes it, and Active brings a window to the front and records the login status
 * for the current device.
 */
using MvvmCross.Platform;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    public class BocBolLinkDialogService : IBocBolLinkDialogService
    {
        private Window window;

        public void Show(DeviceContext context, IServiceSetupBase setupService)
        {
            window = CreateWindow(context, setupService);

            window.ShowDialog();
        }

        public void Dismiss()
        {
            window?.Close();
        }

        public void Active()
        {
            // This local shadows the field and takes the first window in the application's window
            // list, which need not be the dialog.
            var window = Application.Current.Windows.OfType<Window>().FirstOrDefault();
            if (window != null)
            {
                window.Activate();
                // Setting Topmost on and straight back off raises the window above others without
                // leaving it pinned on top.
                window.Topmost = true;
                window.Topmost = false;
            }

            // This runs even when no window was found.
            Mvx.Resolve<IOperationLogInformationManagementService>().SetBOLLoginStatus(ApplicationService.Instance.CurrentDevice, true);
        }

        private Window CreateWindow(DeviceContext context, IServiceSetupBase setupService)
        {
            return new BocBolLinkView {
                DataContext = new BocBolLinkViewModel(this, context, setupService),
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }
    }
}
