using Elravo.Libraries.Common.Email;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログ: メールで送る(Outlook か SMTP サーバーで)
    /// </summary>
    public class SendByEmailDialogViewModel : ScanActionDialogViewModelBase
    {
        public SendByEmailDialogViewModel(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer,
            OutlookEmailServiceProvider outlookEmailService, SMTPEmailServiceProvider smtpEmailService)
            : base(service, scannedData, settingContainer)
        {
            OutlookEmailService = outlookEmailService;
            SmtpEmailService = smtpEmailService;
        }

        public OutlookEmailServiceProvider OutlookEmailService { get; }

        public SMTPEmailServiceProvider SmtpEmailService { get; }
    }
}
