/*
 * Holds application-wide state in one shared instance: the device history, the selected device and
 * its status, the current page, start-up flags, lazily loaded feature settings and a list of close
 * checks. InitializeApp must run first, because it creates the DeviceManager that the
 * CurrentDevice setter keeps in step; before that, setting CurrentDevice only stores the value
 * here. The close-check list may be changed from any thread through the locked add and remove
 * methods, and CanClose runs a snapshot of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.DI;
using Elravo.Common.Log;
using MvvmCross.Platform;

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

        private FeatureCustomizeSetting featureCustomizeSetting;

        /// <summary>機能カスタマイズ設定 (初めて使うときに読み込む。読み込むサービスが無ければ既定の設定)</summary>
        public FeatureCustomizeSetting FeatureCustomizeSetting
        {
            // The loaded or default setting is cached on first read. A service registered later is
            // not consulted unless the setter replaces the value or sets it to null, and both
            // services must be registered for the load to happen.
            get => featureCustomizeSetting ?? (featureCustomizeSetting = RDI.IsRegistered<IFeatureCustomizeSettingService>() && RDI.IsRegistered<IDataStoreService>()
                ? RDI.Resolve<IFeatureCustomizeSettingService>().LoadSetting(RDI.Resolve<IDataStoreService>())
                : new FeatureCustomizeSetting());
            set => featureCustomizeSetting = value;
        }

        /// <summary>ウィンドウを出さずに動作している (-nodisplay で起動した)</summary>
        public bool IsDisplayedWithoutWindow { get; set; }

        /// <summary>品質向上プログラムに同意している</summary>
        public bool UserAgreedToApplicationImprovementProgram { get; set; }

        /// <summary>インストール後の初めての起動 (アプリケーションの設定がまだ保存されていなかった)</summary>
        public bool IsFirstLaunchAfterInstall { get; set; }

        /// <summary>
        /// 起動時の準備: 使ったことのあるデバイスの記録を読み込み、前回選んでいたデバイスを選択中にする
        /// </summary>
        public void InitializeApp()
        {
            // Created before the current device is restored below, so the CurrentDevice setter can
            // map it to a device context.
            DeviceManager = new DeviceManager(Mvx.Resolve<IDataStoreService>().GetDeviceMgrDirectory().Path);
            // 古い版で保存したファイル名の規則を新しい書き方にする (新しい版で保存し直すので、二度目は何も変えない)
            RDI.Resolve<IUpdateInsertNameRuleService>().UpdateInsertNameRule();
            var currentDevice = Mvx.Resolve<ICurrentDeviceService>().CurrentDevice;
            // When the stored selection is null, the current value is left as it is rather than
            // cleared.
            if (currentDevice != null)
            {
                CurrentDevice = currentDevice;
            }
        }

        /// <summary>
        /// 正常に終了したことを記録する (更新のプロセスはこれで正常な終了を知る)
        /// </summary>
        public void CleanupApp()
        {
            // Wait blocks until the write task completes before returning.
            LogOutput.LogWriteAsync(LogOutput.Event.Info, "App End").Wait();
        }

        /// <summary>使ったことのあるデバイスの記録 (起動時に作る)</summary>
        public DeviceManager DeviceManager { get; set; }

        private DeviceInfoCapability currentDevice;

        /// <summary>選択中のデバイス (選ぶとその記録がデバイスの記録の選択中のデバイスになる)</summary>
        public DeviceInfoCapability CurrentDevice
        {
            get => currentDevice;
            set
            {
                currentDevice = value;
                if (DeviceManager != null)
                {
                    // A null device clears the manager's selection; any other device is turned
                    // into its stored context by GetDeviceContext.
                    DeviceManager.CurrentDevice = value == null ? null : DeviceManager.GetDeviceContext(value);
                }
            }
        }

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
            // A new DeviceTableService is made on each call. A USB connection checks USB status
            // support; any other connection type checks monitoring support.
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
            // True on every page except NONE, which OnNavigateBack sets.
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
            // Logs before resetting, so the entry names the page being left.
            LogOutput.LogWriteAsync(LogOutput.Event.UIOperation, $"Navigate back from {CurrentPage}");
            CurrentPage = Pages.NONE;
        }

        /// <summary>終了を拒否する関数を追加する</summary>
        public void AddCanCloseFunctionListWithThreadSafe(Func<bool> func)
        {
            // The list itself is the lock object, shared with removal and CanClose.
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
                // Removes the first matching delegate only, so a delegate added twice needs two
                // removals.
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
                // Copying under the lock and calling outside it lets a function add or remove
                // checks without changing the list being walked.
                functions = canCloseFunctionList.ToArray();
            }
            // All stops at the first false, so later functions are not called; an empty list
            // allows closing.
            return functions.All(func => func());
        }

        /// <summary> メールを送る SMTP サーバー(設定から) </summary>
        public Elravo.Libraries.Common.Email.EmailServerInfo GetEmailServerInfo()
        {
            // Reads the SMTP settings through the email settings service on each call; nothing is
            // cached here.
            return Email.EmailServerSettingService.GetEmailServerSettingInfo();
        }
    }
}
