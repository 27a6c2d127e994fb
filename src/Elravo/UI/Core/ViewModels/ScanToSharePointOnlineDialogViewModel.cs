using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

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
        }
    }
}
