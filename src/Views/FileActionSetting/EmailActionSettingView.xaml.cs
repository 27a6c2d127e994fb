/*
 * Code-behind for the e-mail action settings panel: it builds the content defined in XAML and
 * passes combo box key presses to the shared accessibility helper.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// EmailActionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class EmailActionSettingView : UserControl
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public EmailActionSettingView()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handler

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown tunnels, so the helper sees the key before the combo box itself
            // handles it.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        #endregion
    }
}
