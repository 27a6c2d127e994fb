/*
 * Shows a modal password dialog for a device and hands the entered password back to the caller.
 * ShowDialog builds the view model with this service and blocks until the window closes. The view
 * model ends the dialog through OnOK or OnCancel, which set DialogResult and close the window.
 * OnOK stores the password in a field, and ShowDialog returns it only when the result is true.
 */
using System.Linq;
using System.Windows;
using MvvmCross.Platform;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    internal class DevicePasswordConfirmService : IDevicePasswordConfirmService
    {
        internal enum DialogType
        {
            FirmwareUpdate,
            FirmwareUpdateSetup
        }

        private readonly IDisplayStringService _displayStringService;
        private string _password = string.Empty;
        private Window window;

        private DeviceInfoCapability _devInfo;

        public DevicePasswordConfirmService()
        {
            _displayStringService = Mvx.Resolve<IDisplayStringService>();
        }

        public bool ShowDialog(DialogType type, DeviceInfoCapability devInfo, out string password)
        {
            password = string.Empty;
            _devInfo = devInfo;

            // A dialog type with no case here leaves the title empty.
            var title = string.Empty;
            switch (type)
            {
                case DialogType.FirmwareUpdate:
                    title = _displayStringService.GetString("INF_FIRMUPDATE_TITLE");
                    break;
                case DialogType.FirmwareUpdateSetup:
                    title = _displayStringService.GetString("APP_AUTOFIRMUPDATE_TITLE");
                    break;
            }

            var viewModel = new DevicePasswordConfirmDialogViewModel(this, devInfo, title);

            // The owner is the single active window of the application, or none when no window is
            // active.
            window = new DevicePasswordConfirmDialogView
            {
                DataContext = viewModel,
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            if (window.ShowDialog() == true)
            {
                password = _password;
                return true;
            }

            return false;
        }

        public void OnOK(string password)
        {
            _password = password;
            Close(result: true);
        }

        public void OnCancel()
        {
            Close(result: false);
        }

        /// <summary>
        /// Setting DialogResult makes the blocked ShowDialog call return that value, so this must
        /// run while the window is open as a modal dialog.
        /// </summary>
        private void Close(bool result)
        {
            window.DialogResult = result;
            window.Close();
        }
    }
}
