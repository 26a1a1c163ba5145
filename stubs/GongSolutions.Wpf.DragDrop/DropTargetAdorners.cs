// A small stand-in written for this project, replacing the GongSolutions.Wpf.DragDrop library.
// It holds only the members the program calls: the drop target adorner types.

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Adorner types a drop target handler can put in <see cref="DropInfo.DropTargetAdorner"/>.
    /// </summary>
    public static class DropTargetAdorners
    {
        /// <summary>Draws a highlight rectangle around the target item.</summary>
        public static Type Highlight
        {
            get { return typeof(DropTargetHighlightAdorner); }
        }
    }

    /// <summary>
    /// Draws a highlight rectangle around an item container; for a TreeViewItem only around its
    /// header, not its children.
    /// </summary>
    public class DropTargetHighlightAdorner : Adorner
    {
        private static readonly Brush FillBrush = CreateFrozenBrush(Color.FromArgb(0x40, 0x33, 0x99, 0xFF));
        private static readonly Pen BorderPen = CreateFrozenPen(Color.FromArgb(0xFF, 0x33, 0x99, 0xFF));

        public DropTargetHighlightAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect bounds = new Rect(AdornedElement.RenderSize);

            var treeViewItem = AdornedElement as TreeViewItem;
            if (treeViewItem != null && treeViewItem.Template != null)
            {
                var header = treeViewItem.Template.FindName("PART_Header", treeViewItem) as FrameworkElement;
                if (header != null && header.IsVisible)
                {
                    Point origin = header.TranslatePoint(new Point(), treeViewItem);
                    bounds = new Rect(origin, header.RenderSize);
                }
            }

            drawingContext.DrawRoundedRectangle(FillBrush, BorderPen, bounds, 2, 2);
        }

        private static Brush CreateFrozenBrush(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }

        private static Pen CreateFrozenPen(Color color)
        {
            var pen = new Pen(new SolidColorBrush(color), 1);
            pen.Freeze();
            return pen;
        }
    }
}
