/*
 * Code-behind for the save action settings panel, which builds its XAML content and forwards combo
 * box preview key events to the shared accessibility helper.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// SaveActionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class SaveActionSettingView : UserControl
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SaveActionSettingView()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handler

        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The tunnelling preview event lets the helper act before the combo box handles the
            // key.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        #endregion
    }
}
