/*
 * Code-behind for a settings user control whose only logic passes combo box preview key presses to
 * the shared AccessibilityHandler helper.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// AdvancedModeSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class AdvancedModeSettingView : UserControl
    {
        public AdvancedModeSettingView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// This handler is referenced by name from the XAML, so renaming it needs the matching
        /// change there.
        /// </summary>
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
