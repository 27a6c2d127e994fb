using System;
using System.Collections.Generic;
using Elravo.Common.Descriptor.Workflow;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.ValueObjects.WorkflowHandling;
using Google.ProtocolBuffers;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ワークフローのジョブ
    /// </summary>
    public static class WorkflowJobHelper
    {
        /// <summary> スキャンする入力ジョブのID </summary>
        public const string ScanJobId = "Scan";

        private static readonly Dictionary<ScanAction, string> jobIds = new Dictionary<ScanAction, string>
        {
            { ScanAction.ShowSaveToPC, "SaveFileToLocal" },
            { ScanAction.SaveToApplication, "OpenWithApplication" },
            { ScanAction.AttachToEmail, "AttachToEmail" },
            { ScanAction.SaveToCloud, "SaveToCloud" },
            { ScanAction.SaveToSharePoint, "SaveToSharePoint" },
            { ScanAction.SendEmail, "SendByEmail" },
            { ScanAction.SaveToFTP, "SaveToFtp" },
            { ScanAction.SaveToSharePointOnline, "SaveToSharePointOnline" },
        };

        private static readonly Dictionary<string, WorkflowActionType> actionTypes = new Dictionary<string, WorkflowActionType>
        {
            { ScanJobId, WorkflowActionType.Scan },
            { "SaveFileToLocal", WorkflowActionType.SaveToPC },
            { "OpenWithApplication", WorkflowActionType.SaveToApp },
            { "AttachToEmail", WorkflowActionType.SendMail },
            { "SaveToCloud", WorkflowActionType.SaveToCloud },
            { "SaveToSharePoint", WorkflowActionType.SaveToSharePoint },
            { "SendByEmail", WorkflowActionType.SendToEmail },
            { "SaveToFtp", WorkflowActionType.SaveToFTP },
            { "SaveToSharePointOnline", WorkflowActionType.SaveToSharePointOnline },
        };

        /// <summary> アクションを行う出力ジョブのID(出力ジョブのないアクションは空文字) </summary>
        public static string GetJobId(ScanAction scanAction)
        {
            return jobIds.TryGetValue(scanAction, out var jobId) ? jobId : string.Empty;
        }

        /// <summary> ジョブのアクションの種類(知らないジョブは Advanced) </summary>
        public static WorkflowActionType GetWorkflowActionType(this SerializedJob job)
        {
            return actionTypes.TryGetValue(job.JobId, out var actionType) ? actionType : WorkflowActionType.Advanced;
        }

        /// <summary> スキャンジョブのパラメーター。ジョブがないか読めなければ null </summary>
        public static ScanJobParam CreateScanJobParam(SerializedJob job)
        {
            return Parse(job, ScanJobParam.ParseFrom);
        }

        /// <summary> 保存ジョブのパラメーター。ジョブがないか読めなければ null </summary>
        public static SaveFileToLocalJobParam CreateSaveFileToLocalJobParam(SerializedJob job)
        {
            return Parse(job, DeserializeToSaveFileToLocalJobParam);
        }

        /// <summary> ジョブのデータを保存ジョブのパラメーターとして読む </summary>
        public static SaveFileToLocalJobParam DeserializeToSaveFileToLocalJobParam(this ByteString data)
        {
            return SaveFileToLocalJobParam.ParseFrom(data);
        }

        private static T Parse<T>(SerializedJob job, Func<ByteString, T> parse) where T : class
        {
            try
            {
                return job == null ? null : parse(job.JobData);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
