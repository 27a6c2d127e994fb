using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;

namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// クラウドのサービスの設定の記録
    /// </summary>
    public class ServiceSetupLogInformation
    {
        /// <summary>
        /// デバイスがサーバーに知らせたエラーがあれば、機種とともにログに書いてログを送る
        /// </summary>
        public static void UploadErrorLogIfNeeded(DeviceInfoCapability deviceInfo, string errorCode)
        {
            if (string.IsNullOrEmpty(errorCode))
            {
                return;
            }
            LogOutput.LogWriteAsync(LogOutput.Event.DEVICE_ERROR, $"Service setup: {errorCode} ({deviceInfo?.ModelName})").Wait();
            LogOutput.LogForceUpload();
        }
    }
}
