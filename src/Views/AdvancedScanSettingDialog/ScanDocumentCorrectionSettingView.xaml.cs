/*
 * Code-behind for the document correction settings panel; it only builds the XAML-defined content
 * and adds no behaviour.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog
{
    /// <summary>
    /// ScanDocumentCorrectionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ScanDocumentCorrectionSettingView : UserControl
    {
        public ScanDocumentCorrectionSettingView()
        {
            InitializeComponent();
        }

    }
}
