using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog
{
    /// <summary>
    /// インデックスデータの設定
    /// </summary>
    public class IndexDataSettingViewModel : MvxViewModel
    {
    }
}
