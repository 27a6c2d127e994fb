using System.Windows.Controls;
using System.Windows.Input;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.FileActionSetting
{
    /// <summary>
    /// Interaction logic for SaveCloudActionSettingView.xaml
    /// </summary>
    public partial class SaveCloudActionSettingView : UserControl
    {
        public SaveCloudActionSettingView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Combo box key handling is routed to the shared accessibility helper, so every settings
        /// view behaves the same.
        /// </summary>
        private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            AccessibilityHandler.OnComboBoxPreviewKeyDown(sender, e);
        }

        /// <summary>
        /// this event for setting the initial item to be selected when it is focused
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the first focus on an empty selection picks item 0; an existing selection is
            // kept, and the check on DataContext skips items that have no data.
            if (e.OriginalSource is ListBoxItem selectedItem && selectedItem.DataContext != null && sender is ListBox listBox && listBox.SelectedIndex == -1)
            {
                // This gives keyboard users a selected item as soon as focus enters the list.
                listBox.SelectedIndex = 0;
            }
        }
    }
}
