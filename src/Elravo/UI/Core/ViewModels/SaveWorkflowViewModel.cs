/*
 * Names and stores a workflow passed in through Init. SaveCommand validates the name with the file
 * name rules, builds a complete workflow from a partial copy carrying the name, and saves it under
 * its Uuid. It then moves to the workflow list of the information page; any failure shows an error
 * and stays on this screen.
 */
using System;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 作ったワークフローに名前を付けて保存する画面 (保存したら設定画面のワークフローの一覧へ)
    /// </summary>
    public class SaveWorkflowViewModel : MvxViewModel
    {
        private readonly INavigationService navigationService;

        public SaveWorkflowViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        /// <summary> 保存するワークフロー(名前はまだない) </summary>
        public Workflow Workflow { get; private set; }

        /// <summary> ワークフローの名前 </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// 名前を確かめて保存する: 使えない文字があればその知らせ、保存できなければ保存のエラー
        /// </summary>
        public IMvxCommand SaveCommand => new MvxCommand(() =>
        {
            var errorMessageService = Mvx.Resolve<IErrorMessageService>();
            var nameError = Mvx.Resolve<INameValidationService>().ValidateFileName(Name);
            // An unusable character gets the workflow-specific message; every other name error
            // uses the file name message.
            if (nameError != FileNameError.None)
            {
                new ErrorDialogManager().ShowError(nameError == FileNameError.UnusableCharacter
                    ? errorMessageService.GetErrorInfo(WorkflowNameError.UnusableCharacter)
                    : errorMessageService.GetErrorInfo(nameError, null));
                return;
            }
            try
            {
                // Any exception from building or saving, not only a save failure, ends in the same
                // save error.
                var workflow = WorkflowManager.CreateWorkflow(WorkflowManager.CreatePartialWorkflow(Workflow, false, Name, false, false));
                Mvx.Resolve<ISettingStoreService>().SaveWorkflow(workflow.Uuid, workflow);
            }
            catch (Exception)
            {
                new ErrorDialogManager().ShowError(errorMessageService.GetErrorInfo(WorkflowError.Save));
                return;
            }
            // Reached only when both building and saving succeeded.
            navigationService.MoveTo(Pages.INFORMATION, InformationCategory.Workflow);
        });

        /// <summary>
        /// Until Init runs, Workflow is null.
        /// </summary>
        public void Init(Workflow workflow)
        {
            Workflow = workflow;
        }
    }
}
