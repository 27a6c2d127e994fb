/*
 * Backs the post-scan dialog that sends scanned pages by email through the Outlook or SMTP
 * provider it is given. It also opens the mail server settings dialog. Before the action is
 * performed, it shows a preview of the mail and returns that dialog's answer as the confirmation.
 */
using System.Linq;
using Elravo.UI.Core.Services.Email;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using Elravo.Libraries.Common.Email;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログ: メールで送る(Outlook か SMTP サーバーで)
    /// </summary>
    public class SendByEmailDialogViewModel : ScanActionDialogViewModelBase, IEmailSettingDialogListener, IEmailPreviewDialogListener
    {
        public SendByEmailDialogViewModel(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer,
            OutlookEmailServiceProvider outlookEmailService, SMTPEmailServiceProvider smtpEmailService)
            : base(service, scannedData, settingContainer)
        {
            // ConfirmBeforePerform casts SettingViewModel back to this type, so it has to stay a
            // SendByEmailActionSettingViewModel.
            SettingViewModel = new SendByEmailActionSettingViewModel(settingContainer, GetSupportedFileTypes(), null);
            OutlookEmailService = outlookEmailService;
            SmtpEmailService = smtpEmailService;
        }

        public OutlookEmailServiceProvider OutlookEmailService { get; }

        public SMTPEmailServiceProvider SmtpEmailService { get; }

        protected override ScanAction ScanAction => ScanAction.SendEmail;

        /// <summary> メールサーバーの設定のダイアログ </summary>
        public IMvxCommand EmailSettingCommand => new MvxCommand(() => Mvx.Resolve<IEmailSettingDialogService>().Show(this, false, OutlookEmailService, SmtpEmailService));

        /// <summary> 送る前に、差出人、宛先、件名、本文とファイルの大きさのメールを見せて確かめる </summary>
        protected override bool ConfirmBeforePerform()
        {
            // Total bytes of all page files. For example, pages of 120000 and 80000 bytes give
            // 200000, which is passed on as the string "200000".
            var fileSize = ScannedData.Pages.Sum(page => new System.IO.FileInfo(page).Length);
            var mail = (SendByEmailActionSettingViewModel)SettingViewModel;
            // The sender always comes from the SMTP server info, whichever provider is in use, and
            // the preview dialog's result is returned as the confirmation.
            return Mvx.Resolve<IEmailPreviewDialogService>().Show(this, SmtpEmailService.ServerInfo.SenderAddress, mail.Receiver, fileSize.ToString(), mail.Subject, mail.MainMessage);
        }
    }
}
