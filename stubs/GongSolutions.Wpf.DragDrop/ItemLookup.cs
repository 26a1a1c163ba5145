// A small stand-in written for this project, replacing the GongSolutions.Wpf.DragDrop library.
// It holds only the members the program calls; this file finds the item under the pointer.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Finds the nearest item container above an element, for items controls at any depth
    /// (nested TreeViewItems included).
    /// </summary>
    internal static class ItemLookup
    {
        /// <summary>
        /// Walks up from <paramref name="element"/> to <paramref name="root"/> and returns the
        /// first item container met, with the items control that owns it; null when the element
        /// is not inside an item.
        /// </summary>
        public static UIElement FindContainer(ItemsControl root, DependencyObject element, out ItemsControl owner)
        {
            DependencyObject current = element;
            while (current != null && current != root)
            {
                ItemsControl candidate = ItemsControl.ItemsControlFromItemContainer(current);
                if (candidate != null && current is UIElement &&
                    candidate.ItemContainerGenerator.ItemFromContainer(current) != DependencyProperty.UnsetValue)
                {
                    owner = candidate;
                    return (UIElement)current;
                }

                current = GetParent(current);
            }

            owner = null;
            return null;
        }

        /// <summary>Returns the data item a container shows.</summary>
        public static object ItemOf(ItemsControl owner, UIElement container)
        {
            object item = owner.ItemContainerGenerator.ItemFromContainer(container);
            return item == DependencyProperty.UnsetValue ? null : item;
        }

        /// <summary>Returns the nearest element of type T, starting with the element itself, or null.</summary>
        public static T FindAncestor<T>(DependencyObject element, DependencyObject stopAt) where T : DependencyObject
        {
            DependencyObject current = element;
            while (current != null && current != stopAt)
            {
                if (current is T found)
                {
                    return found;
                }

                current = GetParent(current);
            }

            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is Visual3D)
            {
                return VisualTreeHelper.GetParent(element);
            }

            // Content elements such as a Run inside a TextBlock are not visuals.
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
