using System.Collections.Generic;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// フォルダとファイルの参照
    /// </summary>
    public interface IFileVisitService
    {
        /// <summary> フォルダの中のフォルダとショートカット(隠しフォルダを除く) </summary>
        FileSystemResult<IEnumerable<IDirectory>> EnumerateDirectories(IDirectory targetDirectory);

        /// <summary> フォルダの中のファイル(隠しファイルを除く) </summary>
        FileSystemResult<IEnumerable<IFile>> EnumerateFiles(IDirectory targetDirectory);

        /// <summary> フォルダの中のフォルダとショートカット、新しい順 </summary>
        FileSystemResult<IEnumerable<IDirectory>> GetDirectories(IDirectory targetDirectory);

        /// <summary> フォルダの中のファイル、新しい順 </summary>
        FileSystemResult<IEnumerable<IFile>> GetFiles(IDirectory targetDirectory);

        /// <summary> 使えるルートディレクトリのどれか </summary>
        IDirectory GetAnyAvailableRootDirectory();

        /// <summary> 参照したフォルダのハンドルを解放する </summary>
        void ReleaseDirectoryHandleIfNeeded();
    }
}
