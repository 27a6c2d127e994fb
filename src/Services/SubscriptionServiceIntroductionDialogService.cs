/*
 * Shows a modal introduction dialog centred on the app's main window. The view model receives this
 * service, so it can call Dismiss to close the stored window while Show is still blocked in
 * ShowDialog.
 */
using Elravo.UI.Core.Services;
using System.Windows;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    using Core.ViewModels;

    public class SubscriptionServiceIntroductionDialogService: ISubscriptionServiceIntroductionDialogService
    {
        /// <summary>
        /// Holds the latest window; it stays null until Show runs, so an earlier Dismiss does
        /// nothing.
        /// </summary>
        Window window = null;

        public void Show(DeviceContext context, bool isSubscriptionMode)
        {
            window = CreateWindow(context, isSubscriptionMode);
            // Blocks until the window closes.
            window.ShowDialog();
        }

        public void Dismiss()
        {
            window?.Close();
        }

        private Window CreateWindow(DeviceContext context, bool isSubscriptionMode)
        {
            return new SubscriptionServiceIntroductionView
            {
                DataContext = new SubscriptionServiceIntroductionViewModel(this, context, isSubscriptionMode),
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }
    }
}
