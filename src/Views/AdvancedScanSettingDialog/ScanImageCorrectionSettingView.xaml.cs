/*
 * Code-behind for the image correction settings panel; it only builds the XAML-defined content and
 * adds no behaviour.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog
{
    /// <summary>
    /// ScanImageCorrectionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ScanImageCorrectionSettingView : UserControl
    {
        public ScanImageCorrectionSettingView()
        {
            InitializeComponent();
        }
    }
}
