/*
 * Code-behind for the open-with-application settings panel, which builds its XAML content and
 * forwards combo box key presses to the shared accessibility helper.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// OpenByAppActionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class OpenByAppActionSettingView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OpenByAppActionSettingView()
        {
            InitializeComponent();
        }

        #region Event Handler

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This is the same helper call as the other setting views, so keyboard behaviour
            // matches.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        #endregion
    }
}
