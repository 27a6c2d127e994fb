/*
 * Backs the dialog that edits a workflow's scan settings. A scan-parameters panel is built lazily
 * from the current device and the listener's ScanParam. The edited values are written back to the
 * listener on OK or after the advanced-settings dialog returns. Until ApplyToListener copies them
 * out, the panel holds its own working values. Closing is delegated to the caller-supplied action,
 * which OK also invokes after applying.
 */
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
            /// <summary> ワークフローのスキャンの設定 (ダイアログの OK で変わる) </summary>
            ScanParam ScanParam { get; set; }
        }

        /// <summary>
        /// Supplied by the opener and run by both CloseCommand and OkCommand, so the caller decides
        /// what closing means.
        /// </summary>
        private readonly Action closeAction;
        /// <summary>
        /// Created on the first access of ScanParametersPanel and reused afterwards, so edits
        /// persist between OK and the advanced dialog.
        /// </summary>
        private ScanParametersPanelViewModel scanParametersPanel;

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
        /// 選択中のデバイスのスキャンの設定 (スキャンの画面と同じ)。ワークフローのスキャンの設定から始める
        /// </summary>
        public ScanParametersPanelViewModel ScanParametersPanel => scanParametersPanel ?? (scanParametersPanel = CreateScanParametersPanel());

        /// <summary> 設定をワークフローのスキャンの設定にして閉じる </summary>
        public IMvxCommand OkCommand => new MvxCommand(() =>
        {
            // Apply first so the listener already holds the new settings by the time the close
            // action runs.
            ApplyToListener();
            closeAction();
        });

        /// <summary>
        /// 選択中のデバイスでの詳細スキャン設定のダイアログを、スキャンの設定に出す(閉じるまで戻らない)。閉じたらワークフローのスキャンの設定にする
        /// </summary>
        public void ShowAdvancedSetting()
        {
            ScanParametersPanel.AdvancedSettingCommand.Execute();
            // Runs after the advanced dialog has returned; the panel's current values are written
            // back whether or not the user changed anything.
            ApplyToListener();
        }

        private ScanParametersPanelViewModel CreateScanParametersPanel()
        {
            var device = ApplicationService.Instance.DeviceManager?.CurrentDevice;
            var panel = new ScanParametersPanelViewModel();
            // Without a current device, or without a setting to start from, the panel is returned
            // unloaded.
            if (device != null && Listener?.ScanParam != null)
            {
                // The capability is filled before Load, which reads device.ScanCapability.
                device.FillScanCapabilityIfUnknown();
                panel.Load(device.DeviceInfoCapability, device.ScanCapability, Listener.ScanParam);
            }
            return panel;
        }

        private void ApplyToListener()
        {
            if (Listener?.ScanParam != null)
            {
                // The current setting is passed in, and the returned value replaces it on the
                // listener.
                Listener.ScanParam = ScanParametersPanel.GetScanParam(Listener.ScanParam);
            }
        }
    }
}
