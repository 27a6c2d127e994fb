using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;

namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// クラウドのサービスの設定の記録
    /// </summary>
    public class ServiceSetupLogInformation
    {
        public static ServiceSetupLogInformation Instance { get; } = new ServiceSetupLogInformation();

        private ServiceSetupLogInformation()
        {
        }

        /// <summary> 設定の手順の記録を送るか(ネットワークにつながらないときは送らない) </summary>
        public bool ShouldUploadLog { get; set; } = true;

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
