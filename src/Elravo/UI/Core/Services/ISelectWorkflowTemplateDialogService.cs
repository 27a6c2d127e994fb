/*
 * Declares the dialog for choosing a workflow template. Show takes the caller as listener,
 * GetListener returns it and Dismiss closes the dialog. The listener interface declares no
 * members.
 */
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ワークフローのひな形を選ぶダイアログ
    /// </summary>
    public interface ISelectWorkflowTemplateDialogService
    {
        void Show(ISelectWorkflowTemplateDialogListener listener);
        ISelectWorkflowTemplateDialogListener GetListener();
        void Dismiss();
    }

    /// <summary>
    /// ひな形を選ぶダイアログを出した側
    /// </summary>
    public interface ISelectWorkflowTemplateDialogListener
    {
    }
}
