/*
 * Declares the workflow scan setting dialog, shown with a high-end model flag. The
 * WorkflowSettingViewModel property gives the view model that CreateWorkflowViewModel builds.
 */
using Elravo.UI.Core.ViewModels.WorkflowHandling;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ワークフローのスキャンの設定のダイアログ(上位機種は詳細スキャン設定)
    /// </summary>
    public interface IWorkflowSettingDialogService
    {
        void Show(bool isHighEndModel);

        /// <summary> ダイアログを出さずに設定の画面を作る(WorkflowSettingViewModel で受け取る) </summary>
        void CreateWorkflowViewModel(bool isHighEndModel, ScanMode scanMode, WorkflowSettingViewModel.IWorkflowSettingViewModelListener listener);

        WorkflowSettingViewModel WorkflowSettingViewModel { get; }
    }
}
