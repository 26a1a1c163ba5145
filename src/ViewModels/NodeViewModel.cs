/*
 * Holds the tree node view models for the audio library. NodeViewModelBase carries the state
 * shared by categories and files: selection, the expandable flag that marks categories, and the
 * rename flag with its pending name. It reads the display name from the wrapped model and checks
 * validity against the file system. NodeViewModel adds the child list, which only a category model
 * can fill, and an expansion flag that also opens every ancestor node.
 */
using PETWpf.Models;
using PETWpf.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace PETWpf.ViewModels
{
    // WPF TreeView Structure
    // Tree - (Node01 - Node02, Node0N)
    // Node - (Node01, Node02, Node0N)

    // Settings
    // --Tree--
    // TreeView ItemsSource Node
    // Node ITemsSource Node(Self)

    // --TreeViewItem---
    // Editable TextBlock
    // ContextMenu (Remove, Rename, ...)
    // IsSelected Property
    // IsExpanded Property

    // Nodes VM

    public class NodeViewModelBase : ViewModelBase
    {
        private bool _isSelected;
        private bool _isExpandable;
        private bool _isRenaming;
        private string _newName = "";

        private NodeViewModelBase()
            : base(null, null)
        {

        }

        protected NodeViewModelBase(ViewModelBase parent, ModelBase model) : base(parent, model)
        {

        }

        public bool IsExpandable
        {
            get
            {
                return _isExpandable;
            }
            set
            {
                // Notifies only on an actual change; categories are set to true, and file nodes to
                // false, when they are created.
                if (value != _isExpandable)
                {
                    this._isExpandable = value;
                    this.OnPropertyChanged("IsExpandable");
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                if (value != this._isSelected)
                {
                    this._isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                    // IsValid is recomputed on every read, so raising it here makes bindings
                    // recheck the stored file each time the selection changes.
                    this.OnPropertyChanged("IsValid");
                }
            }
        }

        public bool IsValid
        {
            get
            {
                var model = _model as AudioFileModel;
                // Only audio file models can be invalid, which happens when the file named by
                // StorageName is absent from the library directory; categories and other models
                // count as valid.
                return (model != null) ? File.Exists(DirectoryUtility.AudioLibraryBaseDirectory + model.StorageName) : true;
            }
        }

        public string DisplayName
        {
            get
            {
                var model = _model as INode;
                // A model that is not an INode shows an empty name, and setting a name on it does
                // nothing and raises no notification.
                return (model != null) ? model.DisplayName : "";
            }

            set
            {
                var model = _model as INode;
                if (model != null)
                {
                    model.DisplayName = value;
                    this.OnPropertyChanged("DisplayName");
                }
            }
        }

        public string NewName
        {
            get
            {
                return _newName;
            }

            set
            {
                // Unlike IsExpandable, this setter and the IsRenaming setter notify on every
                // assignment, even of the same value.
                _newName = value;
                this.OnPropertyChanged("NewName");
            }
        }

        public bool IsRenaming
        {
            get
            {
                return _isRenaming;
            }

            set
            {
                _isRenaming = value;
                this.OnPropertyChanged("IsRenaming");
            }
        }

        public ViewModelBase Parent
        {
            get
            {
                // For a file node this is its category; for a root category it is the library tree
                // view model.
                return _parent;
            }
        }
    }

    public class NodeViewModel : NodeViewModelBase
    {
        private bool _isExpanded;

        private NodeViewModel()
            : base(null, null)
        {

        }

        public NodeViewModel(ViewModelBase parent, ModelBase model)
            : base(parent, model)
        {
            this.Children = new ObservableCollection<NodeViewModelBase>();
        }

        public ObservableCollection<NodeViewModelBase> Children { get; private set; }

        #region public methods

        public void AddChild(AudioFileModel audioFile)
        {
            // Only a category can hold files; on a file node this call does nothing.
            var category = this._model as CategoryModel;

            if (category != null)
            {
                // The new node's parent is this category, which is how the remove and rename
                // commands reach the category through Parent.
                var fileNode = new NodeViewModel(this, audioFile);
                fileNode.IsExpandable = false;

                Children.Add(fileNode);
            }
        }

        public void RemoveChild(NodeViewModel node)
        {
            Children.Remove(node);
        }

        #endregion

        public bool IsExpanded
        {
            get
            {
                return this._isExpanded;
            }
            set
            {
                this._isExpanded = value;
                this.OnPropertyChanged("IsExpanded");

                // expand parent
                if (_isExpanded == true && this._parent is NodeViewModel)
                {
                    var parent = this._parent as NodeViewModel;
                    parent.IsExpanded = true;
                }
            }
        }

        public ModelBase Model
        {
            get
            {
                return this._model;
            }
        }
    }
}
