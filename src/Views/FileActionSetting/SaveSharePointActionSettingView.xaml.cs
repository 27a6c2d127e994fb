/*
 * Code-behind for the SharePoint save settings panel, which builds its XAML content and forwards
 * combo box key presses to the shared accessibility helper.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// Interaction logic for SaveSharePointActionSettingView.xaml
    /// </summary>
    public partial class SaveSharePointActionSettingView : UserControl
    {
        public SaveSharePointActionSettingView()
        {
            InitializeComponent();
        }
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This forwarding happens before the combo box handles the key.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
