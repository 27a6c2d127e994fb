namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 残りページ数を設定するページ(ダイアログを開く側が渡す)
    /// </summary>
    public class RemainingPageURLService
    {
    }
}
