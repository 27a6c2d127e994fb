/*
 * Migrates file-name rules saved by application versions whose major number is below 17. It covers
 * device scan settings, button registrations, push-scan keys, stored workflows and imported
 * workflows. Each path finds the FileNameRule inside nested protocol-buffer messages, rebuilds
 * every enclosing message with builders, and rewrites the body of Text and JobNumber name blocks
 * through UpdateMacro. In advanced mode the body is re-tokenised by Block; otherwise each $ is
 * doubled. The constructor sets the static GG that Block reads for its $g macro.
 */
namespace Elravo.UI.Wpf.Services
{
    using Google.ProtocolBuffers;
    using Elravo.Common.Descriptor.Application;
    using Elravo.Common.Descriptor.Device;
    using Elravo.Common.Descriptor.Element;
    using Elravo.Common.Descriptor.Workflow;
    using Elravo.Common.DI;
    using Elravo.Common.Log;
    using Elravo.Libraries.Common.Util;
    using Elravo.UI.Core.Services;
    using Elravo.UI.Core.ValueObjects.WorkflowHandling;
    using Elravo.UI.Core.ViewModels.WorkflowHandling;
    using System;
    using System.Linq;

    /// <summary>
    /// InsertNameRuleの定義が変更したため、機器設定を更新する
    /// </summary>
    public class UpdateInsertNameRuleService : IUpdateInsertNameRuleService
    {
        /// <summary>
        /// Major versions below this are treated as needing migration; see IsOldVersion.
        /// </summary>
        private const int NEW_INSERT_NAME_RULE_VERSION = 17;

        /// <summary>
        /// Written by each constructor call and read when a Block builds its macro table. Stays
        /// empty until an instance exists.
        /// </summary>
        public static string GG = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateInsertNameRuleService" /> class.
        /// </summary>
        public UpdateInsertNameRuleService()
        {
            // Stores the macro service's expansion of $g at the current time in GG, overwriting
            // any value from an earlier instance.
            var macroReplaceServiceWrapper = RDI.Resolve<IMacroReplaceServiceWrapper>();
            macroReplaceServiceWrapper.CreateService(false);
            GG = macroReplaceServiceWrapper.GetReplacedString("$g", 0, DateTime.Now, null);
        }

        /// <summary>
        /// 機器設定を更新する
        /// </summary>
        public void UpdateInsertNameRule()
        {
            // Any exception stops the remaining devices and workflows and is only logged. Device
            // contexts saved before it stay updated.
            try
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Initialize, "Check InsertNameRule");
                var deviceManager = ApplicationService.Instance.DeviceManager;
                foreach (var deviceContext in deviceManager.DeviceHistoryList)
                {
                    // Each old device gets all three setting groups rewritten in memory and is
                    // then persisted once. Wait blocks until that save finishes, so contexts are
                    // saved one after another.
                    if (IsOldVersion(deviceContext.AppVersion))
                    {
                        LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, "DeviceContextのInsertNameRuleが更新必要、APPVersion情報：" + deviceContext.AppVersion);
                        this.UpdateBaseScanSetting(deviceContext);

                        this.UpdateButtonRegistrationSettings(deviceContext);
                        this.UpdatePushScanSetting(deviceContext);

                        deviceManager.UpdateDeviceContextAsync(deviceContext).Wait();
                    }
                }

