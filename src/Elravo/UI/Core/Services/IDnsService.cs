namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 名前解決
    /// </summary>
    public interface IDnsService
    {
        /// <summary> ノード名の IPv4 アドレス。解決できなければ null </summary>
        string GetIPAddress(string nodeName);
        string GetHostName();
    }
}
