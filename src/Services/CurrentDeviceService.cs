/*
 * Holds the workflow's current device, loaded from and saved to the setting store, and runs one
 * registered callback whenever the device is replaced.
 */
using System;

using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.Services;
using Elravo.UI.Grpc;

using MvvmCross.Platform;

using global::Grpc.Net.Client;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Workflow内に1つのみのDevice情報を保持する
    /// </summary>
    public class CurrentDeviceService : ICurrentDeviceService
    {
        /// <summary>
        /// Deviceが更新された際の処理
        /// </summary>
        private Action actionOnFileChanged;

        private readonly GrpcChannel channel;
        /// <summary>
        /// 設定情報を保存するサービス
        /// </summary>
        private ISettingStoreService settingStoreService;

        /// <summary>
        /// Device情報
        /// </summary>
        public DeviceInfoCapability CurrentDevice { get; private set; }

        public CurrentDeviceService()
        {
            // Resolved from the MvvmCross container, so ISettingStoreService must be registered
            // before this service is created; the saved device is loaded at once.
            this.settingStoreService = Mvx.Resolve<ISettingStoreService>();
            this.CurrentDevice = this.settingStoreService.LoadCurrentDevice();
            this.channel = GrpcService.GetChannel(PortUtils.GetGrpcPort());
        }

        /// <summary>
        /// Deviceが更新された際のアクションを指定する
        /// </summary>
        public void SetActionOnFileChanged(Action action)
        {
            // Only one callback is kept; a later call replaces the earlier one.
            this.actionOnFileChanged = action;
        }

        /// <summary>
        /// Device情報を更新する
        /// </summary>
        public void UpdateCurrentDevice(DeviceInfoCapability value)
        {
            this.CurrentDevice = value;
            // Saved before the callback runs, so the new device is persisted before any listener
            // reacts.
            this.settingStoreService.SaveCurrentDevice(this.CurrentDevice);
            this.actionOnFileChanged?.Invoke();
        }
    }
}
