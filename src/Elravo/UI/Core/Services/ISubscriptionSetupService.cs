using System;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 消耗品の定期購入サービスを設定する
    /// </summary>
    public interface ISubscriptionSetupService
    {
        /// <summary> 設定を始める </summary>
        void Run(DeviceContext context, SetupRoot rootType = SetupRoot.Unknown, string offerId = "");

        /// <summary> サービスの紹介から次に進む </summary>
        void GoNextFromIntroduction(DeviceContext context, Action introductionDismiss, bool isShowWebPage = true);

        /// <summary> 定期購入の特典のページを開く </summary>
        void OpenSubscriptionBenefitPage(DeviceContext context);

        /// <summary> お知らせから誘導したとき、終わったことを知らせる先 </summary>
        void SetOfferingCompletedAction(Action<bool, InduceError> onOfferCompletedAction);
    }
}
