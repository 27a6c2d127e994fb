/*
 * Wraps a per-action file setting view model in a dialog used while creating or editing a
 * workflow. OK writes the setting that the inner view model builds back into its shared setting
 * container and then dismisses. Close dismisses without writing, so the container keeps its
 * earlier setting.
 */
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ワークフローのファイルアクションの設定のダイアログ
    /// </summary>
    public class WorkflowFileActionSettingDialogViewModel : MvxViewModel
    {
        private readonly IWorkflowFileActionSettingDialogService service;

        public WorkflowFileActionSettingDialogViewModel(IWorkflowFileActionSettingDialogService service, FileActionSettingViewModelBase fileActionSettingViewModel, WorkflowMode mode)
        {
            this.service = service;
            FileActionSettingViewModel = fileActionSettingViewModel;
            Mode = mode;
        }

        /// <summary> アクションの種類ごとの設定の画面(対応しないアクションなら null) </summary>
        public FileActionSettingViewModelBase FileActionSettingViewModel { get; }

        /// <summary> ワークフローを作るのか変えるのか </summary>
        public WorkflowMode Mode { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());

        /// <summary> 画面で選んだ設定を、ダイアログを開いた側の設定に戻して閉じる </summary>
        public IMvxCommand OkCommand => new MvxCommand(() =>
        {
            // The setting is written before dismissing, so whoever opened the dialog already sees
            // the new setting in the same container when the dialog closes.
            FileActionSettingViewModel.SettingContainer.FileActionSetting = FileActionSettingViewModel.CreateFileActionSetting();
            service.Dismiss();
        });
    }
}
