/*
 * Shows the push workflow setting dialog modally, centred on the main window, with a view model
 * built from the device context and this service. Each Show replaces the stored window, so Dismiss
 * closes only the latest dialog and does nothing if none was shown.
 */
using System;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// プッシュワークフロー設定ダイアログService
    /// </summary>
    public class PushWorkflowSettingDialogService : IPushWorkflowSettingDialogService
    {
        #region Private Fields

        private Window window;

        #endregion Private Fields

        #region Action Methods

        /// <summary>
        /// ダイアログを非表示にする
        /// </summary>
        public void Dismiss()
        {
            window?.Close();
        }

        /// <summary>
        /// ダイアログを表示する
        /// </summary>
        /// <param name="deviceContext">デバイス情報</param>
        public void Show(DeviceContext deviceContext)
        {
            window = CreateWindow(deviceContext);

            window.ShowDialog();
        }

        #endregion Action Methods

        /// <summary>
        /// This is an instance method because the view model needs this service in order to call
        /// Dismiss.
        /// </summary>
        private Window CreateWindow(DeviceContext deviceContext)
        {
            return new PushWorkflowSettingDialogView
            {
                DataContext = new PushWorkflowSettingDialogViewModel(this, deviceContext),
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
        }
    }
}
