using System.Collections.Generic;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// スキャンして得たもの(スキャン後の動作のダイアログに渡す)
    /// </summary>
    public class ScannedData
    {
        /// <summary> スキャンしたページのファイル(ページ順) </summary>
        public IList<string> Pages { get; set; } = new List<string>();
    }
}
