/*
 * Names the places where a file type is chosen, and filters a file type list down to the types
 * that a given place supports.
 */
using System.Collections.Generic;
using Elravo.Common.Descriptor.Element;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ファイルの種類を選ぶ場面(場面ごとに使えない種類がある)
    /// </summary>
    public enum SupportFileTypeFilter
    {
        /// <summary>
        /// UNDEFINED is the first member, so it is the enum's default value of zero.
        /// </summary>
        UNDEFINED,
        BACKGROUND_PAINTING_PREVIEW,
        NCR_PAINTING_PREVIEW,
        NOISE_CANCELING_PREVIEW,
        POST_SCAN_REVIEW,
        WATERMARK_PREVIEW,
        WORKFLOW_OPTION_SETTING,
    }

    /// <summary>
    /// 場面で使えるファイルの種類
    /// </summary>
    public interface ISupportFileTypeFilterService
    {
        /// <summary> 種類のうち、場面で使えるもの(順はそのまま) </summary>
        List<FileType> ExtractSupportFileTypes(SupportFileTypeFilter filter, List<FileType> listFileTypes);
    }
}
