/*
 * Shows a modal dialog saying a printer driver is needed, built from device capability information
 * and a title resource ID. The view model gets this service so it can close the dialog through
 * Dismiss, which closes the window stored by the latest Show.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// プリンタドライバが必要な場合のダイアログService
    /// </summary>
    public class PrinterDriverRequiredDialogService : IPrinterDriverRequiredDialogService
    {
        #region Private Fields

        private PrinterDriverRequiredDialogView window;

        #endregion Private Fields

        #region Action Methods

        /// <summary>
        /// ダイアログを表示する（Modalで表示）
        /// </summary>
        /// <param name="deviceInfoCapability">機種情報</param>
        public void Show(DeviceInfoCapability deviceInfoCapability, string titleResourceID)
        {
            window = new PrinterDriverRequiredDialogView();
            // The service itself is passed to the view model so the view model can call Dismiss
            // when the user is done.
            var viewModel = new PrinterDriverRequiredDialogViewModel(deviceInfoCapability, this, titleResourceID);
            window.DataContext = viewModel;
            // The owner must be set before ShowDialog for CenterOwner to centre the dialog on the
            // main window.
            window.Owner = Application.Current.MainWindow;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowInTaskbar = false;

            window.ShowDialog();
        }

        /// <summary>
        /// ダイアログを非表示にする
        /// </summary>
        public void Dismiss()
        {
            window?.Close();
        }

        #endregion Action Methods
    }
}
