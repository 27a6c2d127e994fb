using System.Collections.Generic;
using System.Linq;
using Elravo.UI.Core.DisplayObjects;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// エクスポートするワークフローを選ぶダイアログ
    /// </summary>
    public class ExportWorkflowSettingViewModel : MvxViewModel
    {
        private readonly IExportWorkflowSettingDialogService service;

        public ExportWorkflowSettingViewModel(IExportWorkflowSettingDialogService service, IEnumerable<WorkflowDisplayObject> exportWorkflows)
        {
            this.service = service;
            ExportWorkflows = exportWorkflows.ToList();
        }

        /// <summary> エクスポートできるワークフロー </summary>
        public IReadOnlyList<WorkflowDisplayObject> ExportWorkflows { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
