// A small stand-in written for this project, replacing the GongSolutions.Wpf.DragDrop library.
// It holds only the members the program calls: the drop target handler contract.

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Decides whether data dragged over an items control may be dropped there, and drops it.
    /// </summary>
    public interface IDropTarget
    {
        /// <summary>
        /// Called while the pointer moves over the target. Effects starts as None; set it (and
        /// optionally DropTargetAdorner) to accept the drop.
        /// </summary>
        void DragOver(DropInfo dropInfo);

        /// <summary>Called when accepted data is dropped.</summary>
        void Drop(DropInfo dropInfo);
    }
}
