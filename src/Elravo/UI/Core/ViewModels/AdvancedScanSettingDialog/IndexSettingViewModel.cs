using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog
{
    /// <summary>
    /// 詳細スキャン設定: インデックスファイル
    /// </summary>
    public class IndexSettingViewModel : MvxViewModel
    {
        /// <summary> インデックスファイル名 </summary>
        public string FileName { get; set; }

        /// <summary> インデックスファイル名ルールの編集 </summary>
        public NameRuleEditor IndexFileNameRule { get; } = new NameRuleEditor();
    }
}
