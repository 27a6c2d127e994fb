/*
 * Records the result of moving settings from an older status monitor in one shared instance and
 * sends it once: UploadSetupLogIfNeeded writes a Setup record, waits for the upload and then
 * resets the result.
 */
namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// 手順の結果
    /// </summary>
    public enum SectionResult
    {
        None,
        Success,
        Error,
    }

    /// <summary>
    /// アプリの初めての設定の記録
    /// </summary>
    public class SetupLogInformation
    {
        public static SetupLogInformation Instance { get; } = new SetupLogInformation();

        private SetupLogInformation()
        {
        }

        /// <summary> 古いステータスモニターからの引き継ぎの結果 </summary>
        public SectionResult StatusMonitorResult { get; set; }

        /// <summary>
        /// 記録する結果があれば利用記録に書いて送る(送ったら結果はなしに戻す)
        /// </summary>
        public void UploadSetupLogIfNeeded()
        {
            // None means there is nothing to report; after a send the result goes back to None, so
            // a second call sends nothing until a new result is set.
            if (StatusMonitorResult == SectionResult.None)
            {
                return;
            }
            Common.Log.LogOutput.LogWriteAsync(new System.Collections.Generic.Dictionary<string, string>
            {
                { "Event", "Setup" },
                { "StatusMonitor", StatusMonitorResult.ToString() },
            }).Wait();
            Common.Log.LogOutput.LogForceUpload().Wait();
            StatusMonitorResult = SectionResult.None;
        }
    }
}
