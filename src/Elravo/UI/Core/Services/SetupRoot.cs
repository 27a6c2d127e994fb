/*
 * Where cloud service setup started, recorded in logs. Unknown is zero, so a value left unset is
 * logged as Unknown.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// クラウドのサービスの設定をどこから始めたか(ログに書く)
    /// </summary>
    public enum SetupRoot
    {
        Unknown,
        APP,
        TOP,
        Device,
        Offering,
        Notification,
        Help,
        BenefitBanner,
        BenefitHomeIcon,
        BenefitSetup,
        FromAcquireRightHelper,
        FromServiceStatus,
        Others,
    }
}
