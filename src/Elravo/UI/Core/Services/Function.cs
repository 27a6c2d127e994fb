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
        Bplus,
        Photo,
        PrintPreview,
        Fax,
        InkStatus,
        EWS,
        BasketIn,
        SubscriptionService,
        Subscription = SubscriptionService,
        SubscriptionService_USStore,
        Unknown,
    }
}
