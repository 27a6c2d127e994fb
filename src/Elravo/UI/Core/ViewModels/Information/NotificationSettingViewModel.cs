/*
 * Edits the notification settings and the start-with-system option. Each setting setter applies
 * the value to the shared NotificationSetting, saves and raises a change notification. Changes
 * that the resident app must know about are also sent through the relay service. The relay service
 * also calls back here when auto connection repair changes in the resident app, so the screen
 * follows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.DI;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.Information
{
    /// <summary>
    /// 設定画面の通知の項目: 常駐、デバイスのエラー、印刷結果、接続の自動修復、スキャンの通知。変えるたびに保存し、常駐するアプリに伝える
    /// </summary>
    public class NotificationSettingViewModel : MvxViewModel
    {
        private readonly ApplicationSettingService settingService;
        /// <summary>
        /// Resolved when the field is initialized, before the constructor body runs, so it is ready
        /// for the callback registration.
        /// </summary>
        private readonly IOperationRelayService relayService = Mvx.Resolve<IOperationRelayService>();

        /// <param name="settingService">設定画面の項目が共有する設定</param>
        public NotificationSettingViewModel(ApplicationSettingService settingService)
        {
            // The callback below writes through the IsAutoRepairConnection setter, so a change
            // arriving from the resident app is also saved here and notified.
            this.settingService = settingService;
            // 常駐するアプリで接続の自動修復が変わったら、画面の値も変える
            relayService.SetActionOnAutoRepairConnectionSettingChanged(isAutoRepair => IsAutoRepairConnection = isAutoRepair);
        }

        /// <summary>
        /// Read through the shared service on each access.
        /// </summary>
        private NotificationSetting Setting => settingService.AppSetting.NotificationSetting;

        /// <summary>
        /// Every value of the enum, ordered as Enum.GetValues returns them, which is by underlying
        /// value. These are the choices offered for each setting.
        /// </summary>
        public IList<NotificationSetting.DisplayConditions> DisplayConditions { get; } = Values<NotificationSetting.DisplayConditions>();
        public IList<NotificationSetting.Sounds> Sounds { get; } = Values<NotificationSetting.Sounds>();
        public IList<NotificationSetting.WarningReminders> WarningReminders { get; } = Values<NotificationSetting.WarningReminders>();
        public IList<NotificationSetting.DisplayDurations> DisplayDurations { get; } = Values<NotificationSetting.DisplayDurations>();

        /// <summary> パソコンの起動時に常駐する </summary>
        public bool CanResidentOnStartup
        {
            // Not part of the shared NotificationSetting: it is read from and written to the
            // monitor setting service.
            get => RDI.Resolve<IMonitorSettingService>().CanResidentOnStartup;
            set
            {
                // Stored first, then the resident app is told, then the view is notified.
                RDI.Resolve<IMonitorSettingService>().CanResidentOnStartup = value;
                relayService.OnResidentSettingChanged(value);
                RaisePropertyChanged();
            }
        }

        public bool IsNotifyDeviceError
        {
            get => Setting.IsNotifyDeviceError;
            // Goes through Save, which stores the value and notifies under this property's name.
            set => Save(() => Setting.IsNotifyDeviceError = value);
        }

        public NotificationSetting.DisplayConditions DeviceErrorDisplayCondition
        {
            get => Setting.DeviceErrorDisplayCondition;
            set => Save(() => Setting.DeviceErrorDisplayCondition = value);
        }

        public NotificationSetting.Sounds Sound
        {
            get => Setting.Sound;
            set => Save(() => Setting.Sound = value);
        }

        public NotificationSetting.WarningReminders WarningReminder
        {
            get => Setting.WarningReminder;
            set => Save(() => Setting.WarningReminder = value);
        }

        public bool IsNotifyPrintResult
        {
            get => Setting.IsNotifyPrintResult;
            set => Save(() => Setting.IsNotifyPrintResult = value);
        }

        public NotificationSetting.DisplayDurations PrintResultDisplayDuration
        {
            get => Setting.PrintResultDisplayDuration;
            set => Save(() => Setting.PrintResultDisplayDuration = value);
        }

        public bool IsAutoRepairConnection
        {
            get => Setting.IsAutoRepairConnection;
            // Also reached from the relay callback registered in the constructor.
            set => Save(() => Setting.IsAutoRepairConnection = value);
        }

        /// <summary> スキャンの進み具合を通知する (変えたら常駐するアプリに伝える) </summary>
        public bool IsNotifyScanProgress
        {
            get => Setting.IsNotifyScanProgress;
            set
            {
                // The setting is saved before the resident app is told, so the change is already
                // stored when the app learns of it.
                Save(() => Setting.IsNotifyScanProgress = value);
                relayService.OnScanNotifySettingChanged();
            }
        }

        /// <summary>
        /// Applies the change, saves without checking the result, and raises the notification under
        /// the caller's property name.
        /// </summary>
        private void Save(Action change, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            change();
            settingService.Save();
            RaisePropertyChanged(propertyName);
        }

        private static IList<T> Values<T>()
        {
            // Example: for an enum with members A = 0 and B = 1, this returns the list [A, B].
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }
    }
}
