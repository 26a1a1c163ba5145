// A small stand-in written for this project, replacing the GongSolutions.Wpf.DragDrop library.
// It holds only the members the program calls: the drag source handler contract.

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Decides what a drag started from an items control carries: set
    /// <see cref="DragInfo.Data"/> and <see cref="DragInfo.Effects"/>, or leave Data null to
    /// refuse the drag.
    /// </summary>
    public interface IDragSource
    {
        void StartDrag(DragInfo dragInfo);
    }
}
