/*
 * Collects the outcome and duration of each step of one cloud service setup in a single shared
 * instance, then writes them as one log line. Steps set the properties as they run;
 * UploadSetupLogIfNeeded writes the line with the model and forces an upload unless
 * ShouldUploadLog is false; Clear resets every field for the next setup. Because there is one
 * instance, values from a previous setup stay until Clear is called, and a step never reached is
 * logged with its reset value. The static UploadErrorLogIfNeeded uses no instance state.
 */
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

        /// <summary> 設定をどこから始めたか </summary>
        public Services.SetupRoot Root { get; set; }

        /// <summary> 設定したサービス </summary>
        public ServiceType Service { get; set; }

        /// <summary> 始めたときのサインインの状態 </summary>
        public LoginStatus InitialLoginResult { get; set; }

        /// <summary> サインインの結果と、サインインのページを出していた秒数 </summary>
        public EventResult LoginResult { get; set; }
        /// <summary>
        /// Seconds, written into the log line with an s suffix.
        /// </summary>
        public int LoginDisplayTime { get; set; }

        /// <summary> 特典のページの結果、その種類、出していた秒数と読み込みの秒数 </summary>
        public EventResult BenefitResult { get; set; }
        public BenefitType BenefitType { get; set; }
        public int BenefitDisplayTime { get; set; }
        public int BenefitLoadTime { get; set; }

        /// <summary> 会員サービスの API の同意の結果と秒数 </summary>
        public EventResult BpssApiResult { get; set; }
        public int BpssApiDisplayTime { get; set; }

        /// <summary> サービスのポータルを開いた結果 </summary>
        public EventResult OpenRedirectPageResult { get; set; }

        /// <summary> アカウントへのサインインの結果 </summary>
        public AccountResult AccountResult { get; set; }

        /// <summary> 利用規約への同意の結果と、それを出していた秒数 </summary>
        public EventResult ApprovalResult { get; set; }
        public int ApprovalDisplayTime { get; set; }

        /// <summary> デバイスのサービスへの登録の結果と秒数 </summary>
        public EventResult BocRegistResult { get; set; }
        public int BocRegistDisplayTime { get; set; }

        /// <summary> デバイスとアカウントの結び付けの結果と秒数 </summary>
        public EventResult BolLinkResult { get; set; }
        public int BolLinkDisplayTime { get; set; }

        /// <summary> ファームウェアの更新の結果と秒数 </summary>
        public EventResult FirmwareUpdateResult { get; set; }
        public int FirmwareUpdateDisplayTime { get; set; }

        /// <summary>
        /// 送ることになっていれば、設定の手順の記録を機種とともにログに書いてログを送る
        /// </summary>
        public void UploadSetupLogIfNeeded(DeviceInfoCapability deviceInfo)
        {
            if (!ShouldUploadLog)
            {
                return;
            }
            // Every field goes into one line, such as login=Success (12s). Enums are written by
            // name, so renaming a member changes the log text, and a null device leaves the model
            // parentheses empty.
            LogOutput.LogWriteAsync(LogOutput.Event.Update, $"Service setup: service={Service}, from={Root}, initial login={InitialLoginResult}, account={AccountResult}, login={LoginResult} ({LoginDisplayTime}s), "
                + $"approval={ApprovalResult} ({ApprovalDisplayTime}s), registration={BocRegistResult} ({BocRegistDisplayTime}s), link={BolLinkResult} ({BolLinkDisplayTime}s), "
                + $"firmware={FirmwareUpdateResult} ({FirmwareUpdateDisplayTime}s), benefit={BenefitType} {BenefitResult} ({BenefitDisplayTime}s, loaded in {BenefitLoadTime}s), "
                + $"api={BpssApiResult} ({BpssApiDisplayTime}s), portal={OpenRedirectPageResult} ({deviceInfo?.ModelName})").Wait();
            LogOutput.LogForceUpload();
        }

        /// <summary>
        /// 記録を始めの状態に戻す(送るかどうかはそのまま)
        /// </summary>
        public void Clear()
        {
            // ShouldUploadLog is not touched, so turning uploads off lasts across setups until it
            // is set back to true.
            Root = Services.SetupRoot.Unknown;
            Service = ServiceType.Unknown;
            InitialLoginResult = LoginStatus.None;
            AccountResult = AccountResult.LoginUnexecute;
            // Every step result goes back to None and every duration to 0, so a step that is not
            // reached logs as None (0s).
            LoginResult = ApprovalResult = BocRegistResult = BolLinkResult = FirmwareUpdateResult = BenefitResult = BpssApiResult = OpenRedirectPageResult = EventResult.None;
            LoginDisplayTime = ApprovalDisplayTime = BocRegistDisplayTime = BolLinkDisplayTime = FirmwareUpdateDisplayTime = BenefitDisplayTime = BenefitLoadTime = BpssApiDisplayTime = 0;
            BenefitType = BenefitType.None;
        }

        /// <summary>
        /// デバイスがサーバーに知らせたエラーがあれば、機種とともにログに書いてログを送る
        /// </summary>
        public static void UploadErrorLogIfNeeded(DeviceInfoCapability deviceInfo, string errorCode)
        {
            // Null or empty codes are ignored; any other code is written as given, after a Service
            // setup prefix.
            if (string.IsNullOrEmpty(errorCode))
            {
                return;
            }
            LogOutput.LogWriteAsync(LogOutput.Event.DEVICE_ERROR, $"Service setup: {errorCode} ({deviceInfo?.ModelName})").Wait();
            LogOutput.LogForceUpload();
        }
    }
}
