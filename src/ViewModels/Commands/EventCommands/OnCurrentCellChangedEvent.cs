/*
 * Forwards a grid's current-cell-changed event to the data grid view model. It takes the sender
 * and event arguments out of an EventCommandParameter, and it can run at any time.
 */
using System;
using System.Windows;
using PETWpf.ViewModels.Commands.CommandBases;

namespace PETWpf.ViewModels.Commands.EventCommands
{
    class OnCurrentCellChangedEvent : DataGridCommand
    {
        public OnCurrentCellChangedEvent(ViewModelBase vm): base(vm)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var arg = parameter as EventCommandParameter;
            ViewModel.OnCurrentCellChanged(arg.Sender, arg.EventArgs);
        }
    }
}
