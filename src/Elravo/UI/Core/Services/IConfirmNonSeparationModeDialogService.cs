/*
 * Declares showing the non-separation mode confirmation dialog for a listener, and closing it. The
 * listener interface has no members and only tags the caller.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 分割しないモードの確認ダイアログ
    /// </summary>
    public interface IConfirmNonSeparationModeDialogService
    {
        void Show(IConfirmNonSeparationModeDialogListener listener);
        void Dismiss();
    }

    /// <summary>
    /// 分割しないモードの確認ダイアログを出した側
    /// </summary>
    public interface IConfirmNonSeparationModeDialogListener
    {
    }
}
