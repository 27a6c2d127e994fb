/*
 * Shows a modal error dialog for the log setting and closes it through Dismiss. Its view model
 * gets this service and the device capability. Show blocks in ShowDialog until the window closes,
 * and the field holds the open dialog between the two calls.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    public class BOCLogSettingErrorMessageDialogService : IBOCLogSettingErrorMessageDialogService
    {
        private Window bocLogSettingMessageDialog;

        public void Dismiss()
        {
            if (bocLogSettingMessageDialog != null)
            {
                bocLogSettingMessageDialog.Close();
                // Clearing the field makes a second Dismiss call do nothing.
                bocLogSettingMessageDialog = null;
            }
        }

        public void Show(DeviceInfoCapability deviceInfoCapability)
        {
            bocLogSettingMessageDialog = CreateWindow();
            bocLogSettingMessageDialog.DataContext = new BOCLogSettingErrorMessageDialogViewModel(this, deviceInfoCapability);
            bocLogSettingMessageDialog.ShowDialog();
        }

        private Window CreateWindow()
        {
            // The owner is the single active window: SingleOrDefault gives null if none is active
            // and throws if more than one is.
            return new BOCLogSettingErrorMessageDialogView
            {
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }
    }
}
