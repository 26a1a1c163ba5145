// A small stand-in written for this project, replacing the System.Windows.Interactivity library.
// It holds only the members the program calls: the attach logic that behaviors and actions share.

using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Attached to one element of its associated type at a time; a Freezable, so its bound
    /// dependency properties get the element as inheritance context.
    /// </summary>
    public abstract class AttachedObject : Animatable, IAttachedObject
    {
        private readonly Type _associatedType;
        private DependencyObject _associatedObject;

        internal AttachedObject(Type associatedType)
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
                throw new InvalidOperationException(GetType().Name + " is already attached to another element.");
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

        /// <summary>Called after it is attached; hook events here.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before it is detached; unhook events here.</summary>
        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
