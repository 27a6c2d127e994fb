using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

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

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
