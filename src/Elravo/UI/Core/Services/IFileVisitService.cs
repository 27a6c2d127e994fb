namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// フォルダとファイルの参照
    /// </summary>
    public interface IFileVisitService
    {
        /// <summary> 使えるルートディレクトリのどれか </summary>
        IDirectory GetAnyAvailableRootDirectory();
    }
}
