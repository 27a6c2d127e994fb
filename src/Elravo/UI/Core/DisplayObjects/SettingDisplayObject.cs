using System.Collections.ObjectModel;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// 設定項目の表示情報(選べる値の一覧を持つ)
    /// </summary>
    public class SettingDisplayObject
    {
        /// <summary> 選べる値の一覧 </summary>
        public ObservableCollection<SettingParameterDisplayObject> SettingParameterDisplayObjectCollection { get; } = new ObservableCollection<SettingParameterDisplayObject>();
    }
}
