// A small stand-in written for this project, replacing the GongSolutions.Wpf.DragDrop library.
// It holds only the members the program calls: what a drag carries and where it came from.

using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Describes a drag started from an items control: the item pressed, the list it sits in,
    /// and the data and effects the drag source handler chose.
    /// </summary>
    public class DragInfo
    {
        internal DragInfo(ItemsControl visualSource, MouseButtonEventArgs e)
        {
            VisualSource = visualSource;
            DragStartPosition = e.GetPosition(visualSource);
            Effects = DragDropEffects.None;

            ItemsControl owner;
            VisualSourceItem = ItemLookup.FindContainer(visualSource, e.OriginalSource as DependencyObject, out owner);
            if (VisualSourceItem != null)
            {
                SourceItem = ItemLookup.ItemOf(owner, VisualSourceItem);
                SourceCollection = owner.ItemsSource ?? owner.Items;
                SourceItems = SelectedItemsWith(visualSource, SourceItem);
            }
        }

        /// <summary>The data item pressed when the drag started.</summary>
        public object SourceItem { get; private set; }

        /// <summary>
        /// The items being dragged: the selection when the pressed item is part of a multiple
        /// selection, else just the pressed item.
        /// </summary>
        public IEnumerable SourceItems { get; private set; }

        /// <summary>
        /// The list holding <see cref="SourceItem"/>: the ItemsSource (or Items) of the items
        /// control that directly owns the item, e.g. the parent TreeViewItem.
        /// </summary>
        public IEnumerable SourceCollection { get; private set; }

        /// <summary>The data to drag; the drag does not start while it is null.</summary>
        public object Data { get; set; }

        /// <summary>The allowed effects; the drag does not start while they are None.</summary>
        public DragDropEffects Effects { get; set; }

        /// <summary>The pointer position, relative to <see cref="VisualSource"/>, at mouse down.</summary>
        public Point DragStartPosition { get; private set; }

        /// <summary>The items control the drag started from.</summary>
        public ItemsControl VisualSource { get; private set; }

        /// <summary>The item container pressed, e.g. a TreeViewItem.</summary>
        public UIElement VisualSourceItem { get; private set; }

        private static IEnumerable SelectedItemsWith(ItemsControl control, object item)
        {
            IList selected = null;
            if (control is ListBox listBox && listBox.SelectionMode != SelectionMode.Single)
            {
                selected = listBox.SelectedItems;
            }
            else if (control is MultiSelector multiSelector)
            {
                selected = multiSelector.SelectedItems;
            }

            if (selected != null && selected.Count > 1 && selected.Contains(item))
            {
                return new ArrayList(selected);
            }

            return new[] { item };
        }
    }
}
