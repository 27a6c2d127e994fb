/*
 * Finds saved workflows for requests coming from a device's panel and shapes them into paged lists
 * and detail responses. Folder lookups parse every file in the folder as a workflow and silently
 * skip any that fail, so each call re-reads the folder. Device lookups instead use
 * WorkflowManager's stored list and keep only plain workflows whose first input job names a
 * matching scanner. Paging sorts by workflow name in the current culture and reports through a ref
 * flag whether more items follow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elravo.Common.Collections;
using Elravo.Common.Descriptor.Device;
using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.Services;
using WorkflowCommand.Message;

namespace Elravo.UI.PushWorkflow
{
    /// <summary>
    /// デバイスのパネルから使う保存済みのワークフローを探す
    /// </summary>
    public static class WorkflowUtil
    {
        /// <summary> フォルダの中のワークフローのファイル(読めないファイルは飛ばす) </summary>
        public static ReadOnlyList<Workflow> GetWorkflows(IFileVisitService fileVisitService, IDirectory directory)
        {
            return new ReadOnlyList<Workflow>(GetWorkflowFiles(fileVisitService, directory).Select(f => f.Workflow).ToList());
        }

        /// <summary> ID のワークフローのファイル(なければ null) </summary>
        public static string FindWorkflowFilePath(IFileVisitService fileVisitService, IDirectory directory, string id)
        {
            // When no file matches, FirstOrDefault yields a default tuple, so Path comes back null
            // instead of an exception being thrown.
            return GetWorkflowFiles(fileVisitService, directory).FirstOrDefault(f => f.Workflow.Uuid == id).Path;
        }

        /// <summary> ID のワークフロー(なければ null) </summary>
        public static Workflow FindWorkflow(IFileVisitService fileVisitService, IDirectory directory, string id)
        {
            // Same lookup as FindWorkflowFilePath, returning the parsed workflow; the folder is
            // read and parsed again.
            return GetWorkflowFiles(fileVisitService, directory).FirstOrDefault(f => f.Workflow.Uuid == id).Workflow;
        }

        /// <summary> ワークフローでスキャンするデバイス(なければ null) </summary>
        public static DeviceInfoCapability GetScannerInfo(Workflow workflow)
        {
            // Only the first input job is examined; a workflow with no input jobs passes null to
            // CreateScanJobParam.
            var scanJobParam = WorkflowJobHelper.CreateScanJobParam(workflow.InputJobsList.FirstOrDefault());
            return scanJobParam != null && scanJobParam.HasDeviceInfo ? scanJobParam.DeviceInfo : null;
        }

        /// <summary>
        /// 機種(名前の一部でも)とシリアル番号(空ならどれでも)のデバイスで、ネットワークか USB でスキャンするワークフロー
        /// </summary>
        public static List<Workflow> FindWorkflows(IFileVisitService fileVisitService, IDirectory directory,
            ISettingStoreToXMLService settingStoreToXMLService, ISettingStoreService settingStoreService, string modelName, string serial, bool forNetwork)
        {
            return WorkflowManager.GetAllWorkflowList(settingStoreToXMLService, settingStoreService).Where(workflow =>
            {
                var scanner = GetScannerInfo(workflow);
                // A workflow is kept only if it is a plain workflow, has a scanner, and its
                // connection kind matches forNetwork, with anything other than USB counting as
                // network. Model and serial must also match. Model matching is loose: equal
                // ignoring case, or either name containing the other case-sensitively, so
                // modelName "X100" matches scanner "X100W". An empty modelName or serial matches
                // any device.
                return workflow.WorkflowType == Workflow.Types.WorkflowType.Workflow
                    && scanner != null
                    && (scanner.ConnectionInfo.Interface != ConnectionType.USB) == forNetwork
                    && (string.IsNullOrEmpty(modelName) || string.Equals(modelName, scanner.ModelName, StringComparison.InvariantCultureIgnoreCase)
                        || scanner.ModelName.Contains(modelName) || modelName.Contains(scanner.ModelName))
                    && (string.IsNullOrEmpty(serial) || string.Equals(serial, scanner.SerialNumber, StringComparison.InvariantCultureIgnoreCase));
            }).ToList();
        }

        /// <summary>
        /// 名前の順に並べたワークフローの startIndex から count 個 (ワークフローがなければ null)。後に続きがあれば nextPage を true にする
        /// </summary>
        public static List<WorkflowInfo> GetMatchedItems(List<Workflow> workflows, int startIndex, int count, SortOrder sortOrder, ref bool nextPage, int charSet)
        {
            // Null or empty input gives null, not an empty list, and nextPage is left as the
            // caller set it.
            if (workflows == null || workflows.Count == 0)
            {
                return null;
            }
            var sorted = sortOrder == SortOrder.Descending
                ? workflows.OrderByDescending(w => w.Description.Name, StringComparer.CurrentCulture)
                : workflows.OrderBy(w => w.Description.Name, StringComparer.CurrentCulture);
            // A negative startIndex is treated as 0. Example: with 7 workflows, startIndex 5 and
            // count 3, items 5 and 6 are returned; since 5 + 2 < 7 is false, nextPage is false.
            var page = sorted.Skip(Math.Max(0, startIndex)).Take(count).ToList();
            nextPage = Math.Max(0, startIndex) + page.Count < workflows.Count;
            return page.Select(w => new WorkflowInfo { ID = w.Uuid, Name = w.Description.Name }).ToList();
        }

        /// <summary> ワークフローの名前と、実行前の確認、行うことの一覧 </summary>
        public static GetWorkflowDetailResponse CreateWorkflowDetail(Workflow workflow, int charSet)
        {
            // Jobs lists the input, filter and output jobs in that order, each as the name of its
            // action type.
            return new GetWorkflowDetailResponse
            {
                ID = workflow.Uuid,
                Name = workflow.Description.Name,
                RequireConfirmation = workflow.RequireConfirmation,
                Jobs = workflow.InputJobsList.Concat(workflow.FilterJobsList).Concat(workflow.OutputJobsList)
                    .Select(j => j.GetWorkflowActionType().ToString()).ToList(),
            };
        }

        private static IEnumerable<(string Path, Workflow Workflow)> GetWorkflowFiles(IFileVisitService fileVisitService, IDirectory directory)
        {
            // A null file list from the visit service is treated as empty.
            foreach (var file in fileVisitService.GetFiles(directory).Value ?? Enumerable.Empty<IFile>())
            {
                Workflow workflow = null;
                try
                {
                    // Each file is read whole and then parsed, so a read failure also lands in the
                    // catch and just skips that file.
                    workflow = Workflow.ParseFrom(File.ReadAllBytes(file.Path));
                }
                catch (Exception)
                {
                    // ワークフローでないファイル
                }
                if (workflow != null)
                {
                    // The iterator is lazy, so files are read only as the caller enumerates, and
                    // FirstOrDefault stops reading at the first match.
                    yield return (file.Path, workflow);
                }
            }
        }
    }
}
