/*
 * Declares the check that compares the app version with the minimum a service requires and prompts
 * for an update, and names the screens the check can be opened from.
 */
using System;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// サービスを開く前に、サービスが求めるアプリの最小バージョンを確かめる画面をどこから開いたか
    /// (同じ呼び出し元の別の書き方は同じ値にする)
    /// </summary>
    public enum ForceUpdateCaller
    {
        /// <summary>
        /// Several names share one value: OnClickSupplyButton equals BuySupplies (0), Setup equals
        /// Subscription (1), and B_Plus and BplusSetup equal BPlus (3). Switch cases on two names
        /// with the same value do not compile, and ToString on an aliased value does not reliably
        /// give any particular one of its names.
        /// </summary>
        BuySupplies = 0,
        OnClickSupplyButton = BuySupplies,
        Subscription = 1,
        Setup = Subscription,
        MyPage = 2,
        BPlus = 3,
        B_Plus = BPlus,
        BplusSetup = BPlus,
    }

    /// <summary>
    /// サービスが求めるアプリの最小バージョンより古ければ、更新を促す
    /// </summary>
    public interface IForceUpdateService
    {
        /// <summary>
        /// 更新が必要か確かめ、必要なら(または確かめられなければ)ダイアログを出す。サービスを開かないときは true
        /// </summary>
        Task<bool> CheckNeedForceUpdate(DeviceInfoCapability deviceCapabilities, Action notUpdateAction, IMessageDialogService messageDialog, ForceUpdateCaller callerFilePath = ForceUpdateCaller.BuySupplies, bool bExeIps = true);

        /// <summary>
        /// サポートサーバーが知らせるサービスの最小バージョンと、問い合わせの結果
        /// </summary>
        Task<(string MiniVersion, BolService.SSS.ResultCode Result)> GetMiniVersionForDistributorService(string modelName, ForceUpdateCaller openFrom);
    }
}
