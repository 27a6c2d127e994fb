using Elravo.UI.Core.Services;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// サブスクリプションの紹介ダイアログ
    /// </summary>
    public class SubscriptionServiceIntroductionViewModel : MvxViewModel
    {
        private readonly ISubscriptionServiceIntroductionDialogService service;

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
    }
}
