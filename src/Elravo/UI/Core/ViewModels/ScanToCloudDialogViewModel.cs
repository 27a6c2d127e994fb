using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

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
        }
    }
}
