/*
 * Backs a yes/no dialog about changing the operation-log setting. The privacy-policy link and
 * message are fixed at construction, with a flag telling the view whether to show them. Both
 * buttons close through the service. The opener learns the answer by reading YesButtonPressed
 * afterwards, because closing alone does not carry it.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 稼働ログ設定を変えるダイアログ
    /// </summary>
    public class ChangeBOCLogSettingDialogViewModel : MvxViewModel
    {
        private readonly IChangeBOCLogSettingDialogService service;

        public ChangeBOCLogSettingDialogViewModel(IChangeBOCLogSettingDialogService service, string bocLogPrivacyPolicyURL, string bocLogSettingOnOffMessage, bool displayMessageAndPrivacyPolicy)
        {
            this.service = service;
            BOCLogPrivacyPolicyURL = bocLogPrivacyPolicyURL;
            BOCLogSettingOnOffMessage = bocLogSettingOnOffMessage;
            DisplayMessageAndPrivacyPolicy = displayMessageAndPrivacyPolicy;
        }

        public string BOCLogPrivacyPolicyURL { get; }

        public string BOCLogSettingOnOffMessage { get; }

        /// <summary> メッセージとプライバシーポリシーを出すか </summary>
        public bool DisplayMessageAndPrivacyPolicy { get; }

        /// <summary> 「はい」が押されたか </summary>
        public bool YesButtonPressed { get; private set; }

        /// <summary> はい: 変更を受け入れて閉じる </summary>
        public IMvxCommand YesCommand => new MvxCommand(() =>
        {
            // Set before Dismiss, so code that reacts to the close already sees the answer; it
            // stays false if the dialog closes any other way.
            YesButtonPressed = true;
            service.Dismiss();
        });

        /// <summary> いいえ: 変えずに閉じる </summary>
        public IMvxCommand NoCommand => new MvxCommand(() => service.Dismiss());
    }
}
