using System;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 会員サービスに加入する
    /// </summary>
    public interface IBplusSetupService
    {
        /// <summary> 加入の手順を始める(始められなければ false) </summary>
        bool Run(DeviceContext context, SetupRoot rootType = SetupRoot.APP);

        /// <summary> お知らせから誘導したとき、終わったことを知らせる先 </summary>
        void SetOfferingCompletedAction(Action<bool, InduceError> onOfferCompletedAction);
    }
}
