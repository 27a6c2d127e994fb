
/*
 * Declares the subscription introduction dialog, shown for a device context together with a
 * subscription-mode flag.
 */
namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// サブスクリプションの紹介ダイアログ
    /// </summary>
    public interface ISubscriptionServiceIntroductionDialogService
    {
        void Show(DeviceContext context, bool isSubscriptionMode);
        void Dismiss();
    }
}
