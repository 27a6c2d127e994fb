/*
 * Shows a modal email preview and reports whether it completed. The view model receives the
 * listener and this service, and it ends the dialog with SetCompleted, which sets DialogResult
 * before closing.
 */
using System.Linq;
using System.Windows;
using MvvmCross.Platform;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Services.Email;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    public class EmailPreviewDialogService : IEmailPreviewDialogService
    {
        private Window window;
        private IEmailPreviewDialogListener listener;

        // Used at close processing to avoid falling to the Closing event
        private bool isClosing = false;

        /// <summary>
        /// Sets the flag before closing, so a Closing handler that reads IsClosing can tell this
        /// close from one the user started. The window exists only after Show has run.
        /// </summary>
        public void Dismiss()
        {
            isClosing = true;
            window.Close();
        }

        public void SetCompleted(bool result)
        {
            window.DialogResult = result;
            Dismiss();
        }

        public IEmailPreviewDialogListener GetListener()
        {
            return listener;
        }

        public bool IsClosing()
        {
            return isClosing;
        }

        public bool Show(IEmailPreviewDialogListener listener, string sender, string receiver, string filesize, string subject, string mainMessage, bool needConfirmWhenCancel = false)
        {
            this.listener = listener;
            // The owner is the first active window, else the last window with a DataContext, else
            // the main window.
            window = new EmailPreviewDialogView
            {
                Owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ??
                        Application.Current.Windows.OfType<Window>().LastOrDefault(w => w.DataContext != null) ??
                        Application.Current.MainWindow,

                DataContext = new EmailPreviewDialogViewModel(listener, this, sender, receiver, filesize, subject, mainMessage, needConfirmWhenCancel),

                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            window.ShowDialog();
            // A window closed without a result gives null here, which becomes false.
            return window.DialogResult.GetValueOrDefault();
        }
    }
}
