/*
 * Shows the push scan setting dialog modally over the main window for a device context and a scan
 * key type. The view model is built first with this service, then set on a new view kept in the
 * window field, so Dismiss can close it later. Dismiss does nothing before the first Show.
 */
using System;
using Elravo.Common.Descriptor.Application;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using Elravo.UI.Wpf.Views.PushScanSettingDialog;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// プッシュスキャン設定Serviceクラス
    /// </summary>
    public class PushScanSettingDialogService : IPushScanSettingDialogService
    {
        #region Private Fields

        private PushScanSettingDialogView window;

        #endregion Private Fields

        #region Action Methods

        /// <summary>
        /// プッシュスキャン設定画面を非表示
        /// </summary>
        public void Dismiss()
        {
            window?.Close();
        }

        /// <summary>
        /// プッシュスキャン設定画面を表示
        /// </summary>
        /// <param name="context">デバイス情報</param>
        /// <param name="scanKeyType">機能キー情報</param>
        public void Show(DeviceContext context, PushScanSettingInfo.Types.ScanKeyType scanKeyType)
        {
            var viewModel = new PushScanSettingDialogViewModel(this, context, scanKeyType);

            window = new PushScanSettingDialogView();
            window.DataContext = viewModel;
            // No WindowStartupLocation is set here, so placement is left to the view.
            window.Owner = Application.Current.MainWindow;
            window.ShowInTaskbar = false;

            window.ShowDialog();
        }

        #endregion Action Methods
    }
}
