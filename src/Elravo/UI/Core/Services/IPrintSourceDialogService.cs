/*
 * Declares the dialog for picking what to print. Show registers the listener, ItemSelected takes
 * the chosen PrintSource, and the listener's PrintSourceSelected is the callback for a selection.
 */
using Elravo.UI.Core.ViewModels;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 印刷するものを選ぶダイアログ
    /// </summary>
    public interface IPrintSourceDialogService
    {
        void Show(IPrintSourceDialogListener listener);
        void Dismiss();
        void ItemSelected(PrintSource printSource);
    }

    /// <summary>
    /// 印刷するものを選ぶダイアログを出した側
    /// </summary>
    public interface IPrintSourceDialogListener
    {
        /// <summary> 印刷するものが選ばれた </summary>
        void PrintSourceSelected(PrintSource printSource);
    }
}
