namespace Elravo.UI.Core.Services.PushFunctionSetting
{
    /// <summary>
    /// プッシュ機能設定の案内ダイアログ
    /// </summary>
    public interface IPushFunctionSettingAnnounceDialogService
    {
        /// <summary> 案内を出し、設定に進むなら true </summary>
        bool Show(DeviceContext context, bool needCancelCheck, bool isButtonRegistration = false);

        void Dismiss();
    }

    /// <summary>
    /// プッシュ機能設定をやめるかを尋ねるダイアログ
    /// </summary>
    public interface IPushFunctionSettingCancelDialogService
    {
        /// <summary> やめるなら true </summary>
        bool Show();

        void Dismiss();
    }

    /// <summary>
    /// プッシュ機能設定のウィザード
    /// </summary>
    public interface IPushFunctionSettingWizardService
    {
        void Show(DeviceContext context);

        void Dismiss();

        /// <summary> スキャンボタンが入っているか </summary>
        bool Installed { get; }

        /// <summary> プッシュスキャンが設定済みか </summary>
        bool Setuped { get; }

        /// <summary> 状態に合わせて次のページに進む </summary>
        void NextPage();

        bool ShowRestartDialogIfNeed(DeviceContext context);

        PushFunctionService.ServerResult CheckPushFunctionServer(DeviceContext context);
    }

    /// <summary>
    /// プッシュ機能のサーバー(スキャンボタンを受けるプロセス)
    /// </summary>
    public static class PushFunctionService
    {
        /// <summary> サーバーの状態 </summary>
        public enum ServerResult
        {
            /// <summary> 動いていない </summary>
            NoInstance,
        }
    }
}
