using Elravo.Common.Descriptor.Element;
using Elravo.Common.Descriptor.Workflow;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// ファイル名の規則を古いマクロの書き方から新しい書き方に直す
    /// </summary>
    public interface IUpdateInsertNameRuleService
    {
        /// <summary> 保存されているデバイスの設定とワークフローを直す </summary>
        void UpdateInsertNameRule();

        /// <summary> インポートするワークフローのファイル名の規則を直す </summary>
        FileNameRule UpdateFileNameRule(FileNameRule fileNameRule, Workflow workflow, bool isAdvancedMode);
    }
}
