/*
 * Holds everything remembered about one device: its info record, scan and print capabilities,
 * connection and notice flags, the last refusal of a firmware update, and its scan-action, button
 * and push-scan settings. All of this state is mutable. DeviceManager persists it as a whole,
 * writing every property in a fixed order, so adding a property here needs a matching change in
 * its Write and Read. Capabilities start as null and are filled in later.
 */
using System.Linq;
using System.Threading.Tasks;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 使ったことのあるデバイスひとつの記録
    /// </summary>
    public class DeviceContext
    {
        /// <summary>
        /// Only the device info is set here; every other property starts at its default (null,
        /// false, or DateTime.MinValue for the refusal date) until it is filled in or read back
        /// from a file.
        /// </summary>
        public DeviceContext(DeviceInfoCapability deviceInfoCapability)
        {
            DeviceInfoCapability = deviceInfoCapability;
        }

        /// <summary> デバイスの情報 </summary>
        public DeviceInfoCapability DeviceInfoCapability { get; private set; }

        /// <summary> スキャンの機能(まだ知らなければ null) </summary>
        public ScanCapability ScanCapability { get; set; }

        /// <summary> 印刷の機能(プリンターのキュー) </summary>
        public PrintCapability PrintCapability { get; set; }

        /// <summary> このシリアル番号のデバイスに初めてつないだ </summary>
        public bool IsSerialNumberNeverConnectedBefore { get; set; }

        /// <summary> このシリアル番号のデバイスにネットワークで初めてつないだ </summary>
        public bool IsSerialNumberNeverConnectedViaNetworkBefore { get; set; }

        /// <summary> 定期購入サービスの紹介を出した </summary>
        public bool IsServiceIntroductionShow { get; set; }

        /// <summary> ファームウェアの更新を断った日時(断っていなければ最小値) </summary>
        public System.DateTime FirmwareUpdateRejectedDate { get; set; }

        /// <summary> 新しいファームウェアを知らせる </summary>
        public bool IsFirmwareUpdate { get; set; }

        /// <summary> 古いステータスモニターから引き継いだばかり </summary>
        public bool IsJustImported { get; set; }

        /// <summary> ステータスモニターで見守っている </summary>
        public bool IsWatching { get; set; }

        /// <summary> デバイスをクラウドのアカウントに結び付けた </summary>
        public bool IsBocBolLinked { get; set; }

        /// <summary> デバイスが使えるクラウドのサービス(まだ知らなければ null) </summary>
        public ServiceInformation ServiceInformation { get; set; }

        /// <summary> 設定を最後に保存したアプリのバージョン </summary>
        public string AppVersion { get; set; }

        /// <summary> スキャン後の動作の設定 </summary>
        public ScanActionSetting ScanActionSetting { get; set; }

        /// <summary> デバイスのボタンに登録したワークフロー </summary>
        public ButtonRegistrationSettingInfo ButtonRegistrationSettingInfo { get; set; }

        /// <summary> プッシュスキャン(デバイスのボタン)の設定 </summary>
        public PushScanSettingInfo PushScanSettingInfo { get; set; }

        /// <summary>
        /// デバイスの情報を置き換える
        /// </summary>
        public void UpdateDeviceInfoCapability(DeviceInfoCapability deviceInfoCapability)
        {
            // Unlike Update, this leaves the print capability untouched.
            DeviceInfoCapability = deviceInfoCapability;
        }

        /// <summary>
        /// デバイスの情報を新しくし、プリンターのキューがわかればそれを記す
        /// </summary>
        public Task Update(DeviceInfoCapability deviceInfoCapability, string printerName)
        {
            DeviceInfoCapability = deviceInfoCapability;
            if (!string.IsNullOrEmpty(printerName))
            {
                // An existing print capability keeps its other fields and only the queue name is
                // replaced. An empty or null name leaves the print capability as it was, including
                // null.
                PrintCapability = (PrintCapability == null ? PrintCapability.CreateBuilder() : PrintCapability.ToBuilder()).SetQueueName(printerName).Build();
            }
            // The work is synchronous, so the returned task is already complete.
            return Task.CompletedTask;
        }

        /// <summary>
        /// スキャンの機能を知らなければ、デバイスに尋ねて記す
        /// </summary>
        public void FillScanCapabilityIfUnknown()
        {
            if (ScanCapability == null)
            {
                using (var scanProvider = new Elravo.Functions.BaseFunc.ScanProvider(DeviceInfoCapability))
                {
                    // Waits synchronously on the provider's task. If that task faults, Result
                    // throws an AggregateException and ScanCapability stays null, so a later call
                    // asks the device again.
                    ScanCapability = scanProvider.GetScanCapability().Result;
                }
            }
        }

        /// <summary>
        /// 上位機種かを機能から決め直す(カラーマッチに対応する機種が上位機種)
        /// </summary>
        public void UpdateIsHighEndModel()
        {
            // High-end means that ColorMatch appears among the supported functions. The flag is
            // recomputed on each call, so it can also turn false.
            var isHighEndModel = DeviceInfoCapability.SupportedFunctionsList.Contains(DeviceInfoCapability.Types.SupportFunction.ColorMatch);
            // The info message is immutable, so a rebuilt copy replaces it.
            DeviceInfoCapability = DeviceInfoCapability.ToBuilder().SetIsHighEndModel(isHighEndModel).Build();
        }
    }
}
