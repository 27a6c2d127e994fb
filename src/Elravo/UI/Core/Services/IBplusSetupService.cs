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

        /// <summary> 加入のページを開く </summary>
        void OpenBplusEnrollPage(DeviceContext context);

        /// <summary> 加入する </summary>
        void EnrollInBplus(DeviceContext context);

        /// <summary> 会員サービスのポータルを開く </summary>
        System.Threading.Tasks.Task OpenDashBoardPageAsync(DeviceContext context, bool skipGuidance = false);

        /// <summary> 加入したか </summary>
        bool GetBplusEnrollResult();

        /// <summary> お知らせから誘導したとき、終わったことを知らせる先 </summary>
        void SetOfferingCompletedAction(Action<bool, InduceError> onOfferCompletedAction);
    }
}
