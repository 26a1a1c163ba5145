/*
 * Restore applies stored state to the target and returns a memento for the reverse step.
 */
namespace PETWpf.Utility.UndoRedo
{
    public interface IMemento<T>
    {
        IMemento<T> Restore(T target);
    }
}
