/*
 * Shows a modal guidance dialog for a device context, owned by and centered over the main window.
 * The view model receives this service and closes the window through Dismiss, which does nothing
 * before Show.
 */
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    public class EWSGuidanceDialogService : IEWSGuidanceDialogService
    {
        private Window window;

        public void Show(DeviceContext context)
        {
            window = new EWSGuidanceDialogView
            {
                DataContext = new EWSGuidanceDialogViewModel(this, context),
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            window.ShowDialog();
        }

        public void Dismiss()
        {
            window?.Close();
        }
    }
}
