/*
 * Backs the post-scan dialog that saves scanned pages to SharePoint. The shared flow lives in the
 * base class, and this class only picks the SharePoint settings view model, given the supported
 * file types, and its ScanAction.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログ: SharePoint に保存
    /// </summary>
    public class ScanToSharePointDialogViewModel : ScanActionDialogViewModelBase
    {
        public ScanToSharePointDialogViewModel(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer)
            : base(service, scannedData, settingContainer)
        {
            SettingViewModel = new SaveSharePointActionSettingViewModel(settingContainer, GetSupportedFileTypes(), null);
        }

        protected override ScanAction ScanAction => ScanAction.SaveToSharePoint;
    }
}
