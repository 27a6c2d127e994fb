/*
 * Shows one option settings view model inside a dialog. OK copies the imprinter's edited print
 * rule into the scan setting that the imprinter page points at, then closes. Close only dismisses.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// 詳細スキャン設定のオプションダイアログ
    /// </summary>
    public class AdvancedScanOptionSettingDialogViewModel : MvxViewModel
    {
        private readonly IAdvancedScanOptionSettingDialogService service;

        public AdvancedScanOptionSettingDialogViewModel(IAdvancedScanOptionSettingDialogService service, AdvancedScanOptionSettingViewModelBase contentViewModel)
        {
            this.service = service;
            ContentViewModel = contentViewModel;
        }

        /// <summary> 表示する設定画面 </summary>
        public AdvancedScanOptionSettingViewModelBase ContentViewModel { get; }

        /// <summary> 編集した印字文字列を設定に入れて閉じる </summary>
        public IMvxCommand OKCommand => new MvxCommand(() =>
        {
            // Only imprinter content is written back. A null rule keeps the existing
            // ImprinterString.
            if (ContentViewModel is ImprinterSettingViewModel imprinter && imprinter.PrintString.Rule != null)
            {
                imprinter.CurrentUIScanDisplaySetting.ImprinterString = imprinter.PrintString.Rule;
            }
            service.Dismiss();
        });

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
