/*
 * Adjusts keyboard and mouse behaviour of the workflow DataGrid according to the view model's
 * IsWorkflowAdminMode flag. In admin mode, cell selection is cleared on every selection change.
 * Otherwise, focusing the grid ensures a row is selected, and Up, Down and Tab move the selection
 * one row at a time while keeping keyboard focus on the selected row. When the grid loads, the
 * three columns whose headers match resource strings get a minimum width. A flag set on
 * left-button down and cleared on button up swallows mouse moves while the button is held.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MvvmCross.Platform;
using Elravo.UI.Core.Services;
using Elravo.UI.Core.ViewModels;
using Elravo.UI.Wpf.Views.Helper;

namespace Elravo.UI.Wpf.Views.Parts
{
    /// <summary>
    /// WorkflowManagementView.xaml の相互作用ロジック
    /// </summary>
    public partial class WorkflowManagementView : UserControl
    {
        /// <summary>
        /// マウスボタンが押下中フラグ
        /// </summary>
        private bool _isMouseDown;

        public WorkflowManagementView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// データグリッドの選択変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            // A missing or different DataContext counts as non-admin, so the non-admin branches of
            // the handlers still apply.
            var isAdmin = (this.DataContext as WorkflowManagementViewModel)?.IsWorkflowAdminMode ?? false;

            // 管理者モード時はセルの選択状態を解除
            if (dataGrid != null && isAdmin)
            {
                dataGrid.UnselectAllCells();
            }
        }

        /// <summary>
        /// データグリッドのフォーカス取得イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            var isAdmin = (this.DataContext as WorkflowManagementViewModel)?.IsWorkflowAdminMode ?? false;
            if (dataGrid != null && !isAdmin)
            {
                // 1行も選択されていなければ選択状態にする
                if (dataGrid.SelectedIndex == -1)
                {
                    dataGrid.SelectedIndex = 0;
                }

                // If focus arrived on a cell inside a row, the selection follows that row, which
                // overrides the row 0 default set just above.
                var obj = Keyboard.FocusedElement as DependencyObject;
                // This gives null when the focused element is not inside any row, for example the
                // grid itself, and the selection is then left as it is.
                var row = ItemsControl.ContainerFromElement(dataGrid, obj) as DataGridRow;
                if (row != null)
                {
                    var index = dataGrid.ItemContainerGenerator.IndexFromContainer(row);
                    if (index != dataGrid.SelectedIndex)
                    {
                        dataGrid.SelectedIndex = index;
                    }
                }
            }
        }

        /// <summary>
        /// データグリッドのアイテムに対して、キーが押下されたときのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            var isAdmin = (this.DataContext as WorkflowManagementViewModel)?.IsWorkflowAdminMode ?? false;
            if (dataGrid != null && !isAdmin)
            {
                if (e.Key == Key.Up)
                {
                    // On the first row the key is not handled, so the DataGrid's own Up handling
                    // still applies.
                    if (dataGrid.SelectedIndex > 0)
                    {
                        dataGrid.SelectedIndex = dataGrid.SelectedIndex - 1;

                        // The container can be null when the row is virtualized out of view; then
                        // only the selection moves.
                        if (dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex) is DataGridRow row)
                        {
                            row.Focus();
                        }

                        // Marking the key handled stops the DataGrid's own arrow navigation from
                        // moving the selection a second time.
                        e.Handled = true;
                        return;
                    }
                }
                else if (e.Key == Key.Down)
                {
                    // Example: with 5 items and row 4 selected, 4 < 4 fails, so Down on the last
                    // row falls through to default handling.
                    if (dataGrid.SelectedIndex < dataGrid.Items.Count - 1)
                    {
                        dataGrid.SelectedIndex = dataGrid.SelectedIndex + 1;

                        if (dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex) is DataGridRow row)
                        {
                            row.Focus();
                        }

                        e.Handled = true;
                        return;
                    }
                }
                else if (e.Key == Key.Tab)
                {
                    // Tab is redirected only from the delete button on a row that is not the last;
                    // anywhere else, Tab keeps its normal focus order.
                    if (dataGrid.SelectedIndex < dataGrid.Items.Count - 1)
                    {
                        var elm = Keyboard.FocusedElement as UIElement;
                        if (elm != null && elm is Button)
                        {
                            var _displayStringService = Mvx.Resolve<IDisplayStringService>();
                            var _deletebutton = (Button)elm;
                            var text = string.Empty;
                            // The button's label is taken from the first TextBlock in a StackPanel
                            // content; any other content leaves the text empty.
                            if (_deletebutton.Content is StackPanel panel)
                            {
                                foreach (var _text in panel.Children)
                                {
                                    if (_text is TextBlock _textblock)
                                    {
                                        text = _textblock.Text;
                                        break;
                                    }
                                }
                            }

                            // The delete button is recognised by comparing its label with the
                            // display string for APP_DELETE_FUNCTION, so the label must come from
                            // that same key.
                            if (text == _displayStringService.GetString("APP_DELETE_FUNCTION"))
                            {
                                // Tab from the delete button jumps to the next row instead of the
                                // next control in the same row.
                                dataGrid.SelectedIndex = dataGrid.SelectedIndex + 1;
                                if (dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex) is DataGridRow row)
                                {
                                    row.Focus();
                                }

                                e.Handled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// データグリッドの要素構築イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                foreach (DataGridColumn column in dataGrid.Columns)
                {
                    // Columns are matched by comparing each header's ToString result with the
                    // localized resource texts, so the header text must equal those strings
                    // exactly.
                    if (column.Header.ToString() == Properties.Resources.INF_WFL_WORKFLOW_NAME || column.Header.ToString() == Properties.Resources.INF_WFL_DEVICE_NAME || column.Header.ToString() == Properties.Resources.INF_WFL_OPTION_SETTING)
                    {
                        column.MinWidth = 128;
                    }
                }
            }
        }

        private void DataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isMouseDown = true;
            // Focus is moved only when the handler's sender is a DataGridRow; with any other
            // sender, only the flag is set.
            if (sender is DataGridRow row)
                row.Focus();
        }
        private void DataGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseDown = false;
        }
        private void DataGrid_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // While the left button is held, mouse moves are marked handled here, so the grid and
            // its children do not act on them during a press.
            if (_isMouseDown) e.Handled = true;
        }
    }
}
