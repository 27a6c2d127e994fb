/*
 * Writes a device-error entry and forces a log upload, but only for error codes whose enum name
 * starts with Device.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Error;
using Elravo.Common.Log;

namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// デバイスのエラーの記録
    /// </summary>
    public static class ErrorLogInformation
    {
        /// <summary>
        /// デバイスが知らせたエラー(Device で始まるコード)は、機種とともにログに書いてログを送る
        /// </summary>
        public static void UploadErrorLogIfNeeded(DeviceInfoCapability deviceInfo, ElravoCoreErrorCode errorCode)
        {
            // The test is on the enum name, so a value with no defined name prints as a number and
            // is skipped.
            if (!errorCode.ToString().StartsWith("Device"))
            {
                return;
            }
            LogOutput.LogWriteAsync(LogOutput.Event.DEVICE_ERROR, $"{errorCode} ({deviceInfo?.ModelName})").Wait();
            LogOutput.LogForceUpload();
        }
    }
}
