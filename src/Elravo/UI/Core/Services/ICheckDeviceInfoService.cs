using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスの情報の確認
    /// </summary>
    public interface ICheckDeviceInfoService
    {
        /// <summary> 記録の IP アドレスがノード名で引けるアドレスか。違えば引けたアドレス </summary>
        (bool, string) HasValidIPAddress(DeviceInfoCapability deviceInfoCapability);
    }
}
