/*
 * Removes the single selected grid row. It first records the removal in the undo history with the
 * row's index and the row object, then marks the parent document as modified.
 */
using PETWpf.ViewModels.Commands.Memento;

namespace PETWpf.ViewModels.Commands
{
    class RemoveChannelCommand : DataGridCommand
    {
        public RemoveChannelCommand(ViewModelBase vm) : base(vm)
        {
        }

        // Only one item can be removed at the same time.
        public override bool CanExecute(object parameter)
        {
            // The row-count check keeps at least one row in the grid.
            return ViewModel.SelectedItem != null && ViewModel.SelectedItems.Count == 1 &&
                !ViewModel.Parent.IsPlaying && ViewModel.Rows.Count > 1;
        }

        public override void Execute(object parameter)
        {
            var item = parameter as DataGridItemViewModel;
            if (item != null)
            {
                ViewModel.ActionHistory.Do(new RemoveChannelCommandMemento(item.ItemIndex, parameter));
                ViewModel.RemoveRow(item.ItemIndex);
                ViewModel.Parent.IsModified = true;
            }
        }
    }
}
