/*
 * Declares a message dialog that asks whether to continue, built from a dialog type, a title, a
 * message and a button list. The optional arguments default to no support site button, an empty
 * URL, canClose set to false and no close action.
 */
using System;
using System.Collections.Generic;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 続けるかを尋ねるメッセージダイアログ
    /// </summary>
    public interface ICanContinueMessageDialogViewService
    {
        void Show(ICanContinueMessageDialogListener listener, MessageDialogType type, string title, string message, List<MessageDialogButton> buttons, bool shouldShowSupportSiteButton = false, string url = "", bool canClose = false, Action formCloseAction = null);
        ICanContinueMessageDialogListener GetListener();
        void Dismiss();
    }

    /// <summary>
    /// 続けるかを尋ねるメッセージダイアログを出した側
    /// </summary>
    public interface ICanContinueMessageDialogListener
    {
    }
}
