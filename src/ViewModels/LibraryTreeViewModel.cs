/*
 * Keeps the audio library as a two-level tree, with categories as roots and file nodes as their
 * children, and persists that layout in index.xml in the library base directory. Each file model
 * names a stored copy in that same directory. The constructor loads the index and then deletes
 * stored files that no entry refers to. Commands add, rename and remove categories and files,
 * import MP3 files by copying them into the directory, and write the index back. Drag and drop
 * moves a single file node between categories.
 */
using PETWpf.Models;
using PETWpf.Utility;
using PETWpf.ViewModels.Commands.CommandBases;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using System.Xml;
using System.Windows.Threading;
using Microsoft.Win32;
using Theme.Unofficial.ViewBase;

namespace PETWpf.ViewModels
{
    public class LibraryTreeViewModel : ViewModelBase, IDropTarget, IDragSource
    {
        public LibraryTreeViewModel(ViewModelBase parent, ModelBase model) : base(parent, model)
        {
            Roots = new ObservableCollection<NodeViewModel>();
            // Loading must come first: with Roots still empty, CleanupLibrary would find no
            // storage names and delete every stored file.
            LoadLibraryConfiguration();
            CleanupLibrary();
        }

        /// <summary>
        /// Holds category nodes only; file nodes live in each category's Children.
        /// </summary>
        public ObservableCollection<NodeViewModel> Roots { get; private set; }

        private ICommand _createCategory;
        private ICommand _removeCategory;
        private ICommand _removeCommand;
        private ICommand _renameCommand;
        private ICommand _importFiles;
        private ICommand _saveCommand;

        private NodeViewModel _selectedNode;
        /// <summary>
        /// The node whose rename is in progress, kept across Rename invocations so the commit
        /// applies to it even if the selection has moved since.
        /// </summary>
        private NodeViewModel _renamedNode; // renamed node

