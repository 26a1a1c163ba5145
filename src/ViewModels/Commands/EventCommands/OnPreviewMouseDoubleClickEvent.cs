/*
 * Passes a double click on the grid, seen in the preview (tunnelling) phase, on to the view
 * model's OnPreviewMouseDoubleClick.
 */
using System.Windows.Input;

namespace PETWpf.ViewModels.Commands.EventCommands
{
    class OnPreviewMouseDoubleClickEvent : DataGridCommand
    {
        public OnPreviewMouseDoubleClickEvent(ViewModelBase vm): base(vm)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var arg = parameter as EventCommandParameter;
            // Args that are not MouseButtonEventArgs arrive as null.
            ViewModel.OnPreviewMouseDoubleClick(arg.Sender, arg.EventArgs as MouseButtonEventArgs);
        }
    }
}
