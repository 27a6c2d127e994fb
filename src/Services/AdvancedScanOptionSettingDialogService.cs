/*
 * Shows the option-setting dialog modally and lets its view model close it later. Show stores the
 * listener, wraps the content view model in a dialog view model that holds this service, and
 * blocks until the window closes; Dismiss closes the window from the last Show.
 */
using System.Linq;
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog;
using Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog;
namespace Elravo.UI.Wpf.Services
{
    public class AdvancedScanOptionSettingDialogService : IAdvancedScanOptionSettingDialogService
    {
        AdvancedScanOptionSettingDialog _advancedDialogWindow;

        IAdvancedScanOptionSettingDialogListener _listener;
        public void Dismiss()
        {
            _advancedDialogWindow?.Close();
        }

        public IAdvancedScanOptionSettingDialogListener GetListener()
        {
            return _listener;
        }

        public void Show(IAdvancedScanOptionSettingDialogListener listener, AdvancedScanOptionSettingViewModelBase contentViewModel)
        {
            _listener = listener;

            var window = new AdvancedScanOptionSettingDialog();

            var option = new AdvancedScanOptionSettingDialogViewModel(this, contentViewModel);
            window.DataContext = option;

            window.Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive);
            window.ShowInTaskbar = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Kept before ShowDialog, because ShowDialog blocks until close and Dismiss needs this
            // reference while the dialog is open.
            _advancedDialogWindow = window;
            window.ShowDialog();
        }
    }
}
