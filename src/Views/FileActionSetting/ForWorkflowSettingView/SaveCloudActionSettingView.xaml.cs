/*
 * Code-behind that forwards combo box preview key presses to AccessibilityHandler. When focus
 * first reaches an item of a list box that has no selection, it selects that list's first item.
 */
using Elravo.UI.Wpf.Views.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views.FileActionSetting.ForWorkflowSettingView
{
    /// <summary>
    /// SaveCloudActionSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class SaveCloudActionSettingView : UserControl
    {
        public SaveCloudActionSettingView()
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
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        /// <summary>
        /// ListBoxのGotFocusイベントハンドラを処理します。
        /// 子要素にフォーカスが移動した場合、最初の項目を自動選択します。
        /// </summary>
        /// <param name="sender">イベント発生元のListBox</param>
        /// <param name="e">イベント引数</param>
        private void ListBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // 子要素が接続先を持っているか確認
            bool hasConnections = e.OriginalSource is ListBoxItem item && item.DataContext != null;

            // Index 0 is chosen rather than the focused item, and a list that already has a
            // selection keeps it. Example: SelectedIndex -1 becomes 0 whichever item took focus.
            if (hasConnections && sender is ListBox listBox && listBox.SelectedIndex == -1)
            {
                // 最初の項目を自動選択
                listBox.SelectedIndex = 0;
            }
        }
    }
}
