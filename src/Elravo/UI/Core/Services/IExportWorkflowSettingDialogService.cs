/*
 * Declares a dialog that is opened with the workflows offered for export and closed with Dismiss.
 */
using System.Collections.Generic;
using Elravo.UI.Core.DisplayObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// エクスポートするワークフローを選ぶダイアログ
    /// </summary>
    public interface IExportWorkflowSettingDialogService
    {
        void Show(IEnumerable<WorkflowDisplayObject> exportWorkflows);

        void Dismiss();
    }
}
