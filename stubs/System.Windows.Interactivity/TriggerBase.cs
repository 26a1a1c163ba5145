// A small stand-in written for this project, replacing the System.Windows.Interactivity library.
// It holds only the members the program calls: the base class of triggers.

using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Runs its <see cref="Actions"/> when something happens on the element it is attached to.
    /// Actions are attached to that same element.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable, IAttachedObject
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            "Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        private DependencyObject _associatedObject;

        internal TriggerBase()
        {
            // Stored as a dependency property value so the actions get this trigger, and
            // through it the element, as inheritance context for their bindings.
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions
        {
            get { return (TriggerActionCollection)GetValue(ActionsProperty); }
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
                throw new InvalidOperationException("The trigger is already attached to another element.");
            }

            _associatedObject = dependencyObject;
            Actions.Attach(dependencyObject);
            OnAttached();
        }

        public void Detach()
        {
            if (_associatedObject == null)
            {
                return;
            }

            OnDetaching();
            Actions.Detach();
            _associatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        /// <summary>Runs every action in order with the given parameter.</summary>
        protected void InvokeActions(object parameter)
        {
            foreach (TriggerAction action in Actions)
            {
                action.CallInvoke(parameter);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }
}
