/*
 * Code-behind for the OCR action settings panel, which builds its XAML content and forwards combo
 * box preview key events to the shared accessibility helper.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// OCRActionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class OCRActionSettingView : UserControl
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public OCRActionSettingView()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handler

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The helper gets the key first because PreviewKeyDown tunnels down before the control
            // handles it.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        #endregion
    }
}
