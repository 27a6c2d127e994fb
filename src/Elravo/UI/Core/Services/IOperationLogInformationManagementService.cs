/*
 * Keeps per-device status values for the operation log. The setters record login, registration and
 * offering flags for a device, and GetLogValue returns that device's value as a string.
 */
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 稼働ログに書く、デバイスごとの状態
    /// </summary>
    public interface IOperationLogInformationManagementService
    {
        string GetLogValue(DeviceInfoCapability deviceInfo);
        /// <summary> クラウドにログインしているか(null なら変えない) </summary>
        void SetBOLLoginStatus(DeviceInfoCapability deviceInfo, bool? isBOLLogin);
        void SetDeviceBOCStatus(DeviceInfoCapability deviceInfo, bool? isRegistered, bool? isInSubscMode);
        /// <summary>
        /// isAvailableMyMessage defaults to null, so callers that omit it pass no value for that
        /// flag.
        /// </summary>
        void SetOfferingStatus(DeviceInfoCapability deviceInfo, bool? isAgreeReceiveOffering, bool? isReceiveCoupon, bool? isReceiveServiceInfo, bool? isAvailableMyMessage = null);
    }
}
