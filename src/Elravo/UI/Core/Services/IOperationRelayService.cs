namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 常駐するアプリとのあいだで操作を伝える
    /// </summary>
    public interface IOperationRelayService
    {
        /// <summary> お知らせを受け取る同意が変わったことを伝える </summary>
        void OnIsAgreeReceiveOfferingsChanged(bool isAgree);

        /// <summary> お知らせからの誘導が済んだことを伝える </summary>
        void OnOfferingInduceSuccess(string id);
    }
}
