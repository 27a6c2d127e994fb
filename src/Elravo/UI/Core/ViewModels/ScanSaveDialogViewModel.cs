/*
 * Backs the post-scan dialog that saves scanned pages to a local folder. The base class does the
 * shared work; this class supplies the save-specific settings view model, the ScanAction it
 * reports and the job payload.
 */
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.Services;
using Google.ProtocolBuffers;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ViewModels.FileActionSettingViewModel;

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
            SettingViewModel = new SaveActionSettingViewModel(settingContainer, GetSupportedFileTypes(), null, ScanMode.BasicScan);
        }

        protected override ScanAction ScanAction => ScanAction.ShowSaveToPC;

        /// <summary> 保存のジョブのパラメーター (選んだフォルダがなければ作る) </summary>
        protected override ByteString CreateJobData(FileActionSetting setting)
        {
            // The job parameters carry the user's file settings with automatic folder creation
            // switched on, serialized to a ByteString for the job.
            return SaveFileToLocalJobParam.CreateBuilder().SetFileActionSetting(setting).SetAutoCreateDirectory(true).Build().ToByteString();
        }
    }
}
