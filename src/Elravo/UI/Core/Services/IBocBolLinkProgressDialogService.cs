/*
 * Declares a progress dialog for linking a device to an account, opened with ShowDialog and driven
 * by OnNext, OnFailed and OnCompleted.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスとアカウントを結び付ける進み具合のダイアログ
    /// </summary>
    public interface IBocBolLinkProgressDialogService
    {
        void ShowDialog();
        void Dismiss();
        void OnNext();
        void OnFailed();
        void OnCompleted();
    }
}
