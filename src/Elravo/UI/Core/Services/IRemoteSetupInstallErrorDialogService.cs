/*
 * Declares the remote setup install error dialog for a device; GetSupportSiteURL gives the support
 * site address for a model name.
 */
using Elravo.UI.Core.Util;
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// リモートセットアップのインストールエラーダイアログ
    /// </summary>
    public interface IRemoteSetupInstallErrorDialogService
    {
        void Show(DeviceContext context);
        void Dismiss();
        string GetSupportSiteURL(string modelName);
    }
}
