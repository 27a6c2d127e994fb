/*
 * Shows the remote setup install error dialog modally, centred on the main window, and provides a
 * support site URL. The view model receives this service, so it can call both Dismiss and
 * GetSupportSiteURL. The window field holds the last dialog shown; Dismiss closes it and does
 * nothing before the first Show.
 */
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Util;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Services.PushFunctionSetting;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// リモートセットアップインストールエラー画面の表示を処理するサービス
    /// </summary>
    public class RemoteSetupInstallErrorDialogService : IRemoteSetupInstallErrorDialogService
    {
        /// <summary>
        /// Window
        /// </summary>
        private Window window;

        /// <summary>
        /// リモートセットアップインストールエラー画面を表示
        /// </summary>
        /// <param name="context">DeviceContext</param>
        public void Show(DeviceContext context)
        {
            window = new RemoteSetupInstallErrorDialogView
            {
                DataContext = new RemoteSetupInstallErrorDialogViewModel(this, context),
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            window.ShowDialog();
        }

        /// <summary>
        /// リモートセットアップインストールエラー画面を非表示にする
        /// </summary>
        public void Dismiss()
        {
            window?.Close();
        }

        /// <summary>
        /// サポートサイトURLを取得する
        /// </summary>
        /// <param name="modelName">機種名</param>
        /// <returns>サポートサイト一覧URL</returns>
        public string GetSupportSiteURL(string modelName)
        {
            // The model name first goes through CompanyUtil.RemoveCompanyNameIfNeeded, then
            // PushFunctionSupportSiteURLService.GetURL turns the result into the URL, so both
            // helpers decide what an empty or null name yields.
            return PushFunctionSupportSiteURLService.GetURL(CompanyUtil.RemoveCompanyNameIfNeeded(modelName));
        }
    }
}
