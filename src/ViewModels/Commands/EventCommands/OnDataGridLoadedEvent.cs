/*
 * Forwards the data grid's Loaded event, passed in as an EventCommandParameter, to the grid view
 * model's OnViewLoaded.
 */
using System.Windows;

namespace PETWpf.ViewModels.Commands.EventCommands
{
    class OnDataGridLoadedEvent : DataGridCommand
    {
        public OnDataGridLoadedEvent(ViewModelBase vm): base(vm)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var arg = parameter as EventCommandParameter;
            // The event args are cast with as, so args of another type reach the handler as null.
            ViewModel.OnViewLoaded(arg.Sender, arg.EventArgs as RoutedEventArgs);
        }
    }
}
