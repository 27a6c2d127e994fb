/*
 * Backs the remote setup install error dialog: for the given device it can open a support site
 * address that the dialog service builds from the model name, or dismiss the dialog.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// リモートセットアップのインストールエラーダイアログ
    /// </summary>
    public class RemoteSetupInstallErrorDialogViewModel : MvxViewModel
    {
        private readonly IRemoteSetupInstallErrorDialogService service;

        public RemoteSetupInstallErrorDialogViewModel(IRemoteSetupInstallErrorDialogService service, DeviceContext context)
        {
            this.service = service;
            // The support site command reads DeviceInfoCapability.ModelName from this context when
            // invoked, so the context needs its device info by then.
            Context = context;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> 機種のサポートサイトを開く </summary>
        public IMvxCommand OpenSupportSiteCommand => new MvxCommand(() =>
            Mvx.Resolve<IWebBrowserService>().Open(service.GetSupportSiteURL(Context.DeviceInfoCapability.ModelName)));

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
