/*
 * Shows the skip-installation bridge view as a modal dialog and closes it when asked. Show builds
 * the window, attaches a view model that receives this service, and blocks in ShowDialog.
 * Meanwhile the view model may call GetTitle or Dismiss on this same instance. Dismiss closes the
 * window stored in the field.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services.Bridge;
using Elravo.UI.Core.ViewModels.Bridge;
using Elravo.UI.Wpf.Properties;
using Elravo.UI.Wpf.Views.Bridge;
using System.Linq;
using System.Windows;

namespace Elravo.UI.Wpf.Services.Bridge
{
    public class SkipInstallationBridgeDialogService : ISkipInstallationBridgeDialogService
    {
        private Window skipInstallationBridgeDialog;

        public void Dismiss()
        {
            if (skipInstallationBridgeDialog != null)
            {
                skipInstallationBridgeDialog.Close();
                // Reset so that later Dismiss calls find nothing to close.
                skipInstallationBridgeDialog = null;
            }
        }

        public string GetTitle()
        {
            return string.Format(Resources.HOU_SKIP_ADDITIONAL_APP_TITLE, Resources.APP_FULLPACKAGE_NAME);
        }

        public void Show(DeviceInfoCapability deviceInfoCapability)
        {
            skipInstallationBridgeDialog = CreateWindow();
            skipInstallationBridgeDialog.DataContext = new SkipInstallationBridgeDialogViewModel(this, deviceInfoCapability);
            skipInstallationBridgeDialog.ShowDialog();
        }

        private Window CreateWindow()
        {
            // Owner is whichever window is active, or null when none is. If more than one window
            // reports IsActive, SingleOrDefault throws.
            return new SkipInstallationBridgeDialogView
            {
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }
    }
}
