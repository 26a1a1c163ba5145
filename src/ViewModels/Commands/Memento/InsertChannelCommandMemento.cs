using PETWpf.Utility.UndoRedo;

namespace PETWpf.ViewModels.Commands.Memento
{
    /// <summary>
    /// Undo record for an inserted channel row; restoring it removes the row and returns the
    /// inverse remove record, which keeps the same row for redo.
    /// </summary>
    class InsertChannelCommandMemento : DataGridCommandMemento
    {
        private int _rowIndex;

        public InsertChannelCommandMemento(int rowIndex, object parameter) : base(parameter)
        {
            _rowIndex = rowIndex;
        }

        public override IMemento<DataGridViewModel> Restore(DataGridViewModel target)
        {
            IMemento<DataGridViewModel> memento = new RemoveChannelCommandMemento(_rowIndex, Parameter);
            target.RemoveRow(_rowIndex);
            return memento;
        }
    }
}
