/*
 * Code-behind for a user control whose behaviour is defined in its XAML. The constructor only
 * builds the component tree.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// ColorToneAdjustmentSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ColorToneAdjustmentSettingView : UserControl
    {
        /// <summary>
        /// Introduzione Di ColorToneAdjustmentSettingView
        /// </summary>
        public ColorToneAdjustmentSettingView()
        {
            // Named elements and bindings from the markup exist only after this call.
            this.InitializeComponent();
        }
    }
}
