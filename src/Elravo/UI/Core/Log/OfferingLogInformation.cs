using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;

namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// お知らせ(オファリング)の記録
    /// </summary>
    public static class OfferingLogInformation
    {
        /// <summary>
        /// お知らせを受け取る設定を変えたことを、対象のデバイスがあればその機種とともにログに書いてログを送る
        /// </summary>
        public static void UploadOfferingSettingsLogIfNeeded(DeviceInfoCapability deviceInfo, bool isAgreeReceiveOfferings, string from)
        {
            if (deviceInfo == null)
            {
                return;
            }
            LogOutput.LogWriteAsync(LogOutput.Event.Update, $"Offering setting: agree={isAgreeReceiveOfferings}, from={from} ({deviceInfo.ModelName})").Wait();
            LogOutput.LogForceUpload();
        }
    }
}
