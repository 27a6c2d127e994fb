/*
 * A wizard page whose Next command opens the scan key setting dialog for the device and then moves
 * the wizard on.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Wpf.Services.PushFunctionSetting;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.ViewModels.PushFunctionSetting
{
    /// <summary>
    /// プッシュ機能設定ウィザードのページ: プッシュスキャンの設定の案内
    /// </summary>
    public class PushFunctionSettingViewModel : MvxViewModel
    {
        private readonly PushFunctionSettingWizardService wizardService;

        public PushFunctionSettingViewModel(PushFunctionSettingWizardService wizardService, DeviceContext context)
        {
            this.wizardService = wizardService;
            Context = context;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> スキャンキーの設定のダイアログで設定してから次のページへ (キーを設定すれば設定済みのページ) </summary>
        public IMvxCommand NextCommand => new MvxCommand(() =>
        {
            // The dialog service is resolved from the container at click time; NextPage runs only
            // after Show returns.
            Mvx.Resolve<IScanKeySettingDialogService>().Show(Context);
            wizardService.NextPage();
        });
    }
}
