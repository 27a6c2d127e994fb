/*
 * Declares the contract of the dialog that shows web pages, with the dialog kinds, the browser
 * settings passed to each Show and the optional buttons. Also declares an internet availability
 * check. Show takes a dialog type, a URL and settings, plus optional buttons and callbacks for
 * navigation completed, closing by the close button, and window disposal.
 */
using System;
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// Web ページを表示するダイアログの種類
    /// </summary>
    public enum WebViewDialogType
    {
        Default,
        Simple,
        WINDOW,
        WINDOW_MODEL,
        Support,
        MachineSetting,
        Offering,
        LoginPage,
        LoadUrlToWebView,
        LoadHtmlToWebView,
    }

    /// <summary>
    /// WebView2 の設定 (既定値は WebView2 と同じ)
    /// </summary>
    public class WebView2Settings
    {
        /// <summary>
        /// Each property carries a WebView2 setting of the same name. A new instance enables every
        /// one except password autosave.
        /// </summary>
        public bool AreBrowserAcceleratorKeysEnabled { get; set; } = true;
        public bool AreDefaultContextMenusEnabled { get; set; } = true;
        public bool AreDefaultScriptDialogsEnabled { get; set; } = true;
        public bool AreDevToolsEnabled { get; set; } = true;
        public bool AreHostObjectsAllowed { get; set; } = true;
        public bool IsBuiltInErrorPageEnabled { get; set; } = true;
        public bool IsGeneralAutofillEnabled { get; set; } = true;
        /// <summary>
        /// Has no initializer, so it starts false, unlike all the other flags.
        /// </summary>
        public bool IsPasswordAutosaveEnabled { get; set; }
        public bool IsPinchZoomEnabled { get; set; } = true;
        public bool IsReputationCheckingRequired { get; set; } = true;
        public bool IsScriptEnabled { get; set; } = true;
        public bool IsStatusBarEnabled { get; set; } = true;
        public bool IsSwipeNavigationEnabled { get; set; } = true;
        public bool IsWebMessageEnabled { get; set; } = true;
        public bool IsZoomControlEnabled { get; set; } = true;
    }

    /// <summary>
    /// Web ページを表示するダイアログのボタン
    /// </summary>
    public class WebViewDialogButton
    {
        public bool ShouldShow { get; set; }

        public string Title { get; set; }

        public Action PressedAction { get; set; }
    }

    /// <summary>
    /// Web ページを表示するダイアログ
    /// </summary>
    public interface IWebViewDialogService
    {
        /// <summary>
        /// Only the type, URL and settings have no default. The closing button is shown and the
        /// button area hidden unless the caller says otherwise, and every other argument defaults
        /// to null.
        /// </summary>
        void Show(WebViewDialogType webViewDialogType, string url,
                WebView2Settings webView2Settings, bool shouldShowClosingButton = true,
                Action closingCommandAction = null, bool shouldShowButtonArea = false,
                WebViewDialogButton cancelButton = null, WebViewDialogButton actionButton = null,
                string offeringTitle = null, string modelNameObject = null,
                Action webViewNavigationCompletedAction = null, Action webViewClosedByClosebuttonAction = null,
                Action onBeforeWindowDisposedAction = null);

        void ShowErrorDialog(string titleKey, string messageKey, Action closingCommandAction);

        void Dismiss();

        /// <summary>
        /// Asynchronous, so callers should await it before relying on the cleared data.
        /// </summary>
        Task ClearWebViewUserDataAsync();
    }

    /// <summary>
    /// インターネット接続
    /// </summary>
    public interface IInternetService
    {
        bool IsInternetAvailable();
    }
}
