/*
 * Code-behind for the workflow variant of the e-mail action settings panel, which builds its XAML
 * content and forwards combo box key presses to the shared accessibility helper.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting.ForWorkflowSettingView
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
            // It uses the same helper call as the other setting views, so keyboard handling stays
            // consistent across them.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        #endregion
    }
}
