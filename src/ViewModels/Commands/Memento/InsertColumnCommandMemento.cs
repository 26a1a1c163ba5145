using System.Collections.ObjectModel;
using PETWpf.Utility.UndoRedo;

namespace PETWpf.ViewModels.Commands.Memento
{
    /// <summary>
    /// Undo record for an inserted frame column; restoring it removes the column and returns the
    /// inverse remove record holding the removed cells.
    /// </summary>
    class InsertColumnCommandMemento : DataGridCommandMemento
    {
        private int _columnIndex;

        public InsertColumnCommandMemento(int columnIndex, Collection<DataGridCellViewModel> cells) : base(cells)
        {
            _columnIndex = columnIndex;
        }

        public override IMemento<DataGridViewModel> Restore(DataGridViewModel target)
        {
            return new RemoveColumnCommandMemento(_columnIndex, target.RemoveColumn(_columnIndex));
        }
    }
}
