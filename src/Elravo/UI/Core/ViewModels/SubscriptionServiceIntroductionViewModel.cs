/*
 * Backs the subscription service introduction dialog for one device. ImagePath and NextTitle are
 * computed on each read from the device's context and mode. NextTitle uses the log-in caption in
 * subscription mode and the try-it-now caption otherwise. NextCommand passes the dialog's Dismiss
 * to the subscription setup service as a callback, so closing the introduction is left to that
 * service.
 */
using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// サブスクリプションの紹介ダイアログ
    /// </summary>
    public class SubscriptionServiceIntroductionViewModel : MvxViewModel
    {
        private readonly ISubscriptionServiceIntroductionDialogService service;

        /// <summary>
        /// isSubscriptionMode only chooses the next-button caption here; the context feeds the
        /// image lookup and the setup step.
        /// </summary>
        public SubscriptionServiceIntroductionViewModel(ISubscriptionServiceIntroductionDialogService service, DeviceContext context, bool isSubscriptionMode)
        {
            this.service = service;
            Context = context;
            IsSubscriptionMode = isSubscriptionMode;
        }

        /// <summary> 対象のデバイス </summary>
        public DeviceContext Context { get; }

        /// <summary> デバイスがサブスクリプションのモードか </summary>
        public bool IsSubscriptionMode { get; }

        /// <summary> 閉じる </summary>
        public IMvxCommand CloseCommand => new MvxCommand(() => service.Dismiss());

        /// <summary> サービスの紹介の画像 </summary>
        public string ImagePath => Mvx.Resolve<ISubscriptionService>().GetServiceIntroductionIcon(Context.DeviceInfoCapability, Context.ServiceInformation?.SubscriptionServiceCapability);

        /// <summary> 次へのボタンの名前: 定期購入のモードならログイン、でなければ試す </summary>
        public string NextTitle => Mvx.Resolve<IDisplayStringService>().GetString(IsSubscriptionMode ? "APP_LOG_IN_FUNCTION" : "APP_TRY_IT_NOW_FUNCTION");

        /// <summary> 次へ: 紹介を閉じて、サービスの設定へ進む </summary>
        public IMvxCommand NextCommand => new MvxCommand(() => Mvx.Resolve<ISubscriptionSetupService>().GoNextFromIntroduction(Context, service.Dismiss));
    }
}
