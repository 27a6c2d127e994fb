using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ワークフローの案内ダイアログ
    /// </summary>
    public class WorkflowGuidanceDialogViewModel : MvxViewModel
    {
        private readonly IWorkflowGuidanceDialogService service;

        public WorkflowGuidanceDialogViewModel(IWorkflowGuidanceDialogService service, bool canControlShowNextTime, bool canCreateWorkflow)
        {
            this.service = service;
            CanControlShowNextTime = canControlShowNextTime;
            CanCreateWorkflow = canCreateWorkflow;
        }

        /// <summary> 「次回から表示しない」を選べるか </summary>
        public bool CanControlShowNextTime { get; }

        /// <summary> ワークフローを作れるか </summary>
        public bool CanCreateWorkflow { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());

        /// <summary> 案内のページ </summary>
        public enum WorkflowGuidancePage
        {
            WorkflowFirst,
            GettingInformation,
            LaunchNotifier,
            KeyCreation,
            Custom,
            InputKey,
            Worflow,
            RefectWorkflowStart,
        }

        /// <summary> 案内する内容の種類 </summary>
        public enum ContentType
        {
            Standard,
            HasSeparator,
            Advanced,
            MetadataExtraction,
            HighModel,
            MonochromeHighModel,
            MonochromeStandard,
        }
    }
}
