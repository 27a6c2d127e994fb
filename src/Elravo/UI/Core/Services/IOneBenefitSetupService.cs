using System;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 会員サービスの特典を設定する
    /// </summary>
    public interface IOneBenefitSetupService
    {
        /// <summary> 特典の設定を始める(始められなければ false) </summary>
        bool Run(DeviceContext context, SetupRoot rootType = SetupRoot.Others, string offerId = "");

        /// <summary> お知らせから誘導したとき、終わったことを知らせる先 </summary>
        void SetOfferingCompletedAction(Action<bool, InduceError> onOfferCompletedAction);
    }
}
