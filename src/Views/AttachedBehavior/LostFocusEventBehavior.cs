/*
 * Runs a bound command whenever the NumericUpDown it is attached to loses focus, passing true when
 * the box holds no value and false otherwise. The handler is added when the behavior attaches and
 * removed when it detaches, so Command is only consulted while attached.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Elravo.UI.Wpf.Views.AttachedBehavior
{
    /// <summary>
    /// LostFocusイベントを拡張したビヘイビア
    /// </summary>
    public class LostFocusEventBehavior : Behavior<NumericUpDown>
    {
        /// <summary>
        /// 実行するコマンド
        /// </summary>
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// 実行するコマンドのプロパティ
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command",
                                        typeof(ICommand),
                                        typeof(LostFocusEventBehavior));

        /// <summary>
        /// アタッチ時の処理を実行する
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.LostFocus += OnLostFocus;
        }

        /// <summary>
        /// アンアタッチ時の処理を実行する
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Removing the handler here keeps a detached behavior from running Command on later
            // focus loss.
            AssociatedObject.LostFocus -= OnLostFocus;
        }

        /// <summary>
        /// ロストフォーカスした際の処理を実行する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            var numericBox = sender as NumericUpDown;
            if (numericBox == null)
            {
                return;
            }

            // Example: a cleared box has Value null, so isEmpty is true and the command receives
            // true.
            bool isEmpty = !numericBox.Value.HasValue;

            // A null Command, or one whose CanExecute is false for this parameter, means nothing
            // is executed.
            if (Command?.CanExecute(isEmpty) == true)
            {
                Command.Execute(isEmpty);
            }
        }
    }
}
