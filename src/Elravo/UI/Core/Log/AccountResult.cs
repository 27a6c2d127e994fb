/*
 * Sign-in outcomes; ServiceSetupLogInformation.Clear resets to LoginUnexecute.
 */
namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// アカウントへのサインインの結果
    /// </summary>
    public enum AccountResult
    {
        LoginUnexecute,
        LoginSuccess,
        LoginFailure,
        LoginCancel,
    }
}
