/*
 * Shows the modal email settings dialog for a listener. When the caller passes no providers, it
 * builds the SMTP and Outlook providers from stored settings. The view model receives the
 * listener, both providers and this service, and reports back through SettingFinished.
 */
using System.Linq;
using System.Windows;
using Elravo.Libraries.Common.Email;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Services.Email;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views;

namespace Elravo.UI.Wpf.Services
{
    internal class EmailSettingDialogService : IEmailSettingDialogService
    {
        private Window window;
        private IEmailSettingDialogListener listener;
        private EmailSettingsDialogViewModel viewModel;

        public IEmailSettingDialogListener GetListener()
        {
            return listener ?? null;
        }

        /// <summary>
        /// Only a finish without saving closes the window here; when settings are to be saved, the
        /// window stays open.
        /// </summary>
        public void SettingFinished(bool shouldSaveSettings)
        {
            if (!shouldSaveSettings)
            {
                Dismiss();
            }
        }

        public void Show(
            IEmailSettingDialogListener listener,
            bool showInWindowCenter,
            OutlookEmailServiceProvider outlookEmailServiceProvider = null,
            SMTPEmailServiceProvider sMTPEmailService = null)
        {
            this.listener = listener;

            // The owner is the single active window, else the last window with a DataContext, else
            // the main window. showInWindowCenter centers the dialog on the screen instead of over
            // the owner.
            window = new EmailSettingsDialogView
            {
                Owner = Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive) ??
                        Application.Current.Windows.OfType<Window>().LastOrDefault(w => w.DataContext != null) ??
                        Application.Current.MainWindow,
                WindowStartupLocation = showInWindowCenter ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner,
                ShowInTaskbar = false
            };

            var smtpServerInfo = sMTPEmailService ?? new SMTPEmailServiceProvider(ApplicationService.Instance.GetEmailServerInfo());
            var outlookServerInfo = outlookEmailServiceProvider ?? new OutlookEmailServiceProvider(EmailServerSettingService.LoadOutlookServerInfo());

            viewModel = new EmailSettingsDialogViewModel(listener, outlookServerInfo, smtpServerInfo, this);
            window.DataContext = viewModel;

            // Blocks until the window closes, whether through Dismiss or otherwise.
            window.ShowDialog();
        }

        public void Dismiss()
        {
            window?.Close();
        }
    }
}
