/*
 * Code-behind for a UserControl whose content comes from its XAML; the constructor only builds
 * that markup tree.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// OCR 罫線削除オプションビューのCode-beside
    /// </summary>
    public partial class RuledLineRemovalSettingView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RuledLineRemovalSettingView()
        {
            InitializeComponent();
        }
    }
}
