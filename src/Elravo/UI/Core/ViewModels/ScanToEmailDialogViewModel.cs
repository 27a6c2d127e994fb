/*
 * Backs the post-scan dialog that attaches scanned pages to an email. The base class runs the
 * shared flow, and this class only supplies the email settings view model for basic scan mode and
 * its ScanAction.
 */
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// スキャン後の動作のダイアログ: メールに添付
    /// </summary>
    public class ScanToEmailDialogViewModel : ScanActionDialogViewModelBase
    {
        public ScanToEmailDialogViewModel(IScanActionDialogService service, ScannedData scannedData, FileActionSettingContainer settingContainer)
            : base(service, scannedData, settingContainer)
        {
            SettingViewModel = new EmailActionSettingViewModel(settingContainer, GetSupportedFileTypes(), null, ScanMode.BasicScan);
        }

        protected override ScanAction ScanAction => ScanAction.AttachToEmail;
    }
}
