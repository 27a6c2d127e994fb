namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// スキャン後のアクション。同じアクションの別の書き方は同じ値にする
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
        ShowSaveToPC,
        LocalSave = ShowSaveToPC,
        SaveToApplication,
        ScanToApp = SaveToApplication,
        AttachToEmail,
        SaveToCloud,
        SaveToSharePoint,
        SaveToShareSite = SaveToSharePoint,
        SendEmail,
        SendToEmail = SendEmail,
        SaveToFTP,
        SaveToSharePointOnline,
    }
}
