namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// 設定値の種類
    /// </summary>
    public enum SettingType
    {
        /// <summary> 文字で表す値 </summary>
        Text,
    }
}
