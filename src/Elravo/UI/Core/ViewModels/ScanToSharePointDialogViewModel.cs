using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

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
        }
    }
}
