/*
 * The last wizard page. Its Next command ends the wizard through Dismiss instead of going to
 * another page.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services.PushFunctionSetting;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Wpf.ViewModels.PushFunctionSetting
{
    /// <summary>
    /// プッシュ機能設定ウィザードのページ: プッシュスキャンの設定が済んだことの案内
    /// </summary>
    public class PushFunctionSettingCompleteViewModel : MvxViewModel
    {
        /// <summary>
        /// Used only to close the wizard.
        /// </summary>
        private readonly PushFunctionSettingWizardService wizardService;

        public PushFunctionSettingCompleteViewModel(PushFunctionSettingWizardService wizardService)
        {
            this.wizardService = wizardService;
        }

        /// <summary> 最後のページ: ウィザードを終える </summary>
        public IMvxCommand NextCommand => new MvxCommand(() => wizardService.Dismiss());
    }
}
