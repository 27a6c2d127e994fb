/*
 * Names the functions of the home screen. Service and its two aliases share 3, Bplus and its alias
 * share 4, and Unknown is last at 11.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ホーム画面の機能
    /// </summary>
    public enum Function
    {
        Print,
        Scan,
        Copy,
        Service,
        SubscriptionService = Service,
        Subscription = Service,
        Bplus,
        SubscriptionService_USStore = Bplus,
        Photo,
        PrintPreview,
        Fax,
        InkStatus,
        EWS,
        BasketIn,
        Unknown,
    }
}
