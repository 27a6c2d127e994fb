/*
 * Maps a file path to a FileType by its extension, and maps a FileType to the converter's element
 * FileType, each through a fixed lookup table. Both lookups return the Unknown member of their own
 * enum when no entry exists, instead of throwing.
 */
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
        /// <summary>
        /// Keys carry the leading dot because Path.GetExtension returns it, and the comparer
        /// ignores case, so .PDF and .Pdf both find PDF.
        /// </summary>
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

        /// <summary>
        /// Only ten types have a converter counterpart; GIF, RTF, DOC, XLS, PPT, EXE and CSV from
        /// the extension table map to Unknown here.
        /// </summary>
        private static readonly Dictionary<FileType, Elravo.Common.Descriptor.Element.FileType> converterTypes = new Dictionary<FileType, Elravo.Common.Descriptor.Element.FileType>
        {
            { FileType.PNG, Elravo.Common.Descriptor.Element.FileType.PNG },
            { FileType.JPEG, Elravo.Common.Descriptor.Element.FileType.JPEG },
            { FileType.TIFF, Elravo.Common.Descriptor.Element.FileType.TIFF },
            { FileType.BMP, Elravo.Common.Descriptor.Element.FileType.BMP },
            { FileType.PDF, Elravo.Common.Descriptor.Element.FileType.PDF },
            { FileType.TXT, Elravo.Common.Descriptor.Element.FileType.TXT },
            { FileType.XPS, Elravo.Common.Descriptor.Element.FileType.XPS },
            { FileType.DOCX, Elravo.Common.Descriptor.Element.FileType.OFFICEDOCUMENT },
            { FileType.XLSX, Elravo.Common.Descriptor.Element.FileType.EXCEL },
            { FileType.PPTX, Elravo.Common.Descriptor.Element.FileType.POWERPOINT },
        };

        /// <summary> 変換で使うファイルの種類(対応するものがなければ Unknown) </summary>
        public static Elravo.Common.Descriptor.Element.FileType ConvertFileType(FileType fileType)
        {
            // Example: DOCX gives OFFICEDOCUMENT, while DOC gives Unknown.
            return converterTypes.TryGetValue(fileType, out var converterType) ? converterType : Elravo.Common.Descriptor.Element.FileType.Unknown;
        }

        /// <summary> ファイルの種類(知らない拡張子なら Unknown) </summary>
        public static FileType GetFileTypeByFilePath(string filePath)
        {
            // A null path becomes an empty string, whose extension is empty and misses the table.
            // For scan.JPG the extension .JPG matches .jpg and returns JPEG, while report.tar
            // returns Unknown.
            return extensions.TryGetValue(Path.GetExtension(filePath ?? string.Empty), out var fileType) ? fileType : FileType.Unknown;
        }
    }
}
