/*
 * Loads the view's markup and passes combo box preview key presses to the shared
 * AccessibilityHandler.
 */
using Elravo.UI.Wpf.Views.Helper;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views.FileActionSetting.ForPushScanSettingView
{
    /// <summary>
    /// SimpleOCRActionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class SimpleOCRActionSettingView : UserControl
    {
        public SimpleOCRActionSettingView()
        {
            InitializeComponent();
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Runs before the combo box handles the key, because preview events tunnel.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
