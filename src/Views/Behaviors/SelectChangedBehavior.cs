/*
 * An attached property that turns a selection change anywhere inside an element into a command
 * call with the newly selected item. Setting the property hooks a SelectionChanged handler on the
 * element, which catches the routed event bubbling up from any descendant selector; clearing it
 * unhooks the handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Elravo.UI.Wpf.Views.Behaviors
{
    /// <summary>
    /// 要素内のリストで選択が変わった時、選択された項目を引数にコマンドを実行する添付ビヘイビア
    /// </summary>
    public static class SelectChangedBehavior
    {
        /// <summary>
        /// 実行するコマンドの添付プロパティ
        /// </summary>
        public static readonly DependencyProperty ExecuteCommandProperty =
            DependencyProperty.RegisterAttached("ExecuteCommand",
                                                typeof(ICommand),
                                                typeof(SelectChangedBehavior),
                                                new PropertyMetadata(null, OnExecuteCommandChanged));

        public static ICommand GetExecuteCommand(DependencyObject obj) => (ICommand)obj.GetValue(ExecuteCommandProperty);

        public static void SetExecuteCommand(DependencyObject obj, ICommand value) => obj.SetValue(ExecuteCommandProperty, value);

        private static void OnExecuteCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not UIElements are ignored.
            if (d is UIElement element)
            {
                // 子のリストから上がってくる選択変更イベントを受ける
                element.RemoveHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(OnSelectionChanged));
                // Removing first keeps at most one handler when the command is replaced; a null
                // command leaves it removed.
                if (e.NewValue != null)
                {
                    element.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(OnSelectionChanged));
                }
            }
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // sender is the element the handler was attached to, so the command read is the one
            // set there.
            var command = GetExecuteCommand((DependencyObject)sender);
            // Only the first added item is passed, for example item B when B becomes selected. A
            // pure deselection has no added items and runs nothing.
            var selected = e.AddedItems.Count > 0 ? e.AddedItems[0] : null;
            if (selected != null && command != null && command.CanExecute(selected))
            {
                command.Execute(selected);
            }
        }
    }
}
