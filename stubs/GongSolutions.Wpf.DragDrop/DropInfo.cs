// A small stand-in written for this project, replacing the GongSolutions.Wpf.DragDrop library.
// It holds only the members the program calls: what is being dropped and where.

using System;
using System.Windows;
using System.Windows.Controls;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Describes data dragged over an items control: the data, the item under the pointer, and
    /// the effects and adorner the drop target handler chose.
    /// </summary>
    public class DropInfo
    {
        internal DropInfo(ItemsControl visualTarget, DragEventArgs e, DragInfo dragInfo)
        {
            DragInfo = dragInfo;
            Effects = DragDropEffects.None;

            // Data dragged by this library is unwrapped; data from elsewhere (e.g. files from the
            // shell) is passed as the raw data object.
            Data = e.Data.GetDataPresent(DragDrop.DataFormat)
                ? e.Data.GetData(DragDrop.DataFormat)
                : e.Data;

            DependencyObject hit = visualTarget.InputHitTest(e.GetPosition(visualTarget)) as DependencyObject;
            ItemsControl owner;
            VisualTargetItem = ItemLookup.FindContainer(visualTarget, hit, out owner);
            if (VisualTargetItem != null)
            {
                TargetItem = ItemLookup.ItemOf(owner, VisualTargetItem);
            }
        }

        /// <summary>The dragged data.</summary>
        public object Data { get; private set; }

        /// <summary>The data item under the pointer, or null over empty space.</summary>
        public object TargetItem { get; private set; }

        /// <summary>The drag in progress when it started in this application, else null.</summary>
        public DragInfo DragInfo { get; private set; }

        /// <summary>
        /// The adorner type to show over the target item, e.g. <see cref="DropTargetAdorners.Highlight"/>;
        /// null shows none.
        /// </summary>
        public Type DropTargetAdorner { get; set; }

        /// <summary>The effects of dropping here; None refuses the drop.</summary>
        public DragDropEffects Effects { get; set; }

        /// <summary>The item container under the pointer, e.g. a TreeViewItem.</summary>
        public UIElement VisualTargetItem { get; private set; }
    }
}
