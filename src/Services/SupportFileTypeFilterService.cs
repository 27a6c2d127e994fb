/*
 * Removes from a caller's list of file types the types that one screen or feature cannot use. A
 * static table maps each SupportFileTypeFilter value to its excluded types, and
 * ExtractSupportFileTypes subtracts that entry from the given list. The table is built once and
 * shared by every instance.
 */
using Elravo.Common.Descriptor.Element;
using Elravo.UI.Core.Services;
using System.Collections.Generic;
using System.Linq;

namespace Elravo.UI.Wpf.Services
{
    public class SupportFileTypeFilterService : ISupportFileTypeFilterService
    {
        /// <summary>
        /// Each entry lists excluded types, not allowed ones. A type absent from an entry passes
        /// the filter, so a new FileType is kept by every filter until it is added here.
        /// </summary>
        private static readonly Dictionary<SupportFileTypeFilter, List<FileType>> _unsupportedFileTypes =
            new Dictionary<SupportFileTypeFilter, List<FileType>> {
                { SupportFileTypeFilter.BACKGROUND_PAINTING_PREVIEW, new List<FileType>{
                    FileType.EXCEL, FileType.OFFICEDOCUMENT, FileType.POWERPOINT, FileType.ZIP
                } },
                { SupportFileTypeFilter.NCR_PAINTING_PREVIEW, new List<FileType>{
                    FileType.EXCEL, FileType.OFFICEDOCUMENT, FileType.XPS, FileType.POWERPOINT, FileType.ZIP
                } },
                { SupportFileTypeFilter.NOISE_CANCELING_PREVIEW, new List<FileType>{
                    FileType.OFFICEDOCUMENT, FileType.POWERPOINT, FileType.ZIP,
                    FileType.PNG,FileType.PDF, FileType.TIFF, FileType.JPEG
                } },
                { SupportFileTypeFilter.POST_SCAN_REVIEW, new List<FileType>{
                    FileType.EXCEL, FileType.OFFICEDOCUMENT, FileType.XPS, FileType.POWERPOINT, FileType.ZIP
                } },
                { SupportFileTypeFilter.UNDEFINED, new List<FileType>{
                    FileType.OFFICEDOCUMENT, FileType.POWERPOINT, FileType.ZIP
                } },
                { SupportFileTypeFilter.WATERMARK_PREVIEW, new List<FileType>{
                    FileType.OFFICEDOCUMENT, FileType.POWERPOINT, FileType.ZIP} },
                { SupportFileTypeFilter.WORKFLOW_OPTION_SETTING, new List<FileType>{
                    FileType.OFFICEDOCUMENT, FileType.POWERPOINT, FileType.ZIP
                } },
            };

        public List<FileType> ExtractSupportFileTypes(SupportFileTypeFilter filter, List<FileType> listFileTypes)
        {
            // The indexer throws KeyNotFoundException for a filter value that has no entry in the
            // table.
            var fileTypes = _unsupportedFileTypes[filter];

            // Builds a new list and keeps the input order and any duplicates. For example,
            // NOISE_CANCELING_PREVIEW applied to [PDF, XPS, EXCEL] gives [XPS, EXCEL]. A null
            // listFileTypes throws from Where.
            return new List<FileType>(listFileTypes.Where(e => !fileTypes.Contains(e)));
        }
    }
}
