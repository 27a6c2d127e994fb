using System.Windows.Controls;
using System.Windows.Documents;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ファイル名ルールなどの文字列を編集する RichTextBox を受け持つ
    /// </summary>
    public class NameRuleEditor
    {
        /// <summary> 画面で編集した規則 (まだ編集していなければ null) </summary>
        public string Rule { get; private set; }

        /// <summary> 規則を編集欄に出し、編集を Rule に写す </summary>
        public void Init(string rule, RichTextBox richTextBox)
        {
            richTextBox.Document = new FlowDocument(new Paragraph(new Run(rule ?? string.Empty)));
            richTextBox.TextChanged += (sender, e) =>
                Rule = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd).Text.TrimEnd('\r', '\n');
        }
    }
}
