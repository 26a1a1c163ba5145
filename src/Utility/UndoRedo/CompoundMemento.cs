/*
 * Groups several mementos into one undo step that restores its parts in the reverse of the order
 * they were added.
 */
using System;
using System.Collections.Generic;

namespace PETWpf.Utility.UndoRedo
{
    /// compound memento

    [Serializable]
    public class CompoundMemento<T> : IMemento<T>
    {
        List<IMemento<T>> mementos = new List<IMemento<T>>();

        #region IMemento<T> Members
        public void Add(IMemento<T> m)
        {
            mementos.Add(m);
        }

        public int Size
        {
            get { return mementos.Count; }
        }


        /// <summary>
        /// Each part's Restore returns a memento, collected last-first: for parts A, B, C added in
        /// that order, C is restored first and the result holds C', B', A'.
        /// </summary>
        public CompoundMemento<T> Restore(T target)
        {
            CompoundMemento<T> result = new CompoundMemento<T>();
            for (int i = (mementos.Count - 1); i >= 0; i--)
            {
                result.Add(mementos[i].Restore(target));
            }
            return result;
        }

        IMemento<T> IMemento<T>.Restore(T target)
        {
            return Restore(target);
        }

        #endregion
    }

}
