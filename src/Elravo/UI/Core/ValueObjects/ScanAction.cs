/*
 * Lists after-scan actions, where each alias shares the value of the name it follows, so several
 * spellings parse to one member.
 */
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
        None,
        ShowSaveToPC,
        /// <summary>
        /// Explicit aliases leave the numbering alone: None is 5, ShowSaveToPC is 6, and
        /// SaveToApplication, which follows these aliases, is 7.
        /// </summary>
        LocalSave = ShowSaveToPC,
        Computer = ShowSaveToPC,
        SaveFileToLocal = ShowSaveToPC,
        SaveToApplication,
        ScanToApp = SaveToApplication,
        Mail = SaveToApplication,
        AttachToEmail,
        AttachedMail = AttachToEmail,
        SaveToCloud,
        Cloud = SaveToCloud,
        SaveToSharePoint,
        SaveToShareSite = SaveToSharePoint,
        SharePoint = SaveToSharePoint,
        SendEmail,
        SendToEmail = SendEmail,
        ToMail = SendEmail,
        SaveToFTP,
        Ftp = SaveToFTP,
        FTP = SaveToFTP,
        SaveToSharePointOnline,
        SharePointOnline = SaveToSharePointOnline,
    }
}
