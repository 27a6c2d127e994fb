/*
 * Writes offering events to the log and forces an upload. The three public methods only format a
 * message; Upload appends the model name, waits for the write to finish and then calls
 * LogForceUpload. When no device is given nothing is written at all, which is the only condition
 * behind the IfNeeded names.
 */
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;

namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// お知らせ(オファリング)の記録
    /// </summary>
    public static class OfferingLogInformation
    {
        /// <summary> 設定を変えたところ: 初めての設定、利用規約の画面、お知らせの一覧 </summary>
        public const string Initial = "initial";
        public const string Eula = "eula";
        public const string Offeringlist = "offering_list";

        /// <summary>
        /// お知らせを受け取る設定を変えたことを、対象のデバイスがあればその機種とともにログに書いてログを送る
        /// </summary>
        public static void UploadOfferingClickedLogIfNeeded(DeviceInfoCapability deviceInfo, string offeringId, string openFrom, string copyCount, string totalTime, string intentId, string errorInfo = null)
        {
            // errorInfo is appended only when it is not null, so null gives no error field while
            // an empty string gives a trailing error=.
            Upload(deviceInfo, $"Offering clicked: {offeringId}, intent={intentId}, from={openFrom}, monthly pages={copyCount}, up time={totalTime}" + (errorInfo == null ? string.Empty : ", error=" + errorInfo));
        }

        /// <summary>
        /// お知らせからサービスの設定に進んだことを、機種とともにログに書いてログを送る
        /// </summary>
        public static void UploadOfferingConversionLogIfNeeded(DeviceInfoCapability deviceInfo, string offeringId, string intentId)
        {
            Upload(deviceInfo, $"Offering conversion: {offeringId}, intent={intentId}");
        }

        /// <summary>
        /// お知らせを受け取る設定を変えたことを、対象のデバイスがあればその機種とともにログに書いてログを送る
        /// </summary>
        public static void UploadOfferingSettingsLogIfNeeded(DeviceInfoCapability deviceInfo, bool isAgreeReceiveOfferings, string from)
        {
            Upload(deviceInfo, $"Offering setting: agree={isAgreeReceiveOfferings}, from={from}");
        }

        private static void Upload(DeviceInfoCapability deviceInfo, string message)
        {
            if (deviceInfo == null)
            {
                return;
            }
            // Waiting on the write before forcing the upload keeps this entry ahead of the upload
            // call.
            LogOutput.LogWriteAsync(LogOutput.Event.Update, $"{message} ({deviceInfo.ModelName})").Wait();
            LogOutput.LogForceUpload();
        }
    }
}
