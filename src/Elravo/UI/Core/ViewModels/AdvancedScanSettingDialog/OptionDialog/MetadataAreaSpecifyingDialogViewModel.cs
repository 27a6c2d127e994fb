using MvvmCross.Core.ViewModels;

namespace Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// メタデータの読み取り領域を指定するダイアログ
    /// </summary>
    public class MetadataAreaSpecifyingDialogViewModel : MvxViewModel
    {
        /// <summary> 表示に合わせて縮小したプレビューの幅 </summary>
        public double ScaledWidth { get; set; }

        /// <summary> 表示に合わせて縮小したプレビューの高さ </summary>
        public double ScaledHeight { get; set; }
    }
}
