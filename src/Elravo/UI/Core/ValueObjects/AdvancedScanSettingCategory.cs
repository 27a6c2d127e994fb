/*
 * Menu items of the advanced scan settings dialog. Values follow declaration order from BasicScan
 * at zero, so reordering members changes their numeric values.
 */
namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 詳細スキャン設定ダイアログの項目 (メニューはこの並びで表示する)
    /// </summary>
    public enum AdvancedScanSettingCategory
    {
        BasicScan,
        Advanced,
        Start,
        SaveDestination,
        FileName,
        OriginalSize,
        Format,
        Resolution,
        Automatic,
        Image,
        DocumentCorrection,
        ImageCorrection,
        TextCorrection,
        FeedContrl,
        BasicSettingType,
        Separator,
        Index,
        MetadataExtractionType,
        SavedPreviewRecovery,
        OpenWithApplication,
    }
}
