/*
 * Opens a URI, given as a string, in the default browser.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 既定のブラウザで開く
    /// </summary>
    public interface IWebBrowserService
    {
        void Open(string uri);
    }
}
