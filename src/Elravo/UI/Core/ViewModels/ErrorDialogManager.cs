/*
 * Shows an error message dialog with one OK button and acts as that dialog's listener, so pressing
 * the button dismisses it. An optional action given to ShowError goes to the dialog service to run
 * when the dialog closes. The ErrorInfo overload just unpacks title and message.
 */
using System;
using System.Collections.Generic;
using Elravo.UI.Core.Services;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// エラーのメッセージダイアログを出す(OK で閉じる)
    /// </summary>
    public class ErrorDialogManager : IMessageDialogListener
    {
        public void ShowError(string title, string message, Action dialogClosedAction = null)
        {
            var okButton = new MessageDialogButton { Title = Mvx.Resolve<IDisplayStringService>().GetString("APP_OK_FUNCTION") };
            Mvx.Resolve<IMessageDialogService>().Show(this, MessageDialogType.ERROR, title, message, new List<MessageDialogButton> { okButton }, dialogClosedAciton: dialogClosedAction);
        }

        public void ShowError(ErrorInfo errorInfo, Action dialogClosedAction = null)
        {
            ShowError(errorInfo.Title, errorInfo.Message, dialogClosedAction);
        }

        public void MessageDialogButtonSelected(IMessageDialogService dialogService, MessageDialogButton button)
        {
            // Any button dismisses; with only the OK button there is no other choice to handle.
            dialogService.Dismiss();
        }
    }
}
