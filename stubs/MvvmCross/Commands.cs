// Stand-in for MvvmCross 5 commands (MvvmCross.Core.ViewModels.MvxCommand).
using System;
using System.Windows.Input;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
        bool CanExecute();
        void RaiseCanExecuteChanged();
    }

    /// <summary>A command that runs an action when its condition (if any) allows it.</summary>
    public class MvxCommand : IMvxCommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute() => canExecute?.Invoke() ?? true;

        public bool CanExecute(object parameter) => CanExecute();

        public void Execute()
        {
            if (CanExecute())
            {
                execute?.Invoke();
            }
        }

        public void Execute(object parameter) => Execute();

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>A command whose action takes the command parameter.</summary>
    public class MvxCommand<T> : IMvxCommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute() => CanExecute(null);

        /// <summary>
        /// A parameter that is not a T reaches the condition and the action as default(T) here,
        /// while MvvmCross converts it to T first.
        /// </summary>
        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter is T value ? value : default(T)) ?? true;

        public void Execute() => Execute(null);

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                execute?.Invoke(parameter is T value ? value : default(T));
            }
        }

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
