/*
 * SUCCESS and FAIL share the values of Success and Failure, so they compare equal, and which name
 * ToString gives for that value is not fixed.
 */
namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// サービスの設定の手順ひとつの結果
    /// </summary>
    public enum EventResult
    {
        None,
        Success,
        SUCCESS = Success,
        SuccessNextStepOfferingPage,
        Failure,
        FAIL = Failure,
        Cancel,
        Skip,
        AlreadyCompleted,
        LEGACY_DONE,
    }
}
