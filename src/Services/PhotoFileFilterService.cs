using System.Collections.Generic;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Wpf.Services
{
    /// <summary>
    /// Photo-files Filter to declare processed file-type
    /// </summary>
    public class PhotoFileFilterService : IPhotoFileFilterService
    {
        #region fileType
        /// <summary>File type</summary>
        private static readonly HashSet<FileType> fileTypeSet = new HashSet<FileType>()
        {
            // !! コメント !!
            // FileTypeのうち
            // android-vcf(1)、ios-vcf(2)、csv(4)、vnd.ms-excel(5)、
            // OpenXML xlsx(3)、
            // 以上5つは、フォルダー／ファイル選択連絡帳取込
            // 自社Defaultの電話帳ファイル取込で使われる。
            // 削除しないこと
            FileType.ANDROID_VCF,
            FileType.IOS_VCF,
            FileType.CSV,
            FileType.VND_MS_EXCEL,
            FileType.OPENXML_XLSX,
            // 写真: ファイルを開くダイアログのフィルターにある画像の種類
            FileType.BMP,
            FileType.JPEG,
            FileType.TIFF,
            FileType.PNG,
            FileType.GIF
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
            // Only the photo and contact-book file types of the set are accepted.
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
