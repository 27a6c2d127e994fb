using System;
using System.Collections.Generic;
using System.IO;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// ファイルの種類を拡張子から決める
    /// </summary>
    public static class FileTypeManager
    {
        private static readonly Dictionary<string, FileType> extensions = new Dictionary<string, FileType>(StringComparer.OrdinalIgnoreCase)
        {
            { ".png", FileType.PNG },
            { ".jpg", FileType.JPEG },
            { ".jpeg", FileType.JPEG },
            { ".tif", FileType.TIFF },
            { ".tiff", FileType.TIFF },
            { ".bmp", FileType.BMP },
            { ".gif", FileType.GIF },
            { ".pdf", FileType.PDF },
            { ".txt", FileType.TXT },
            { ".rtf", FileType.RTF },
            { ".xps", FileType.XPS },
            { ".doc", FileType.DOC },
            { ".docx", FileType.DOCX },
            { ".xls", FileType.XLS },
            { ".xlsx", FileType.XLSX },
            { ".ppt", FileType.PPT },
            { ".pptx", FileType.PPTX },
            { ".exe", FileType.EXE },
            { ".csv", FileType.CSV },
        };

        /// <summary> ファイルの種類(知らない拡張子なら Unknown) </summary>
        public static FileType GetFileTypeByFilePath(string filePath)
        {
            return extensions.TryGetValue(Path.GetExtension(filePath ?? string.Empty), out var fileType) ? fileType : FileType.Unknown;
        }
    }
}
