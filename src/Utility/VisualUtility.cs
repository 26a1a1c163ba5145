/*
 * Searches the WPF visual tree in two directions. It looks downward, depth-first, for the first
 * descendant of a given type, and upward for the nearest ancestor of a given type.
 */
using System.Windows.Media;
using System.Windows;

namespace PETWpf.Utility
{
    class VisualUtility
    {
        private VisualUtility() { }
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                // Descends into this child's subtree before trying its siblings, so a deep match
                // under an earlier child wins over a direct later child.
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        public static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // Starts with element itself, so it is returned when it already has the requested
            // type; null comes back when nothing up the tree matches.
            UIElement parent = element;
            while (parent != null)
            {
                T correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }
    }
}
