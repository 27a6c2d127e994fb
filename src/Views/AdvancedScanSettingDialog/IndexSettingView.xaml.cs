/*
 * Code-behind for the index setting panel. Once the panel is loaded, it turns off transitions on
 * the first MetroContentControl inside it. It passes combo box key presses to the shared
 * accessibility helper. It also connects the file name rich text box to the view model's naming
 * rule.
 */
using MahApps.Metro.Controls;
using Elravo.UI.Core.ViewModels.AdvancedScanSettingDialog;
using Elravo.UI.Wpf.Views.Helper;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Action = System.Action;

namespace Elravo.UI.Wpf.Views.AdvancedScanSettingDialog
{
    /// <summary>
    /// IndexSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class IndexSettingView : UserControl
    {
        public IndexSettingView()
        {
            InitializeComponent();
            // MenuItemの表示、非表示切り替え時のアニメーションを無効にする。
            Loaded += (s, e) =>
            {
                // This runs on Loaded rather than in the constructor, so the search sees the
                // loaded tree; if no content control is found, nothing is changed.
                var c = this.Descendants<MetroContentControl>().FirstOrDefault();
                if (c != null)
                {
                    c.TransitionsEnabled = false;
                }
            };
        }

        private void ComboBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        private void IndexFileNameRichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            RichTextBoxManager.AddPasteHandler(IndexFileNameRichTextBox);
            var vm = DataContext as IndexSettingViewModel;
            // Init is queued at Loaded priority, so it runs after the paste handler is attached
            // and after the current load pass, receiving the view model's FileName and the box.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                vm.IndexFileNameRule.Init(vm.FileName, IndexFileNameRichTextBox);
            }), System.Windows.Threading.DispatcherPriority.Loaded);
        }
    }
}
