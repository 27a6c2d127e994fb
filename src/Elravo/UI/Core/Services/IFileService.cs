/*
 * Declares file and folder operations, and an open-mode enum whose members are named after
 * System.IO.FileMode.
 */
using System.IO;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ファイルを開くモード
    /// </summary>
    public enum FileOpenMode
    {
        /// <summary>
        /// Numbering starts at 0 with Append, so these values do not line up with
        /// System.IO.FileMode's values; convert by name and never by casting.
        /// </summary>
        Append,
        Create,
        /// <summary>
        /// An alias with the same value as Create, so the two cannot both appear as switch cases.
        /// </summary>
        CreateOrOverwrite = Create,
        CreateNew,
        Open,
        OpenOrCreate,
        Truncate,
    }

    /// <summary>
    /// ファイル操作
    /// </summary>
    public interface IFileService
    {
        /// <summary>
        /// Delete and the existence checks return plain bools, while Copy and Move wrap their
        /// outcome in FileSystemResult.
        /// </summary>
        bool Delete(string filePath);
        FileSystemResult<bool> Copy(string sourceFileName, string destFileName, bool overwrite);
        FileSystemResult<bool> Move(string sourceFileName, string destFileName);
        bool FileExists(string filePath);
        bool DirectoryExists(string DirectoryPath);
        bool ApplicationExists(string applicationPath);
        IDirectory GetDirectory(string DirectoryPath);
        bool IsReadyDrive(IDirectory directory);
        bool IsDrive(IDirectory directory);
        /// <summary>
        /// Returns an open Stream, which the caller must dispose.
        /// </summary>
        Stream GetFileStream(string filePath, FileOpenMode fileOpenMode);
        string GetFileDescription(string filePath);
        string GetExternalAppDescription(string filePath, string commandLine);
        byte[] ReadAllBytesInFile(string filePath);
    }
}
