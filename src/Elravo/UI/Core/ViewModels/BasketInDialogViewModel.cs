/*
 * Backs the basket-in dialog that lists a device's ink and toner supplies. The collection is the
 * caller's own instance, so changes the caller makes show up in the dialog. Where the dialog was
 * opened from and the offering id are kept only so they can be logged when it closes.
 */
using System.Collections.ObjectModel;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Log;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// バスケットインダイアログ: デバイスのサプライ一覧から購入するものを選ぶ
    /// </summary>
    public class BasketInDialogViewModel : MvxViewModel
    {
        private readonly IBasketInDialogService service;
        /// <summary>
        /// Used only in the log entry written by OnClosing.
        /// </summary>
        private readonly StartFrom startFrom;
        private readonly string offeringId;

        public BasketInDialogViewModel(DeviceInfoCapability deviceInfo,
            ObservableCollection<InkTonerSupplyStatusDisplayObject> supplyStatuses,
            IBasketInDialogService service, StartFrom startFrom, string offeringId)
        {
            DeviceInfo = deviceInfo;
            SupplyStatuses = supplyStatuses;
            this.service = service;
            this.startFrom = startFrom;
            this.offeringId = offeringId;
        }

        public DeviceInfoCapability DeviceInfo { get; }

        public ObservableCollection<InkTonerSupplyStatusDisplayObject> SupplyStatuses { get; }

        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());

        /// <summary>閉じるとき: どこから開いたかを記録する。閉じるのは止めない</summary>
        public bool OnClosing()
        {
            // The usage log write is started but not awaited, so closing does not wait for it. The
            // context is passed as an array of the start point and the offering id.
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.UsageLog, "BasketInDialog closed", 1u, null,
                new object[] { startFrom, offeringId });
            return false;
        }
    }
}
