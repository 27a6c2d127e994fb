/*
 * Gives the network search option dialog a close command that dismisses it through the service
 * from the constructor; it holds no option state of its own.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ネットワーク検索のオプション設定ダイアログ
    /// </summary>
    public class NetworkSearchOptionSettingDialogViewModel : MvxViewModel
    {
        private readonly INetworkSearchOptionSettingDialogService service;

        public NetworkSearchOptionSettingDialogViewModel(INetworkSearchOptionSettingDialogService service)
        {
            this.service = service;
        }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
