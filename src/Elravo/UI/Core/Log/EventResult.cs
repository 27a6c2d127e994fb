namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// サービスの設定の手順ひとつの結果
    /// </summary>
    public enum EventResult
    {
        None,
        Success,
        Failure,
        Cancel,
        AlreadyCompleted,
    }
}
