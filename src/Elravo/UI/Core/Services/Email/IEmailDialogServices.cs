/*
 * Contracts for two dialogs, the mail server settings dialog and the outgoing mail preview. Each
 * dialog is paired with an empty listener interface that the caller passes to Show and that
 * GetListener hands back.
 */
using Elravo.Libraries.Common.Email;

namespace Elravo.UI.Core.Services.Email
{
    /// <summary>
    /// メールのサーバーの設定のダイアログの結果を受け取る
    /// </summary>
    public interface IEmailSettingDialogListener
    {
    }

    /// <summary>
    /// メールのサーバーの設定のダイアログ
    /// </summary>
    public interface IEmailSettingDialogService
    {
        /// <summary>
        /// The Outlook and SMTP providers are optional and default to null.
        /// </summary>
        void Show(IEmailSettingDialogListener listener, bool showInWindowCenter, OutlookEmailServiceProvider outlookEmailServiceProvider = null, SMTPEmailServiceProvider sMTPEmailService = null);

        /// <summary> 設定を終えた(保存しないなら閉じる) </summary>
        void SettingFinished(bool shouldSaveSettings);

        void Dismiss();

        IEmailSettingDialogListener GetListener();
    }

    /// <summary>
    /// 送るメールの確認のダイアログの結果を受け取る
    /// </summary>
    public interface IEmailPreviewDialogListener
    {
    }

    /// <summary>
    /// 送るメールの確認のダイアログ
    /// </summary>
    public interface IEmailPreviewDialogService
    {
        /// <summary> 出す(送ることにしたら true) </summary>
        bool Show(IEmailPreviewDialogListener listener, string sender, string receiver, string filesize, string subject, string mainMessage, bool needConfirmWhenCancel = false);

        /// <summary> 結果を決めて閉じる </summary>
        void SetCompleted(bool result);

        void Dismiss();

        bool IsClosing();

        IEmailPreviewDialogListener GetListener();
    }
}
