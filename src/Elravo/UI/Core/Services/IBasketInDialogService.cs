/*
 * Declares the dialog for buying supplies online for a device status display object. The dialog
 * has an optional completion callback that receives a success flag and an InduceError. The
 * interface also declares a check of whether a device can order supplies or has an online shop.
 * Show's optional arguments default to false for showInWindowCenter, an empty offering ID and no
 * callback.
 */
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Log;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// バスケットインダイアログ (サプライのオンライン購入)
    /// </summary>
    public interface IBasketInDialogService
    {
        /// <summary>バスケットインダイアログを閉じる</summary>
        /// <summary> 消耗品をオンラインで買うダイアログを出す(お知らせから開いたら、終わったことを知らせる) </summary>
        void Show(DeviceStatusDisplayObject deviceStatusDisplayObject, StartFrom startFrom, bool showInWindowCenter = false, string offeringId = "", System.Action<bool, InduceError> onOfferingCompleted = null);

        void Dismiss();

        /// <summary> デバイスが消耗品のオンライン注文に対応するか、オンラインショップがあるか(null なら選択中のデバイス) </summary>
        bool IsSupportBasketInOrOnlineShop(Elravo.Common.Descriptor.Device.DeviceInfoCapability deviceInfoCap = null);
    }
}
