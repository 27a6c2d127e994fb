using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 既定の設定 (Setup が登録する)
    /// </summary>
    public interface IDefaultSettingService
    {
        /// <summary> デバイスでできる範囲の既定のスキャン設定 (管理者の既定の設定があればそれに変える) </summary>
        ScanParam GetDefaultScanSettings(DeviceInfoCapability deviceInfo, ILocalizeService localizeService, ScanCapability scanCapability,
            PresetSettingType presetSettingType, ScanMode scanMode);
    }
}
