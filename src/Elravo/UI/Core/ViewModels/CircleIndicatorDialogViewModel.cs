/*
 * Progress-indicator view model whose message and completion flag raise change notifications
 * through SetProperty, so the running work can update the text or mark itself finished while the
 * view shows it.
 */
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 処理中インジケータ
    /// </summary>
    public class CircleIndicatorDialogViewModel : MvxViewModel
    {
        private string message;
        private bool isCompleted;

        public CircleIndicatorDialogViewModel(string message)
        {
            // Assigned to the field directly, so construction raises no change notification.
            this.message = message;
        }

        /// <summary>表示するメッセージ</summary>
        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        /// <summary>処理が終わった</summary>
        public bool IsCompleted
        {
            get => isCompleted;
            set => SetProperty(ref isCompleted, value);
        }
    }
}
