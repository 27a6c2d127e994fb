/*
 * Declares the workflow guidance dialog. Show takes the listener and two flags: whether the
 * show-next-time choice is available and whether a workflow can be created. The listener interface
 * declares no members.
 */
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ワークフローの案内ダイアログ
    /// </summary>
    public interface IWorkflowGuidanceDialogService
    {
        void Show(IWorkflowGuidanceDialogListener listener, bool canControlShowNextTime, bool canCreateWorkflow);
        IWorkflowGuidanceDialogListener GetListener();
        void Dismiss();
    }

    /// <summary>
    /// ワークフローの案内ダイアログを出した側
    /// </summary>
    public interface IWorkflowGuidanceDialogListener
    {
    }
}
