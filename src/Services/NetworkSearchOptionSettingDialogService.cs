/*
 * Opens the network search option dialog modally and gives its view model this service, so the
 * view model can call GetListener and Dismiss. Show stores the listener and window before blocking
 * in ShowDialog, so both are set while the dialog runs.
 */
using System;
using System.Linq;
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    public class NetworkSearchOptionSettingDialogService : INetworkSearchOptionSettingDialogService
    {
        #region Action Methods

        public void Show(INetworkSearchOptionSettingDialogListener listener)
        {
            // The listener is stored before the view model is built, so GetListener already
            // returns it when the view model calls back.
            this.listener = listener;
            window = CreateWindow();
            window.DataContext = new NetworkSearchOptionSettingDialogViewModel(this);

            window.ShowDialog();
        }

        public INetworkSearchOptionSettingDialogListener GetListener()
        {
            return listener;
        }

        public void Dismiss()
        {
            // The null-conditional makes a Dismiss before any Show do nothing.
            window?.Close();
        }

        #endregion Action Methods

        #region Private Methods

        private static Window CreateWindow()
        {
            // The owner is the one active application window, or null if none is active;
            // SingleOrDefault throws if more than one window reports active.
            return new NetworkSearchOptionSettingDialogView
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

        private INetworkSearchOptionSettingDialogListener listener;

        private Window window;

        #endregion Private Fields
    }
}
