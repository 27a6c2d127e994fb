/*
 * Declares a message dialog, its types, its buttons and the listener that hears which button was
 * pressed. Show takes the listener and the buttons; each button carries a title and a sync or
 * async action. GetListener returns the listener.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// メッセージダイアログの種類
    /// </summary>
    public enum MessageDialogType
    {
        /// <summary>
        /// Several names share a value: INFORMATION equals INFO (0), Message is 1, and so on up to
        /// ERROR, which Error equals at 10. Shared names cannot both be switch cases.
        /// </summary>
        INFO,
        INFORMATION = INFO,
        Message,
        QUESTION,
        ConfirmOnly,
        Single,
        Warning,
        AppWarning,
        WarnError,
        AlertMessage,
        Warning2,
        ERROR,
        Error = ERROR,
    }

    /// <summary>
    /// メッセージダイアログのボタン
    /// </summary>
    public class MessageDialogButton
    {
        /// <summary>
        /// Caption shown on the button.
        /// </summary>
        public string Title { get; set; }

        /// <summary>押されたときの処理</summary>
        public Action PressedAction { get; set; }

        /// <summary>押されたときの非同期の処理</summary>
        public Func<Task> PressedActionAsync { get; set; }
    }

    /// <summary>
    /// メッセージダイアログのボタンが押されたことを受け取る
    /// </summary>
    public interface IMessageDialogListener
    {
        /// <summary>
        /// The dialog passes itself in, so one listener can tell apart several dialogs.
        /// </summary>
        void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button);
    }

    /// <summary>
    /// メッセージダイアログ
    /// </summary>
    public interface IMessageDialogService
    {
        /// <summary>表示する (閉じるまで戻らない)</summary>
        void Show(IMessageDialogListener listener, MessageDialogType type, string title, string message, List<MessageDialogButton> buttons, bool shouldShowSupportSiteButton = false, string url = "", Action dialogClosedAciton = null, bool shouldShowOpenButton = false, string openButtonTitle = "", Action openCommandAction = null, bool isShowCenterScreen = false, bool shouldShowWindowCloseButton = true);

        /// <summary>
        /// Returns the listener handed to Show.
        /// </summary>
        IMessageDialogListener GetListener();

        void Dismiss();
    }
}
