/*
 * Exercises UndoRedoHistory with a single int field as its target: the order of undo and redo,
 * grouping several changes into one compound step, dropping redo steps when a new change is made,
 * and keeping only a bounded number of steps.
 */
using PETWpf.Utility.UndoRedo;
using Xunit;

namespace PETWpf.Tests
{
    public class UndoRedoHistoryTests
    {
        private class Box
        {
            public int Value;
        }

        private class SetMemento : IMemento<Box>
        {
            private readonly int _value;

            public SetMemento(int value)
            {
                _value = value;
            }

            /// <summary>
            /// Puts the saved value back and returns a memento of the value it replaced, so that a
            /// Restore can itself be reversed by the next Restore.
            /// </summary>
            public IMemento<Box> Restore(Box target)
            {
                SetMemento opposite = new SetMemento(target.Value);
                target.Value = _value;
                return opposite;
            }
        }

        /// <summary>
        /// Records the old value before changing the box, so each call is one undoable step.
        /// </summary>
        private static void Set(UndoRedoHistory<Box> history, Box box, int value)
        {
            history.Do(new SetMemento(box.Value));
            box.Value = value;
        }

        [Fact]
        public void UndoThenRedoRestoresStates()
        {
            Box box = new Box();
            UndoRedoHistory<Box> history = new UndoRedoHistory<Box>(box, 10);
            Set(history, box, 1);
            Set(history, box, 2);

            history.Undo();
            Assert.Equal(1, box.Value);
            history.Undo();
            Assert.Equal(0, box.Value);
            Assert.False(history.CanUndo);
            history.Redo();
            Assert.Equal(1, box.Value);
            history.Redo();
            Assert.Equal(2, box.Value);
            Assert.False(history.CanRedo);
            history.Undo();
            Assert.Equal(1, box.Value);
        }

        [Fact]
        public void CompoundDoUndoesAndRedoesAsOneStep()
        {
            Box box = new Box();
            UndoRedoHistory<Box> history = new UndoRedoHistory<Box>(box, 10);
            Set(history, box, 10);
            // The three changes between Begin and End form one step, so a single Undo goes from 3
            // back to 10.
            history.BeginCompoundDo();
            Set(history, box, 1);
            Set(history, box, 2);
            Set(history, box, 3);
            history.EndCompoundDo();

            history.Undo();
            Assert.Equal(10, box.Value);
            history.Redo();
            Assert.Equal(3, box.Value);
            Assert.False(history.CanRedo);
            history.Undo();
            history.Undo();
            Assert.Equal(0, box.Value);
            Assert.False(history.CanUndo);
        }

        [Fact]
        public void NewDoAfterUndoClearsRedo()
        {
            Box box = new Box();
            UndoRedoHistory<Box> history = new UndoRedoHistory<Box>(box, 10);
            Set(history, box, 1);
            history.Undo();
            Assert.True(history.CanRedo);

            // A new step made after an undo discards the redo step; the later Redo then does
            // nothing and the value stays 5.
            Set(history, box, 5);

            Assert.False(history.CanRedo);
            history.Redo();
            Assert.Equal(5, box.Value);
        }

        [Fact]
        public void OnlyCapacityStepsAreKept()
        {
            Box box = new Box();
            // With capacity 3 and four changes, the oldest change (0 to 1) is dropped, so three
            // undos go 4, 3, 2, 1 and then CanUndo is false.
            UndoRedoHistory<Box> history = new UndoRedoHistory<Box>(box, 3);
            for (int i = 1; i <= 4; i++)
            {
                Set(history, box, i);
            }

            history.Undo();
            history.Undo();
            history.Undo();

            Assert.Equal(1, box.Value);
            Assert.False(history.CanUndo);
        }
    }
}
