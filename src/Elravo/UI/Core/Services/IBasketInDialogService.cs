namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// バスケットインダイアログ (サプライのオンライン購入)
    /// </summary>
    public interface IBasketInDialogService
    {
        /// <summary>バスケットインダイアログを閉じる</summary>
        void Dismiss();
    }
}
