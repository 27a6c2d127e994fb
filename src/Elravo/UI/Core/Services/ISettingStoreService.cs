using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 設定の保存と読み込み
    /// </summary>
    public interface ISettingStoreService
    {
        void SaveCurrentDevice(DeviceInfoCapability deviceInfo);

        /// <summary> 保存されている選択中のデバイス。なければ null </summary>
        DeviceInfoCapability LoadCurrentDevice();
    }
}
