using System;
using System.Windows.Input;

namespace PETWpf.ViewModels.Commands.CommandBases
{
    /// <summary>
    /// Base of the commands that act on one view model. CanExecute is asked again whenever WPF
    /// requeries its commands.
    /// </summary>
    public class ViewModelCommandBase : ICommand
    {
        protected ViewModelBase _viewModel;

        public ViewModelCommandBase(ViewModelBase vm)
        {
            _viewModel = vm;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public virtual void Execute(object parameter)
        {
        }
    }
}
