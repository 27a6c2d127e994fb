/*
 * Runs a workflow through the shared queue manager and shows its progress. Init stores the
 * workflow, and Start validates and enqueues it with two callbacks, keeping the returned id so
 * Cancel can remove it. The progress callback tracks the page count and the failing job's error
 * code. The state callback publishes the state and, on Error, shows a dialog built from that code.
 */
using Elravo.Common.Error;
using Elravo.Functions.WF;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// ワークフローを実行する画面: プッシュワークフローと同じようにワークフローエンジンで行い、状態とページ数を出す
    /// </summary>
    public class RunWorkflowViewModel : MvxViewModel
    {
        private readonly INavigationService navigationService;
        private string registerID;
        private WorkflowState state = WorkflowState.Waiting;
        private int pageCount;
        /// <summary>
        /// Stays generic until a failed job reports a specific code, and is read only when the
        /// workflow ends in Error.
        /// </summary>
        private ElravoCoreErrorCode errorCode = ElravoCoreErrorCode.ElravoCoreErrorGeneric;

        public RunWorkflowViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        /// <summary> 実行するワークフロー </summary>
        public WorkflowDisplayObject Workflow { get; private set; }

        /// <summary> ワークフローの状態 </summary>
        public WorkflowState State
        {
            get => state;
            private set => SetProperty(ref state, value);
        }

        /// <summary> 処理したページの数 </summary>
        public int PageCount
        {
            get => pageCount;
            private set => SetProperty(ref pageCount, value);
        }

        /// <summary> やめる </summary>
        public IMvxCommand CancelCommand => new MvxCommand(() => QueueManager.GetInstance().Remove(registerID));

        /// <summary> 設定画面のワークフローの一覧へ戻る </summary>
        public IMvxCommand BackCommand => new MvxCommand(() => navigationService.MoveTo(Pages.INFORMATION, InformationCategory.Workflow));

        public void Init(WorkflowDisplayObject workflow)
        {
            Workflow = workflow;
        }

        /// <summary> 画面を出した: ワークフローを待ち行列に入れる </summary>
        public override void Start()
        {
            var workflow = WorkflowManager.CreateValidatedWorkflow(Workflow.Workflow, false);
            // Init must have run before Start, because Workflow is read here. A missing current
            // device counts as not high-end.
            registerID = QueueManager.GetInstance().Enqueue(workflow, OnWorkflowState, OnWorkflowProgress, null, null, null,
                ApplicationService.Instance.CurrentDevice?.IsHighEndModel ?? false, null);
        }

        private void OnWorkflowProgress(WorkflowProgress progress)
        {
            if (progress.JobState == JobState.InProgress)
            {
                // Each in-progress report sets the count to the job's TotalNum; completed or other
                // reports leave it unchanged.
                PageCount = progress.JobProgress.TotalNum;
            }
            else if (progress.JobState == JobState.Failed)
            {
                // A failure that carries no error info falls back to the generic code.
                errorCode = progress.JobResult.ElravoErrorInfo?.ElravoCoreErrorCode ?? ElravoCoreErrorCode.ElravoCoreErrorGeneric;
            }
        }

        /// <summary> 失敗したらその理由を知らせる </summary>
        private void OnWorkflowState(WorkflowStateResult result)
        {
            State = result.State;
            if (result.State == WorkflowState.Error)
            {
                // Uses whatever code the progress callback last recorded, or the generic code if
                // no job failure was reported.
                var errorInfo = WorkflowExecutor.GetErrorInfo(errorCode, ApplicationService.Instance.CurrentDevice);
                // The dialog is shown on the main thread and waited for synchronously, since this
                // callback comes from the workflow engine.
                Mvx.Resolve<IMainThreadService>().InvokeOnMainThreadSynchronously(() => new ErrorDialogManager().ShowError(errorInfo));
            }
        }
    }
}
