/*
 * Opens a modal information dialog on the log setting, passing this service, the privacy policy
 * URL and the device capability to its view model so the view model can call Dismiss.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    public class BOCLogSettingInformationDialogService : IBOCLogSettingInformationDialogService
    {
        private Window window;

        public void Show(string bocLogPrivacyPolicyURL, DeviceInfoCapability deviceInfoCapability)
        {
            window = CreateWindow();
            window.DataContext = new BOCLogSettingInformationDialogViewModel(this, bocLogPrivacyPolicyURL, deviceInfoCapability);
            // Blocks until the window is closed; the field still refers to the closed window
            // afterwards.
            window.ShowDialog();
        }

        public void Dismiss()
        {
            window?.Close();
        }
        
        private static Window CreateWindow()
        {
            return new BOCLogSettingInformationDialogView
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false
            };
        }
    }
}
