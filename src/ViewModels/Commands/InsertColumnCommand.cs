/*
 * Inserts an empty frame column at the selected index, records an undo step holding the new cells,
 * and marks the playlist modified.
 */
using PETWpf.ViewModels.Commands.Memento;

namespace PETWpf.ViewModels.Commands
{
    /// <summary>
    /// Inserts an empty frame column at the selected column.
    /// </summary>
    class InsertColumnCommand : DataGridCommand
    {
        public InsertColumnCommand(ViewModelBase vm) : base(vm) { }

        public override bool CanExecute(object parameter)
        {
            // The command needs a selected column (-1 means none), fewer columns than MAX_FRAME,
            // and no playback running.
            return ViewModel.SelectedColumnIndex != -1 && ViewModel.ColumnCount < DataGridViewModel.MAX_FRAME &&
                !ViewModel.Parent.IsPlaying;
        }

        public override void Execute(object parameter)
        {
            int index = ViewModel.SelectedColumnIndex;
            // The memento keeps the index and the cells that InsertColumn returns, so undo removes
            // that same column.
            ViewModel.ActionHistory.Do(new InsertColumnCommandMemento(index, ViewModel.InsertColumn(index)));
            ViewModel.Parent.IsModified = true;
        }
    }
}
