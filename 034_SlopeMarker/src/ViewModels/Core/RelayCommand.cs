/*
 * Adapts delegates to WPF's ICommand so view models can bind controls to methods. The generic form
 * casts the command parameter to T before calling either handler. The non-generic form wraps
 * parameterless delegates and ignores the parameter. CanExecuteChanged is forwarded to
 * CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own schedule.
 */
using Bricscad.ApplicationServices;
using System;
using System.Windows.Input;

namespace SlopeMarker.ViewModels.Core
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute = null;
        private readonly Predicate<T> _canExecute = null;

        public RelayCommand(Action<T> execute) : this(execute, null) { }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            if (execute == null) throw new ArgumentNullException("No execute handler is provided!");
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate supplied, the command can always execute.
            return _canExecute == null || _canExecute((T)parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }

    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action execute) : this(execute, null) { }

        public RelayCommand(Action execute, Func<bool> canExecute)
            : base(o => execute(), o => canExecute == null || canExecute())
        {

        }
    }
}
