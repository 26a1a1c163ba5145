// A small stand-in written for this project, replacing the QuickZip.IO.PIDL library.
// It holds only the members the program calls: a file or folder known by its full path.

namespace System.IO
{
    /// <summary>
    /// A file or folder of the file system, known by its full path. Two instances with the same
    /// path (ignoring case) are equal.
    /// </summary>
    public class FileSystemInfoEx
    {
        public FileSystemInfoEx(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            FullName = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
        }

        /// <summary>The full path, without a trailing separator except for a drive root.</summary>
        public string FullName { get; private set; }

        /// <summary>The last part of the path; for a drive root, the root itself (e.g. "C:\").</summary>
        public string Name
        {
            get
            {
                string name = Path.GetFileName(FullName);
                return string.IsNullOrEmpty(name) ? FullName : name;
            }
        }

        public virtual bool Exists
        {
            get { return File.Exists(FullName); }
        }

        /// <summary>
        /// Returns a <see cref="DirectoryInfoEx"/> for an existing folder, a plain
        /// FileSystemInfoEx for an existing file, and null for anything else.
        /// </summary>
        public static FileSystemInfoEx FromString(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }

            try
            {
                if (Directory.Exists(path))
                {
                    return new DirectoryInfoEx(path);
                }

                if (File.Exists(path))
                {
                    return new FileSystemInfoEx(path);
                }
            }
            catch (ArgumentException)
            {
            }
            catch (NotSupportedException)
            {
            }
            catch (IOException)
            {
            }

            return null;
        }

        public override bool Equals(object obj)
        {
            var other = obj as FileSystemInfoEx;
            return other != null && other.GetType() == GetType() &&
                string.Equals(other.FullName, FullName, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(FullName);
        }

        public override string ToString()
        {
            return FullName;
        }
    }
}
