/*
 * Declares the remaining-page setting dialog, opened with a RemainingPageURLService instance and
 * closed by Dismiss.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 残りページ数の設定ダイアログ
    /// </summary>
    public interface IRemainingPageSettingDialogService
    {
        void Show(RemainingPageURLService remainingPageURLService);

        void Dismiss();
    }
}
