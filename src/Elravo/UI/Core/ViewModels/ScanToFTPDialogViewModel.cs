/*
 * Backs the post-scan dialog that saves scanned pages to an FTP server. The shared flow lives in
 * the base class, and this class only picks the FTP settings view model and the ScanAction it
 * reports.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログ: FTP サーバーに保存
    /// </summary>
    public class ScanToFTPDialogViewModel : ScanActionDialogViewModelBase
    {
        public ScanToFTPDialogViewModel(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer)
            : base(service, scannedData, settingContainer)
        {
            SettingViewModel = new SaveFTPActionSettingViewModel(settingContainer, GetSupportedFileTypes(), null);
        }

        protected override ScanAction ScanAction => ScanAction.SaveToFTP;
    }
}
