/*
 * ICommand implementation that forwards Execute and CanExecute to delegates supplied at
 * construction.
 */
using System;
using System.Windows.Input;

public class RelayCommand: ICommand
{
    readonly Action<object> _execute;
    readonly Func<object, bool> _canExecute;


    /// <summary>
    /// The parameterless action is wrapped, so the command parameter is ignored.
    /// </summary>
    public RelayCommand(Action execute, Func<object, bool> canExecute = null)
    {
        this._execute = (object o) => execute();
        this._canExecute = canExecute;
    }

    public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
    {
        this._execute = execute;
        this._canExecute = canExecute;
    }

    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter) 
    {
        // Without a predicate, the command can always run.
        return this._canExecute == null || _canExecute(parameter);
    }
    public void Execute(object parameter) 
    { 
        _execute(parameter);
    }

    /// <summary>
    /// Listeners re-query CanExecute only when this is called; nothing raises the event
    /// automatically.
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
