using System;
using System.Windows.Input;

namespace DTM.DTM.ViewModels
{
    /// <summary>
    /// Командный ретранслятор
    /// Запущу команду с предыдущей или использованием делегата
    /// </summary>
    /// <typeparam name="T">Делегатный параметр типа</typeparam>
    public class RelayCommand<T> : ICommand
    {
        #region Частные Члены

        private Action<T> _execute;
        private Func<T, bool> _canExecute;

        #endregion // Частные Члены

        #region ICommand Члены

        public event EventHandler CanExecuteChanged;

        #endregion // ICommand Члены

        #region Конструкторы

        /// <summary>
        /// Создает экземпляр команды, который всегда можно выполнить
        /// </summary>
        public RelayCommand(Action execute, Func<T, bool> canExecute = null)
            : this(x => execute(), canExecute)
        {
        }

        /// <summary>
        /// Создает новый экземпляр ретранслятора
        /// </summary>
        /// <param name="execute"></param>
        /// <param name="canExecute"></param>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            // A null canExecute makes the command always executable. The Action overload wraps its
            // delegate so that the parameter is ignored.
            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion // Конструкторы

        #region Открытые Члены

        /// <summary>
        /// Указывает, может ли пользователь выполнить команду в ее текущем состоянии
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(T parameter)
        {
            // Without a canExecute delegate this returns true.
            return _canExecute?.Invoke(parameter) ?? true;
        }

        /// <summary>
        /// Команда выполняется
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(T parameter)
        {
            _execute(parameter);
        }

        #endregion // Открытые Члены

        #region Отмененные Методы

        /// <summary>
        /// The parameter is cast to T. A value of another type throws InvalidCastException, and
        /// null throws when T is a value type.
        /// </summary>
        bool ICommand.CanExecute(object parameter) => CanExecute((T)parameter);

        void ICommand.Execute(object parameter) => Execute((T)parameter);

        #endregion Отмененные Методы
    }

    /// <summary>
    /// Командный ретранслятор на основе делегатов
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        /// <summary>
        /// Создает экземпляр команды, который всегда можно выполнить
        /// </summary>
        public RelayCommand(Action execute, Func<object, bool> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }
}
