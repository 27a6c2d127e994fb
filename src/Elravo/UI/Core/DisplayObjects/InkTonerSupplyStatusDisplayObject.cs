/*
 * Wraps one supply status reported by the device as a row of the supply list; the status is set
 * once in the constructor and cannot be changed.
 */
using Elravo.Functions.Device;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// インク・トナーの残量表示 (バスケットインダイアログの 1 行)
    /// </summary>
    public class InkTonerSupplyStatusDisplayObject
    {
        public InkTonerSupplyStatusDisplayObject(DeviceStatus.SupplyStatus supplyStatus)
        {
            SupplyStatus = supplyStatus;
        }

        /// <summary> デバイスが知らせた消耗品の状態 </summary>
        public DeviceStatus.SupplyStatus SupplyStatus { get; }
    }
}
