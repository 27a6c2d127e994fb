/*
 * Shows the device status dialog modally, owned by and centered on the application's main window.
 * Its view model receives this service, so it can close the dialog through Dismiss.
 */
using System.Windows;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 本体状態情報ダイアログサービス
    /// </summary>
    public class StatusInformationDialogService : IStatusInformationDialogService
    {
        /// <summary>ウィンドウ</summary>
        private Window window;

        /// <summary>
        /// 本体状態情報ダイアログを表示する。
        /// </summary>
        /// <param name="deviceStatusDisplayObject">デバイスステータス表示用のクラス</param>
        public void Show(DeviceStatusDisplayObject deviceStatusDisplayObject)
        {
            // A new window is created on every Show and replaces the stored reference, so Dismiss
            // closes only the most recent one.
            this.window = CreateWindow();
            this.window.DataContext = new StatusInformationDialogViewModel(deviceStatusDisplayObject, this);
            // ShowDialog blocks until the window closes, so Show returns only after Dismiss or
            // after the user closes it.
            this.window.ShowDialog();
        }

        /// <summary>
        /// 本体状態情報ダイアログを閉じ次の画面へ遷移する。
        /// </summary>
        public void Dismiss()
        {
            // Does nothing if Show has never been called.
            this.window?.Close();
        }

        /// <summary>
        /// ウィンドウを作成する。
        /// </summary>
        /// <returns>作成ウィンドウ</returns>
        private static Window CreateWindow()
        {
            var window = new StatusInformationDialogView
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false,
            };

            return window;
        }
    }
}
