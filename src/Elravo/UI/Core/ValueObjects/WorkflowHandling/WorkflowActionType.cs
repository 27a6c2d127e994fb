namespace Elravo.UI.Core.ValueObjects.WorkflowHandling
{
    /// <summary>
    /// ワークフローのアクションの種類
    /// </summary>
    public enum WorkflowActionType
    {
        Advanced,
        SaveToPC,
        SaveToApp,
        SendMail,
        SaveToCloud,
        SaveToSharePoint,
        SendToEmail,
        SaveToFTP,
        SaveToSharePointOnline,
    }
}
