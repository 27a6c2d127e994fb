/*
 * Shows the license notice as a modal dialog centered on the screen and returns the view model's
 * result once it closes; the view model gets this service so it can call Dismiss.
 */
using System.Windows;
using Elravo.UI.Wpf.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    public class EULANotificationService
    {
        private EULANotificationDialogView window;

        public void Dismiss()
        {
            window?.Close();
        }

        public bool Show()
        {
            var viewModel = new EULANotificationDialogViewModel(this);
            window = new EULANotificationDialogView
            {
                DataContext = viewModel,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            window.ShowDialog();

            return viewModel.Result;
        }
    }
}
