using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログ: 保存
    /// </summary>
    public class ScanSaveDialogViewModel : ScanActionDialogViewModelBase
    {
        public ScanSaveDialogViewModel(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer)
            : base(service, scannedData, settingContainer)
        {
        }
    }
}
