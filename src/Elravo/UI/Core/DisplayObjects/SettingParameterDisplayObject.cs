using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// 設定項目の値ひとつの表示情報
    /// </summary>
    public class SettingParameterDisplayObject
    {
        /// <summary> 値の種類 </summary>
        public SettingType SettingType { get; set; }

        /// <summary> 値 </summary>
        public object Value { get; set; }

        /// <summary> 値の名前 </summary>
        public string DisplayName { get; set; }
    }
}
