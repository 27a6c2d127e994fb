/*
 * Keeps the device selector's SelectedIndex in step with its SelectedItem and shows placeholder
 * text while no device is selected.
 */
using MvvmCross.Binding.ExtensionMethods;
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// TopStatusView.xaml の相互作用ロジック
    /// </summary>
    public partial class TopStatusView : UserControl
    {
        public TopStatusView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ComboBoxの選択要素が変更されました。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is recomputed from the item's position in ItemsSource and written back
            // only when it differs.
            int index = DeviceSelectComboBox.ItemsSource.GetPosition(DeviceSelectComboBox.SelectedItem);
            if (index != DeviceSelectComboBox.SelectedIndex)
            {
                DeviceSelectComboBox.SelectedIndex = index;
            }

            // Hidden rather than Collapsed keeps the placeholder's layout space when a device is
            // selected.
            UnselectedText.Visibility = DeviceSelectComboBox.SelectedIndex == -1 ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
