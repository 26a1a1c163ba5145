// A small stand-in written for this project, replacing the GongSolutions.Wpf.DragDrop library.
// It holds only the members the program calls: the attached properties that turn an items
// control into a drag source and a drop target.

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Attached properties for items controls. IsDragSource starts a real drag of the pressed
    /// item, asking DragHandler what to carry; IsDropTarget accepts drops, asking DropHandler
    /// whether and how. Dragged data travels under the format <see cref="DataFormat"/>.
    /// </summary>
    public static class DragDrop
    {
        /// <summary>The data format the dragged data is stored under.</summary>
        public const string DataFormat = "GongSolutions.Wpf.DragDrop";

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DragHandlerProperty = DependencyProperty.RegisterAttached(
            "DragHandler", typeof(IDragSource), typeof(DragDrop), new PropertyMetadata(null));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop), new PropertyMetadata(null));

        // The item pressed, kept from mouse down until the drag starts or the button is released.
        private static DragInfo _pendingDrag;

        // The drag running inside DoDragDrop, so drop targets can see where it came from.
        private static DragInfo _currentDrag;

        private static Adorner _dropTargetAdorner;

        public static bool GetIsDragSource(UIElement target)
        {
            return (bool)target.GetValue(IsDragSourceProperty);
        }

        public static void SetIsDragSource(UIElement target, bool value)
        {
            target.SetValue(IsDragSourceProperty, value);
        }

        public static bool GetIsDropTarget(UIElement target)
        {
            return (bool)target.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(UIElement target, bool value)
        {
            target.SetValue(IsDropTargetProperty, value);
        }

        public static IDragSource GetDragHandler(UIElement target)
        {
            return (IDragSource)target.GetValue(DragHandlerProperty);
        }

        public static void SetDragHandler(UIElement target, IDragSource value)
        {
            target.SetValue(DragHandlerProperty, value);
        }

        public static IDropTarget GetDropHandler(UIElement target)
        {
            return (IDropTarget)target.GetValue(DropHandlerProperty);
        }

        public static void SetDropHandler(UIElement target, IDropTarget value)
        {
            target.SetValue(DropHandlerProperty, value);
        }

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as UIElement;
            if (element == null)
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += DragSource_PreviewMouseLeftButtonDown;
                element.PreviewMouseMove += DragSource_PreviewMouseMove;
                element.PreviewMouseLeftButtonUp += DragSource_PreviewMouseLeftButtonUp;
            }
            else
            {
                element.PreviewMouseLeftButtonDown -= DragSource_PreviewMouseLeftButtonDown;
                element.PreviewMouseMove -= DragSource_PreviewMouseMove;
                element.PreviewMouseLeftButtonUp -= DragSource_PreviewMouseLeftButtonUp;
            }
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as UIElement;
            if (element == null)
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                element.AllowDrop = true;
                element.DragEnter += DropTarget_DragOver;
                element.DragOver += DropTarget_DragOver;
                element.DragLeave += DropTarget_DragLeave;
                element.Drop += DropTarget_Drop;
            }
            else
            {
                element.AllowDrop = false;
                element.DragEnter -= DropTarget_DragOver;
                element.DragOver -= DropTarget_DragOver;
                element.DragLeave -= DropTarget_DragLeave;
                element.Drop -= DropTarget_Drop;
            }
        }

        #region Drag source

        private static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _pendingDrag = null;

            var itemsControl = sender as ItemsControl;
            var source = e.OriginalSource as DependencyObject;
            if (itemsControl == null || source == null || e.ClickCount != 1)
            {
                return;
            }

            // Pressing a scroll bar or a text box (e.g. an item being renamed) is not a drag.
            if (ItemLookup.FindAncestor<ScrollBar>(source, itemsControl) != null ||
                ItemLookup.FindAncestor<TextBoxBase>(source, itemsControl) != null)
            {
                return;
            }

            var dragInfo = new DragInfo(itemsControl, e);
            if (dragInfo.VisualSourceItem != null)
            {
                _pendingDrag = dragInfo;
            }
        }

        private static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            DragInfo dragInfo = _pendingDrag;
            if (dragInfo == null || dragInfo.VisualSource != sender || _currentDrag != null)
            {
                return;
            }

            if (e.LeftButton != MouseButtonState.Pressed)
            {
                _pendingDrag = null;
                return;
            }

            Point position = e.GetPosition(dragInfo.VisualSource);
            if (Math.Abs(position.X - dragInfo.DragStartPosition.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(position.Y - dragInfo.DragStartPosition.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }

            _pendingDrag = null;

            IDragSource handler = GetDragHandler(dragInfo.VisualSource);
            if (handler != null)
            {
                handler.StartDrag(dragInfo);
            }
            else
            {
                // With no drag handler set, this stub drags only the pressed item, as Copy or
                // Move; the library's default drag handler instead carries all the selected items
                // (SourceItems) when more than one is dragged.
                dragInfo.Data = dragInfo.SourceItem;
                dragInfo.Effects = DragDropEffects.Copy | DragDropEffects.Move;
            }

            if (dragInfo.Data == null || dragInfo.Effects == DragDropEffects.None)
            {
                return;
            }

            var data = new DataObject(DataFormat, dragInfo.Data);
            _currentDrag = dragInfo;
            try
            {
                System.Windows.DragDrop.DoDragDrop(dragInfo.VisualSource, data, dragInfo.Effects);
            }
            finally
            {
                _currentDrag = null;
                RemoveDropTargetAdorner();
            }
        }

        private static void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _pendingDrag = null;
        }

        #endregion

        #region Drop target

        private static void DropTarget_DragOver(object sender, DragEventArgs e)
        {
            var itemsControl = sender as ItemsControl;
            if (itemsControl == null)
            {
                return;
            }

            DropInfo dropInfo = QueryDrop(itemsControl, e);
            e.Effects = dropInfo.Effects;

            if (dropInfo.Effects != DragDropEffects.None && dropInfo.DropTargetAdorner != null &&
                dropInfo.VisualTargetItem != null)
            {
                ShowDropTargetAdorner(dropInfo.DropTargetAdorner, dropInfo.VisualTargetItem);
            }
            else
            {
                RemoveDropTargetAdorner();
            }

            e.Handled = true;
        }

        private static void DropTarget_DragLeave(object sender, DragEventArgs e)
        {
            // Leaving one child for another also raises DragLeave; the DragOver that follows
            // puts the adorner back where it belongs.
            RemoveDropTargetAdorner();
            e.Handled = true;
        }

        private static void DropTarget_Drop(object sender, DragEventArgs e)
        {
            RemoveDropTargetAdorner();

            var itemsControl = sender as ItemsControl;
            if (itemsControl == null)
            {
                return;
            }

            // The handler is asked again, so only drops it accepts reach its Drop method.
            DropInfo dropInfo = QueryDrop(itemsControl, e);
            if (dropInfo.Effects != DragDropEffects.None)
            {
                GetDropHandler(itemsControl).Drop(dropInfo);
            }

            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        /// <summary>Builds the drop info for the pointer position and lets the handler decide.</summary>
        private static DropInfo QueryDrop(ItemsControl itemsControl, DragEventArgs e)
        {
            var dropInfo = new DropInfo(itemsControl, e, _currentDrag);
            IDropTarget handler = GetDropHandler(itemsControl);
            // With no drop handler set, Effects stays None (the DropInfo constructor sets it), so
            // this stub refuses every drop on the control; the library instead falls back to its
            // default drop handler, which inserts the dropped data into the target's items source.
            if (handler != null)
            {
                dropInfo.Effects = DragDropEffects.None;
                handler.DragOver(dropInfo);
            }

            // Only offer effects the source allows.
            dropInfo.Effects &= e.AllowedEffects;
            return dropInfo;
        }

        private static void ShowDropTargetAdorner(Type adornerType, UIElement target)
        {
            if (_dropTargetAdorner != null && _dropTargetAdorner.AdornedElement == target &&
                _dropTargetAdorner.GetType() == adornerType)
            {
                return;
            }

            RemoveDropTargetAdorner();

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(target);
            if (layer != null)
            {
                _dropTargetAdorner = (Adorner)Activator.CreateInstance(adornerType, target);
                layer.Add(_dropTargetAdorner);
            }
        }

        private static void RemoveDropTargetAdorner()
        {
            if (_dropTargetAdorner != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(_dropTargetAdorner.AdornedElement);
                if (layer != null)
                {
                    layer.Remove(_dropTargetAdorner);
                }

                _dropTargetAdorner = null;
            }
        }

        #endregion
    }
}
