// A small stand-in written for this project, replacing the System.Windows.Interactivity library.
// It holds only the members the program calls; this is the collection base shared by behaviors,
// triggers and actions.

using System.Collections.Generic;
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A collection of attachable items that follow the collection's own element: items added
    /// while the collection is attached are attached at once, and removed items are detached.
    /// Being a Freezable stored as a dependency property value, the collection and its items get
    /// the element as inheritance context, so bindings on the items use the element's DataContext.
    /// </summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        private readonly List<T> _snapshot = new List<T>();
        private DependencyObject _associatedObject;

        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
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
                throw new InvalidOperationException("The collection is already attached to another element.");
            }

            _associatedObject = dependencyObject;
            foreach (T item in this)
            {
                item.Attach(dependencyObject);
            }
        }

        public void Detach()
        {
            foreach (T item in this)
            {
                item.Detach();
            }

            _associatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (T item in _snapshot)
                {
                    DetachItem(item);
                }

                _snapshot.Clear();
                foreach (T item in this)
                {
                    AttachItem(item);
                }

                return;
            }

            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    DetachItem(item);
                }
            }

            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    AttachItem(item);
                }
            }
        }

        private void AttachItem(T item)
        {
            _snapshot.Add(item);
            if (_associatedObject != null)
            {
                item.Attach(_associatedObject);
            }
        }

        private void DetachItem(T item)
        {
            _snapshot.Remove(item);
            if (item.AssociatedObject != null)
            {
                item.Detach();
            }
        }
    }

    /// <summary>
    /// The behaviors of one element, see <see cref="Interaction.GetBehaviors"/>.
    /// </summary>
    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        internal BehaviorCollection()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    /// <summary>
    /// The triggers of one element, see <see cref="Interaction.GetTriggers"/>.
    /// </summary>
    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        internal TriggerCollection()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection();
        }
    }

    /// <summary>
    /// The actions a trigger runs, see <see cref="TriggerBase.Actions"/>.
    /// </summary>
    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        internal TriggerActionCollection()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TriggerActionCollection();
        }
    }
}
