/*
 * Shows the install-bridge view as a modal dialog and closes it on request. Show creates the
 * window, binds a view model that is given this service, and blocks in ShowDialog. While the
 * dialog is open, the view model can call GetGuidanceMessage or Dismiss on the same instance.
 * Dismiss closes the window kept in the field.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Services.Bridge;
using Elravo.UI.Core.ViewModels.Bridge;
using Elravo.UI.Wpf.Properties;
using Elravo.UI.Wpf.Views.Bridge;
using System;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Services.Bridge
{
    public class InstallBridgeDialogService : IInstallBridgeDialogService
    {
        private Window installBridgeDialog;

        public void Dismiss()
        {
            if (installBridgeDialog != null)
            {
                installBridgeDialog.Close();
                // Cleared so that a repeated Dismiss does nothing.
                installBridgeDialog = null;
            }
        }

        public string GetGuidanceMessage()
        {
            return String.Format(Resources.HOU_NEED_ADDITIONAL_APP_MESSAGE2, Resources.APP_FULLPACKAGE_NAME);
        }

        public void Show(DeviceInfoCapability deviceInfoCapability)
        {
            installBridgeDialog = CreateWindow();
            installBridgeDialog.DataContext = new InstallBridgeDialogViewModel(this, deviceInfoCapability);
            installBridgeDialog.ShowDialog();
        }

        private Window CreateWindow()
        {
            // Owner is the active window, or null if none is active. SingleOrDefault throws if
            // several windows report themselves active.
            return new InstallBridgeDialogView
            {
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }
    }
}
