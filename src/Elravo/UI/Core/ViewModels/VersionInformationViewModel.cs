using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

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
        }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());
    }
}
