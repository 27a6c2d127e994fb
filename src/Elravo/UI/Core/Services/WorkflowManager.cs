/*
 * Builds workflows in stages and reads the saved ones. A partial workflow is assembled from jobs,
 * then given a name and flags, then finished by CreateWorkflow. CreateWorkflow fills a missing ID
 * and creation date and stamps the application version. The partial stages use BuildPartial, so
 * required fields may still be unset between stages. CreateValidatedWorkflow finishes a workflow
 * for running and, for push scans, turns off the confirmation prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.Util;
using MvvmCross.Platform;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ワークフローの作成と、保存されているワークフローの一覧
    /// </summary>
    public static class WorkflowManager
    {
        /// <summary> 新しいワークフローのID </summary>
        public static string GenerateWorkflowId()
        {
            // A random GUID in the default hyphenated form.
            return Guid.NewGuid().ToString();
        }

        /// <summary> 保存されているすべてのワークフロー </summary>
        public static List<Workflow> GetAllWorkflowList(ISettingStoreToXMLService settingStoreToXMLService, ISettingStoreService settingStoreService)
        {
            // Copies the store's sequence into a new list on each call.
            return settingStoreService.LoadWorkflows().ToList();
        }

        /// <summary> デバイスの機種でスキャンするワークフロー </summary>
        public static List<Workflow> GetWorkflowList(DeviceInfoCapability deviceInfo, ISettingStoreToXMLService settingStoreToXMLService, ISettingStoreService settingStoreService)
        {
            // The company prefix is stripped on both sides, so a model name with and without it
            // compares equal.
            var modelName = CompanyUtil.RemoveCompanyNameIfNeeded(deviceInfo.ModelName);
            // A workflow with no input job, or whose first input job is unparsable or lacks a
            // model name, compares as "". It is dropped unless the device's model name is itself
            // "".
            return GetAllWorkflowList(settingStoreToXMLService, settingStoreService)
                .Where(w => w.InputJobsCount > 0 && CompanyUtil.RemoveCompanyNameIfNeeded(WorkflowJobHelper.CreateScanJobParam(w.InputJobsList[0])?.DeviceInfo?.ModelName ?? string.Empty) == modelName)
                .ToList();
        }

        /// <summary> ジョブからワークフローを組み立てる(ないジョブ、ID、日付は null) </summary>
        public static Workflow CreatePartialWorkflow(Workflow.Types.WorkflowType type, SerializedJob inputJob, SerializedJob filterJob, SerializedJob outputJob, string uuid, string createdDate, string uuidWhenExport, string applicationVersionWhenExport)
        {
            // The input job is added unconditionally. Each job and field below is set only when
            // non-null and otherwise stays unset.
            var builder = Workflow.CreateBuilder().SetWorkflowType(type).AddInputJobs(inputJob);
            if (filterJob != null)
            {
                builder.AddFilterJobs(filterJob);
            }
            if (outputJob != null)
            {
                builder.AddOutputJobs(outputJob);
            }
            if (uuid != null)
            {
                builder.SetUuid(uuid);
            }
            if (createdDate != null)
            {
                builder.SetCreatedDate(createdDate);
            }
            if (uuidWhenExport != null)
            {
                builder.SetUuidWhenExport(uuidWhenExport);
            }
            if (applicationVersionWhenExport != null)
            {
                builder.SetApplicationVersionWhenExport(applicationVersionWhenExport);
            }
            // BuildPartial skips the required-field check, so the result may lack fields that
            // Build would demand. CreateWorkflow calls Build later.
            return builder.BuildPartial();
        }

        /// <summary> ワークフローに名前と実行時の確認、プッシュ用かエクスポート用かを加える </summary>
        public static Workflow CreatePartialWorkflow(Workflow partialWorkflow, bool requireConfirmation, string name, bool isPushWorkflow, bool isExportWorkflow)
        {
            // Starts from the given partial workflow and overwrites these fields. The description
            // holds only the name.
            return Workflow.CreateBuilder(partialWorkflow)
                .SetRequireConfirmation(requireConfirmation)
                .SetDescription(WorkflowDescription.CreateBuilder().SetName(name).Build())
                .SetIsPushWorkflowForImport(isPushWorkflow)
                .SetIsExportWorkflow(isExportWorkflow)
                .BuildPartial();
        }

        /// <summary> ワークフローを仕上げる(IDと作成日がなければ付け、保存したアプリのバージョンを記す) </summary>
        public static Workflow CreateWorkflow(Workflow partialWorkflow)
        {
            var builder = Workflow.CreateBuilder(partialWorkflow);
            // An empty ID is treated as missing and replaced as well.
            if (string.IsNullOrEmpty(partialWorkflow.Uuid))
            {
                builder.SetUuid(GenerateWorkflowId());
            }
            if (string.IsNullOrEmpty(partialWorkflow.CreatedDate))
            {
                // Round-trip "o" format including the local offset, so the string parses back to
                // the same instant.
                builder.SetCreatedDate(DateTime.Now.ToString("o"));
            }
            // Build, unlike BuildPartial, throws if a required field is unset. The version is
            // stamped on every call, so saving again updates it.
            return builder.SetApplicationVersionWhenLastSave(Mvx.Resolve<IApplicationInformationService>().GetVersion()).Build();
        }

        /// <summary>
        /// 実行するワークフロー: 仕上げたワークフロー。デバイスから始めるとき(プッシュスキャン)は画面の前に人がいないので、実行前に確かめない
        /// </summary>
        public static Workflow CreateValidatedWorkflow(Workflow workflow, bool isPushScan)
        {
            if (workflow == null)
            {
                // A null workflow is rejected here, before any builder work.
                throw new ArgumentNullException(nameof(workflow));
            }
            var validated = CreateWorkflow(workflow);
            // A workflow saved with confirmation on runs without it when isPushScan is true.
            // Otherwise the finished workflow keeps its saved setting.
            return isPushScan ? validated.ToBuilder().SetRequireConfirmation(false).Build() : validated;
        }
    }
}
