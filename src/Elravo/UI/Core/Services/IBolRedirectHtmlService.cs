namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ログイン完了後に表示するページ
    /// </summary>
    public interface IBolRedirectHtmlService
    {
        /// <summary> ページの HTML。作れなければ null </summary>
        string GetRedirectHtml();
    }
}
