/*
 * Code-behind for the metadata setting panel; it only builds the XAML content and adds no
 * behaviour.
 */
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog
{
    /// <summary>
    /// MetaDataSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class MetaDataSettingView : UserControl
    {
        public MetaDataSettingView()
        {
            InitializeComponent();
        }
    }
}
