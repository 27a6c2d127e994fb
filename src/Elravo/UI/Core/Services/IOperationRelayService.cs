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

        /// <summary> 常駐するアプリが画面を開くように求めたときにすること </summary>
        void SetActionToShowScreen(System.Action<CommandLineOptions.ScreenIDs> action);

        /// <summary> 常駐するアプリがお知らせからの誘導を求めたときにすること </summary>
        void SetActionToInduce(System.Action<InduceParam> action);

        /// <summary> 接続の自動修復の設定が変わったときにすること </summary>
        void SetActionOnAutoRepairConnectionSettingChanged(System.Action<bool> action);

        /// <summary> スキャンの通知の設定が変わったことを伝える </summary>
        void OnScanNotifySettingChanged();

        /// <summary> デバイスを除いたことを伝える </summary>
        void OnDeviceDeleted(string unique_id);

        /// <summary> 常駐の設定が変わったことを伝える </summary>
        void OnResidentSettingChanged(bool ShouldResident);
    }
}
