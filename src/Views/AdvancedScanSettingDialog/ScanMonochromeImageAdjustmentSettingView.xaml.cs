/*
 * Code-behind for the monochrome image adjustment settings panel; it only builds the XAML-defined
 * content and adds no behaviour.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog
{
    /// <summary>
    /// ScanMonochromeImageAdjustmentSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ScanMonochromeImageAdjustmentSettingView : UserControl
    {
        public ScanMonochromeImageAdjustmentSettingView()
        {
            InitializeComponent();
        }
    }
}
