/*
 * Shell for the file format option dialog: it carries a content view model for the view to
 * display, and its only command closes the dialog through the service.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.OptionSettingDialog
{
    /// <summary>
    /// ファイル形式のオプション設定ダイアログ
    /// </summary>
    public class OptionSettingDialogViewModel : MvxViewModel
    {
        private readonly IOptionSettingDialogService service;

        public OptionSettingDialogViewModel(IOptionSettingDialogService service, OptionSettingViewModelBase contentViewModel)
        {
            this.service = service;
            // The content is fixed for the lifetime of the instance, since the property has no
            // setter.
            ContentViewModel = contentViewModel;
        }

        /// <summary> 表示する設定画面 </summary>
        public OptionSettingViewModelBase ContentViewModel { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
