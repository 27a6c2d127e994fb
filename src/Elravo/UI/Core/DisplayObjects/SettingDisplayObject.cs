using System.Collections.ObjectModel;
using Elravo.UI.Core.ValueObjects;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// 設定項目の表示情報(選べる値の一覧を持つ)
    /// </summary>
    public class SettingDisplayObject
    {
        /// <summary> 設定項目の種類 </summary>
        public SettingType SettingType { get; set; }

        /// <summary> 設定項目の名前 </summary>
        public string DisplayName { get; set; }

        /// <summary> 選べる値の一覧 </summary>
        public ObservableCollection<SettingParameterDisplayObject> SettingParameterDisplayObjectCollection { get; } = new ObservableCollection<SettingParameterDisplayObject>();

        /// <summary> 選んでいる値 </summary>
        public SettingParameterDisplayObject SelectedParameter { get; set; }
    }
}
