using System.Collections.Generic;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Document-files Filter to declare processed file-type
    /// </summary>
    public class DocumentFileFilterService : IDocumentFileFilterService
    {
        #region fileType
        /// <summary>File type</summary>
        private static readonly HashSet<FileType> fileTypeSet = new HashSet<FileType>()
        {
            FileType.MS_POWER_POINT,
            FileType.OPENXML_DOCX,
            FileType.MS_WORD,
            FileType.OPENXML_PPTX
        };
        #endregion

        #region IFileFilterService implements

        /// <summary>
        /// Decide whether file will be processed
        /// </summary>
        /// <param name="directory">Directory</param>
        /// <returns>If true, the directory will be processed</returns>
        public bool ShouldHandleDirectory(IDirectory directory)
        {
            // Handle all directories
            return true;
        }

        /// <summary>
        /// Decide whether file will be processed
        /// </summary>
        /// <param name="file">File</param>
        /// <returns>If true, the file will be processed</returns>
        public bool ShouldHandleFile(IFile file)
        {
            // Only Word and PowerPoint files, in both legacy and OpenXML formats, are accepted.
            return fileTypeSet.Contains(FileTypeManager.GetFileTypeByFilePath(file.Path));
        }

        /// <summary>
        /// Get file-types which filter recognized
        /// </summary>
        /// <returns>file-types</returns>
        public IEnumerable<FileType> GetShouldHandleFiles()
        {
            return fileTypeSet;
        }
        #endregion
    }
}
