// A small stand-in written for this project, replacing the QuickZip.IO.PIDL library.
// It holds only the members the program calls: a folder and its subfolders.

using System.Collections.Generic;

namespace System.IO
{
    /// <summary>
    /// A folder of the file system.
    /// </summary>
    public class DirectoryInfoEx : FileSystemInfoEx
    {
        public DirectoryInfoEx(string path) : base(path)
        {
        }

        public override bool Exists
        {
            get { return Directory.Exists(FullName); }
        }

        /// <summary>The folder holding this one, or null for a drive root.</summary>
        public DirectoryInfoEx Parent
        {
            get
            {
                string parent = Path.GetDirectoryName(FullName);
                return parent == null ? null : new DirectoryInfoEx(parent);
            }
        }

        /// <summary>
        /// Returns the subfolders that can be listed, by name, leaving out hidden and system
        /// folders and those the user may not read. A folder that cannot be listed has none.
        /// </summary>
        public DirectoryInfoEx[] GetDirectories()
        {
            var result = new List<DirectoryInfoEx>();
            try
            {
                foreach (string path in Directory.EnumerateDirectories(FullName, "*", new EnumerationOptions()))
                {
                    var child = new DirectoryInfoEx(path);
                    if (child.CanList())
                    {
                        result.Add(child);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IOException)
            {
            }

            result.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));
            return result.ToArray();
        }

        /// <summary>Returns whether this folder has at least one subfolder.</summary>
        public bool HasDirectories()
        {
            try
            {
                using (IEnumerator<string> e = Directory.EnumerateDirectories(FullName, "*", new EnumerationOptions()).GetEnumerator())
                {
                    return e.MoveNext();
                }
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>Returns whether the folder's contents can be read.</summary>
        private bool CanList()
        {
            var options = new EnumerationOptions { IgnoreInaccessible = false };
            try
            {
                using (IEnumerator<string> e = Directory.EnumerateFileSystemEntries(FullName, "*", options).GetEnumerator())
                {
                    e.MoveNext();
                }

                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
