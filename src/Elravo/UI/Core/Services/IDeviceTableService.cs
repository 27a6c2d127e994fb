/*
 * Declares yes-or-no questions about the supported model table. Each question is keyed by the
 * model name string, except ShouldDisableTwoinoneScanForPushScan, which takes the whole device
 * capability. The answers cover support for features, features to disable or show, and membership
 * in model families.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 対応機種表の問い合わせ
    /// </summary>
    public interface IDeviceTableService
    {
        bool Supports(string modelName);
        bool SupportsMonitoring(string modelName);
        bool SupportsGetUSBStatus(string modelName);
        bool SupportsPushScan(string modelName);
        bool ShouldDisableCarrieSheetMode(string modelName);
        bool ShouldDisplayEmbossedCardMessage(string modelName);
        /// <summary>
        /// Takes the full capability rather than a model name, so callers need a device object
        /// here.
        /// </summary>
        bool ShouldDisableTwoinoneScanForPushScan(DeviceInfoCapability deviceInfoCapability);
        bool ShouldDisableContinuousScan(string modelName);
        bool SupportsA3AutoDuplexPrint(string modelName);
        bool ShouldDisableLetterLegalMixMode(string modelName);
        bool IsADS4(string modelName);
        bool IsCds3(string modelName);
        bool ShouldExclusiveCarrierSheetAndSpecifiedFucntion(string modelName);
        bool ShouldShowA5Print(string modelName);
        bool ShouldShowHalfLetterPrint(string modelName);
        bool IsSupportPowerDelivery(string modelName);
        bool Is_FCL_FS(string modelName);
        bool Is_ELLe_Pro(string modelName);
        bool Is_ADS4_Middle(string modelName);
        bool Is_ADS4_High(string modelName);
        bool Is_BHS21_Mono(string modelName);
    }
}
