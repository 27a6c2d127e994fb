using System;
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Log;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アプリケーション全体の状態
    /// </summary>
    public class ApplicationService
    {
        public static ApplicationService Instance { get; } = new ApplicationService();

        /// <summary>会社名</summary>
        public static readonly string CompanyName = "Rendatix";

        /// <summary>アプリケーション名</summary>
        public static readonly string ApplicationName = "Elravo";

        /// <summary>終了を拒否できる関数 (false を返すと終了しない)</summary>
        private readonly List<Func<bool>> canCloseFunctionList = new List<Func<bool>>();

        private ApplicationService()
        {
        }

        /// <summary>機能カスタマイズ設定</summary>
        public FeatureCustomizeSetting FeatureCustomizeSetting { get; set; } = new FeatureCustomizeSetting();

        /// <summary>使ったことのあるデバイスの記録 (起動時に作る)</summary>
        public DeviceManager DeviceManager { get; set; }

        /// <summary>選択中のデバイス</summary>
        public DeviceInfoCapability CurrentDevice { get; set; }

        /// <summary>選択中のデバイスの状態 (受け取るまでは null)</summary>
        public DeviceStatusService DeviceStatusService { get; set; }

        /// <summary> ファームウェアの情報を読み直す </summary>
        public bool IsNeedToUpdateFirmwareInfo { get; set; }

        /// <summary>ホーム画面に消耗品を買うボタンを出すか</summary>
        public bool IsShowBuySuppliesButton { get; set; }

        /// <summary>
        /// デバイスの状態を問い合わせるか: USB では USB で状態を返す機種、ネットワークでは状態の監視に対応する機種
        /// </summary>
        public bool ShouldGetDeviceStatus(DeviceInfoCapability deviceInfo)
        {
            if (deviceInfo == null)
            {
                return false;
            }
            var deviceTable = new DeviceTableService();
            return deviceInfo.ConnectionInfo.Interface == Common.Descriptor.Element.ConnectionType.Usb
                ? deviceTable.SupportsGetUSBStatus(deviceInfo.ModelName)
                : deviceTable.SupportsMonitoring(deviceInfo.ModelName);
        }

        /// <summary>表示中の画面</summary>
        public Pages CurrentPage { get; set; } = Pages.NONE;

        /// <summary>画面を表示してよいか (どの画面も表示できる)</summary>
        public bool CanNavigate(Pages nextPage)
        {
            return true;
        }

        /// <summary>前の画面に戻れるか (ホーム画面からは戻れない)</summary>
        public bool CanNavigateBack()
        {
            return CurrentPage != Pages.NONE;
        }

        /// <summary>画面を表示した</summary>
        public void OnNavigate(Pages nextPage)
        {
            LogOutput.LogWriteAsync(LogOutput.Event.UIOperation, $"Navigate to {nextPage}");
        }

        /// <summary>前の画面に戻った (戻り先はホーム画面)</summary>
        public void OnNavigateBack()
        {
            LogOutput.LogWriteAsync(LogOutput.Event.UIOperation, $"Navigate back from {CurrentPage}");
            CurrentPage = Pages.NONE;
        }

        /// <summary>終了を拒否する関数を追加する</summary>
        public void AddCanCloseFunctionListWithThreadSafe(Func<bool> func)
        {
            lock (canCloseFunctionList)
            {
                canCloseFunctionList.Add(func);
            }
        }

        /// <summary>終了を拒否する関数を取り除く</summary>
        public void RemoveCanCloseFunctionListWithThreadSafe(Func<bool> func)
        {
            lock (canCloseFunctionList)
            {
                canCloseFunctionList.Remove(func);
            }
        }

        /// <summary>
        /// 終了してよいか: 登録順に関数を呼び、最初に false を返したところで終了を拒否する
        /// </summary>
        public bool CanClose()
        {
            Func<bool>[] functions;
            lock (canCloseFunctionList)
            {
                functions = canCloseFunctionList.ToArray();
            }
            return functions.All(func => func());
        }

        /// <summary> メールを送る SMTP サーバー(設定から) </summary>
        public Elravo.Libraries.Common.Email.EmailServerInfo GetEmailServerInfo()
        {
            return Email.EmailServerSettingService.GetEmailServerSettingInfo();
        }
    }
}
