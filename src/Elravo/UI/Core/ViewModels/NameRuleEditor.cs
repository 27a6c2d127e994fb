using System.Windows.Controls;
using System.Windows.Documents;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ファイル名ルールなどの文字列を編集する RichTextBox を受け持つ
    /// </summary>
    public class NameRuleEditor
    {
        /// <summary> 編集に使う RichTextBox </summary>
        private RichTextBox richTextBox;

        /// <summary>
        /// 編集する RichTextBox を受け取り、現在のルールの文字列を表示する
        /// </summary>
        public void Init(string rule, RichTextBox richTextBox)
        {
            this.richTextBox = richTextBox;
            this.richTextBox.Document = new FlowDocument(new Paragraph(new Run(rule ?? string.Empty)));
        }
    }
}
