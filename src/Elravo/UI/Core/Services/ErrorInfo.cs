/*
 * Immutable text for showing errors: a plain message with its title, and a confirmation form that
 * adds the labels of its two buttons.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// エラーとして出すメッセージと見出し
    /// </summary>
    public class ErrorInfo
    {
        public ErrorInfo(string message, string title)
        {
            Message = message;
            Title = title;
        }

        public string Message { get; }

        public string Title { get; }
    }

    /// <summary>
    /// 確認ダイアログで出すエラー(見出し、メッセージ、二つのボタンの名前)
    /// </summary>
    public class ConfirmDialogErrorInfo
    {
        /// <summary>
        /// The title comes first here, while ErrorInfo takes the message first; all parameters are
        /// strings, so swapping them still compiles.
        /// </summary>
        public ConfirmDialogErrorInfo(string title, string message, string okButtonTitle, string cancelButtonTitle)
        {
            Title = title;
            Message = message;
            OkButtonTitle = okButtonTitle;
            CancelButtonTitle = cancelButtonTitle;
        }

        public string Title { get; }

        public string Message { get; }

        /// <summary> 進むボタン(保存せずに閉じる、破棄する) </summary>
        public string OkButtonTitle { get; }

        /// <summary> やめるボタン </summary>
        public string CancelButtonTitle { get; }
    }
}
