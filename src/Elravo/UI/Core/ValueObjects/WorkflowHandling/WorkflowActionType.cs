/*
 * Names each workflow action once and adds the other spellings as aliases with the same value.
 * Parsing any spelling therefore yields the same member.
 */
namespace Elravo.UI.Core.ValueObjects.WorkflowHandling
{
    /// <summary>
    /// ワークフローのアクションの種類。同じアクションの別の書き方は同じ値にする
    /// </summary>
    public enum WorkflowActionType
    {
        Advanced,
        Scan,
        /// <summary>
        /// An alias does not advance numbering. The next new member continues from the previous
        /// one: SaveToPC is Scan + 1, and SaveToApp is SaveToPC + 1. Inserting a member shifts
        /// every value after it. ToString on an aliased value may return any of its names.
        /// </summary>
        SCAN = Scan,
        SaveToPC,
        Pc = SaveToPC,
        OUTPUT = SaveToPC,
        OutputToFile = SaveToPC,
        Transfer = SaveToPC,
        SaveToApp,
        App = SaveToApp,
        SendMail,
        Email = SendMail,
        SaveToCloud,
        Cloud = SaveToCloud,
        SaveToSharePoint,
        SharePoint = SaveToSharePoint,
        SendToEmail,
        ToMail = SendToEmail,
        SaveToFTP,
        Ftp = SaveToFTP,
        SaveToSharePointOnline,
        SharePointOnline = SaveToSharePointOnline,
    }
}
