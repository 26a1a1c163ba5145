/*
 * Base for undo entries on the data grid: stores a command's argument, and Restore applies the
 * entry to a grid and returns another memento.
 */
using PETWpf.Utility.UndoRedo;

namespace PETWpf.ViewModels.Commands.Memento
{
    abstract class DataGridCommandMemento : IMemento<DataGridViewModel>
    {
        public DataGridCommandMemento(object parameter)
        {
            Parameter = parameter;
        }

        protected object Parameter { get; private set; }

        public abstract IMemento<DataGridViewModel> Restore(DataGridViewModel target);
    }
}
