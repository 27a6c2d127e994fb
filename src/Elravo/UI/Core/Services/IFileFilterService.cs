/*
 * Declares the rules for which folders and files appear in a file list; the document and photo
 * variants add no members and serve only as distinct types.
 */
using System.Collections.Generic;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ファイル一覧に出すフォルダとファイルの選び方
    /// </summary>
    public interface IFileFilterService
    {
        bool ShouldHandleDirectory(IDirectory directory);
        bool ShouldHandleFile(IFile file);
        /// <summary>
        /// Returns the file types that ShouldHandleFile accepts.
        /// </summary>
        IEnumerable<FileType> GetShouldHandleFiles();
    }

    /// <summary> 文書ファイルの選び方 </summary>
    public interface IDocumentFileFilterService : IFileFilterService
    {
    }

    /// <summary> 写真ファイルの選び方 </summary>
    public interface IPhotoFileFilterService : IFileFilterService
    {
    }
}
