/*
 * Holds the latest status, device info and firmware info received for the selected device. Static
 * helpers read supply entries from that status: whether an entry carries genuine-product info, the
 * short ink or toner color name, and its code mapped to SupplyStatusType.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Functions.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 消耗品の状態
    /// </summary>
    public enum SupplyStatusType
    {
        /// <summary>
        /// Unknown is not a device code; GetSupplyStatusType returns it for any code it cannot map.
        /// Values 4 to 6 are not defined, so those codes also give Unknown.
        /// </summary>
        Unknown = -1,
        Normal = 0,
        SemiNearEnd = 1,
        NearEnd = 2,
        Empty = 3,
        Generic = 7,
        IsolationMark = 8,
    }

    /// <summary>
    /// 選択中のデバイスから最後に受け取った状態
    /// </summary>
    public class DeviceStatusService
    {
        /// <summary> 状態を受け取ったデバイス </summary>
        public DeviceInfoCapability DeviceInfo { get; set; }

        /// <summary> 受け取った状態 </summary>
        public DeviceStatus DeviceStatus { get; set; }

        /// <summary> デバイスのファームウェアの情報(まだ受け取っていなければ null) </summary>
        public DeviceFirmwareInformation FirmwareInfo { get; set; }

        /// <summary>
        /// 純正品かの情報を持つ項目か
        /// </summary>
        public static bool HasGenuineStatus(DeviceStatus.SupplyStatus supply)
        {
            // Both fields must be non-empty; if either is missing the entry counts as having no
            // genuine info.
            return !string.IsNullOrEmpty(supply.GenuineColor) && !string.IsNullOrEmpty(supply.GenuineType);
        }

        /// <summary>
        /// インク・トナーの色の短い名前(BK, C, M, Y)。インク・トナーでなければ null
        /// </summary>
        public static string GetInkTonnerSupplyShortName(DeviceStatus.IdName supplyType)
        {
            // IDs match case-sensitively; a null type or a null ID falls to default and gives
            // null.
            switch (supplyType?.ID)
            {
                case "Black":
                    return "BK";
                case "Cyan":
                    return "C";
                case "Magenta":
                    return "M";
                case "Yellow":
                    return "Y";
                default:
                    return null;
            }
        }

        /// <summary>
        /// デバイスが知らせた状態のコードを状態にする(知らないコードは Unknown)
        /// </summary>
        public static SupplyStatusType GetSupplyStatusType(string id)
        {
            // For example, "2" gives NearEnd, while "5" and "abc" give Unknown. "-1" parses and is
            // defined, and it maps to Unknown as well.
            return int.TryParse(id, out var code) && System.Enum.IsDefined(typeof(SupplyStatusType), code) ? (SupplyStatusType)code : SupplyStatusType.Unknown;
        }
    }
}
