/*
 * Declares the dialog that asks whether copying continues. It has a settable DialogAlive flag,
 * separate updates for the message and the title, and GetCopyContinueListener to reach the
 * listener. The listener interface has no members.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// コピーを続けるかを尋ねるダイアログ
    /// </summary>
    public interface ICopyContinueDialogService
    {
        bool DialogAlive { get; set; }
        ICopyContinueDialogListener GetCopyContinueListener();
        void Show(ICopyContinueDialogListener listener, string title, string warningMessageTitle, string warningMessage);
        void UpdateMessage(string message);
        void UpdateTitle(string title);
        void Dismiss();
    }

    /// <summary>
    /// コピーを続けるかを尋ねるダイアログを出した側
    /// </summary>
    public interface ICopyContinueDialogListener
    {
    }
}
