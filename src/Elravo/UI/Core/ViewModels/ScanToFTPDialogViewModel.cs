using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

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
        }
    }
}
