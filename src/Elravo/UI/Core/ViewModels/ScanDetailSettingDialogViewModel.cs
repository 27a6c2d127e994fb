/*
 * Backs the scan detail setting dialog: it hands the view the device info, scan capability,
 * workflow mode and scan mode given by its caller, unchanged, and offers a close command that asks
 * the dialog service to dismiss.
 */
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャンの詳細設定ダイアログ
    /// </summary>
    public class ScanDetailSettingDialogViewModel : MvxViewModel
    {
        private readonly IScanDetailSettingDialogService service;

        public ScanDetailSettingDialogViewModel(IScanDetailSettingDialogService service, DeviceInfoCapability devInfo, ScanCapability scanCapability, WorkflowMode mode, ScanMode scanMode)
        {
            this.service = service;
            DevInfo = devInfo;
            ScanCapability = scanCapability;
            Mode = mode;
            // All four values are fixed at construction; nothing here checks them for null or
            // reads them.
            ScanMode = scanMode;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceInfoCapability DevInfo { get; }

        /// <summary> デバイスのスキャン能力 </summary>
        public ScanCapability ScanCapability { get; }

        /// <summary> ワークフロー設定の目的 </summary>
        public WorkflowMode Mode { get; }

        /// <summary> スキャンの種類 </summary>
        public ScanMode ScanMode { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
