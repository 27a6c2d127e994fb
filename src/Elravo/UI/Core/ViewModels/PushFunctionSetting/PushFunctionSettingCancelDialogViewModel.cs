/*
 * Holds the answer of the dialog that asks whether to quit push function setup: Yes sets Result to
 * true and then dismisses, No dismisses and leaves Result false, so Result tells which button
 * closed it.
 */
using Elravo.UI.Core.Services.PushFunctionSetting;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.PushFunctionSetting
{
    /// <summary>
    /// プッシュ機能設定をやめるかを尋ねるダイアログ
    /// </summary>
    public class PushFunctionSettingCancelDialogViewModel : MvxViewModel
    {
        private readonly IPushFunctionSettingCancelDialogService service;

        public PushFunctionSettingCancelDialogViewModel(IPushFunctionSettingCancelDialogService service)
        {
            this.service = service;
        }

        /// <summary> やめる </summary>
        public bool Result { get; private set; }

        /// <summary> やめて閉じる </summary>
        public IMvxCommand YesCommand => new MvxCommand(() =>
        {
            // Set before Dismiss, so the value is already true when the dialog goes away.
            Result = true;
            service.Dismiss();
        });

        /// <summary> 続ける </summary>
        public IMvxCommand NoCommand => new MvxCommand(() => service.Dismiss());
    }
}
