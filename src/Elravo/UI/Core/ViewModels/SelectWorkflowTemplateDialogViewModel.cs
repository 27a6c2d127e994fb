/*
 * Lists the workflow templates for ApplicationService's current device, building the list once in
 * the constructor. Picking a template closes the dialog and opens workflow creation with that
 * function.
 */
using System.Collections.Generic;
using System.Linq;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Platform;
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
            var functionDisplayService = Mvx.Resolve<IFunctionDisplayService>();
            // Each template uses its category name, an empty tooltip and the same category icon
            // for both the normal and the pressed state.
            Templates = Mvx.Resolve<IFunctionListService>().GetWFLFunctionList(ApplicationService.Instance.CurrentDevice)
                .Select(function => new FunctionDisplayObject(function, functionDisplayService.GetWorkflowCategoryDisplayName(function), string.Empty,
                    functionDisplayService.GetWorkflowCategoryIconName(function), functionDisplayService.GetWorkflowCategoryIconName(function)))
                .ToList();
        }

        /// <summary> 選べるひな形 </summary>
        public IList<FunctionDisplayObject> Templates { get; }

        /// <summary> ひな形を選ぶ: ワークフローを作る画面へ </summary>
        public IMvxCommand SelectCommand => new MvxCommand<Function>(template =>
        {
            // The dialog is dismissed before navigating, and the chosen Function is passed as the
            // navigation parameter.
            service.Dismiss();
            Mvx.Resolve<INavigationService>().MoveTo(Pages.CREATE_WORKFLOW, template);
        });

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
