/*
 * Adapts scan workflows for moving between machines. Export rewrites save-to-local folders into
 * special-folder references, and import rebinds the scan job to the current device and resolves
 * those references back into local paths. Both directions share UpdateSaveToLocalJob, which finds
 * the job carrying the save-file-to-local parameters, applies a caller-supplied rewrite of its
 * FileActionSetting and returns original and rewritten jobs together. Only the first input, filter
 * and output job of a workflow are examined and carried into the rebuilt workflow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Google.ProtocolBuffers;
using MvvmCross.Platform;
using Elravo.Common.DI;
using Elravo.Common.Descriptor.Application;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.Util;
using Elravo.UI.Core.ValueObjects;
using Descriptor = Elravo.Common.Descriptor;
using FileActionType = Elravo.Common.Descriptor.Application.FileActionSetting.Types.FileActionType;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// ワークフローのインポート処理、エクスポート処理に関出るサービスです。
    /// </summary>
    public class WorkflowImportExportService :IWorkflowImportExportService
    {
        /// <summary>
        /// ワークフローをインポートしていいか判定する。
        /// </summary>
        /// <returns>インポートしていいかどうか</returns>
        public bool ShouldImportWorkflow(DeviceInfoCapability deviceInfo, Descriptor.Workflow.Workflow workflow)
        {
            // A workflow without input jobs, or whose first input job yields no scan parameters,
            // is never importable.
            if (workflow.InputJobsCount > 0)
            {
                ScanJobParam param = WorkflowJobHelper.CreateScanJobParam(workflow.InputJobsList[0]);
                if (param != null)
                {
                    String exportedWorkflowModelName =
                        CompanyUtil.RemoveCompanyNameIfNeeded(param.DeviceInfo.ModelName);
                    String currentModelName = CompanyUtil.RemoveCompanyNameIfNeeded(deviceInfo.ModelName);
                    // Both names have their company prefix removed by CompanyUtil before this
                    // exact, case-sensitive comparison, so names differing only in that prefix
                    // compare equal.
                    return exportedWorkflowModelName == currentModelName; 
                }
            }

            return false;
        }

        /// <summary>
        /// ワークフローをインポート済みか。
        /// </summary>
        public bool IsAlreadyImported(DeviceInfoCapability deviceInfo, ISettingStoreToXMLService settingStoreToXMLService, ISettingStoreService settingStoreService, Descriptor.Workflow.Workflow workflow)
        {
            // A workflow counts as imported when any stored workflow for this device has the same
            // UuidWhenExport, and names and contents are not compared.
            return WorkflowManager.GetWorkflowList(deviceInfo, settingStoreToXMLService, settingStoreService).Any(w => w.UuidWhenExport == workflow.UuidWhenExport);
        }

        /// <summary>
        /// インポートするワークフローを更新する。
        /// </summary>
        /// <returns>更新後のワークフロー</returns>
        public ImportWorkflowResult UpdateImportWorkflow(DeviceInfoCapability deviceInfo, Descriptor.Workflow.Workflow workflow, IFile file)
        {
            if (workflow.InputJobsCount == 0 || workflow.OutputJobsCount == 0)
            {
                return ImportWorkflowResult.FailureResult(ImportWorkflowState.CantImport, file);
            }

            SerializedJob inputJob = workflow.InputJobsList[0];
            ScanJobParam scanJobParam = WorkflowJobHelper.CreateScanJobParam(inputJob);
            if (scanJobParam == null)
            {
                return ImportWorkflowResult.FailureResult(ImportWorkflowState.CantImport, file);
            }

            // Only the device info inside the scan parameters is replaced and the job id is kept,
            // so the imported scan job targets the device passed in.
            ScanJobParam newScanJobParam = scanJobParam.ToBuilder().SetDeviceInfo(deviceInfo).Build();
            SerializedJob newInputJob = SerializedJob.CreateBuilder()
                .SetJobId(inputJob.JobId)
                .SetJobData(newScanJobParam.ToByteString())
                .Build();
            
            FilterAndOutputJobInfo filterAndOutputJobInfo = UpdateSaveToLocalJob(workflow,
                (jobParam, wf) =>
                {
                    IUpdateInsertNameRuleService updateInsertNameRuleService = RDI.Resolve<IUpdateInsertNameRuleService>();
                    FileActionType fileActionType = jobParam.FileActionSetting.FileActionType;
                    FileActionSetting.Builder fileActionSetting = jobParam.FileActionSetting.ToBuilder().ClearParamsByFileType();
                    foreach (FileActionParam param in jobParam.FileActionSetting.ParamsByFileTypeList)
                    {
                        // For action types other than SpecificFolder, the current default
                        // directory wins. For SpecificFolder the path is rebuilt from the exported
                        // special folder, and when that gives null, as with type Other, the stored
                        // directory is kept. For example, Desktop with PathBelowSpecialFolder
                        // "Scans" becomes this machine's desktop path combined with "Scans".
                        string outputDir = GetOutputDirectory(param.FileSaveSetting.SpecialFolderInfo, fileActionType) ?? param.FileSaveSetting.OutputDirectory;
                        FileSaveSetting.Builder fileSaveSetting = param.FileSaveSetting.ToBuilder()
                            .SetOutputDirectory(outputDir);

                        // The file name rule is rewritten by IUpdateInsertNameRuleService using
                        // the whole workflow and the advanced-mode flag, and each per-file-type
                        // param is rebuilt and appended in its original order.
                        FileNameRule newFileNameRule = updateInsertNameRuleService.UpdateFileNameRule(param.FileSaveSetting.FileNameRule, wf, jobParam.FileActionSetting.IsAdvancedMode);
                        fileSaveSetting.SetFileNameRule(newFileNameRule);
                        var fileActionParam = param.ToBuilder().SetFileSaveSetting(fileSaveSetting.Build());
                        fileActionSetting.AddParamsByFileType(fileActionParam);
                    }

                    return fileActionSetting.Build();
                });
            if (filterAndOutputJobInfo == null)
            {
                return ImportWorkflowResult.FailureResult(ImportWorkflowState.CantImport, file);
            }

            // When the output job is the save-to-local job, the original filter job takes the
            // filter slot and the rewritten job the output slot. Otherwise the rewritten filter
            // job takes the filter slot and the untouched output job keeps its slot. The two nulls
            // stand where export passes Uuid and CreatedDate, and the exported UuidWhenExport and
            // version stand where export passes a fresh id and the current version.
            var partialWorkflow = filterAndOutputJobInfo.OutputIsSaveToLocal
                ? WorkflowManager.CreatePartialWorkflow(Descriptor.Workflow.Workflow.Types.WorkflowType.Scan, newInputJob,
                    filterAndOutputJobInfo.FilterJob, filterAndOutputJobInfo.SaveToLocalJob, null, null, workflow.UuidWhenExport, workflow.ApplicationVersionWhenExport)
                : WorkflowManager.CreatePartialWorkflow(Descriptor.Workflow.Workflow.Types.WorkflowType.Scan, newInputJob,
                    filterAndOutputJobInfo.SaveToLocalJob, filterAndOutputJobInfo.OutputJob, null, null, workflow.UuidWhenExport, workflow.ApplicationVersionWhenExport);

            // The partial workflow is wrapped again with the confirmation flag, name, push flag
            // and export flag taken from the imported workflow, then turned into the final
            // workflow by CreateWorkflow.
            return ImportWorkflowResult.SuccessResult(WorkflowManager.CreateWorkflow(WorkflowManager
                .CreatePartialWorkflow(partialWorkflow, workflow.RequireConfirmation, workflow.Description.Name, workflow.IsPushWorkflowForImport, workflow.IsExportWorkflow)), file);
        }
        
        /// <summary>
        /// エクスポートするワークフローを更新する。
        /// </summary>
        /// <returns>更新後のワークフロー</returns>
        public Descriptor.Workflow.Workflow UpdateExportWorkflow(Descriptor.Workflow.Workflow workflow,bool isPushWorkflow)
        {
            FilterAndOutputJobInfo filterAndOutputJobInfo = UpdateSaveToLocalJob(workflow,
                (jobParam, wf) =>
                {
                    // Only SpecificFolder settings carry an absolute user-chosen path. Other
                    // action types are returned unchanged, since import resolves them from the
                    // default directory service.
                    if (jobParam.FileActionSetting.FileActionType != FileActionType.SpecificFolder)
                    {
                        return jobParam.FileActionSetting;
                    }

                    FileActionSetting.Builder fileActionSetting = jobParam.FileActionSetting.ToBuilder().ClearParamsByFileType();
                    foreach (FileActionParam param in jobParam.FileActionSetting.ParamsByFileTypeList)
                    {
                        string directory = param.FileSaveSetting.OutputDirectory;
                        // OutputDirectory is kept and SpecialFolderInfo is added beside it, so
                        // import can fall back to the absolute path when the folder type is Other.
                        SpecialFolderInfo specialFolderInfo = GetSpecialFolderInfo(directory);
                        FileSaveSetting.Builder fileSaveSetting = param.FileSaveSetting.ToBuilder()
                            .SetSpecialFolderInfo(specialFolderInfo);
                        FileActionParam.Builder fileActionParam = param.ToBuilder().SetFileSaveSetting(fileSaveSetting.Build());
                        fileActionSetting.AddParamsByFileType(fileActionParam);
                    }

                    return fileActionSetting.Build();
                });

            if (filterAndOutputJobInfo == null)
            {
                // Null means the workflow lacked input or output jobs, or the target job had no
                // save-file-to-local parameters.
                return null;
            }

            Descriptor.Workflow.Workflow partialWorkflow;
            IApplicationInformationService applicationInformationService = Mvx.Resolve<IApplicationInformationService>();
            if (filterAndOutputJobInfo.OutputIsSaveToLocal)
            {
                // Export passes the workflow's own Uuid and CreatedDate, a newly generated
                // workflow id and this application's version. The id takes the argument position
                // where import passes UuidWhenExport, the value IsAlreadyImported compares.
                partialWorkflow = WorkflowManager.CreatePartialWorkflow(
                    Descriptor.Workflow.Workflow.Types.WorkflowType.Scan, workflow.InputJobsList[0],
                    filterAndOutputJobInfo.FilterJob, filterAndOutputJobInfo.SaveToLocalJob, workflow.Uuid, workflow.CreatedDate, WorkflowManager.GenerateWorkflowId(), applicationInformationService.GetVersion());
            }
            else
            {
                partialWorkflow = WorkflowManager.CreatePartialWorkflow(
                    Descriptor.Workflow.Workflow.Types.WorkflowType.Scan, workflow.InputJobsList[0],
                    filterAndOutputJobInfo.SaveToLocalJob, filterAndOutputJobInfo.OutputJob, workflow.Uuid, workflow.CreatedDate, WorkflowManager.GenerateWorkflowId(), applicationInformationService.GetVersion());
            }

            // The final true is the export flag, whereas import copies IsExportWorkflow from the
            // file.
            return WorkflowManager.CreatePartialWorkflow(partialWorkflow, workflow.RequireConfirmation, workflow.Description.Name, isPushWorkflow, true);
        }

        private FilterAndOutputJobInfo UpdateSaveToLocalJob(Descriptor.Workflow.Workflow workflow, Func<SaveFileToLocalJobParam, Descriptor.Workflow.Workflow, FileActionSetting> updateFileActionSetting)
        {
            if (workflow.InputJobsCount == 0 || workflow.OutputJobsCount == 0)
            {
                return null;
            }

            SerializedJob filterJob = workflow.FilterJobsCount > 0 ? workflow.FilterJobsList[0] : null;
            SerializedJob saveToLocalJob = workflow.OutputJobsList[0];
            // The first output job is the save target only when its JobId equals the id for
            // ScanAction.SaveFileToLocal. Otherwise the save-file-to-local parameters are read
            // from the first filter job, which is null when the workflow has no filter jobs.
            bool outputIsSaveToLocal = WorkflowJobHelper.GetJobId(ScanAction.SaveFileToLocal).Equals(saveToLocalJob.JobId);
            SerializedJob targetJob = outputIsSaveToLocal ? saveToLocalJob : filterJob;
            SaveFileToLocalJobParam jobParam = WorkflowJobHelper.CreateSaveFileToLocalJobParam(targetJob);
            if (jobParam == null)
            {
                return null;
            }
            
            FileActionSetting newFileActionSetting = updateFileActionSetting(jobParam, workflow);
            // Only FileActionSetting is replaced, and the rest of the job parameters and the
            // target job's id are carried over.
            SaveFileToLocalJobParam newJobParam = jobParam.ToBuilder().SetFileActionSetting(newFileActionSetting).Build();

            SerializedJob newSaveToLocalJob = targetJob.ToBuilder().SetJobData(newJobParam.ToByteString()).Build();
            // OutputJob receives the unmodified first output job and SaveToLocalJob receives the
            // rewritten target, whether that target was the filter job or the output job.
            return new FilterAndOutputJobInfo(filterJob, saveToLocalJob, newSaveToLocalJob, outputIsSaveToLocal);
        }

        /// <summary>
        /// フォルダ情報を作成する。
        /// これはエクスポートに用いる。
        /// 特殊フォルダもしくは特殊フォルダの下にあるフォルダの場合、<see cref="SpecialFolderInfo"/>に情報を格納する。
        /// それ以外の場合、<see cref="SpecialFolderInfo"/>の種別はOtherとなる。
        /// </summary>
        private SpecialFolderInfo GetSpecialFolderInfo(string directory)
        {
            SpecialFolderInfo.Builder builder = SpecialFolderInfo.CreateBuilder();
            foreach (SpecialFolderService.SpecialFolderCSIDL csidl in specialFolderDictionary.Keys)
            {
                // Matching is by the exact special folder or a prefix followed by a separator, in
                // dictionary order, with case respected. A sibling folder whose name extends a
                // special folder name does not match.
                if ((directory == SpecialFolderService.GetSpecialFolderPath(csidl) || directory.StartsWith(SpecialFolderService.GetSpecialFolderPath(csidl) + Path.DirectorySeparatorChar)) && specialFolderDictionary.TryGetValue(csidl,out SpecialFolderInfo.Types.SpecialFolderType folderType))
                {
                    builder.SetSpecialFolderType(folderType);
                    if (directory.StartsWith(SpecialFolderService.GetSpecialFolderPath(csidl) + Path.DirectorySeparatorChar))
                    {
                        // The folder prefix and separator are removed, so the desktop path
                        // followed by \Scans\A gives Scans\A. An exact match on the special folder
                        // leaves PathBelowSpecialFolder unset.
                        builder.SetPathBelowSpecialFolder(directory.Replace(SpecialFolderService.GetSpecialFolderPath(csidl) + "\\", ""));
                    }

                    return builder.Build();
                }
            }

            // Paths outside every listed special folder get type Other with an empty relative
            // path, which GetOutputDirectory does not resolve.
            return builder.SetSpecialFolderType(SpecialFolderInfo.Types.SpecialFolderType.Other)
                .SetPathBelowSpecialFolder(string.Empty).Build();
        }

        private string GetOutputDirectory(SpecialFolderInfo specialFolderInfo, FileActionType fileActionType)
        {
            if (fileActionType != FileActionType.SpecificFolder)
            {
                return Mvx.Resolve<IDefaultDirectoryService>().GetPath(fileActionType, false);
            }
            // Type Other is not a dictionary value, so it falls through to null. A matching type
            // is mapped back to its folder id by value, which works because each value appears
            // once.
            if (specialFolderInfo != null && specialFolderDictionary.ContainsValue(specialFolderInfo.SpecialFolderType))
            {
                return Path.Combine(SpecialFolderService.GetSpecialFolderPath(specialFolderDictionary.FirstOrDefault(s=>s.Value==specialFolderInfo.SpecialFolderType).Key), specialFolderInfo.PathBelowSpecialFolder);
            }

            return null;
        }

        /// <summary>
        /// Holds the untouched filter job (possibly null), the untouched first output job, the
        /// rewritten save-to-local job, and which of the two slots that rewrite came from.
        /// </summary>
        private class FilterAndOutputJobInfo
        {
            public SerializedJob FilterJob { get; }
            public SerializedJob OutputJob { get; }
            public SerializedJob SaveToLocalJob { get; }
            public bool OutputIsSaveToLocal { get; }

            public FilterAndOutputJobInfo(SerializedJob filterJob, SerializedJob outputJob, SerializedJob saveToLocalJob, bool outputIsSaveToLocal)
            {
                this.FilterJob = filterJob;
                this.OutputJob = outputJob;
                this.SaveToLocalJob = saveToLocalJob;
                this.OutputIsSaveToLocal = outputIsSaveToLocal;
            }
        }

        /// <summary>
        /// Lists six folders, the common and per-user desktop, documents and pictures, each with a
        /// distinct stored type, which keeps the reverse lookup in GetOutputDirectory unambiguous.
        /// </summary>
        private static readonly Dictionary<SpecialFolderService.SpecialFolderCSIDL, SpecialFolderInfo.Types.SpecialFolderType> specialFolderDictionary = new Dictionary<SpecialFolderService.SpecialFolderCSIDL, SpecialFolderInfo.Types.SpecialFolderType>()
        {
            {SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_DESKTOP,SpecialFolderInfo.Types.SpecialFolderType.CommonDesktop},
            {SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_DOCUMENTS,SpecialFolderInfo.Types.SpecialFolderType.CommonDocument},
            {SpecialFolderService.SpecialFolderCSIDL.CSIDL_COMMON_PICTURES,SpecialFolderInfo.Types.SpecialFolderType.CommonPicture},
            {SpecialFolderService.SpecialFolderCSIDL.CSIDL_DESKTOP,SpecialFolderInfo.Types.SpecialFolderType.Desktop},
            {SpecialFolderService.SpecialFolderCSIDL.CSIDL_PERSONAL,SpecialFolderInfo.Types.SpecialFolderType.Document},
            {SpecialFolderService.SpecialFolderCSIDL.CSIDL_MYPICTURES,SpecialFolderInfo.Types.SpecialFolderType.Picture},
        };
    }
}