        public NodeViewModel SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                _selectedNode = value;
                OnPropertyChanged("SelectedNode");
            }
        }

        #region public methods

        public void AddRoot(CategoryModel category)
        {
            var node = new NodeViewModel(this, category);
            // This flag is what the other methods test to tell a category from a file node.
            node.IsExpandable = true;
            Roots.Add(node);
        }

        public void RemoveRoot(NodeViewModel node)
        {
            Roots.Remove(node);
        }

        public void SaveLibraryConfiguration()
        {
            // Paths are built by plain concatenation, so they land inside the library directory
            // only if its value ends with a separator.
            string index_path = DirectoryUtility.AudioLibraryBaseDirectory + "index.xml";

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement docRoot = xmlDoc.CreateElement("AudioLibrary");
            xmlDoc.AppendChild(docRoot);

            foreach (var root in Roots)
            {
                XmlElement categoryElement = xmlDoc.CreateElement("Category");
                categoryElement.SetAttribute("name", root.DisplayName);
                // Booleans are written as True or False, the form Boolean.Parse reads back in
                // LoadLibraryConfiguration.
                categoryElement.SetAttribute("isExpanded", root.IsExpanded.ToString());

                docRoot.AppendChild(categoryElement);

                foreach (NodeViewModel node in root.Children)
                {
                    XmlElement audioElement = xmlDoc.CreateElement("AudioFile");
                    AudioFileModel file = node.Model as AudioFileModel;

                    if (file != null)
                    {
                        audioElement.SetAttribute("displayName", file.DisplayName);
                        audioElement.SetAttribute("storageName", file.StorageName);
                        // The model's FileSize is written under the name length and is read back
                        // as the length argument of AudioFileModel.
                        audioElement.SetAttribute("length", file.FileSize.ToString());
                    }

                    categoryElement.AppendChild(audioElement);
                }
            }

            // Any existing index is replaced; the next load rebuilds the tree from this file
            // alone, so edits made since the last save are not seen then.
            xmlDoc.Save(index_path);
        }

        public void LoadLibraryConfiguration()
        {
            string index_path = DirectoryUtility.AudioLibraryBaseDirectory + "index.xml";

            if(!File.Exists(index_path))
            {
                // Without an index the tree stays empty, and the cleanup that follows in the
                // constructor then treats every stored file as unreferenced.
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps the load from fetching external resources, such as a
            // referenced DTD.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(index_path);

            if(xmlDoc.HasChildNodes)
            {
                var docRoot = xmlDoc.DocumentElement;
                if(docRoot != null)
                {
                    var categoryNodes = docRoot.ChildNodes;
                    // Every child of the root element is read as a category and must carry name
                    // and isExpanded attributes. Each of its children must carry displayName,
                    // storageName and a length that parses as a 64-bit integer.
                    foreach(XmlNode categoryNode in categoryNodes)
                    {
                        string categoryName = categoryNode.Attributes["name"].Value;
                        var category = new CategoryModel(categoryName);
                        // AddRoot appends, so Roots.Last() below is the category node just
                        // created.
                        AddRoot(category);

                        string isExpanded = categoryNode.Attributes["isExpanded"].Value;
                        // Expanding a root does not spread further, because its parent is this
                        // view model and not a node.
                        Roots.Last().IsExpanded = Boolean.Parse(isExpanded);

                        if(categoryNode.HasChildNodes)
                        {
                            var fileNodes = categoryNode.ChildNodes;

                            foreach(XmlNode fileNode in fileNodes)
                            {
                                string displayName = fileNode.Attributes["displayName"].Value;
                                string storageName = fileNode.Attributes["storageName"].Value;
                                long length = Int64.Parse(fileNode.Attributes["length"].Value);

                                var file = new AudioFileModel(displayName, storageName, length);

                                // AddChild wraps the model in a new file node whose parent is this
                                // category.
                                Roots.Last().AddChild(file);
                            }
                        }
                    }
                }
            }
        }

        public void CleanupLibrary()
        {
            string path = DirectoryUtility.AudioLibraryBaseDirectory;

            try
            {
                // The entries include subfolders as well as files; subfolders and the index itself
                // are skipped below.
                foreach(var file_path in Directory.GetFileSystemEntries(path))
                {
                    var file = new FileInfo(file_path);
                    bool isNotInLibrary = true;

                    if(file.Name == "index.xml" || file.Attributes.HasFlag(FileAttributes.Directory))
                    {
                        continue;
                    }

                    // A file is kept if any category holds a file whose storage name equals the
                    // entry's file name, compared exactly and case-sensitively.
                    foreach(var node in Roots)
                    {
                        if(CheckStorageNameExists(node, file.Name) == true)
                        {
                            isNotInLibrary = false;
                        }
                    }

                    if(isNotInLibrary == true)
                    {
                        if (file.Attributes.HasFlag(FileAttributes.ReadOnly) == true)
                        {
                            // File.Delete refuses read-only files, so the attribute is cleared
                            // before deleting.
                            file.Attributes = FileAttributes.Normal;
                        }

                        File.Delete(file_path);
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure ends the whole pass; the entries after the failing one are left in
                // place and only the exception message is shown.
                ZallanexMessageBox.Show(ex.Message,
                    "ErrorMessageBoxTitle",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Looks only at the direct children of the given node. It returns false for a file node,
        /// because only categories are marked expandable.
        /// </summary>
        public bool CheckStorageNameExists(NodeViewModel category, string storageName)
        {
            if (category.IsExpandable == true)
            {
                foreach (NodeViewModel child in category.Children)
                {
                    var file = child.Model as AudioFileModel;

                    if (file != null && file.StorageName == storageName)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Exact, case-sensitive match against root names, so "Music" and "music" count as
        /// different categories.
        /// </summary>
        public bool CheckCategoryNameExists(string categoryName)
        {
            foreach (var category in Roots)
            {
                if (category.DisplayName == categoryName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares display names, not storage names, within a single category; a file node always
        /// yields false.
        /// </summary>
        public bool CheckFileNameExists(NodeViewModel category, string displayName)
        {
            if (category.IsExpandable == true)
            {
                foreach (var child in category.Children)
                {
                    if (child.DisplayName == displayName)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region IDropTarget Interface

        /// <summary>
        /// Move is offered only when one valid file node, whose stored file exists, is dragged onto
        /// a category. In every other case the drop effects are left unchanged.
        /// </summary>
        public void DragOver(DropInfo dropInfo)
        {
            if(dropInfo != null)
            {
                if(dropInfo.Data is NodeViewModel && dropInfo.TargetItem is NodeViewModel)
                {
                    if(dropInfo.DragInfo != null)
                    {
                        var tnode = dropInfo.TargetItem as NodeViewModel;
                        var snode = dropInfo.DragInfo.SourceItem as NodeViewModel;

                        if (tnode != null && snode != null && tnode.IsExpandable == true && snode.IsExpandable == false && snode.IsValid == true)
                        {
                            dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                            dropInfo.Effects = DragDropEffects.Move;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the DragOver conditions before changing anything.
        /// </summary>
        public void Drop(DropInfo dropInfo)
        {
            if(dropInfo != null)
            {
                var tnode = dropInfo.TargetItem as NodeViewModel;
                var snode = dropInfo.DragInfo.SourceItem as NodeViewModel;

                if (dropInfo.Data is NodeViewModel && tnode != null && snode != null &&
                    tnode.IsExpandable == true && snode.IsExpandable == false && snode.IsValid == true)
                {
                    var sourceItem = dropInfo.Data as NodeViewModelBase;

                    // The file keeps its model and storage name; only the tree node changes.
                    // Dropping a file onto its own category finds the file's own name here, so the
                    // message is shown instead.
                    if (CheckFileNameExists(tnode, sourceItem.DisplayName) == false)
                    {
                        // A node for the file is added to the target category before the old one is
                        // removed from the source list, so the file belongs to its new category.
                        tnode.AddChild(snode.Model as AudioFileModel);
                        ((System.Collections.IList)dropInfo.DragInfo.SourceCollection).Remove(sourceItem);
                    }
                    else
                    {
                        // The resource string is formatted with the file's display name as its
                        // only argument.
                        var msg = Application.Current.Resources["NCM_13"] as string;

                        ZallanexMessageBox.Show(string.Format(msg, sourceItem.DisplayName),
                            "InfoMessageBoxTitle",
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
        }

        #endregion

        #region IDragSource Interface

        public void StartDrag(DragInfo dragInfo)
        {
            // Only single-item drags qualify; with two or more items Data stays unset and the
            // effect becomes None.
            int count = dragInfo.SourceItems.Cast<object>().Count();

            // 1, NOT CATEGORY
            // 2, FILE VALID, AND NOT RENAMING

            if (count == 1)
            {
                var node = dragInfo.SourceItems.Cast<object>().First() as NodeViewModel;

                // A file that is being renamed, or whose stored file is missing, is never handed
                // to a drop target.
                if (node.IsValid == true && node.IsExpandable == false && node.IsRenaming == false)
                {
                    dragInfo.Data = node;
                }
            }

            // AVOID ROOT NODE BEING DRAGGED AND DROPPED
            dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Move : DragDropEffects.None;
        }

        #endregion

        #region Commands

        public ICommand CreateCategory
        {
            get
            {
                if (_createCategory == null)
                {
                    _createCategory = new RelayCommand(() => {

                        // Numbering starts at 1. With "new category1" taken and "new category2"
                        // free, the loop tests 1, then 2, and the new category gets "new
                        // category2".
                        var i = 1;
                        string name = null;

                        do
                        {
                            name = "new category" + i;
                            i++;
                        } while (CheckCategoryNameExists(name) == true);

                        var category = new CategoryModel(name);

                        AddRoot(category);

                    },
                    () => { return true; });
                }

                return _createCategory;
            }
        }

        public ICommand RemoveCategory
        {
            get
            {
                if (_removeCategory == null)
                {
                    _removeCategory = new RelayCommand(() => {

                        // Removing a category drops its file nodes with it. Their stored files
                        // stay on disk until a later cleanup runs against an index saved without
                        // them.
                        var msg = Application.Current.Resources["NCM_15"] as string;

                        if (ZallanexMessageBox.Show(string.Format(msg, SelectedNode.DisplayName),
                                "ConfirmMessageBoxTitle",
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            RemoveRoot(SelectedNode);
                        }

                    },
                    () =>
                    {
                        // Enabled only while a category is selected.
                        return SelectedNode != null ? SelectedNode.IsExpandable : false;
                    });
                }

                return _removeCategory;
            }
        }

        public ICommand RemoveFile
        {
            get
            {
                if (_removeCommand == null)
                {
                    _removeCommand = new RelayCommand(() => {

                        if (SelectedNode != null && SelectedNode.IsExpandable == false)
                        {
                            var msg = Application.Current.Resources["NCM_16"] as string;

                            // The message is formatted with the file's name and then its
                            // category's name; a file node's Parent is the category that created
                            // it.
                            if (ZallanexMessageBox.Show(string.Format(msg, SelectedNode.DisplayName, (SelectedNode.Parent as NodeViewModel).DisplayName),
                                                    "ConfirmMessageBoxTitle",
                                                    MessageBoxButton.YesNo,
                                                    MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                (SelectedNode.Parent as NodeViewModel).RemoveChild(SelectedNode);
                            }
                        }

                    },
                    () => {
                        // Enabled only while a file node is selected.
                        return SelectedNode != null ? SelectedNode.IsExpandable == false : false;
                    });
                }

                return _removeCommand;
            }
        }

        // rename operation
        public ICommand Rename
        {
            get
            {
                if (_renameCommand == null)
                {
                    // Works as a toggle. The first call starts editing the selected node, and the
                    // next call commits NewName. A category's new name must be unique among the
                    // roots, and a file's among its siblings.
                    _renameCommand = new RelayCommand(() => {

                        // enter renaming state
                        if (_renamedNode == null)
                        {
                            _renamedNode = SelectedNode;
                        }

                        // renaming in progress, commit it
                        if (_renamedNode.IsRenaming == true)
                        {
                            var newName = _renamedNode.NewName;

                            if (_renamedNode.IsExpandable == true)
                            {
                                foreach (var node in Roots)
                                {
                                    if (node.DisplayName == newName && node != _renamedNode)
                                    {
                                        var msg = Application.Current.Resources["NCM_13"] as string;

                                        ZallanexMessageBox.Show(string.Format(msg, newName),
                                            "InfoMessageBoxTitle",
                                            MessageBoxButton.OK, MessageBoxImage.Information);
                                        // Returning here leaves IsRenaming on, so the user can
                                        // correct the name and invoke the command again.
                                        return;
                                    }
                                }

                                _renamedNode.DisplayName = _renamedNode.NewName;
                            }
                            else
                            {
                                foreach (var node in (_renamedNode.Parent as NodeViewModel).Children)
                                {
                                    if (node.DisplayName == newName && node != _renamedNode)
                                    {
                                        var msg = Application.Current.Resources["NCM_13"] as string;

                                        ZallanexMessageBox.Show(string.Format(msg, newName),
                                            "InfoMessageBoxTitle",
                                            MessageBoxButton.OK, MessageBoxImage.Information);
                                        return;
                                    }
                                }

                                _renamedNode.DisplayName = _renamedNode.NewName;
                            }
                        }
                        else
                        {
                            // re point current node as renamed node
                            _renamedNode = SelectedNode;
                        }

                        // After a commit this turns editing off; after the else branch it turns
                        // editing on for the newly selected node.
                        _renamedNode.IsRenaming = !_renamedNode.IsRenaming;

                        if (_renamedNode.IsRenaming == true)
                        {
                            // When editing starts, _renamedNode and SelectedNode are the same
                            // node, so the edit box starts from the current name.
                            SelectedNode.NewName = SelectedNode.DisplayName;
                        }

                    },
                    () => {
                        // Enabled whenever any node is selected.
                        return SelectedNode != null;
                    });
                }

                return _renameCommand;
            }
        }

        public ICommand ImportFiles
        {
            get
            {
                if (_importFiles == null)
                {
                    _importFiles = new RelayCommand(() => {

                        // Each chosen file is skipped with a message if it is read-only or does
                        // not end in .mp3; the others are copied into the selected category.
                        var dlg = new OpenFileDialog();
                        dlg.Multiselect = true;
                        dlg.FileName = "audio";
                        dlg.DefaultExt = ".mp3";
                        dlg.AddExtension = true;
                        dlg.RestoreDirectory = true;
                        dlg.Filter = "MPEG Layer-III|*.mp3";

                        if (dlg.ShowDialog() == true)
                        {
                            foreach (var path in dlg.FileNames)
                            {
                                var info = new FileInfo(path);
                                var displayName = info.Name;

                                if (info.Attributes.HasFlag(System.IO.FileAttributes.ReadOnly) == true)
                                {
                                    // bypass readonly mp3 file

                                    var msg = Application.Current.Resources["NCM_17"] as string;

                                    ZallanexMessageBox.Show(string.Format(msg, displayName),
                                        "InfoMessageBoxTitle",
                                        MessageBoxButton.OK, MessageBoxImage.Information);
                                    continue;
                                }

                                // Lower-casing lets ".MP3" pass as well.
                                if (info.Extension.ToLower() != ".mp3")
                                {
                                    var msg = Application.Current.Resources["NCM_08"] as string;
                                    ZallanexMessageBox.Show(string.Format(msg, path),
                                        "ErrorMessageBoxTitle",
                                        MessageBoxButton.OK, MessageBoxImage.Error);

                                    continue;
                                }

                                long length = info.Length;

                                // By default the copy is stored under its own name, for example
                                // song.mp3 goes to the base directory plus song.mp3.
                                var targetPath = DirectoryUtility.AudioLibraryBaseDirectory + displayName;
                                var destFileName = displayName;

                                // ask before overwriting an already existing file
                                if (CheckFileNameExists(SelectedNode, displayName) == true)
                                {
                                    // On Yes, no node is added and the copy below replaces the
                                    // existing node's own stored file.
                                    var msg = Application.Current.Resources["NCM_14"] as string;

                                    if (ZallanexMessageBox.Show(string.Format(msg, displayName, SelectedNode.DisplayName),
                                            "ConfirmMessageBoxTitle",
                                            MessageBoxButton.YesNo,
                                            MessageBoxImage.Question) == MessageBoxResult.Yes)
                                    {
                                        var node = SelectedNode.Children.First(c => c.DisplayName == displayName) as NodeViewModel;
                                        targetPath = DirectoryUtility.AudioLibraryBaseDirectory + (node.Model as AudioFileModel).StorageName;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    // A stored file with that name already exists, so the copy
                                    // gets a new GUID name with the original extension, while the
                                    // node still shows song.mp3.
                                    if (File.Exists(targetPath) == true)
                                    {
                                        destFileName = Guid.NewGuid().ToString() + info.Extension;
                                        targetPath = DirectoryUtility.AudioLibraryBaseDirectory + destFileName;
                                    }

                                    // The model records the source size and the chosen storage
                                    // name; the copy that follows writes to that same name and
                                    // overwrites any file already there.
                                    var model = new AudioFileModel(displayName, destFileName, length);

                                    // update tree
                                    SelectedNode.AddChild(model);
                                }

                                // copy file

                                File.Copy(path, targetPath, true);
                                
                            }
                        }
                    },
                    () => {
                        // Enabled only while a category is selected, since imported files are
                        // added to SelectedNode.
                        return SelectedNode != null ? SelectedNode.IsExpandable == true : false;
                    });
                }

                return _importFiles;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new RelayCommand(() =>
                    {
                        SaveLibraryConfiguration();
                    },
                    () =>
                    {
                        // Saving needs at least one category, so this command never writes an
                        // index with no categories.
                        return Roots.Count > 0;
                    });
                }

                return _saveCommand;
            }
        }

        #endregion
    }
}
