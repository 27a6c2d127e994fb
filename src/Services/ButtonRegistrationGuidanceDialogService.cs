/*
 * Shows the button registration guidance dialog modally over the application's main window. The
 * view model receives this service so it can call Dismiss, which closes the window from the last
 * Show.
 */
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    public class ButtonRegistrationGuidanceDialogService : IButtonRegistrationGuidanceDialogService
    {
        Window window;
        public void Show(DeviceContext context)
        {
            window = new ButtonRegistrationGuidanceDialogView
            {
               DataContext = new ButtonRegistrationGuidanceDialogViewModel(this, context),
               Owner = Application.Current.MainWindow,
               ShowInTaskbar = false,
               WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            // Blocks until the dialog closes.
            window.ShowDialog();
        }

        public void Dismiss()
        {
            window?.Close();
        }
    }
}
