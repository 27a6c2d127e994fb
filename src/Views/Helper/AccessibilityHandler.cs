/*
 * Makes Enter select a combo box item from the keyboard. When Enter is pressed while the drop-down
 * is open and focus is on an item, the combo box selects that item's data.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views.Helper
{
    /// <summary>
    ///  アクセシビリティ向上のために使用するUIイベントの処理
    /// </summary>
    public static class AccessibilityHandler
    {
        public static void OnComboBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is ComboBox comboBox && comboBox.IsDropDownOpen && e.Key == Key.Return)
            {
                if (e.OriginalSource is ComboBoxItem item)
                {
                    // The container's DataContext is the bound data object, so the selection holds
                    // an ItemsSource entry rather than the ComboBoxItem.
                    comboBox.SelectedItem = item.DataContext;
                }
            }
        }
    }
}
