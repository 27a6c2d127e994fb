/*
 * Shows the option setting dialog modally and wraps the caller's content view model in an
 * OptionSettingDialogViewModel, which gets this service so it can call Dismiss. The window field
 * keeps the last opened window; Dismiss closes it and does nothing if Show was never called.
 */
using System.Linq;
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.OptionSettingDialog;
using Elravo.UI.Wpf.Views;
using Elravo.UI.Wpf.Views.OptionSettingDialog;

namespace Elravo.UI.Wpf.Services
{
    public class OptionSettingDialogService : IOptionSettingDialogService
    {
        #region Action Methods

        public void Show(OptionSettingViewModelBase contentViewModel)
        {
            window = CreateWindow();
            window.DataContext = new OptionSettingDialogViewModel(this, contentViewModel);

            window.ShowDialog();
        }

        public void Dismiss()
        {
            window?.Close();
        }

        #endregion Action Methods

        #region Private Methods

        private static Window CreateWindow()
        {
            // Owner is the single currently active window, or null if none is active; more than
            // one active window makes SingleOrDefault throw.
            return new OptionSettingDialogView
            {
                Owner = System.Windows.Application.Current.Windows
                    .OfType<Window>()
                    .SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }

        #endregion Private Methods

        #region Private Fields

        private Window window;

        #endregion Private Fields
    }
}
