/*
 * Code-behind for a user control with no logic of its own. The constructor only loads the XAML
 * layout.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>EdgeCutSettingView.xaml の相互作用ロジック</summary>
    public partial class EdgeCutSettingView : UserControl
    {
        /// <summary>
        /// Introduzione di EdgeCutSettingView.
        /// </summary>
        public EdgeCutSettingView()
        {
            InitializeComponent();
        }
    }
}
