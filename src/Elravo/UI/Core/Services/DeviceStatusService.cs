using Elravo.Common.Descriptor.Device;
using Elravo.Functions.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 選択中のデバイスから最後に受け取った状態
    /// </summary>
    public class DeviceStatusService
    {
        /// <summary> 状態を受け取ったデバイス </summary>
        public DeviceInfoCapability DeviceInfo { get; set; }

        /// <summary> 受け取った状態 </summary>
        public DeviceStatus DeviceStatus { get; set; }
    }
}
