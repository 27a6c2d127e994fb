/*
 * Opens the advanced scan setting dialog modally and gives its view model this service, so it can
 * close the dialog and reach the caller. Show stores the listener first, because CreateWindow
 * reads it back through GetListener. When the listener is a ScanParametersPanelViewModel,
 * CreateWindow takes that model's device info from it. Show then titles the window by scan mode
 * and blocks until it closes; Dismiss closes the last window created.
 */
using System.Linq;
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog;
using Elravo.UI.Wpf.Properties;
using Elravo.UI.Wpf.Views;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Wpf.Services
{
    public class AdvancedScanSettingDialogService : IAdvancedScanSettingDialogService
    {
        IAdvancedScanSettingDialogListener listener;
        Window window;

        public void Dismiss()
        {
            window?.Close();
        }

        public IAdvancedScanSettingDialogListener GetListener()
        {
            return listener;
        }

        public void Show(IAdvancedScanSettingDialogListener listener, UIScanDisplayCapability capabilities, UIScanDisplaySetting currentSettings, UIScanDisplaySetting defaultUISetting, ScanParametersPanelViewModel scanParametersPanelViewModel, PresetSettingType presetSettingType, AdvancedScanSettingCategory initCategory, ScanMode scanMode)
        {
            this.listener = listener;

            // Must come after the listener is stored, since CreateWindow asks GetListener for the
            // device info source.
            window = CreateWindow(this, capabilities, currentSettings, defaultUISetting, scanParametersPanelViewModel, initCategory);
            // Others gets the all-scan-settings title. Workflow, LoadedAnotherWorkflow and Invalid
            // get the workflow-setting title. Any other mode keeps the view's own title.
            switch (scanMode)
            {
                case ScanMode.Others:
                    window.Title = Resources.APP_ALL_SCAN_SETTING;
                    break;
                case ScanMode.Workflow:
                case ScanMode.LoadedAnotherWorkflow:
                case ScanMode.Invalid:
                    window.Title = Resources.WFL_WORKFLOW_SETTING;
                    break;
            }
            // Blocks until the window closes, for example through Dismiss from the view model.
            window.ShowDialog();
        }

        static Window CreateWindow(
            IAdvancedScanSettingDialogService service,
            UIScanDisplayCapability capabilities,
            UIScanDisplaySetting currentSettings,
            UIScanDisplaySetting defaultUISetting,
            ScanParametersPanelViewModel scanParametersPanelViewModel,
            AdvancedScanSettingCategory initCategory)
        {
            // Stays null when the listener is not a ScanParametersPanelViewModel, and the view
            // model then receives null.
            DeviceInfoCapability deviceInfoCapability = null;
            if (service.GetListener() is ScanParametersPanelViewModel vm)
            {
                deviceInfoCapability = vm.DeviceInfoCapability;
            }
            // Owner is the single active window: null if none is active, and SingleOrDefault
            // throws if more than one is.
            var dialog = new AdvancedScanSettingDialogView
            {
                DataContext = new AdvancedScanSettingViewModel(service, capabilities, currentSettings, defaultUISetting, scanParametersPanelViewModel, deviceInfoCapability, initCategory),
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            return dialog;
        }
    }
}
