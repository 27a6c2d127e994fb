/*
 * Code-behind for a user control whose content and bindings come from its XAML. The constructor
 * builds that tree and nothing more.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// ErrorDiffusionToneAdjustmentSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ErrorDiffusionToneAdjustmentSettingView : UserControl
    {
        /// <summary>
        /// Introduzione di ErrorDiffusionToneAdjustmentSettingView.
        /// </summary>
        public ErrorDiffusionToneAdjustmentSettingView()
        {
            this.InitializeComponent();
        }
    }
}
