/*
 * Shows the print detail setting dialog modally over the main window and passes the capabilities,
 * current settings and default settings to its view model together with this service. The listener
 * is stored first so the view model can fetch it through GetListener. No window reference is kept;
 * Dismiss closes the dialog through the main window's owned windows instead.
 */
using System;
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Core.ViewModels.Options;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    public class PrintDetailSettingDialogService : IPrintDetailSettingDialogService
    {
        #region Action Methods

        public void Show(IPrintDetailSettingDialogListener listener,
            UIPrintCapability capabilities,
            UIPrintSetting currentSettings,
            UIPrintSetting defaultUISetting)
        {
            this.listener = listener;
            var view = new PrintDetailSettingView
            {
                DataContext = new PrintDetailSettingViewModel(this,
                    capabilities,
                    currentSettings,
                    defaultUISetting),
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false
            };
            view.ShowDialog();

        }

        public IPrintDetailSettingDialogListener GetListener()
        {
            return listener;
        }

        public void Dismiss()
        {
            // This closes every window the main window owns, not only the print detail view, so
            // any other dialog owned by the main window closes too.
            foreach (var window in Application.Current.MainWindow.OwnedWindows)
            {
                ((Window)window).Close();
            }
        }

        #endregion Action Methods

        #region Private Fields

        private IPrintDetailSettingDialogListener listener;

        #endregion Private Fields
    }
}
