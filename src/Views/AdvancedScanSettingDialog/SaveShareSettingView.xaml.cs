/*
 * Code-behind for the save and share setting panel. It builds the XAML content and sends combo box
 * key presses to the shared accessibility helper.
 */
using Elravo.UI.Wpf.Views.Helper;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog
{
    /// <summary>
    /// SaveShareSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class SaveShareSettingView : UserControl
    {
        public SaveShareSettingView()
        {
            InitializeComponent();
        }

        private void ComboBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
