/*
 * Code-behind for the TIFF option settings panel. Besides loading its XAML, it hands the
 * compression-type combo box's key presses to AccessibilityHandler.
 */
using Elravo.UI.Wpf.Views.Helper;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Elravo.UI.Wpf.Views.OptionSettingDialog
{
    /// <summary>
    /// TiffOptionSettingViewクラス
    /// </summary>
    public partial class TiffOptionSettingView : UserControl, IComponentConnector
    {
        public TiffOptionSettingView()
        {
            InitializeComponent();
        }

        private void CompressionTypeComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Preview key events reach this handler before the combo box itself processes them.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

    }
}
