namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 常駐するアプリとのあいだで操作を伝える
    /// </summary>
    public interface IOperationRelayService
    {
        /// <summary> お知らせを受け取る同意が変わったことを伝える </summary>
        void OnIsAgreeReceiveOfferingsChanged(bool isAgree);

        /// <summary> デバイスを加えたことを伝える(ID がなければ一覧を読み直させる) </summary>
        void OnDeviceAdded(string unique_id);

        /// <summary> お知らせからの誘導が済んだことを伝える </summary>
        void OnOfferingInduceSuccess(string id);
    }
}
