using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デモモード(設定ファイルに書かれたデモ用デバイス)
    /// </summary>
    public interface IDemoModeService
    {
        /// <summary> デモ用デバイス。設定ファイルがないか、デバイスが書かれていなければ null </summary>
        DeviceInfoCapability GetDeviceInfo();
    }
}
