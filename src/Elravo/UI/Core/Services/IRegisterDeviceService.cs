/*
 * Registers a device with the device service so that scans started from the device's buttons can
 * be received. UnregisterDevice removes that registration for a device.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスをデバイスのサービスに登録する(ボタンからのスキャンを受けるため)
    /// </summary>
    public interface IRegisterDeviceService
    {
        /// <summary> 登録する(ネットワークのデバイスにはパソコンの表示名を知らせる) </summary>
        void RegisterDevice(DeviceInfoCapability device, string displayPCName);

        void UnregisterDevice(DeviceInfoCapability device);
    }
}
