using System;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// ワークフローのスキャンの設定
    /// </summary>
    public class WorkflowSettingViewModel : MvxViewModel, IAdvancedScanSettingDialogListener
    {
        /// <summary>
        /// 設定の画面を使う側
        /// </summary>
        public interface IWorkflowSettingViewModelListener
        {
        }

        private readonly Action closeAction;

        public WorkflowSettingViewModel(Action closeAction, bool isHighEndModel, ScanMode scanMode, IWorkflowSettingViewModelListener listener)
        {
            this.closeAction = closeAction;
            IsHighEndModel = isHighEndModel;
            ScanMode = scanMode;
            Listener = listener;
        }

        /// <summary> 上位機種(詳細スキャン設定で設定する) </summary>
        public bool IsHighEndModel { get; }

        public ScanMode ScanMode { get; }

        public IWorkflowSettingViewModelListener Listener { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(closeAction);

        /// <summary>
        /// 選択中のデバイスでの詳細スキャン設定のダイアログを出す(閉じるまで戻らない)
        /// </summary>
        public void ShowAdvancedSetting()
        {
            var device = ApplicationService.Instance.DeviceManager?.CurrentDevice;
            var capability = UIScanDisplayCapability.CreateUIScanDisplayCapability(device?.ScanCapability ?? ScanCapability.CreateBuilder().Build(),
                device?.DeviceInfoCapability, ScanMode == ScanMode.PushScan);
            var setting = new UIScanDisplaySetting();
            var panel = new ScanParametersPanelViewModel { DeviceInfoCapability = device?.DeviceInfoCapability };
            Mvx.Resolve<IAdvancedScanSettingDialogService>().Show(panel, capability, setting, new UIScanDisplaySetting(setting), panel,
                PresetSettingType.None, AdvancedScanSettingCategory.BasicScan, ScanMode);
        }
    }
}
