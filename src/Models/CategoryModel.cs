/*
 * A named category node whose display name is a plain field; the setter raises no change
 * notification.
 */
using System.ComponentModel;

namespace PETWpf.Models
{
    public class CategoryModel : ModelBase, INode
    {
        private string _displayName;
        public CategoryModel() { }

        public CategoryModel(string displayName) : this()
        {
            DisplayName = displayName;
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
    }
}
