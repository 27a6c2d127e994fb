/*
 * A trigger action that calls a bound command with a parameter chosen at invoke time, for use
 * inside an interaction trigger in XAML.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Elravo.UI.Wpf.Views.AttachedBehavior
{
    /// <summary>
    /// パラメーター付きのInvokeCommandAction
    /// </summary>
    public class InvokeCommandActionWithArgs : TriggerAction<DependencyObject>
    {
        #region Fields
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandActionWithArgs));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandActionWithArgs));
        #endregion

        #region Properties
        public ICommand Command
        {
            get
            {
                return (ICommand)this.GetValue(CommandProperty);
            }
            set
            {
                this.SetValue(CommandProperty, value);
            }
        }

        public object CommandParameter
        {
            get
            {
                return this.GetValue(CommandParameterProperty);
            }
            set
            {
                this.SetValue(CommandParameterProperty, value);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Invoke時処理
        /// </summary>
        protected override void Invoke(object parameter)
        {
            // With no command bound, the trigger does nothing.
            if (this.Command != null)
            {
                // An explicitly set CommandParameter wins; when it is null, the trigger's own
                // argument (for an event trigger, the event args) is sent instead. Binding
                // CommandParameter to a null value therefore still passes the event args.
                var commandParameter = this.CommandParameter ?? parameter;

                if (this.Command.CanExecute(commandParameter))
                {
                    this.Command.Execute(commandParameter);
                }
            }
        }
        #endregion
    }
}
