/*
 * Tests stored and imported workflows through the services directly, without view models.
 * ScanToFolder builds a workflow with one scan input job and one save-to-local output job. The
 * output job carries an output directory, a file-name rule and an advanced-mode flag, and the same
 * version is written as both last-save and export version. SaveSetting reads that save setting
 * back. The constructor registers the store and its dependencies and deletes stored .wf files
 * first. The cases cover rule conversion by version and mode, and an export, import and
 * re-detection round trip.
 */
using System;
using System.IO;
using System.Linq;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Libraries.Common.Util;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Wpf.Services;
using MvvmCross.Platform;
using Xunit;

namespace Elravo.UI.Tests
{
    /// <summary>
    /// Each test gets a new instance, so the constructor's cleanup and a fresh temp folder come
    /// before every test.
    /// </summary>
    public class WorkflowTests : IDisposable
    {
        /// <summary>
        /// Also used as the workflows' output directory, which the export test checks is kept.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elravo-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Resolved once after registration and shared by the tests for saving and loading
        /// workflows.
        /// </summary>
        private readonly ISettingStoreService store;

        public WorkflowTests()
        {
            Mvx.Initialize();
            Mvx.RegisterType<IDataStoreService, DataStoreService>();
            Mvx.RegisterType<IFileService, FileService>();
            Mvx.RegisterType<ISettingStoreService, SettingStoreService>();
            Mvx.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();
            Mvx.RegisterType<IApplicationInformationService, ApplicationInformationService>();
            Mvx.RegisterType<IDefaultDirectoryService, DefaultDirectoryService>();
            RDI.RegisterType<IMacroReplaceServiceWrapper, MacroReplaceServiceWrapper>();
            RDI.RegisterType<IUpdateInsertNameRuleService, UpdateInsertNameRuleService>();
            store = Mvx.Resolve<ISettingStoreService>();
            // Removes every stored workflow file, so LoadWorkflows in the tests returns only the
            // workflows they save.
            foreach (var workflow in store.LoadWorkflows())
            {
                File.Delete(Path.Combine(Mvx.Resolve<IDataStoreService>().GetWorkflowDataDirectory().Path, workflow.Uuid + ".wf"));
            }
            // Set after cleanup; Dispose resets it to null and deletes the folder.
            ApplicationService.Instance.DeviceManager = new DeviceManager(folder);
        }

