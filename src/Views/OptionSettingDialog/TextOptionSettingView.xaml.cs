/*
 * Code-behind for the text option settings panel. It loads its XAML and passes combo box key
 * presses to a shared accessibility handler.
 */
using Elravo.UI.Wpf.Views.Helper;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Elravo.UI.Wpf.Views.OptionSettingDialog
{
    /// <summary>
    /// TextOptionSettingViewクラス
    /// </summary>
    public partial class TextOptionSettingView : UserControl, IComponentConnector
    {

        public TextOptionSettingView()
        {
            InitializeComponent();
        }

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This uses the same shared handler as the TIFF option view.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