                // WorkflowList
                var settingStoreService = MvvmCross.Platform.Mvx.Resolve<ISettingStoreService>();
                var settingStoreToXMLService = MvvmCross.Platform.Mvx.Resolve<ISettingStoreToXMLService>();
                var workflowList = Elravo.UI.Core.Services.WorkflowManager.GetAllWorkflowList(settingStoreToXMLService, settingStoreService);
                foreach (var workflow in workflowList)
                {
                    // Both the version check and IsWorkflowNeedUpdate must pass. The rebuilt
                    // workflow is saved under its own Uuid, replacing the stored copy. The
                    // completion entry is logged once per saved workflow and not at all if none is
                    // updated.
                    if (IsOldVersion(workflow.ApplicationVersionWhenLastSave))
                    {
                        if (IsWorkflowNeedUpdate(workflow))
                        {
                            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, "WorkflowのInsertNameRuleが更新必要:" + workflow.ApplicationVersionWhenLastSave + ", " + workflow.Uuid);
                            var newWorkflow = Elravo.UI.Core.Services.WorkflowManager.CreateWorkflow(this.UpdateFileNameInWorkflow(workflow));
                            settingStoreService.SaveWorkflow(newWorkflow.Uuid, newWorkflow);
                            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Complete, "Check InsertNameRule");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, "Check InsertNameRule", new[] { ex });
            }
        }

        /// <summary>
        /// For a workflow being imported, judged by the version it was exported with rather than
        /// the one it was last saved with. Returns the input unchanged when the version is current,
        /// when no block contains $, or when the rewrite throws, because the assignment happens
        /// only after the rewrite succeeds.
        /// </summary>
        public FileNameRule UpdateFileNameRule(FileNameRule fileNameRule, Workflow workflow, bool isAdvancedMode)
        {
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Initialize, "UpdateFileNameRule");
            try
            {
                if (!IsOldVersion(workflow.ApplicationVersionWhenExport))
                {
                    return fileNameRule;
                }

                if (!fileNameRule.NameBlockList.Any(n => n.Body.Contains("$")))
                {
                    return fileNameRule;
                }

                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, "ImportWorkflowのInsertNameRuleが更新必要:" + workflow.ApplicationVersionWhenExport + ", " + workflow.Uuid);

                fileNameRule = UpdateFileNameRule(fileNameRule, isAdvancedMode);

                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Complete, "UpdateFileNameRule");
            }
            catch (Exception ex)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, "UpdateFileNameRule", new[] { ex });
            }

            return fileNameRule;
        }

        /// <summary>
        /// Reads only the major number: the text before the first '.', trimmed. Examples: "16.3.0"
        /// gives 16 and is old, while "17.0" is not; null, empty or unparsable text leaves 0 and
        /// counts as old.
        /// </summary>
        private bool IsOldVersion(string appVersion)
        {
            int majorVersion = 0;
            if (!string.IsNullOrEmpty(appVersion))
            {
                int.TryParse(appVersion.Split('.').FirstOrDefault()?.Trim(), out majorVersion);
            }

            return majorVersion < NEW_INSERT_NAME_RULE_VERSION;
        }

        /// <summary>
        /// Qualifies a workflow only if all of these hold: it is readable, it starts with a scan,
        /// its target job is SaveFileToLocal (compared ignoring case), and at least one name block
        /// in any file type contains $. The target job is the first output job when the last action
        /// is OUTPUT, else the first filter job.
        /// </summary>
        private bool IsWorkflowNeedUpdate(Workflow workflow)
        {
            if (!WorkflowActionPartsBaseViewModel.IsReadableWorkflow(workflow))
            {
                return false;
            }

            var firstWorkflowActionType = workflow.InputJobsList[0].GetWorkflowActionType();
            var lastWorkflowActionType = workflow.OutputJobsList[0].GetWorkflowActionType();
            if (firstWorkflowActionType != WorkflowActionType.SCAN)
            {
                return false;
            }

            var targetJob = lastWorkflowActionType == WorkflowActionType.OUTPUT
                                ? workflow.OutputJobsList[0]
                                : workflow.FilterJobsList[0];
            if (!string.Equals(targetJob.JobId, WorkflowJobHelper.GetJobId(Elravo.UI.Core.ValueObjects.ScanAction.SaveFileToLocal), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var saveFileToLocalJobParam = targetJob.JobData.DeserializeToSaveFileToLocalJobParam();

            // NameBlockに$を含んでいなかったら、すでに更新済み[$で始まる文字列は更新しない]
            if (!saveFileToLocalJobParam.FileActionSetting.ParamsByFileTypeList.Any(n => n.FileSaveSetting.FileNameRule.NameBlockList.Any(m => m.Body.Contains("$"))))
            {
                return false;
            }

            return true;
        }

        private void UpdateBaseScanSetting(DeviceContext deviceContext)
        {
            // NameBlockに$を含んでいなかったら、すでに更新済み[$で始まる文字列は更新しない]

            if (deviceContext.ScanActionSetting == null)
            {
                return;
            }

            var scanActionSetting = deviceContext.ScanActionSetting;

            // Skips the rebuild when no name block in any file action contains $.
            if (!scanActionSetting.FileActionSettingsList.Any(n => n.ParamsByFileTypeList.Any(m => m.FileSaveSetting.FileNameRule.NameBlockList.Any(h => h.Body.Contains("$")))))
            {
                return;
            }

            // The message is rebuilt rather than edited: the list is cleared on a builder copy and
            // refilled in the same order with rewritten entries, and the new message replaces the
            // context's property.
            var builder = ScanActionSetting.CreateBuilder(scanActionSetting);
            builder.ClearFileActionSettings();
            foreach (var fileActionSetting in scanActionSetting.FileActionSettingsList)
            {
                builder.AddFileActionSettings(this.UpdateFileNameInFileActionSetting(fileActionSetting));
            }

            deviceContext.ScanActionSetting = builder.Build();
        }

        private void UpdateButtonRegistrationSettings(DeviceContext deviceContext)
        {
            // A null supported-functions list gives null here, which also counts as unsupported.
            var isSupportedButtonRegistrationFunction =
                deviceContext.DeviceInfoCapability.SupportedFunctionsList?.Contains(DeviceInfoCapability.Types.SupportFunction.ButtonRegistration);
            if (isSupportedButtonRegistrationFunction != true)
            {
                return;
            }

            // NameBlockに$を含んでいなかったら、すでに更新済み[$で始まる文字列は更新しない]
            if (deviceContext.ButtonRegistrationSettingInfo == null)
            {
                return;
            }

            var isUpdated = false;
            var buttonRegistrationSettingInfo = deviceContext.ButtonRegistrationSettingInfo;
            var buttonRegistrationSettingInfoBuilder = ButtonRegistrationSettingInfo.CreateBuilder(buttonRegistrationSettingInfo);
            buttonRegistrationSettingInfoBuilder.ClearButtonRegistrationSettings();
            // Entries that do not qualify are copied unchanged, so order and count are kept. If
            // none qualify, the rebuilt info is discarded and the context is left as it was.
            foreach (var newButtonRegistrationSetting in buttonRegistrationSettingInfo.ButtonRegistrationSettingsList)
            {
                var workflow = newButtonRegistrationSetting.ButtonRegistrationParam;
                if (!IsWorkflowNeedUpdate(workflow))
                {
                    buttonRegistrationSettingInfoBuilder.AddButtonRegistrationSettings(newButtonRegistrationSetting);
                    continue;
                }

                isUpdated = true;
                var updatedButtonRegistrationSettingBuilder = ButtonRegistrationSettingInfo.Types.ButtonRegistrationSetting.CreateBuilder(newButtonRegistrationSetting);
                var updatedWorkflow = this.UpdateFileNameInWorkflow(workflow);
                updatedButtonRegistrationSettingBuilder.SetButtonRegistrationParam(updatedWorkflow);
                buttonRegistrationSettingInfoBuilder.AddButtonRegistrationSettings(updatedButtonRegistrationSettingBuilder.Build());
            }

            if (isUpdated)
            {
                deviceContext.ButtonRegistrationSettingInfo = buttonRegistrationSettingInfoBuilder.Build();
            }
        }

        private void UpdatePushScanSetting(DeviceContext deviceContext)
        {
            var pushScanSettingInfo = deviceContext.PushScanSettingInfo;
            if (pushScanSettingInfo == null || !pushScanSettingInfo.HasIsSetPushScan || !pushScanSettingInfo.IsSetPushScan)
            {
                return;
            }

            // NameBlockに$を含んでいなかったら、すでに更新済み[$で始まる文字列は更新しない]
            if (!pushScanSettingInfo.ScanKeySettingsList.Any(n => n.FileActionSetting.ParamsByFileTypeList.Any(m => m.FileSaveSetting.FileNameRule.NameBlockList.Any(h => h.Body.Contains("$")))))
            {
                return;
            }

            var builder = PushScanSettingInfo.CreateBuilder(pushScanSettingInfo);
            builder.ClearScanKeySettings();
            // Every scan key is rebuilt, even those without $; a body without $ comes back
            // unchanged from UpdateMacro in both modes.
            foreach (var scanKeySetting in pushScanSettingInfo.ScanKeySettingsList)
            {
                var scanKeyBuilder = PushScanSettingInfo.Types.ScanKeySetting.CreateBuilder(scanKeySetting);
                scanKeyBuilder.SetFileActionSetting(this.UpdateFileNameInFileActionSetting(scanKeySetting.FileActionSetting));
                builder.AddScanKeySettings(scanKeyBuilder.Build());
            }

            deviceContext.PushScanSettingInfo = builder.Build();
        }

        /// <summary>
        /// Expects a workflow that passed IsWorkflowNeedUpdate, so the job lists are non-empty and
        /// the target job holds SaveFileToLocal data. It picks the target job the same way,
        /// rewrites its deserialized parameters and serialises them back to bytes. The job then
        /// goes back at index 0 of the list it came from.
        /// </summary>
        private Workflow UpdateFileNameInWorkflow(Workflow workflow)
        {
            var firstWorkflowActionType = workflow.InputJobsList[0].GetWorkflowActionType();
            var lastWorkflowActionType = workflow.OutputJobsList[0].GetWorkflowActionType();
            var targetJob = lastWorkflowActionType == WorkflowActionType.OUTPUT
                                ? workflow.OutputJobsList[0]
                                : workflow.FilterJobsList[0];
            var oldSaveFileToLocalParam = targetJob.JobData.DeserializeToSaveFileToLocalJobParam();
            var saveFileToLocalParamBuilder = SaveFileToLocalJobParam.CreateBuilder(oldSaveFileToLocalParam);
            var oldFileActionSetting = oldSaveFileToLocalParam.FileActionSetting;
            saveFileToLocalParamBuilder.SetFileActionSetting(this.UpdateFileNameInFileActionSetting(oldFileActionSetting));

            var newData = saveFileToLocalParamBuilder.Build().ToByteString();
            var jobBuilder = SerializedJob.CreateBuilder(targetJob);
            jobBuilder.SetJobData(newData);

            var builder = Workflow.CreateBuilder(workflow);
            if (lastWorkflowActionType == WorkflowActionType.OUTPUT)
            {
                builder.SetOutputJobs(0, jobBuilder.Build());
            }
            else
            {
                builder.SetFilterJobs(0, jobBuilder.Build());
            }

            return builder.Build();
        }

        /// <summary>
        /// Every file type's rule is rewritten with the one IsAdvancedMode flag of the enclosing
        /// setting; file types keep their order.
        /// </summary>
        private FileActionSetting UpdateFileNameInFileActionSetting(FileActionSetting fileActionSetting)
        {
            var builder = FileActionSetting.CreateBuilder(fileActionSetting);
            builder.ClearParamsByFileType();
            foreach (var paramsByFileType in fileActionSetting.ParamsByFileTypeList)
            {
                var fileSaveSetting = paramsByFileType.FileSaveSetting;
                var fileNameRule = UpdateFileNameRule(fileSaveSetting.FileNameRule, fileActionSetting.IsAdvancedMode);
                var fileSaveSettingBuilder = FileSaveSetting.CreateBuilder(fileSaveSetting);
                fileSaveSettingBuilder.SetFileNameRule(fileNameRule);
                var paramsByFileTypeBuilder = FileActionParam.CreateBuilder(paramsByFileType);
                paramsByFileTypeBuilder.SetFileSaveSetting(fileSaveSettingBuilder.Build());
                builder.AddParamsByFileType(paramsByFileTypeBuilder.Build());
            }

            return builder.Build();
        }

        /// <summary>
        /// Only Text and JobNumber blocks have their body rewritten. Macro, Date and all other
        /// naming types are copied unchanged, and block order is kept.
        /// </summary>
        private FileNameRule UpdateFileNameRule(FileNameRule fileNameRule, bool isAdvancedMode)
        {
            var builder = fileNameRule.ToBuilder().ClearNameBlock();
            foreach (var nameBlock in fileNameRule.NameBlockList)
            {
                switch (nameBlock.NamingType)
                {
                    case NameBlock.Types.NamingTypeEnum.Text:
                    case NameBlock.Types.NamingTypeEnum.JobNumber:
                        var body = nameBlock.Body;
                        var newBody = UpdateMacro(isAdvancedMode, body);
                        var newNameBlock = NameBlock.CreateBuilder(nameBlock);
                        newNameBlock.SetBody(newBody);
                        var updatedNameBlock = newNameBlock.Build();
                        builder.AddNameBlock(updatedNameBlock);
                        break;
                    case NameBlock.Types.NamingTypeEnum.Macro:
                    case NameBlock.Types.NamingTypeEnum.Date:
                        builder.AddNameBlock(nameBlock);
                        break;
                    default:
                        builder.AddNameBlock(nameBlock);
                        break;
                }
            }

            return builder.Build();
        }

        /// <summary>
        /// Example: "Scan$time" becomes "Scan$HH $mm $ss " in advanced mode and "Scan$$time"
        /// otherwise.
        /// </summary>
        private string UpdateMacro(bool isAdvancedMode, string oldKey)
        {
            if (isAdvancedMode)
            {
                var blockElements = new Block(oldKey);
                var splitBlocks = blockElements.Split();
                return string.Join(string.Empty, splitBlocks.Select(n => n.Text));
            }
            else
            {
                return oldKey.Replace("$", "$$");
            }
        }
    }
}