        public void Dispose()
        {
            ApplicationService.Instance.DeviceManager = null;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds a rule with a single name block, text type by default; for example, Rule("a$b")
        /// yields one block whose body is "a$b".
        /// </summary>
        private static FileNameRule Rule(string body, NameBlock.Types.NamingTypeEnum type = NameBlock.Types.NamingTypeEnum.Text)
        {
            return FileNameRule.CreateBuilder().AddNameBlock(NameBlock.CreateBuilder().SetNamingType(type).SetBody(body).Build()).Build();
        }

        /// <summary>
        /// Job data are the serialized params under ids from WorkflowJobHelper. The name is fixed
        /// to "To folder" and the uuid is a new GUID, so two calls never share a uuid.
        /// </summary>
        private static Workflow ScanToFolder(string model, string directory, FileNameRule rule, bool isAdvancedMode, string version)
        {
            var scan = ScanJobParam.CreateBuilder().SetDeviceInfo(DeviceInfoCapability.CreateBuilder().SetModelName(model).Build()).Build();
            var fileSaveSetting = FileSaveSetting.CreateBuilder().SetOutputDirectory(directory).SetFileNameRule(rule).Build();
            var save = SaveFileToLocalJobParam.CreateBuilder().SetFileActionSetting(FileActionSetting.CreateBuilder()
                .SetFileActionType(FileActionSetting.Types.FileActionType.SpecificFolder).SetIsAdvancedMode(isAdvancedMode)
                .AddParamsByFileType(FileActionParam.CreateBuilder().SetFileSaveSetting(fileSaveSetting).Build()).Build()).Build();
            return Workflow.CreateBuilder().SetUuid(Guid.NewGuid().ToString()).SetDescription(WorkflowDescription.CreateBuilder().SetName("To folder").Build())
                .AddInputJobs(SerializedJob.CreateBuilder().SetJobId(WorkflowJobHelper.ScanJobId).SetJobData(scan.ToByteString()).Build())
                .AddOutputJobs(SerializedJob.CreateBuilder().SetJobId(WorkflowJobHelper.GetJobId(ScanAction.SaveFileToLocal)).SetJobData(save.ToByteString()).Build())
                .SetApplicationVersionWhenLastSave(version).SetApplicationVersionWhenExport(version).Build();
        }

        private static FileSaveSetting SaveSetting(Workflow workflow)
        {
            // Decodes the first output job and returns the first per-file-type save setting, the
            // same position ScanToFolder filled.
            return WorkflowJobHelper.CreateSaveFileToLocalJobParam(workflow.OutputJobsList[0]).FileActionSetting.ParamsByFileTypeList[0].FileSaveSetting;
        }

        [Fact]
        public void StoredWorkflowsOfOldVersionsGetTheNewMacroForm()
        {
            // Two workflows that differ only in rule and version: 16.2.0 with a longer rule, and
            // 17.0.0 with "Scan_$date".
            var old = ScanToFolder("DCP-100", folder, Rule("Scan_$date_$cc0001$x"), true, "16.2.0");
            var current = ScanToFolder("DCP-100", folder, Rule("Scan_$date"), true, "17.0.0");
            store.SaveWorkflow(old.Uuid, old);
            store.SaveWorkflow(current.Uuid, current);

            // Runs over all stored workflows; the 16.2.0 body must come back in the expected form,
            // while the 17.0.0 body stays as saved.
            RDI.Resolve<IUpdateInsertNameRuleService>().UpdateInsertNameRule();

            // Keyed by uuid, so the assertions don't depend on the order in which workflows load.
            var stored = store.LoadWorkflows().ToDictionary(w => w.Uuid, w => SaveSetting(w).FileNameRule.NameBlockList[0].Body);
            Assert.Equal("Scan_$yyyy $MM $dd _$cc000 1$$x", stored[old.Uuid]);
            Assert.Equal("Scan_$date", stored[current.Uuid]);
        }

        [Fact]
        public void ImportedRulesAreConvertedByTheirExportVersionAndMode()
        {
            var service = new UpdateInsertNameRuleService();
            var old = ScanToFolder("DCP-100", folder, Rule("a"), false, "16.0");

            // With the 16.0 workflow as source and mode false, the text "a$b" must become "a$$b".
            Assert.Equal("a$$b", service.UpdateFileNameRule(Rule("a$b"), old, false).NameBlockList[0].Body);
            // In mode true, "$rr57$" must become "$rr01 $$".
            Assert.Equal("$rr01 $$", service.UpdateFileNameRule(Rule("$rr57$"), old, true).NameBlockList[0].Body);
            // A Macro-type block is left unchanged even from the old version.
            Assert.Equal("$date", service.UpdateFileNameRule(Rule("$date", NameBlock.Types.NamingTypeEnum.Macro), old, true).NameBlockList[0].Body);
            // From a 17.1 workflow, the same "a$b" stays as it is.
            Assert.Equal("a$b", service.UpdateFileNameRule(Rule("a$b"), ScanToFolder("DCP-100", folder, Rule("a"), false, "17.1"), false).NameBlockList[0].Body);
        }

        [Fact]
        public void WorkflowIsExportedImportedBackAndThenSeenAsImported()
        {
            var service = new WorkflowImportExportService();
            var device = DeviceInfoCapability.CreateBuilder().SetModelName("Rendatix DCP-100").SetSerialNumber("S1").Build();
            var original = ScanToFolder("DCP-100", folder, Rule("a$b"), false, "16.0");

            // Export must mark the workflow, give it a non-empty export uuid and stamp the running
            // app's version, while keeping the output directory.
            var exported = service.UpdateExportWorkflow(original, false);
            Assert.True(exported.IsExportWorkflow);
            Assert.False(string.IsNullOrEmpty(exported.UuidWhenExport));
            Assert.Equal(Mvx.Resolve<IApplicationInformationService>().GetVersion(), exported.ApplicationVersionWhenExport);
            Assert.Equal(folder, SaveSetting(exported).OutputDirectory);

            // A device whose model name contains the workflow's model is accepted; one with a
            // different model is not, and nothing counts as imported yet.
            Assert.True(service.ShouldImportWorkflow(device, exported));
            Assert.False(service.ShouldImportWorkflow(DeviceInfoCapability.CreateBuilder().SetModelName("MFC-200").Build(), exported));
            Assert.False(service.IsAlreadyImported(device, Mvx.Resolve<ISettingStoreToXMLService>(), store, exported));

            // Import must put the device's serial number into the scan job, keep the export uuid
            // and assign a new uuid.
            var result = service.UpdateImportWorkflow(device, exported, null);
            Assert.Equal(ImportWorkflowState.Success, result.State);
            Assert.Equal("S1", WorkflowJobHelper.CreateScanJobParam(result.Workflow.InputJobsList[0]).DeviceInfo.SerialNumber);
            Assert.Equal(exported.UuidWhenExport, result.Workflow.UuidWhenExport);
            Assert.NotEqual(original.Uuid, result.Workflow.Uuid);
            store.SaveWorkflow(result.Workflow.Uuid, result.Workflow);

            // Once the result is saved, the same export is found as already imported; an empty
            // workflow gives CantImport.
            Assert.True(service.IsAlreadyImported(device, Mvx.Resolve<ISettingStoreToXMLService>(), store, exported));
            Assert.Equal(ImportWorkflowState.CantImport, service.UpdateImportWorkflow(device, Workflow.CreateBuilder().Build(), null).State);
        }
    }
}
