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
    }
}
