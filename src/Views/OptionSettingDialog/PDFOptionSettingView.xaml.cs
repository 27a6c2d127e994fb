/*
 * Code-behind for a user control that builds its XAML content and routes combo box preview key
 * presses to the shared AccessibilityHandler.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.OptionSettingDialog
{
    /// <summary>
    /// PDFOptionSettingView
    /// </summary>
    public partial class PDFOptionSettingView : UserControl
    {

        /// <summary> コンストラクター </summary>
        public PDFOptionSettingView()
        {
            InitializeComponent();
        }

        #region ComboBoxのキーダウンイベントを処理

        /// <summary>
        /// Passes sender and event args on unchanged, so AccessibilityHandler makes any decision
        /// about handling the key.
        /// </summary>
        private void ComboBox_PreviewKeyDown( object sender, KeyEventArgs e )
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        #endregion

    }
}
