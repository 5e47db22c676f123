/*
 * Adapts delegates to ICommand: the generic form casts the command parameter to T before calling
 * the execute delegate or the optional predicate, and the non-generic form wraps parameterless
 * delegates so the parameter is ignored. CanExecuteChanged subscriptions go straight to
 * CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own triggers.
 */
using System;
using System.Windows.Input;

namespace WpfLibrary.Controls
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute = null;
        private readonly Predicate<T> _canExecute = null;

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        { }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("No execute handler is provided!");
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // A null predicate means always executable; a parameter that cannot be cast to T
            // throws here and in Execute.
            return _canExecute == null || _canExecute((T)parameter);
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

    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action execute)
            : this(execute, null)
        {

        }
        /// <summary>
        /// A null canExecute stays null so the base treats the command as always executable.
        /// </summary>
        public RelayCommand(Action execute, Func<bool> canExecute)
            : base(o => execute(), canExecute is null ? null : o => canExecute())
        { }
    }
}
