using Elravo.UI.Core.ValueObjects;
using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// 詳細スキャン設定のオプション: インプリンター
    /// </summary>
    public class ImprinterSettingViewModel : AdvancedScanOptionSettingViewModelBase
    {
        /// <summary> 現在のスキャン設定 </summary>
        public UIScanDisplaySetting CurrentUIScanDisplaySetting { get; set; } = new UIScanDisplaySetting();

        /// <summary> 印字文字列の編集 </summary>
        public NameRuleEditor PrintString { get; } = new NameRuleEditor();
    }
}
