namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ステータスモニターの設定
    /// </summary>
    public interface IMonitorSettingService
    {
        /// <summary> 案内を出した </summary>
        bool IsInformationDisplayed { get; set; }

        /// <summary> デバイスの登録にあったデバイスの数 </summary>
        int DeviceCountOnBrMfInfo { get; set; }

        /// <summary> パソコンの起動時に常駐する(機能のカスタマイズで止められていれば常駐しない) </summary>
        bool CanResidentOnStartup { get; set; }

        /// <summary> エラーだけを知らせる </summary>
        bool ShouldShowErrorOnly { get; }

        /// <summary> 設定を読み直す </summary>
        void Reload();

        /// <summary> 起動時に常駐しないようにする </summary>
        bool DisableResidentOnStartup();
    }
}
