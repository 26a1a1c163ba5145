using System.Collections.Generic;

namespace PETWpf.Utility.UndoRedo
{
    /// <summary>
    /// Undo and redo stacks of mementos for one subject. Restoring a memento applies its step and
    /// gives the opposite step, which goes onto the other stack. At most capacity steps are kept
    /// for undo; the oldest are dropped first.
    /// </summary>
    public class UndoRedoHistory<T>
    {
        private T _subject;
        private int _capacity;
        private LinkedList<IMemento<T>> _undoStack = new LinkedList<IMemento<T>>();
        private Stack<IMemento<T>> _redoStack = new Stack<IMemento<T>>();
        private CompoundMemento<T> _compound;

        public UndoRedoHistory(T subject, int capacity)
        {
            _subject = subject;
            _capacity = capacity;
        }

        public bool CanUndo
        {
            get { return _undoStack.Count > 0; }
        }

        public bool CanRedo
        {
            get { return _redoStack.Count > 0; }
        }

        /// <summary>
        /// Records a step that was just done. Between BeginCompoundDo and EndCompoundDo the steps
        /// are gathered into one.
        /// </summary>
        public void Do(IMemento<T> m)
        {
            if (_compound != null)
            {
                _compound.Add(m);
            }
            else
            {
                _redoStack.Clear();
                PushUndo(m);
            }
        }

        public void BeginCompoundDo()
        {
            _compound = new CompoundMemento<T>();
        }

        /// <summary>
        /// Records the gathered steps as one; nothing is recorded when no step was gathered.
        /// </summary>
        public void EndCompoundDo()
        {
            CompoundMemento<T> compound = _compound;
            _compound = null;

            if (compound != null && compound.Size > 0)
            {
                Do(compound);
            }
        }

        public void Undo()
        {
            if (CanUndo)
            {
                IMemento<T> top = _undoStack.Last.Value;
                _undoStack.RemoveLast();
                _redoStack.Push(top.Restore(_subject));
            }
        }

        public void Redo()
        {
            if (CanRedo)
            {
                PushUndo(_redoStack.Pop().Restore(_subject));
            }
        }

        public void Clear()
        {
            _undoStack.Clear();
            _redoStack.Clear();
        }

        private void PushUndo(IMemento<T> m)
        {
            _undoStack.AddLast(m);

            if (_undoStack.Count > _capacity)
            {
                _undoStack.RemoveFirst();
            }
        }
    }
}
