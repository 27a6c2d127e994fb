namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 表示文字列取得サービス
    /// </summary>
    public interface IDisplayStringService
    {
        /// <summary>キーの文字列 (無いキーは null)</summary>
        string GetString(string key);
    }
}
