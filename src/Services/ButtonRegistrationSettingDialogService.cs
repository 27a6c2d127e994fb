/*
 * Opens the button registration dialog modally over the main window, with a view model holding
 * this service and the device context, and closes it through Dismiss.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Services
{
    public class ButtonRegistrationSettingDialogService : IButtonRegistrationSettingDialogService
    {
        private ButtonRegistrationSettingDialogView window;
        
        public void Show(DeviceContext context) {
            window = new ButtonRegistrationSettingDialogView {
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
                DataContext = new ButtonRegistrationSettingDialogViewModel(this, context),
                ShowInTaskbar = false,
                Owner = System.Windows.Application.Current.MainWindow
            };
            // Blocks until the window is closed, for instance by Dismiss.
            window.ShowDialog();
        }

        public void Dismiss() {
            window?.Close();
        }
    }
}
