/*
 * Code-behind for a user control whose content and bindings are defined in XAML. The constructor
 * only loads them.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>EdgeFillSettingView.xaml の相互作用ロジック</summary>
    public partial class EdgeFillSettingView : UserControl
    {
        /// <summary>
        /// Introduzione di EdgeFillSettingView
        /// </summary>
        public EdgeFillSettingView()
        {
            InitializeComponent();
        }
    }
}
