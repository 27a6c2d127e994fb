/*
 * Builds default scan parameters from what the device reports it can do. The built parameters then
 * pass through the default-change service, which overlays any administrator defaults for the scan
 * mode. Finally the result is checked against the device, the preset type and the capability.
 */
using System.Linq;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using MvvmCross.Platform;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 既定の設定
    /// </summary>
    public class DefaultSettingService : IDefaultSettingService
    {
        /// <summary>
        /// デバイスでできる範囲の既定のスキャン設定: カラー、300 dpi (なければできる最初の解像度)、片面、
        /// インチの地域では Letter そのほかは A4。管理者の既定の設定があればそれに変えて、デバイスに合わせる
        /// </summary>
        public ScanParam GetDefaultScanSettings(DeviceInfoCapability deviceInfo, ILocalizeService localizeService, ScanCapability scanCapability,
            PresetSettingType presetSettingType, ScanMode scanMode)
        {
            var colors = scanCapability.ScanColorTypesList;
            // Picks the first resolution with Xdpi 300, otherwise the first one listed. If the
            // list is empty the resolution stays null and none is set below.
            var resolution = scanCapability.ResolutionsList.FirstOrDefault(r => r.Xdpi == 300) ?? scanCapability.ResolutionsList.FirstOrDefault();
            var documentSize = localizeService.IsInchNotationArea() ? DocumentSize.Letter : DocumentSize.A4;
            // Color is used when it is supported or when the color list is empty; otherwise the
            // first listed type is used. An empty size list likewise counts as no restriction, so
            // the regional default size is kept.
            var builder = ScanParam.CreateBuilder()
                .SetScanColorType(colors.Contains(ScanColorType.Color) || colors.Count == 0 ? ScanColorType.Color : colors[0])
                .SetDuplex(Duplex.Off)
                .SetScanDocument(ScanDocument.CreateBuilder()
                    .SetDocumentSize(scanCapability.DocumentSizesList.Count == 0 || scanCapability.DocumentSizesList.Contains(documentSize) ? documentSize : scanCapability.DocumentSizesList[0])
                    .Build());
            if (resolution != null)
            {
                builder.SetResolution(resolution);
            }

            // Order matters: administrator defaults are applied to the built parameters first, and
            // only that changed result is validated against the device.
            var changeDefaultService = Mvx.Resolve<IChangeDefaultService>();
            var changed = changeDefaultService.GetChangedDefaultScanSetting(builder.Build(), scanMode);
            return changeDefaultService.ValidateChangedDefaultScanSetting(changed, scanCapability, presetSettingType, deviceInfo);
        }
    }
}
