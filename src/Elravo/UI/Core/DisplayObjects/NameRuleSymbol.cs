using System.Collections.Generic;

namespace Elravo.UI.Core.DisplayObjects
{
    /// <summary>
    /// ファイル名ルールの記号(階層メニューの項目)
    /// </summary>
    public class NameRuleSymbol
    {
        /// <summary> 項目を識別するID </summary>
        public string AutomationID { get; set; }

        /// <summary> 子項目(葉ならnull) </summary>
        public IEnumerable<NameRuleSymbol> Children { get; set; }

        /// <summary> 選択されているか </summary>
        public bool IsSelected { get; set; }
    }
}
