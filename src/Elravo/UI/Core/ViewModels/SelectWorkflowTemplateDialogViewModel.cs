using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ワークフローのひな形を選ぶダイアログ
    /// </summary>
    public class SelectWorkflowTemplateDialogViewModel : MvxViewModel
    {
        private readonly ISelectWorkflowTemplateDialogService service;

        public SelectWorkflowTemplateDialogViewModel(ISelectWorkflowTemplateDialogService service)
        {
            this.service = service;
        }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
