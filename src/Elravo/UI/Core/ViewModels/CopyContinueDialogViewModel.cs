/*
 * Asks whether to keep copying. The title and warning text raise change notifications, so the
 * opener can update them while the dialog is open, while the warning heading is fixed at
 * construction.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// コピーを続けるかを尋ねるダイアログ
    /// </summary>
    public class CopyContinueDialogViewModel : MvxViewModel
    {
        private readonly ICopyContinueDialogService service;
        private string title;
        private string warningMessage;

        public CopyContinueDialogViewModel(ICopyContinueDialogService service, string title, string warningMessageTitle, string warningMessage)
        {
            this.service = service;
            // Fields are set directly so construction raises no property-changed events; later
            // assignments go through the notifying setters.
            this.title = title;
            WarningMessageTitle = warningMessageTitle;
            this.warningMessage = warningMessage;
        }

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public string WarningMessageTitle { get; }

        public string WarningMessage
        {
            get { return warningMessage; }
            set { SetProperty(ref warningMessage, value); }
        }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
