using System.Collections.ObjectModel;
using PETWpf.Utility.UndoRedo;

namespace PETWpf.ViewModels.Commands.Memento
{
    /// <summary>
    /// Undo record for a removed frame column; restoring it puts the same cells back, in row
    /// order, and returns the inverse insert record.
    /// </summary>
    class RemoveColumnCommandMemento : DataGridCommandMemento
    {
        private int _columnIndex;

        public RemoveColumnCommandMemento(int columnIndex, Collection<DataGridCellViewModel> cells) : base(cells)
        {
            _columnIndex = columnIndex;
        }

        public override IMemento<DataGridViewModel> Restore(DataGridViewModel target)
        {
            Collection<DataGridCellViewModel> cells = Parameter as Collection<DataGridCellViewModel>;
            target.InsertSpecifiedColumn(_columnIndex, cells);
            return new InsertColumnCommandMemento(_columnIndex, cells);
        }
    }
}
