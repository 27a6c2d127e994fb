namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// デバイスの設定をパソコンから変えるツール(リモートセットアップ)
    /// </summary>
    public interface IOpenRemoteSetupService
    {
        /// <summary> 機種のツールのパス(入っていなければ null) </summary>
        string GetRemoteSetupFilePath(string modelName);

        /// <summary> ツールを開く(ページを指定すればそのページで) </summary>
        void OpenRemoteSetup(string path, string modelName, string pageName = null);
    }
}
