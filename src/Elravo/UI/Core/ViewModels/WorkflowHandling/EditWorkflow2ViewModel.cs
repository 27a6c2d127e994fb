/*
 * Edits an existing workflow's scan and save settings and stores the result under the same
 * identifier. Init takes the scan parameters from the first input job that yields them and the
 * save setting from the first save job, falling back to defaults. Save rebuilds the job lists,
 * replacing only scan and save jobs and keeping every other job in its place.
 */
using System.Linq;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// ワークフローを編集する画面: スキャンと保存の設定を変えて、同じワークフローとして保存する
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

        /// <summary> 保存して一覧へ戻る: 編集したスキャンのジョブと保存のジョブだけを置き換え、ほかのジョブは残す </summary>
        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            var original = Workflow.Workflow;
            var saveJobId = WorkflowJobHelper.GetJobId(ValueObjects.ScanAction.SaveFileToLocal);
            // Local function used for both the filter and the output lists: any job with the save
            // job id is replaced by a fresh save job built from the current setting.
            SerializedJob Edited(SerializedJob job) => job.JobId == saveJobId ? CreateSaveJob() : job;
            // Scan jobs are rebuilt only when ScanParam is set. Each one keeps its own job
            // parameters, including its device info, while its scan settings are replaced.
            var builder = original.ToBuilder().ClearInputJobs().ClearFilterJobs().ClearOutputJobs()
                .AddRangeInputJobs(original.InputJobsList.Select(job => job.JobId == WorkflowJobHelper.ScanJobId && ScanParam != null ? CreateScanJob(WorkflowJobHelper.CreateScanJobParam(job)) : job))
                .AddRangeFilterJobs(original.FilterJobsList.Select(Edited))
                .AddRangeOutputJobs(original.OutputJobsList.Select(Edited));
            // A workflow with no save job among its filters or outputs gets one appended as its
            // last output job.
            if (!original.FilterJobsList.Concat(original.OutputJobsList).Any(job => job.JobId == saveJobId))
            {
                builder.AddOutputJobs(CreateSaveJob());
            }
            var workflow = builder.BuildPartial();
            Mvx.Resolve<ISettingStoreService>().SaveWorkflow(workflow.Uuid, WorkflowManager.CreateWorkflow(workflow));
            BackToWorkflowList();
        });

        public void Init(WorkflowDisplayObject workflow)
        {
            Workflow = workflow;
            Context?.FillScanCapabilityIfUnknown();
            ScanParam = workflow.Workflow.InputJobsList.Select(WorkflowJobHelper.CreateScanParam).FirstOrDefault(param => param != null);
            // Output jobs are searched before filter jobs, so if both hold a save job, the output
            // job supplies the setting.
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
