using System;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// フォルダ
    /// </summary>
    public interface IDirectory
    {
        string Path { get; }
        string Name { get; }
        bool IsShortcut { get; }
        bool HasParent { get; }
        DateTime CreationTime { get; }
        DateTime UpdatedTime { get; }
        FileSystemResult<IDirectory> GetParent();
        bool Equals(IDirectory obj);
    }

    /// <summary>
    /// ファイル
    /// </summary>
    public interface IFile
    {
        string Path { get; }
        string Name { get; }
        bool IsShortcut { get; }
        DateTime CreationTime { get; }
        DateTime UpdatedTime { get; }
        long Length { get; }
        FileSystemResult<IDirectory> GetParent();
        bool Equals(IFile obj);
        void Refresh();
    }
}
