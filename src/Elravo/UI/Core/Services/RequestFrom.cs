/*
 * Where an account page was opened from, added to the page URL. Default is zero, so an unset value
 * reads as Default.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アカウントのページをどこから開いたか(ページの URL に添える)
    /// </summary>
    public enum RequestFrom
    {
        Default,
        BenefitSetup,
        AccountInitial,
        AccountSetting,
        BenefitBanner,
        BenefitOffer,
        SetupWizard,
        Worklist,
    }
}
