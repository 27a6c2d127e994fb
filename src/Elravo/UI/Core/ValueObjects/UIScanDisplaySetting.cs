namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 画面に出すスキャン設定値
    /// </summary>
    public class UIScanDisplaySetting
    {
        /// <summary> インプリンターで印字する文字列 </summary>
        public string ImprinterString { get; set; }
    }
}
