using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ワークフローの管理(一覧)
    /// </summary>
    public class WorkflowManagementViewModel : MvxViewModel
    {
        /// <summary> 管理者としてワークフローを編集するモードか </summary>
        public bool IsWorkflowAdminMode { get; set; }
    }
}
