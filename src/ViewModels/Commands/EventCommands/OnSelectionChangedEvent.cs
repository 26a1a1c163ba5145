/*
 * Forwards the grid's SelectionChanged event, wrapped in an EventCommandParameter, to the view
 * model's OnSelectionChanged.
 */
using System.Windows.Controls;

namespace PETWpf.ViewModels.Commands.EventCommands
{
    class OnSelectionChangedEvent : DataGridCommand
    {
        public OnSelectionChangedEvent(ViewModelBase vm): base(vm)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var arg = parameter as EventCommandParameter;
            // Args that are not SelectionChangedEventArgs arrive as null.
            ViewModel.OnSelectionChanged(arg.Sender, arg.EventArgs as SelectionChangedEventArgs);
        }
    }
}
