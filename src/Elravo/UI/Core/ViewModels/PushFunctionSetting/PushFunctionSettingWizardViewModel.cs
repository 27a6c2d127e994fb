/*
 * Tracks the page shown in the push function setup wizard and whether closing from that page must
 * be confirmed. Each page change stores its own flag. CanClose lets the window close at once when
 * the flag is off, and otherwise returns the answer of the cancel dialog service's Show.
 */
using Elravo.UI.Core.Services.PushFunctionSetting;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels.PushFunctionSetting
{
    /// <summary>
    /// プッシュ機能設定のウィザード
    /// </summary>
    public class PushFunctionSettingWizardViewModel : MvxViewModel
    {
        private MvxViewModel currentViewModel;
        private bool needCancelCheck;

        /// <summary> 表示中のページ </summary>
        public MvxViewModel CurrentViewModel
        {
            get { return currentViewModel; }
            private set { SetProperty(ref currentViewModel, value); }
        }

        /// <summary>
        /// ページを替える。途中のページでは、閉じる時にやめてよいかを尋ねる
        /// </summary>
        public void UpdateCurrentViewModel(MvxViewModel viewModel, bool needCancelCheck)
        {
            // Stored before the page switches, so the flag already matches the new page when its
            // change notification is raised.
            this.needCancelCheck = needCancelCheck;
            CurrentViewModel = viewModel;
        }

        /// <summary>
        /// ウィンドウを閉じてよいか
        /// </summary>
        public bool CanClose()
        {
            return !needCancelCheck || Mvx.Resolve<IPushFunctionSettingCancelDialogService>().Show();
        }
    }
}
