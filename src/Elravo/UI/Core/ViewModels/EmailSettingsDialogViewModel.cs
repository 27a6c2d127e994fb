using Elravo.Libraries.Common.Email;
using Elravo.UI.Core.Services.Email;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// メールのサーバーの設定のダイアログ
    /// </summary>
    public class EmailSettingsDialogViewModel : MvxViewModel
    {
        public EmailSettingsDialogViewModel(IEmailSettingDialogListener listener, OutlookEmailServiceProvider outlookEmailServiceProvider, SMTPEmailServiceProvider smtpEmailServiceProvider)
        {
            Listener = listener;
            OutlookEmailServiceProvider = outlookEmailServiceProvider;
            SmtpEmailServiceProvider = smtpEmailServiceProvider;
        }

        public IEmailSettingDialogListener Listener { get; }

        /// <summary> Outlook のアカウント </summary>
        public OutlookEmailServiceProvider OutlookEmailServiceProvider { get; }

        /// <summary> SMTP サーバー </summary>
        public SMTPEmailServiceProvider SmtpEmailServiceProvider { get; }
    }
}
