/*
 * Ends the program by shutting down the current WPF application; it keeps the base CanExecute, so
 * it is always enabled.
 */
using System.Windows;

namespace PETWpf.ViewModels.Commands
{
    class ExitCommand : MainWindowCommand
    {
        public ExitCommand(ViewModelBase vm) : base(vm) { }

        public override void Execute(object parameter)
        {
            Application.Current.Shutdown();
        }
    }
}
