// A small stand-in written for this project, replacing the QuickZip.IO.PIDL.UserControls library.
// It holds only the members the program calls: a tree of the file system's folders.

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace QuickZip.IO.PIDL.UserControls
{
    /// <summary>
    /// A tree of the file system's folders: the ready drives at the top, each folder's subfolders
    /// loaded when it is first expanded. <see cref="SelectedDirectory"/> follows the selection,
    /// and setting it expands the tree down to that folder and selects it.
    /// </summary>
    public class DirectoryTree : TreeView
    {
        public static readonly DependencyProperty SelectedDirectoryProperty = DependencyProperty.Register(
            "SelectedDirectory", typeof(DirectoryInfoEx), typeof(DirectoryTree),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnSelectedDirectoryChanged));

        // Stands in for the children of a folder that has not been expanded yet, so it shows an
        // expander.
        private const string Placeholder = "...";

        private bool _updatingFromSelection;

        public DirectoryTree()
        {
            AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(OnItemExpanded));
            SelectedItemChanged += OnSelectedItemChanged;
            LoadDrives();
        }

        /// <summary>The selected folder, or null when nothing is selected.</summary>
        public DirectoryInfoEx SelectedDirectory
        {
            get { return (DirectoryInfoEx)GetValue(SelectedDirectoryProperty); }
            set { SetValue(SelectedDirectoryProperty, value); }
        }

        private void LoadDrives()
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                bool ready;
                try
                {
                    ready = drive.IsReady;
                }
                catch (IOException)
                {
                    ready = false;
                }

                if (ready)
                {
                    Items.Add(CreateItem(new DirectoryInfoEx(drive.RootDirectory.FullName)));
                }
            }
        }

        private static TreeViewItem CreateItem(DirectoryInfoEx directory)
        {
            var item = new TreeViewItem
            {
                Header = directory.Name,
                Tag = directory,
                ToolTip = directory.FullName
            };

            if (directory.HasDirectories())
            {
                item.Items.Add(Placeholder);
            }

            return item;
        }

        /// <summary>Replaces the placeholder of a folder not yet expanded by its subfolders.</summary>
        private static void EnsureChildrenLoaded(TreeViewItem item)
        {
            if (item.Items.Count != 1 || !(item.Items[0] is string))
            {
                return;
            }

            item.Items.Clear();
            var directory = (DirectoryInfoEx)item.Tag;
            foreach (DirectoryInfoEx child in directory.GetDirectories())
            {
                item.Items.Add(CreateItem(child));
            }
        }

        private void OnItemExpanded(object sender, RoutedEventArgs e)
        {
            var item = e.OriginalSource as TreeViewItem;
            if (item != null && item.Tag is DirectoryInfoEx)
            {
                EnsureChildrenLoaded(item);
            }
        }

        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var item = SelectedItem as TreeViewItem;
            DirectoryInfoEx directory = item == null ? null : item.Tag as DirectoryInfoEx;

            // Keeps the instance a caller set when the selection shows that same folder.
            if (Equals(directory, SelectedDirectory))
            {
                return;
            }

            _updatingFromSelection = true;
            try
            {
                SelectedDirectory = directory;
            }
            finally
            {
                _updatingFromSelection = false;
            }
        }

        private static void OnSelectedDirectoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tree = (DirectoryTree)d;
            if (!tree._updatingFromSelection)
            {
                tree.ShowDirectory((DirectoryInfoEx)e.NewValue);
            }
        }

        /// <summary>
        /// Expands the tree down to the folder and selects it. When part of the path is not in
        /// the tree, the deepest folder found is selected instead.
        /// </summary>
        private void ShowDirectory(DirectoryInfoEx directory)
        {
            if (directory == null)
            {
                var selected = SelectedItem as TreeViewItem;
                if (selected != null)
                {
                    selected.IsSelected = false;
                }

                return;
            }

            // The folder and its ancestors, from the drive root down.
            var path = new List<DirectoryInfoEx>();
            for (DirectoryInfoEx current = directory; current != null; current = current.Parent)
            {
                path.Insert(0, current);
            }

            ItemsControl parent = this;
            TreeViewItem found = null;
            foreach (DirectoryInfoEx step in path)
            {
                if (found != null)
                {
                    EnsureChildrenLoaded(found);
                }

                TreeViewItem next = FindChild(parent, step);
                if (next == null)
                {
                    break;
                }

                if (found != null)
                {
                    found.IsExpanded = true;
                }

                found = next;
                parent = next;
            }

            if (found != null)
            {
                found.IsSelected = true;

                // The item has no layout until the expanded parents are measured.
                TreeViewItem target = found;
                Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => target.BringIntoView()));
            }
        }

        private static TreeViewItem FindChild(ItemsControl parent, DirectoryInfoEx directory)
        {
            foreach (object child in parent.Items)
            {
                var item = child as TreeViewItem;
                if (item != null && directory.Equals(item.Tag))
                {
                    return item;
                }
            }

            return null;
        }
    }
}
