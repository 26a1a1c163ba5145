// A small stand-in written for this project, replacing the System.Windows.Interactivity library.
// It holds only the members the program calls: the base classes of actions run by triggers.

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Something a trigger does when it fires. The action is attached to the same element as
    /// its trigger, and may have bound dependency properties.
    /// </summary>
    public abstract class TriggerAction : AttachedObject
    {
        internal TriggerAction(Type associatedType) : base(associatedType)
        {
        }

        /// <summary>Runs the action; the parameter is what the trigger passes, e.g. event args.</summary>
        protected abstract void Invoke(object parameter);

        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }
    }

    /// <summary>
    /// An action that can only be attached to elements of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T))
        {
        }

        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
