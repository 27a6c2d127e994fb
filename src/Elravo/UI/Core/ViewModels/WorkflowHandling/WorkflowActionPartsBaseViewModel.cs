/*
 * Static check of whether a workflow fits the scan-and-save screens. The workflow needs input and
 * output jobs, a filter job when its first output is not an output action, and a first input job
 * that is a scan with readable parameters.
 */
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects.WorkflowHandling;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.WorkflowHandling
{
    /// <summary>
    /// ワークフローのアクションの部品の基底
    /// </summary>
    public abstract class WorkflowActionPartsBaseViewModel : MvxViewModel
    {
        /// <summary>
        /// 画面で扱えるワークフローか(スキャンの入力ジョブと出力ジョブがあり、出力が保存でなければ保存のフィルタージョブがある)
        /// </summary>
        public static bool IsReadableWorkflow(Workflow workflow)
        {
            // Null or empty job lists are rejected before any element is indexed.
            if (workflow == null || workflow.InputJobsCount == 0 || workflow.OutputJobsCount == 0)
            {
                return false;
            }
            if (workflow.OutputJobsList[0].GetWorkflowActionType() != WorkflowActionType.OUTPUT && workflow.FilterJobsCount == 0)
            {
                return false;
            }
            return workflow.InputJobsList[0].GetWorkflowActionType() == WorkflowActionType.SCAN
                && WorkflowJobHelper.CreateScanJobParam(workflow.InputJobsList[0]) != null;
        }
    }
}
