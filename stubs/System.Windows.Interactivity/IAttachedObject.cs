// A small stand-in written for this project, replacing the System.Windows.Interactivity library.
// It holds only the members the program calls; this interface is the shared attach contract.

namespace System.Windows.Interactivity
{
    /// <summary>
    /// An object that can be attached to one element at a time.
    /// </summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }
}
