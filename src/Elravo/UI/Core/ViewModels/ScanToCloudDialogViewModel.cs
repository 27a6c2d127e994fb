/*
 * Backs the post-scan dialog that saves scanned pages to cloud storage. The base class runs the
 * shared flow, and this class only chooses the cloud settings view model, given the supported file
 * types, and its ScanAction.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログ: クラウドに保存
    /// </summary>
    public class ScanToCloudDialogViewModel : ScanActionDialogViewModelBase
    {
        public ScanToCloudDialogViewModel(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer)
            : base(service, scannedData, settingContainer)
        {
            SettingViewModel = new SaveCloudActionSettingViewModel(settingContainer, GetSupportedFileTypes(), null);
        }

        protected override ScanAction ScanAction => ScanAction.SaveToCloud;
    }
}
