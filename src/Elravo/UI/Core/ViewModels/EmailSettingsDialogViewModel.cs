/*
 * Dialog for the mail server settings. MailServer is a settings view model backed by the XML
 * setting store. OK saves it, reloads the SMTP and Outlook server info into the two providers
 * passed in, and closes. A failed save keeps the dialog open, and Cancel reports an unfinished
 * setting without saving.
 */
using Elravo.Libraries.Common.Email;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Services.Email;
using Elravo.UI.Core.ViewModels.Information;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// メールのサーバーの設定のダイアログ
    /// </summary>
    public class EmailSettingsDialogViewModel : MvxViewModel
    {
        private readonly IEmailSettingDialogService service;

        /// <summary>
        /// service may be null; OK and Cancel call it null-conditionally, so without it they save
        /// or do nothing but never close a dialog.
        /// </summary>
        public EmailSettingsDialogViewModel(IEmailSettingDialogListener listener, OutlookEmailServiceProvider outlookEmailServiceProvider, SMTPEmailServiceProvider smtpEmailServiceProvider, IEmailSettingDialogService service = null)
        {
            Listener = listener;
            OutlookEmailServiceProvider = outlookEmailServiceProvider;
            SmtpEmailServiceProvider = smtpEmailServiceProvider;
            this.service = service;
        }

        public IEmailSettingDialogListener Listener { get; }

        /// <summary> Outlook のアカウント </summary>
        public OutlookEmailServiceProvider OutlookEmailServiceProvider { get; }

        /// <summary> SMTP サーバー </summary>
        public SMTPEmailServiceProvider SmtpEmailServiceProvider { get; }

        /// <summary> メールを送るサーバーの設定 (設定画面のメールの項目と同じに保存する) </summary>
        public MailServerSettingViewModel MailServer { get; } = new MailServerSettingViewModel(new ApplicationSettingService(Mvx.Resolve<ISettingStoreToXMLService>()));

        /// <summary> 保存して、開いたときのサーバーにも入れて閉じる </summary>
        public IMvxCommand OKCommand => new MvxCommand(() =>
        {
            // When Save returns false, the providers are left untouched and the dialog stays open.
            if (!MailServer.Save())
            {
                return;
            }
            // Values are read back from the stored settings after saving, not copied from
            // MailServer.
            SmtpEmailServiceProvider.ServerInfo = EmailServerSettingService.GetEmailServerSettingInfo();
            OutlookEmailServiceProvider.ServerInfo = EmailServerSettingService.LoadOutlookServerInfo();
            service?.Dismiss();
        });

        /// <summary> 保存しないで閉じる </summary>
        public IMvxCommand CancelCommand => new MvxCommand(() => service?.SettingFinished(false));
    }
}
