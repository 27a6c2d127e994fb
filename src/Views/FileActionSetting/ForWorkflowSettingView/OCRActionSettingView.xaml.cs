/*
 * Code-behind for the workflow OCR action settings panel, which builds its XAML content and sends
 * combo box preview key events to the shared accessibility helper.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting.ForWorkflowSettingView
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
            // The key is forwarded before the combo box processes it, because PreviewKeyDown
            // tunnels.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        #endregion
    }
}
