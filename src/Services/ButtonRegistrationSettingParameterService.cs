/*
 * Builds the default workflow registered to a device button. It has one scan job with the device's
 * default workflow scan settings and one save-to-PC job writing PDF, combined through
 * WorkflowManager.
 */
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.BaseFunc;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.Services;
using MvvmCross.Platform;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// デバイスのボタンに登録するワークフローの設定
    /// </summary>
    public class ButtonRegistrationSettingParameterService : IButtonRegistrationSettingParameterService
    {
        /// <summary>
        /// デバイスの既定のスキャン設定でスキャンし、PDF で既定のフォルダに保存するワークフロー (名前は機種とボタンの番号)
        /// </summary>
        public Workflow GetDefaultButtonRegistrationParam(int buttonNumber, ScanCapability scanCapability, DeviceInfoCapability deviceInfoCapability)
        {
            // The defaults come from the device's info and scan capability, with no preset, in
            // workflow scan mode.
            var scanParam = new DefaultSettingService().GetDefaultScanSettings(deviceInfoCapability, Mvx.Resolve<ILocalizeService>(), scanCapability, PresetSettingType.None, ScanMode.Workflow);
            // The scan job carries the device info together with its settings;
            // WorkflowUtil.GetScannerInfo later reads this from the first input job to match the
            // workflow to a device.
            var scanJob = SerializedJob.CreateBuilder()
                .SetJobId(WorkflowJobHelper.ScanJobId)
                .SetJobData(ScanJobParam.CreateBuilder().SetDeviceInfo(deviceInfoCapability).SetScanParam(scanParam).Build().ToByteString())
                .Build();
            var fileActionSetting = PushScanSettingInfoExt.CreateDefaultFileActionSetting(FileActionSetting.Types.FileActionType.SAVE, FileType.PDF);
            // The save job is tagged with the save-to-PC action id and asks for the target folder
            // to be created when it is missing.
            var saveJob = SerializedJob.CreateBuilder()
                .SetJobId(WorkflowJobHelper.GetJobId(Core.ValueObjects.ScanAction.ShowSaveToPC))
                .SetJobData(SaveFileToLocalJobParam.CreateBuilder().SetFileActionSetting(fileActionSetting).SetAutoCreateDirectory(true).Build().ToByteString())
                .Build();
            // The scan job fills the input slot and the save job the output slot; every other slot
            // is null.
            var partial = WorkflowManager.CreatePartialWorkflow(Workflow.Types.WorkflowType.Workflow, scanJob, null, saveJob, null, null, null, null);
            // Name example: model "X" and button 2 give "X 2".
            return WorkflowManager.CreateWorkflow(WorkflowManager.CreatePartialWorkflow(partial, false, $"{deviceInfoCapability.ModelName} {buttonNumber}", true, false));
        }
    }
}
