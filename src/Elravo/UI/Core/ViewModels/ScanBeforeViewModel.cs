/*
 * Runs a basic scan on the current device through the workflow queue. Start loads the device's
 * scan capability and default settings into the parameter panel. Scan resets the page list, error
 * code and counter, then enqueues a workflow with a single scan input job. Progress callbacks
 * update the page count, keep the input job's image paths and record a failure code. The state
 * callback then opens the post-scan page with those paths, shows the recorded error, or just ends
 * the scanning state.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Common.Error;
using Elravo.Functions.WF;
using Elravo.Functions.WF.Job;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.WorkflowHandling;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン画面: 選択中のデバイスでスキャンの設定を選び、ワークフローエンジンでスキャンする。済んだらスキャン後の画面へ
    /// </summary>
    public class ScanBeforeViewModel : MvxViewModel
    {
        private readonly INavigationService navigationService;
        private readonly IDisplayNameService displayNameService;
        /// <summary>
        /// Null until Start finds a device, which keeps ExecuteCommand disabled.
        /// </summary>
        private ScanParam defaultScanParam;
        /// <summary>
        /// Id returned by Enqueue, used by CancelCommand to remove the queued workflow.
        /// </summary>
        private string registerID;
        private IList<string> scannedPages = new List<string>();
        /// <summary>
        /// Generic until a failed progress report brings a specific code.
        /// </summary>
        private ElravoCoreErrorCode errorCode = ElravoCoreErrorCode.ElravoCoreErrorGeneric;
        private bool isScanning;
        private int scannedPageCount;

        public ScanBeforeViewModel(INavigationService navigationService, IDisplayNameService displayNameService)
        {
            this.navigationService = navigationService;
            this.displayNameService = displayNameService;
        }

        /// <summary> スキャンの設定 </summary>
        public ScanParametersPanelViewModel ScanParametersPanel { get; } = new ScanParametersPanelViewModel();

        /// <summary> 実行ボタンの名前 </summary>
        public string FunctionName => displayNameService.Get(Function.Scan);

        /// <summary> スキャンしている </summary>
        public bool IsScanning
        {
            get => isScanning;
            private set => SetProperty(ref isScanning, value);
        }

        /// <summary> スキャンしたページの数 </summary>
        public int ScannedPageCount
        {
            get => scannedPageCount;
            private set => SetProperty(ref scannedPageCount, value);
        }

        /// <summary> 実行ボタン: スキャンする </summary>
        public IMvxCommand ExecuteCommand => new MvxCommand(Scan, () => !IsScanning && defaultScanParam != null);

        /// <summary> スキャンをやめる </summary>
        public IMvxCommand CancelCommand => new MvxCommand(() => QueueManager.GetInstance().Remove(registerID), () => IsScanning);

        /// <summary> ホーム画面へ </summary>
        public IMvxCommand HomeCommand => new MvxCommand(() => navigationService.MoveTo(Pages.HomePage));

        /// <summary>
        /// 画面を出した: 選択中のデバイスのスキャンの機能(知らなければデバイスに尋ねる)と、基本スキャンの既定の設定で設定を並べる
        /// </summary>
        public override void Start()
        {
            var context = ApplicationService.Instance.DeviceManager?.CurrentDevice;
            if (context == null)
            {
                // Without a device the panel stays empty and defaultScanParam stays null.
                return;
            }
            // Filled first, since the defaults and the panel below read context.ScanCapability.
            context.FillScanCapabilityIfUnknown();
            defaultScanParam = Mvx.Resolve<IDefaultSettingService>().GetDefaultScanSettings(context.DeviceInfoCapability, Mvx.Resolve<ILocalizeService>(),
                context.ScanCapability, PresetSettingType.None, ScanMode.BasicScan);
            ScanParametersPanel.Load(context.DeviceInfoCapability, context.ScanCapability, defaultScanParam);
        }

        /// <summary>
        /// スキャンの入力ジョブひとつのワークフローを待ち行列に入れる
        /// </summary>
        private void Scan()
        {
            var deviceInfo = ApplicationService.Instance.CurrentDevice;
            // The panel builds the scan parameters from the defaults loaded in Start.
            var scanJob = ScanJobParam.CreateBuilder().SetDeviceInfo(deviceInfo).SetScanParam(ScanParametersPanel.GetScanParam(defaultScanParam)).Build();
            var workflow = Workflow.CreateBuilder()
                .AddInputJobs(SerializedJob.CreateBuilder().SetJobId(WorkflowJobHelper.ScanJobId).SetJobData(scanJob.ToByteString()).Build())
                .BuildPartial();
            // Reset before enqueueing so results of an earlier run cannot carry over, such as an
            // old error code after a later successful scan.
            scannedPages = new List<string>();
            errorCode = ElravoCoreErrorCode.ElravoCoreErrorGeneric;
            ScannedPageCount = 0;
            IsScanning = true;
            // Only the state and progress callbacks are given; the other arguments are null apart
            // from the high-end model flag.
            registerID = QueueManager.GetInstance().Enqueue(workflow, OnWorkflowState, OnWorkflowProgress, null, null, null, deviceInfo.IsHighEndModel, null);
        }

        private void OnWorkflowProgress(WorkflowProgress progress)
        {
            switch (progress.JobState)
            {
                case JobState.InProgress:
                    // TotalNum is shown as the scanned page count while the job runs.
                    ScannedPageCount = progress.JobProgress.TotalNum;
                    break;
                // Only the input job's completion carries the pages; completions of other job
                // kinds are ignored.
                case JobState.Completed when progress.JobKind == JobKind.Input:
                    scannedPages = progress.JobResult.ImagePathArray;
                    break;
                case JobState.Failed:
                    // Falls back to the generic code when the result has no error info.
                    errorCode = progress.JobResult.ElravoErrorInfo?.ElravoCoreErrorCode ?? ElravoCoreErrorCode.ElravoCoreErrorGeneric;
                    break;
            }
        }

        /// <summary> 済んだらスキャンしたページを持ってスキャン後の画面へ、失敗ならその理由を知らせる </summary>
        private void OnWorkflowState(WorkflowStateResult state)
        {
            switch (state.State)
            {
                case WorkflowState.Completed:
                    IsScanning = false;
                    var scannedData = new ScannedData { Pages = scannedPages };
                    // The page list is the one kept at input completion, empty if none arrived;
                    // navigation, like the error dialog below, goes through the main thread
                    // service.
                    Mvx.Resolve<IMainThreadService>().InvokeOnMainThreadSynchronously(() => navigationService.MoveTo(Pages.SCAN_AFTER, scannedData));
                    break;
                case WorkflowState.Error:
                    IsScanning = false;
                    var errorInfo = WorkflowExecutor.GetErrorInfo(errorCode, ApplicationService.Instance.CurrentDevice);
                    Mvx.Resolve<IMainThreadService>().InvokeOnMainThreadSynchronously(() => new ErrorDialogManager().ShowError(errorInfo));
                    break;
                // Cancellation only ends the scanning state, with no message.
                case WorkflowState.Cancelled:
                    IsScanning = false;
                    break;
            }
        }
    }
}
