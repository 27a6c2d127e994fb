namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ファイルを開くアプリケーション
    /// </summary>
    public class ExternalAppInfo
    {
        /// <summary> 実行ファイルの場所 </summary>
        public string ApplicationPath { get; set; }
    }
}
