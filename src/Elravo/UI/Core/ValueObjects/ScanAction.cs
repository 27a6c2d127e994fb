namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// スキャン後のアクション
    /// </summary>
    public enum ScanAction
    {
        PC,
        OCR,
        Folder,
        Email,
        Media,
        SharePoint,
        FTP,
        None,
    }
}
