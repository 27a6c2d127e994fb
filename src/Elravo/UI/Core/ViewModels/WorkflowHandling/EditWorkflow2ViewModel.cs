using System.Linq;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// ワークフローを編集する画面: 保存の設定を変えて、同じワークフローとして保存する
    /// </summary>
    public class EditWorkflow2ViewModel : WorkflowEditPageViewModelBase
    {
        public EditWorkflow2ViewModel(INavigationService navigationService)
            : base(navigationService)
        {
        }

        protected override WorkflowMode Mode => WorkflowMode.Edit;

        /// <summary> 編集するワークフロー </summary>
        public WorkflowDisplayObject Workflow { get; private set; }

        /// <summary> 保存して一覧へ戻る </summary>
        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            var workflow = Workflow.Workflow.ToBuilder().ClearOutputJobs().ClearFilterJobs().AddOutputJobs(CreateSaveJob()).BuildPartial();
            Mvx.Resolve<ISettingStoreService>().SaveWorkflow(workflow.Uuid, WorkflowManager.CreateWorkflow(workflow));
            BackToWorkflowList();
        });

        public void Init(WorkflowDisplayObject workflow)
        {
            Workflow = workflow;
            var saveJob = workflow.Workflow.OutputJobsList.Concat(workflow.Workflow.FilterJobsList)
                .FirstOrDefault(job => job.JobId == WorkflowJobHelper.GetJobId(ValueObjects.ScanAction.SaveFileToLocal));
            if (saveJob == null)
            {
                FillDefaultSaveSetting();
                return;
            }
            SettingContainer.FileActionSetting = WorkflowJobHelper.CreateSaveFileToLocalJobParam(saveJob).FileActionSetting;
        }
    }
}
