/*
 * Backs the post-scan dialog that opens scanned pages in another application. The base class
 * handles the shared flow, and this class only supplies the open-by-app settings view model for
 * basic scan mode and its ScanAction.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログ: アプリで開く
    /// </summary>
    public class ScanToAppDialogViewModel : ScanActionDialogViewModelBase
    {
        public ScanToAppDialogViewModel(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer)
            : base(service, scannedData, settingContainer)
        {
            SettingViewModel = new OpenByAppActionSettingViewModel(settingContainer, GetSupportedFileTypes(), ScanMode.BasicScan);
        }

        protected override ScanAction ScanAction => ScanAction.SaveToApplication;
    }
}
