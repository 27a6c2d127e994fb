/*
 * Preview of an outgoing email whose sender, receiver, size, subject and body are fixed at
 * construction as display text. Send and Cancel both report to the dialog service through
 * SetCompleted, with true or false. The listener and NeedConfirmWhenCancel are exposed for the
 * view, and this class performs no confirmation itself.
 */
using Elravo.UI.Core.Services.Email;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 送るメールの確認のダイアログ
    /// </summary>
    public class EmailPreviewDialogViewModel : MvxViewModel
    {
        private readonly IEmailPreviewDialogService service;

        public EmailPreviewDialogViewModel(IEmailPreviewDialogListener listener, IEmailPreviewDialogService service, string sender, string receiver,
            string filesize, string subject, string mainMessage, bool needConfirmWhenCancel)
        {
            Listener = listener;
            this.service = service;
            Sender = sender;
            Receiver = receiver;
            // Filesize arrives already formatted as a string, and no size arithmetic happens here.
            Filesize = filesize;
            Subject = subject;
            MainMessage = mainMessage;
            NeedConfirmWhenCancel = needConfirmWhenCancel;
        }

        public IEmailPreviewDialogListener Listener { get; }
        public string Sender { get; }
        public string Receiver { get; }
        public string Filesize { get; }
        public string Subject { get; }
        public string MainMessage { get; }

        /// <summary> やめるときに確かめる </summary>
        public bool NeedConfirmWhenCancel { get; }

        /// <summary> 送る </summary>
        public IMvxCommand SendCommand => new MvxCommand(() => service.SetCompleted(true));

        /// <summary> 送らない </summary>
        public IMvxCommand CancelCommand => new MvxCommand(() => service.SetCompleted(false));
    }
}
