using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// バージョンの情報
    /// </summary>
    public class VersionInformationViewModel : MvxViewModel
    {
        private readonly IInformationDialogService service;

        public VersionInformationViewModel(IInformationDialogService service)
        {
            this.service = service;
            // Resolved from the MvvmCross container rather than injected, so this service must be
            // registered before the view model is constructed; the four values are not refreshed
            // later.
            var applicationInformation = Mvx.Resolve<IApplicationInformationService>();
            Version = applicationInformation.GetVersion();
            Copyright = applicationInformation.GetCopyright();
            ProductName = applicationInformation.GetProductName();
            CompanyName = applicationInformation.GetCompanyName();
        }

        public string Version { get; }

        public string Copyright { get; }

        public string ProductName { get; }

        public string CompanyName { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
