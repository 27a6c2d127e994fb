/*
 * Code-behind for a user control that loads its XAML and hands the PreviewKeyDown of its combo
 * boxes to the shared AccessibilityHandler.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog.OptionDialog
{
    /// <summary>
    /// ContinuousScanSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ContinuousScanSettingView : UserControl
    {
        /// <summary>
        /// Introduzione di ContinuousScanSettingView.
        /// </summary>
        public ContinuousScanSettingView()
        {
            InitializeComponent();
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The same helper serves the other setting views, so key handling stays consistent
            // across them.
            Helper.AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
