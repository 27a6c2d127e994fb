using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// 詳細スキャン設定のオプションダイアログに表示する設定画面
    /// </summary>
    public abstract class AdvancedScanOptionSettingViewModelBase : MvxViewModel
    {
    }
}
