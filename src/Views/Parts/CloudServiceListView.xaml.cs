/*
 * Builds a list view from its XAML. When keyboard focus reaches one of its list items while
 * nothing is selected, it selects the first item.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elravo.UI.Wpf.Views.Parts
{
    public partial class CloudServiceListView : UserControl
    {
        public CloudServiceListView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// クラウドサービスを一要素もクリックせずにTAB押下で選択状態になった場合、一要素目を選択する
        /// </summary>
        private void ListBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // e.OriginalSourceがListBoxItemのデフォルトスタイルで明示されているとは限らないため、
            // DataContextを参照できるListBoxItemかどうかで判定する
            if (e.OriginalSource is ListBoxItem element && element.DataContext != null)
            {
                var listBox = sender as ListBox;
                // SelectedIndex is -1 only when nothing is selected, so an existing choice is left
                // as it is.
                if (listBox != null && listBox.SelectedIndex == -1)
                {
                    listBox.SelectedIndex = 0;
                }
            }
        }
    }
}
