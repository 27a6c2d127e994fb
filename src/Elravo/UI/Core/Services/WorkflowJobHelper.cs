using System;
using System.Linq;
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

        /// <summary> アクションと、それを行う出力ジョブのID、ジョブのアクションの種類 </summary>
        private static readonly (ScanAction Action, string JobId, WorkflowActionType ActionType)[] outputJobs =
        {
            (ScanAction.ShowSaveToPC, "SaveFileToLocal", WorkflowActionType.SaveToPC),
            (ScanAction.SaveToApplication, "OpenWithApplication", WorkflowActionType.SaveToApp),
            (ScanAction.AttachToEmail, "AttachToEmail", WorkflowActionType.SendMail),
            (ScanAction.SaveToCloud, "SaveToCloud", WorkflowActionType.SaveToCloud),
            (ScanAction.SaveToSharePoint, "SaveToSharePoint", WorkflowActionType.SaveToSharePoint),
            (ScanAction.SendEmail, "SendByEmail", WorkflowActionType.SendToEmail),
            (ScanAction.SaveToFTP, "SaveToFtp", WorkflowActionType.SaveToFTP),
            (ScanAction.SaveToSharePointOnline, "SaveToSharePointOnline", WorkflowActionType.SaveToSharePointOnline),
        };

        /// <summary> アクションを行う出力ジョブのID(出力ジョブのないアクションは空文字) </summary>
        public static string GetJobId(ScanAction scanAction)
        {
            return outputJobs.FirstOrDefault(j => j.Action == scanAction).JobId ?? string.Empty;
        }

        /// <summary> ジョブのアクションの種類(知らないジョブは Advanced) </summary>
        public static WorkflowActionType GetWorkflowActionType(this SerializedJob job)
        {
            if (job.JobId == ScanJobId)
            {
                return WorkflowActionType.Scan;
            }
            var outputJob = outputJobs.FirstOrDefault(j => j.JobId == job.JobId);
            return outputJob.JobId == null ? WorkflowActionType.Advanced : outputJob.ActionType;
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
