/*
 * Photo variant of the print file picker: it filters files with the photo file filter service and
 * passes SINGLE_PHOTO as the mode when browsing other locations.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// 印刷する写真を選ぶ画面
    /// </summary>
    public class PhotoSelectViewModel : PrintSelectViewModelBase
    {
        public PhotoSelectViewModel(INavigationService navigationService, IPhotoFileFilterService photoFileFilterService)
            : base(navigationService, photoFileFilterService)
        {
        }

        protected override PrintMode PrintMode => PrintMode.SINGLE_PHOTO;
    }
}
