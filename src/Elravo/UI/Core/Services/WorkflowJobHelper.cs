using System.Collections.Generic;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ワークフローのジョブ
    /// </summary>
    public static class WorkflowJobHelper
    {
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

        /// <summary> アクションを行う出力ジョブのID(出力ジョブのないアクションは空文字) </summary>
        public static string GetJobId(ScanAction scanAction)
        {
            return jobIds.TryGetValue(scanAction, out var jobId) ? jobId : string.Empty;
        }
    }
}
