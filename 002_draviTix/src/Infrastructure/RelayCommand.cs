/*
 * An ICommand that passes Execute on to a delegate, casting the parameter to T. CanExecute is
 * always true and CanExecuteChanged is never raised here. The non-generic version wraps a
 * parameterless action and ignores the parameter.
 */
using System;
using System.Windows.Input;

namespace _draviTix.Infrastructure
{
    internal class RelayCommand<T> : ICommand
    {
        private Action<T> action;

        public event EventHandler? CanExecuteChanged;

        public RelayCommand(Action<T> action)
        {
            this.action = action;
        }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The cast throws if the parameter is not a T.
            action((T)parameter);
        }
    }

    internal class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action action) : base(o => action()) { }
    }

}
