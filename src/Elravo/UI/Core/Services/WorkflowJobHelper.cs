/*
 * Maps scan actions to the workflow engine's output job IDs, and job IDs back to action types.
 * Also parses serialized job data into parameter objects. Job IDs are the executors' full type
 * names, so renaming an executor class changes its ID and stored jobs no longer match. Every parse
 * goes through one helper, which returns null both for a missing job and for data that fails to
 * parse.
 */
using System;
using System.Linq;
using Elravo.Common.Descriptor.Workflow;
using Elravo.Functions.WF.Job.Input;
using Elravo.Functions.WF.Job.Output;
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
        /// <summary> スキャンする入力ジョブのID (ワークフローエンジンでジョブを行う型の名前) </summary>
        public static readonly string ScanJobId = typeof(ScanJobExecutor).FullName;

        /// <summary> アクションと、それを行う出力ジョブのID (エンジンの型の名前)、ジョブのアクションの種類 </summary>
        private static readonly (ScanAction Action, string JobId, WorkflowActionType ActionType)[] outputJobs =
        {
            (ScanAction.ShowSaveToPC, typeof(SaveFileToLocalExecutor).FullName, WorkflowActionType.SaveToPC),
            (ScanAction.SaveToApplication, typeof(OpenByApplicationExecutor).FullName, WorkflowActionType.SaveToApp),
            (ScanAction.AttachToEmail, typeof(AttachToEmailExecutor).FullName, WorkflowActionType.SendMail),
            (ScanAction.SaveToCloud, typeof(SaveFileToCloudExecutor).FullName, WorkflowActionType.SaveToCloud),
            (ScanAction.SaveToSharePoint, typeof(SaveFileToSharePointExecutor).FullName, WorkflowActionType.SaveToSharePoint),
            (ScanAction.SendEmail, typeof(SendEmailExecutor).FullName, WorkflowActionType.SendToEmail),
            (ScanAction.SaveToFTP, typeof(SaveFileToFTPExecutor).FullName, WorkflowActionType.SaveToFTP),
            (ScanAction.SaveToSharePointOnline, typeof(SaveFileToSharePointOnlineExecutor).FullName, WorkflowActionType.SaveToSharePointOnline),
        };

        /// <summary> アクションを行う出力ジョブのID(出力ジョブのないアクションは空文字) </summary>
        public static string GetJobId(ScanAction scanAction)
        {
            // With no match, FirstOrDefault on the tuple array yields a default tuple whose JobId
            // is null, hence the fallback. For example, an action absent from the table returns
            // "".
            return outputJobs.FirstOrDefault(j => j.Action == scanAction).JobId ?? string.Empty;
        }

        /// <summary> ジョブのアクションの種類(知らないジョブは Advanced) </summary>
        public static WorkflowActionType GetWorkflowActionType(this SerializedJob job)
        {
            // The scan input job is checked first because it is not in the output table.
            if (job.JobId == ScanJobId)
            {
                return WorkflowActionType.Scan;
            }
            var outputJob = outputJobs.FirstOrDefault(j => j.JobId == job.JobId);
            // A null JobId in the found tuple means no row matched, so unknown jobs come back as
            // Advanced.
            return outputJob.JobId == null ? WorkflowActionType.Advanced : outputJob.ActionType;
        }

        /// <summary> スキャンジョブのパラメーター。ジョブがないか読めなければ null </summary>
        public static ScanJobParam CreateScanJobParam(SerializedJob job)
        {
            // ParseFrom is passed as a method group matching Func<ByteString, T>.
            return Parse(job, ScanJobParam.ParseFrom);
        }

        /// <summary> スキャンジョブのスキャンの設定。ジョブがないか読めなければ null </summary>
        public static Elravo.Common.Descriptor.BaseFunc.ScanParam CreateScanParam(SerializedJob job)
        {
            // Null propagates, so a missing or unparsable job yields null here too.
            return CreateScanJobParam(job)?.ScanParam;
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

        /// <summary>
        /// Catches every exception, so corrupt data and any error inside the parse delegate both
        /// come back as null, without the cause.
        /// </summary>
        private static T Parse<T>(SerializedJob job, Func<ByteString, T> parse) where T : class
        {
            try
            {
                // The null check comes before JobData is read.
                return job == null ? null : parse(job.JobData);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
