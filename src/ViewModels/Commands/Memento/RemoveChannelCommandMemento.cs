/*
 * Undo record for a removed grid row: restoring it puts a row back at the saved index and returns
 * the opposite memento.
 */
using PETWpf.Utility.UndoRedo;

namespace PETWpf.ViewModels.Commands.Memento
{
    class RemoveChannelCommandMemento : DataGridCommandMemento
    {
        private int _rowIndex;

        public RemoveChannelCommandMemento(int rowIndex, object parameter) : base(parameter)
        {
            _rowIndex = rowIndex;
        }

        /// <summary>
        /// If a row was stored, that row object is reinserted, and otherwise an empty row is
        /// inserted. The returned insert memento carries the same index and parameter so the step
        /// can be redone.
        /// </summary>
        public override IMemento<DataGridViewModel> Restore(DataGridViewModel target)
        {
            IMemento<DataGridViewModel> memento = new InsertChannelCommandMemento(_rowIndex, Parameter);
            if (Parameter != null)
                target.InsertSpecifiedRow(_rowIndex, Parameter as DataGridItemViewModel);
            else
                target.InsertRow(_rowIndex);
            return memento;
        }
    }
}
