/*
 * Enums used by ServiceSetupLogInformation; their values are written into the setup log line by
 * name, so renaming a member changes the recorded text.
 */
namespace Elravo.UI.Core.Log
{
    /// <summary>
    /// 設定したクラウドのサービス
    /// </summary>
    public enum ServiceType
    {
        Unknown,
        Subscription,
        Supply,
        Bplus,
        OneBenefit,
        DOES,
    }

    /// <summary>
    /// サインインの状態
    /// </summary>
    public enum LoginStatus
    {
        /// <summary>
        /// None is the value Clear restores for the initial sign-in state.
        /// </summary>
        None,
        LogIn,
        LogOut,
        LogInAgain,
        NormalReLogin,
        InitialLoggedIn,
        InitialNotLoggedIn,
        NO_ACCOUNT_TOKEN,
        NO_DEVICE_TOKEN,
        TOKEN_INVALID,
        TOKEN_VALID,
    }

    /// <summary>
    /// 特典のページの種類
    /// </summary>
    public enum BenefitType
    {
        None,
        Cms,
        OneBenefit,
    }
}
