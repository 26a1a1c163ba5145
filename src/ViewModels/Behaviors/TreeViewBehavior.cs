/*
 * Mirrors a TreeView's selected item into the SelectedNode dependency property so a view model can
 * bind to it. The property is updated each time the tree raises SelectedItemChanged. The handler
 * is hooked when the behavior attaches and removed when it detaches.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace PETWpf.ViewModels.Behaviors
{
    class TreeViewBehavior : Behavior<TreeView>
    {
        public static readonly DependencyProperty SelectedNodeProperty =
            DependencyProperty.RegisterAttached("SelectedNode", typeof(object), typeof(TreeViewBehavior), new UIPropertyMetadata(null));

        public static readonly DependencyProperty SelectedNodesProperty =
            DependencyProperty.RegisterAttached("SelectedNodes", typeof(object), typeof(TreeViewBehavior), new UIPropertyMetadata(null));

        /// <summary>
        /// Only the tree's selection sets this, and nothing here pushes a value back into the
        /// TreeView.
        /// </summary>
        public object SelectedNode
        {
            get
            {
                return this.GetValue(SelectedNodeProperty);
            }
            set
            {
                this.SetValue(SelectedNodeProperty, value);
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            TreeView view = this.AssociatedObject;
            view.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(OnSelectedNodeChanged);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            TreeView view = this.AssociatedObject;
            // A new delegate for the same instance method compares equal, so this removes the
            // handler added in OnAttached.
            view.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(OnSelectedNodeChanged);
        }

        private void OnSelectedNodeChanged(object sender, EventArgs e)
        {
            // The sender is the TreeView the handler was attached to, so the cast yields that
            // tree.
            var tv = sender as TreeView;
            this.SelectedNode = tv.SelectedItem;
        }
    }
}
