using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ライセンスの情報
    /// </summary>
    public class LicenseInformationViewModel : MvxViewModel
    {
        private readonly IInformationDialogService service;

        public LicenseInformationViewModel(IInformationDialogService service, IDirectory licenseDirectory)
        {
            this.service = service;
            LicenseDirectory = licenseDirectory;
        }

        /// <summary> ライセンスの文書のフォルダ </summary>
        public IDirectory LicenseDirectory { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
