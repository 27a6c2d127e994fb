/*
 * Code-behind for the feed settings panel; it only builds the XAML content and adds no behaviour.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog
{
    /// <summary>
    /// ScanFeedSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ScanFeedSettingView : UserControl
    {
        public ScanFeedSettingView()
        {
            InitializeComponent();
        }
    }
}
