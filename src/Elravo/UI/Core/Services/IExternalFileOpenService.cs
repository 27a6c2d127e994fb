/*
 * Declares the file, folder and application pickers, plus helpers that build IDirectory objects
 * from a path or from a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Elravo.UI.Core.ValueObjects;
using Elravo.UI.Core.DisplayObjects;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ファイルやフォルダを選ぶダイアログ
    /// </summary>
    public interface IExternalFileOpenService
    {
        /// <summary>
        /// Returns paths, while GetSelectFiles takes the same arguments and returns IFile objects;
        /// fileTypeList, the multi-selection flag and the print mode shape what the picker offers.
        /// </summary>
        List<string> GetSelectFileList(List<FileType> fileTypeList, bool allowMultiSelection, PrintMode printMode);
        string GetSelectedApplication();
        List<IFile> GetSelectFiles(List<FileType> fileTypeList, bool allowMultiSelection, PrintMode printMode);
        /// <summary>
        /// The folder result is wrapped in FileSystemResult, so the caller has to check it for a
        /// failure.
        /// </summary>
        FileSystemResult<IDirectory> GetSelectDirectory(string defaultDirectoryPath);
        IDirectory GetDirectory(string path);
        IDirectory GetDirectory(IFile file);
    }
}
