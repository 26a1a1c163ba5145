/*
 * Inserts a grid row at the clicked row's index, records the insertion in the undo history, and
 * marks the parent document as modified.
 */
using System.Linq;
using PETWpf.ViewModels.Commands.Memento;

namespace PETWpf.ViewModels.Commands
{
    class InsertChannelCommand : DataGridCommand
    {
        public InsertChannelCommand(ViewModelBase vm) : base(vm)
        {
        }

        // Only one item can be inserted behind of the select one.
        public override bool CanExecute(object parameter)
        {
            return ViewModel.SelectedIndex != -1 && ViewModel.SelectedItems.Count == 1 && 
                !ViewModel.Parent.IsPlaying && ViewModel.Rows.Count < ViewModel.CurrentHardwareType.MaxChannels;
        }

        public override void Execute(object parameter)
        {
            var item = parameter as DataGridItemViewModel;
            if (item != null)
            {
                // The memento is built from the row that InsertRow returns, so it records the new
                // row and its index rather than the clicked row.
                item = ViewModel.InsertRow(item.ItemIndex);
                ViewModel.ActionHistory.Do(new InsertChannelCommandMemento(item.ItemIndex, item));
                ViewModel.Parent.IsModified = true;
            }
        }
    }
}
