/*
 * Shows the scan detail setting dialog for local operation, modally over the main window, and lets
 * its view model reach the caller's listener. Show stores the listener and window before blocking
 * in ShowDialog. The view model is built with this service, the device information, the scan
 * capability, the workflow mode and ScanMode.LocalOperation, and can then call GetListener and
 * Dismiss.
 */
using System;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.DisplayObjects;
using System.Windows;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Local スキャン詳細設定画面を制御するのに使用されます
    /// </summary>
    public class ScanDetailSettingDialogService : IScanDetailSettingDialogService
    {
        #region Private Fields

        private IScanDetailSettingDialogListener listener;
        private ScanDetailSettingDialogView window;

        #endregion Private Fields

        #region Action Methods

        /// <summary>
        /// Local スキャン詳細設定画面を表示する。
        /// </summary>
        /// <param name="listener">詳細設定画面リスナー</param>
        /// <param name="devInfo">DeviceInfoService</param>
        /// <param name="scanCapability">設定値</param>
        /// <param name="mode">モード</param>
        public void Show(IScanDetailSettingDialogListener listener, DeviceInfoCapability devInfo, ScanCapability scanCapability, WorkflowMode mode)
        {
            // Stored before the window is created, so GetListener works while the dialog is open.
            this.listener = listener;
            // ScanMode is always LocalOperation here; only the workflow mode comes from the
            // caller.
            window = new ScanDetailSettingDialogView
            {
                DataContext = new ScanDetailSettingDialogViewModel(this, devInfo, scanCapability, mode,
                                                                              ScanMode.LocalOperation),
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false
            };

            window.ShowDialog();
        }

        /// <summary>
        /// Local スキャン詳細設定画面でUIの変更と操作を処理リスナー取得の方法
        /// </summary>
        /// <returns>詳細設定画面リスナー</returns>
        public IScanDetailSettingDialogListener GetListener()
        {
            return listener;
        }

        /// <summary>
        /// Local スキャン詳細設定画面を非表示にする。
        /// </summary>
        public void Dismiss()
        {
            // Dismiss must come after Show: window is used without a null check, so an earlier
            // call throws NullReferenceException.
            window.Close();
        }

        #endregion Action Methods
    }
}
