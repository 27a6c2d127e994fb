/*
 * Carries devices and settings over from the older status monitor. It covers a confirmation UI,
 * driver checks, driver info copies by model name or driver name, an offering file copy, and the
 * import itself. SetFirstStatusMonitorRegistry and IsFirstStatusMonitorImport handle the
 * first-import flag.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 古いステータスモニターからデバイスと設定を引き継ぐ
    /// </summary>
    public interface IStatusMonitorImportService
    {
        bool ShowImportConfirmUI();
        void CheckStatusMonitorDriver();
        void CopyOfferingFile();
        bool IsRegistered(DeviceInfoCapability deviceInfo);
        bool HasDriver(string modelName);
        bool CopyDriverInfoByModelName(string modelName);
        bool IsSupportPrintFinishNotice(string modelName);
        bool CopyDriverInfo(string driverName);
        bool Import();
        void DismissUI();
        bool IsFirstStatusMonitorImport();
        void SetFirstStatusMonitorRegistry();
        bool Register(DeviceContext devContext, bool printCapabilityUpdated);
    }
}
