// A small stand-in written for this project, replacing the System.Windows.Interactivity library.
// It holds only the members the program calls: the behavior base classes.

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Adds reusable logic to the element it is attached to. Behaviors are declared in
    /// <see cref="Interaction.GetBehaviors"/> and may have bound dependency properties.
    /// </summary>
    public abstract class Behavior : AttachedObject
    {
        internal Behavior(Type associatedType) : base(associatedType)
        {
        }
    }

    /// <summary>
    /// A behavior that can only be attached to elements of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
