/*
 * Supplies the privacy policy dialog's title and close command. The title is looked up by resource
 * key on each read, and closing goes through the information dialog service, as in
 * LicenseInformationViewModel.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// プライバシーポリシー
    /// </summary>
    public class PrivacyPolicyDialogViewModel : MvxViewModel
    {
        private readonly IInformationDialogService service;

        public PrivacyPolicyDialogViewModel(IInformationDialogService service)
        {
            this.service = service;
        }

        /// <summary> 題名 </summary>
        public string Title => Mvx.Resolve<IDisplayStringService>().GetString("APP_COMMON_PRIVACYPOLICY_TITLE");

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
