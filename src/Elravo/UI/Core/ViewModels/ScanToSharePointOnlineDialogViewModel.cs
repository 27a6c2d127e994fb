/*
 * Backs the post-scan dialog that saves scanned pages to SharePoint Online. The shared flow lives
 * in the base class, and this class only picks the SharePoint Online settings view model, given
 * the supported file types, and its ScanAction.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログ: SharePoint Online に保存
    /// </summary>
    public class ScanToSharePointOnlineDialogViewModel : ScanActionDialogViewModelBase
    {
        public ScanToSharePointOnlineDialogViewModel(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer)
            : base(service, scannedData, settingContainer)
        {
            SettingViewModel = new SaveSharePointOnlineActionViewModel(settingContainer, GetSupportedFileTypes(), null);
        }

        protected override ScanAction ScanAction => ScanAction.SaveToSharePointOnline;
    }
}
