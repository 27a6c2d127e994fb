/*
 * Holds what a status view shows for one device: the device, its reported status and status type,
 * and a collection of ink or toner rows that starts empty and is filled by the caller. The derived
 * class builds the device wrapper from a bare capability record.
 */
using System.Collections.ObjectModel;
using Elravo.Common.Descriptor.Device;
using Elravo.Functions.Device;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// デバイスの状態の表示情報
    /// </summary>
    public class DeviceStatusDisplayObject
    {
        /// <summary> 状態を表示するデバイス </summary>
        public DeviceInfoDisplayObject CurrentDevice { get; set; }

        /// <summary> デバイスが知らせた状態 </summary>
        public DeviceStatus DeviceStatus { get; set; }

        /// <summary> 状態の種類 </summary>
        public DeviceStatusType StatusType { get; set; }

        /// <summary> インク・トナーの残量 </summary>
        public ObservableCollection<InkTonerSupplyStatusDisplayObject> InkTonerSupplyStatusDisplayObjectCollection { get; } = new ObservableCollection<InkTonerSupplyStatusDisplayObject>();
    }

    /// <summary>
    /// 消耗品をオンラインで買うダイアログに渡す、デバイスとその状態
    /// </summary>
    public class DeviceStatusBasketinDisplayObject : DeviceStatusDisplayObject
    {
        public DeviceStatusBasketinDisplayObject(DeviceInfoCapability deviceInfo, DeviceStatus deviceStatus)
        {
            // Built without a display name service and without a device context, so DeviceContext
            // stays null; StatusType keeps its default.
            CurrentDevice = new DeviceInfoDisplayObject(null) { DeviceInfo = deviceInfo };
            DeviceStatus = deviceStatus;
        }
    }
}
