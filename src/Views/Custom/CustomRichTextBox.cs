/*
 * Gives a rich text box an automation name made of its Tag followed by its text content as
 * collected by GetText. GetText reads only the first block of the document, which must be a
 * Paragraph. It joins Run text with the text of TextBlocks hosted inside InlineUIContainer
 * borders.
 */
using MvvmCross.Platform;
using Elravo.UI.Core.Messages;
using Elravo.UI.Core.Services;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Elravo.UI.Wpf.Views.Custom
{
    /// <summary>
    /// カスタムのRichTextBoxを管理するクラス
    /// </summary>
    public class CustomRichTextBox : RichTextBox
    {
        /// <summary>
        /// 環境設定に依存するカスタムの自動化ピアを作成する
        /// </summary>
        /// <returns></returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomRichTextBoxAutomationPeer(this);
        }

        /// <summary>
        /// Textを取得
        /// </summary>
        /// <param name="_owner">対象RichTextBox</param>
        public static string GetText(RichTextBox _owner)
        {
            // If the first block is missing or is not a Paragraph, an empty string is returned.
            var inlines = (_owner.Document.Blocks?.FirstBlock as Paragraph)?.Inlines;
            string text = string.Empty;
            if (inlines is null) return text;
            foreach (Inline inline in inlines)
            {
                if (inline is Run)
                {
                    text += (inline as Run).Text;
                }
                // Each InlineUIContainer is expected to hold a Border wrapping a TextBlock; inline
                // kinds other than Run and InlineUIContainer add nothing.
                if (inline is InlineUIContainer)
                {
                    // EnterAtEmpltyRule
                    text += ((((inline as InlineUIContainer).Child as Border).Child) as TextBlock).Text;
                }
            }
            return text;
        }
    }

    /// <summary>
    /// CustomRichTextBox用UIAutomationのPeers
    /// </summary>
    public class CustomRichTextBoxAutomationPeer : RichTextBoxAutomationPeer
    {
        private readonly CustomRichTextBox _owner;

        private IDisplayStringService displayStringService;

        /// <summary>
        /// 環境設定に依存するUIAutomationのPeers
        /// </summary>
        /// <param name="owner"></param>
        public CustomRichTextBoxAutomationPeer(CustomRichTextBox owner)
            : base(owner)
        {
            // Kept so GetNameCore can read the owner's Tag and content.
            _owner = owner;
            displayStringService = Mvx.Resolve<IDisplayStringService>();
        }

        /// <summary>
        /// 名前を取得
        /// </summary>
        protected override string GetNameCore()
        {
            // Tagはリソースの言語設定の値が入っている
            return ((string)_owner.Tag) + ":" + CustomRichTextBox.GetText(_owner);
        }

    }

}
