namespace Elravo.Notifier.Wpf.ValueObjects
{
    /// <summary>
    /// ステータスモニターの設定(XML で保存する)
    /// </summary>
    public class MonitorSetting
    {
        /// <summary> 案内を出した </summary>
        public bool IsInformationDisplayed { get; set; }

        /// <summary> デバイスの登録にあったデバイスの数 </summary>
        public int DeviceCountOnBrMfInfo { get; set; }

        /// <summary> パソコンの起動時に常駐する </summary>
        public bool CanResidentOnStartup { get; set; } = true;
    }
}
