/*
 * Shows a progress window modally and tells the listener about a cancel only when the window
 * closes some other way than through Dismiss. The view field holds the window Dismiss is expected
 * to close. Dismiss clears the field before closing, so the Closed handler sees a mismatch and
 * stays silent.
 */
using System.Linq;
using System.Windows;
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// 進み具合のダイアログ: Dismiss までモーダルで出す。ユーザーが閉じたらキャンセルを伝える
    /// </summary>
    public class ProgressDialogService : IProgressDialogService
    {
        /// <summary>
        /// Null when no window is open, or once Dismiss has taken over the close.
        /// </summary>
        private ProgressView view;

        public void Show(IProgressDialogListener listener, string title, string cancelButtonTitle, string message, string finishButtonTitle,
            bool isIndeterminate, string nextScanTwoinoneButtonTitle, string finishTwoinoneButtonTitle, string twoinoneMessage)
        {
            var shown = new ProgressView
            {
                Title = title,
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive),
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            view = shown;
            // Comparing against this window's own reference also keeps a later Show's window from
            // being cleared by an earlier window's Closed event.
            shown.Closed += (s, e) =>
            {
                // Dismiss で閉じたのでなければユーザーがキャンセルした
                if (view == shown)
                {
                    view = null;
                    listener?.CancelSelected();
                }
            };
            // ShowDialog blocks the caller until the window closes.
            shown.ShowDialog();
        }

        public void Dismiss()
        {
            var shown = view;
            // Cleared before Close so the Closed handler does not report a cancel.
            view = null;
            shown?.Close();
        }
    }
}
