/*
 * Code-behind for a settings view whose only logic, besides loading its markup, sends combo box
 * key presses to the shared AccessibilityHandler.
 */
using Elravo.UI.Wpf.Views.Helper;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views.FileActionSetting.ForPushScanSettingView
{
    /// <summary>
    /// SimpleOpenByAppActionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class SimpleOpenByAppActionSettingView : UserControl
    {
        public SimpleOpenByAppActionSettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ComboBoxのPreviewKeyDownイベントのイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Preview events tunnel, so the handler sees the key before the combo box acts on it.
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }
    }
}
