/*
 * Builds a choice list for one setting. Create turns each value into a parameter entry named by
 * the given function and preselects the current value, and GetSelectedValue reads the choice back
 * as a typed value. Values are stored as object, so type checks happen on read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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

        /// <summary> 選んでいる値 (選んでいなければ既定の値) </summary>
        public T GetSelectedValue<T>(T defaultValue)
        {
            // Returns the default when nothing is selected or the stored value is not a T: a boxed
            // 300 read as int gives 300, while read as string it gives the default.
            return SelectedParameter?.Value is T value ? value : defaultValue;
        }

        /// <summary> 設定項目: 選べる値とその名前、今の値(一覧になければ最初の値)を選んだもの </summary>
        public static SettingDisplayObject Create<T>(SettingType settingType, string displayName, IEnumerable<T> values, T current, Func<T, string> getName)
        {
            var setting = new SettingDisplayObject { SettingType = settingType, DisplayName = displayName };
            foreach (var value in values)
            {
                setting.SettingParameterDisplayObjectCollection.Add(new SettingParameterDisplayObject { SettingType = settingType, Value = value, DisplayName = getName(value) });
            }
            // Matches with object.Equals, so boxed values compare by value. If current is not
            // among the values, the first entry is chosen; with no values, SelectedParameter is
            // null.
            setting.SelectedParameter = setting.SettingParameterDisplayObjectCollection.FirstOrDefault(p => Equals(p.Value, current))
                ?? setting.SettingParameterDisplayObjectCollection.FirstOrDefault();
            return setting;
        }
    }
}
