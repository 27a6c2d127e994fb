/*
 * Code-behind for the separation settings panel; it only builds the XAML-defined content and adds
 * no behaviour.
 */
using MahApps.Metro.Controls;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog
{
    /// <summary>
    /// SeparationSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class SeparationSettingView : UserControl
    {
        public SeparationSettingView()
        {
            InitializeComponent();
        }
    }
}
