// A small stand-in written for this project, replacing the System.Windows.Interactivity library.
// It holds only the members the program calls: the behavior base classes.

using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Adds reusable logic to the element it is attached to. Behaviors are declared in
    /// <see cref="Interaction.GetBehaviors"/> and may have bound dependency properties.
    /// </summary>
    public abstract class Behavior : Animatable, IAttachedObject
    {
        private readonly Type _associatedType;
        private DependencyObject _associatedObject;

        internal Behavior(Type associatedType)
        {
            _associatedType = associatedType;
        }

        public DependencyObject AssociatedObject
        {
            get { return _associatedObject; }
        }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == _associatedObject)
            {
                return;
            }

            if (_associatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another element.");
            }

            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException(
                    GetType().Name + " can only be attached to a " + _associatedType.Name + ".");
            }

            _associatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            if (_associatedObject == null)
            {
                return;
            }

            OnDetaching();
            _associatedObject = null;
        }

        /// <summary>Called after the behavior is attached; hook events here.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before the behavior is detached; unhook events here.</summary>
        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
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
