/*
 * Backs the remaining page setting dialog, exposing the RemainingPageURLService it was given to
 * the view, along with a close command that asks the dialog service to dismiss.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 残りページ数の設定ダイアログ
    /// </summary>
    public class RemainingPageSettingDialogViewModel : MvxViewModel
    {
        private readonly IRemainingPageSettingDialogService service;

        public RemainingPageSettingDialogViewModel(IRemainingPageSettingDialogService service, RemainingPageURLService remainingPageURLService)
        {
            this.service = service;
            // Kept as given and read-only afterwards, so the view always sees the same instance.
            RemainingPageURLService = remainingPageURLService;
        }

        /// <summary> 設定するページ </summary>
        public RemainingPageURLService RemainingPageURLService { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
