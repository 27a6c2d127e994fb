namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// どこから開いたか (エラーログ送信用データ)
    /// </summary>
    public enum StartFrom
    {
        Bookmark,
        Offering,
    }
}
