/*
 * A wizard page whose Next command moves the wizard service to the following page; the device
 * context is exposed for binding.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services.PushFunctionSetting;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Wpf.ViewModels.PushFunctionSetting
{
    /// <summary>
    /// プッシュ機能設定ウィザードのページ: スキャンボタンのインストールの案内
    /// </summary>
    public class PushFunctionInstallViewModel : MvxViewModel
    {
        /// <summary>
        /// Page changes are delegated to this service instead of being handled here.
        /// </summary>
        private readonly PushFunctionSettingWizardService wizardService;

        public PushFunctionInstallViewModel(PushFunctionSettingWizardService wizardService, DeviceContext context)
        {
            this.wizardService = wizardService;
            Context = context;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> 次のページへ </summary>
        public IMvxCommand NextCommand => new MvxCommand(() => wizardService.NextPage());
    }
}
