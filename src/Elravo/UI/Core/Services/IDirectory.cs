/*
 * Models file system entries. IEntry holds what folders and files share, IDirectory adds a parent
 * check and typed equality, and IFile adds a length and a refresh.
 */
using System;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// フォルダまたはファイル
    /// </summary>
    public interface IEntry
    {
        string Path { get; }
        string Name { get; }
        bool IsShortcut { get; }
        DateTime CreationTime { get; }
        DateTime UpdatedTime { get; }
        /// <summary>
        /// Returns the parent wrapped in FileSystemResult, so the parent comes back together with a
        /// FileSystemError.
        /// </summary>
        FileSystemResult<IDirectory> GetParent();
    }

    /// <summary>
    /// フォルダ
    /// </summary>
    public interface IDirectory : IEntry
    {
        bool HasParent { get; }
        bool Equals(IDirectory obj);
    }

    /// <summary>
    /// ファイル
    /// </summary>
    public interface IFile : IEntry
    {
        long Length { get; }
        bool Equals(IFile obj);
        void Refresh();
    }
}
