/*
 * Backs the announce dialog shown before push function setup. OK records a positive Result and
 * closes. Any other close is checked by CanClose, which can ask the user to confirm cancelling.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Services.PushFunctionSetting;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.PushFunctionSetting
{
    /// <summary>
    /// プッシュ機能設定の案内ダイアログ
    /// </summary>
    public class PushFunctionSettingAnnounceDialogViewModel : MvxViewModel
    {
        private readonly IPushFunctionSettingAnnounceDialogService service;
        private readonly bool needCancelCheck;

        public PushFunctionSettingAnnounceDialogViewModel(IPushFunctionSettingAnnounceDialogService service, DeviceContext context, bool needCancelCheck, bool isButtonRegistration)
        {
            this.service = service;
            this.needCancelCheck = needCancelCheck;
            Context = context;
            IsButtonRegistration = isButtonRegistration;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> ボタン登録から開いたか </summary>
        public bool IsButtonRegistration { get; }

        /// <summary> 設定に進む </summary>
        public bool Result { get; private set; }

        /// <summary> 設定に進んで閉じる </summary>
        public IMvxCommand OkCommand => new MvxCommand(() =>
        {
            // Result is set before Dismiss, so any CanClose call from then on returns true without
            // prompting.
            Result = true;
            service.Dismiss();
        });

        /// <summary>
        /// ウィンドウを閉じてよいか: 進まずに閉じる時、確認が要るならやめてよいかを尋ねる
        /// </summary>
        public bool CanClose()
        {
            // Prompts only when the dialog is closing without OK and needCancelCheck was set; the
            // cancel dialog's answer then decides.
            return Result || !needCancelCheck || Mvx.Resolve<IPushFunctionSettingCancelDialogService>().Show();
        }
    }
}
