/*
 * Removes the selected frame column, records an undo step holding the removed cells, and marks the
 * playlist modified.
 */
using PETWpf.ViewModels.Commands.Memento;

namespace PETWpf.ViewModels.Commands
{
    /// <summary>
    /// Removes the selected frame column; at least one column stays.
    /// </summary>
    class RemoveColumnCommand : DataGridCommand
    {
        public RemoveColumnCommand(ViewModelBase vm) : base(vm) { }

        public override bool CanExecute(object parameter)
        {
            // The command is disabled with no selection (-1), during playback, or when only one
            // column is left.
            return ViewModel.SelectedColumnIndex != -1 && ViewModel.ColumnCount > 1 && !ViewModel.Parent.IsPlaying;
        }

        public override void Execute(object parameter)
        {
            int index = ViewModel.SelectedColumnIndex;
            // RemoveColumn returns the removed cells, and the memento keeps them with the index so
            // undo puts those same cell objects back.
            ViewModel.ActionHistory.Do(new RemoveColumnCommandMemento(index, ViewModel.RemoveColumn(index)));
            ViewModel.Parent.IsModified = true;
        }
    }
}
