using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ワークフローの案内ダイアログ
    /// </summary>
    public class WorkflowGuidanceDialogViewModel : MvxViewModel
    {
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
