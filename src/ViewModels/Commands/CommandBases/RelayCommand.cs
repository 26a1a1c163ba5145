/*
 * Adapts delegates to WPF's ICommand so a view model can bind actions without a class for each
 * command. Both forms route CanExecuteChanged to CommandManager.RequerySuggested, so WPF asks
 * CanExecute again whenever it requeries commands.
 */
using System;
using System.Windows.Input;

namespace PETWpf.ViewModels.Commands.CommandBases
{
    /// <summary>
    /// A command that runs the given delegates.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        /// <summary>
        /// This delegate is optional: when it is null, CanExecute returns true and the command is
        /// always enabled.
        /// </summary>
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            // The parameter is ignored; only the typed form passes it on.
            _execute();
        }
    }

    /// <summary>
    /// A command that hands its parameter, cast to T, to the given delegate.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // This form has no CanExecute delegate, so it is always enabled.
            return true;
        }

        public void Execute(object parameter)
        {
            // The cast throws when the parameter is not a T, and a null parameter fails when T is
            // a non-nullable value type.
            _execute((T)parameter);
        }
    }
}
