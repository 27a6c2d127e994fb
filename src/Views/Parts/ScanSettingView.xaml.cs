/*
 * Code-behind for scan settings. Its combo box key presses go to the shared accessibility helper,
 * so Enter on an open list item selects it.
 */
using System.Windows.Input;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.Parts
{
    public partial class ScanSettingView
    {
        public ScanSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ComboBoxのキープレスイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
