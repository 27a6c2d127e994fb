/*
 * Splits a stored file name rule into an editable base name and the remaining blocks. Only the
 * first block's body is editable, and the blocks after it are kept untouched. ConvertFileNameRule
 * rebuilds a stored rule with the base name first, then the kept blocks in their order, plus the
 * invariant date-time flag.
 */
using System.Linq;
using DescriptorFileNameRule = Elravo.Common.Descriptor.Element.FileNameRule;
using NameBlock = Elravo.Common.Descriptor.Element.NameBlock;

namespace Elravo.UI.Core.ViewModels
{
    /// <summary>
    /// ファイル名ルール: 先頭のブロックが基本のファイル名、続くブロックがマクロなど
    /// </summary>
    public class FileNameRule
    {
        /// <summary>
        /// Blocks after the first, written back unchanged and in the same order.
        /// </summary>
        private readonly NameBlock[] otherBlocks;

        public FileNameRule(DescriptorFileNameRule fileNameRule, bool isAdvancedMode)
        {
            IsAdvancedMode = isAdvancedMode;
            // An empty block list gives an empty BaseName, and only the first block's Body is
            // taken.
            BaseName = fileNameRule.NameBlockList.FirstOrDefault()?.Body ?? string.Empty;
            otherBlocks = fileNameRule.NameBlockList.Skip(1).ToArray();
            IncludesInvariantDateTime = fileNameRule.IncludesInvariantDateTime;
        }

        /// <summary> マクロで名前を組み立てるモードか </summary>
        public bool IsAdvancedMode { get; }

        /// <summary> 基本のファイル名 </summary>
        public string BaseName { get; set; }

        /// <summary> 日時を言語によらない書き方で入れるか </summary>
        public bool IncludesInvariantDateTime { get; set; }

        /// <summary>
        /// 設定に保存する形にする
        /// </summary>
        public DescriptorFileNameRule ConvertFileNameRule()
        {
            // Example: blocks [A, B, C] give BaseName = A.Body and otherBlocks [B, C]. After
            // editing, the rule becomes a new block with the edited body, then B and C. Only the
            // body of the first block is carried into the new block, and IsAdvancedMode is not
            // written back. An originally empty list still yields one block.
            return DescriptorFileNameRule.CreateBuilder()
                .AddNameBlock(NameBlock.CreateBuilder().SetBody(BaseName ?? string.Empty).Build())
                .AddRangeNameBlock(otherBlocks)
                .SetIncludesInvariantDateTime(IncludesInvariantDateTime)
                .Build();
        }
    }
}
