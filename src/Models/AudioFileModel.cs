/*
 * Holds an audio file's display name, storage name and size. Only the display name can change
 * after construction, and the parameterless constructor leaves the others at their defaults.
 */
namespace PETWpf.Models
{
    public class AudioFileModel : ModelBase, INode
    {
        private string _displayName;

        public AudioFileModel(string displayName, string storageName, long size) : this()
        {
            this.DisplayName = displayName;
            this.FileSize = size;
            StorageName = storageName;
        }

        public AudioFileModel() { }

        public long FileSize { get; private set; }

        public string StorageName { get; private set; }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
    }
}
