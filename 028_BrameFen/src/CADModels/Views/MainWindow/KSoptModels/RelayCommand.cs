/*
 * Implements ICommand by forwarding Execute and CanExecute to delegates, casting the parameter to
 * T; with no predicate the command can always run. CanExecuteChanged is tied to
 * CommandManager.RequerySuggested, so WPF decides when to re-query. The non-generic class adapts
 * parameterless delegates onto RelayCommand<object>.
 */
using System;
using System.Windows.Input;

namespace BrameFen.CADModels.Views.MainWindow.KSoptModels
{
   public class RelayCommand<T> : ICommand
    {
        readonly Action<T> _execute = null;
        readonly Predicate<T> _canExecute = null;
        public RelayCommand(Action<T> execute) : this(execute, null) { }
        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("No execute handler is provided!");
            _execute = execute;
            _canExecute = canExecute;
        }
        public bool CanExecute(object parameter)
        {
            // A parameter of another type throws InvalidCastException, and null throws when T is a
            // value type.
            return _canExecute == null ? true : _canExecute((T)parameter);
        }
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }
        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }

    //overload for an action with no return
    public class RelayCommand: RelayCommand<object>
    {
        public RelayCommand(Action execute) : this(execute, null) { }
        /// <summary>
        /// A null canExecute yields true. A null execute passes the base check because the wrapping
        /// lambda is non-null, and fails only when Execute runs.
        /// </summary>
        public RelayCommand(Action execute, Func<bool> canExecute) : base((o) => execute(), (o) => canExecute?.Invoke() ?? true)
        {
        }
    }
}
