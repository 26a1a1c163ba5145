/*
 * Resolves the working folders the application uses, and empties folders of their files. Each
 * folder path is built by appending a settings value to the application base directory, and the
 * folder is created on first read. Failures are shown in an error message box rather than thrown,
 * so callers go on with whatever state results.
 */
using System;
using System.IO;
using System.Windows;
using Theme.Unofficial.ViewBase;
using PETWpf.Properties;

namespace PETWpf.Utility
{
    internal class DirectoryUtility
    {
        private DirectoryUtility() { }

        public static void CleanDirectory(string dir)
        {
            try
            {
                // Deletes only files directly in dir: subdirectories fail File.Exists and are
                // left, and nothing is searched recursively.
                foreach (string file in Directory.GetFileSystemEntries(dir))
                {
                    if (File.Exists(file))
                    {
                        FileInfo fi = new FileInfo(file);
                        // Clears the read-only flag first, since File.Delete refuses read-only
                        // files; the test looks for the flag's name in the combined attribute
                        // text.
                        if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        {
                            fi.Attributes = FileAttributes.Normal;
                        }
                        File.Delete(file);
                    }
                }
            }
            catch (Exception e)
            {
                // The first failure ends the loop, so the files after it stay in place.
                ZallanexMessageBox.Show(e.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public static string OpenFileInitalDirectory
        {
            get
            {
                string folder = Settings.Default.OpenFileInitialDirectory;
                // Falls back to the user's Music folder when no folder is stored or the stored one
                // no longer exists.
                if (folder != "" && Directory.Exists(folder))
                {
                    return folder;
                }
                else
                {
                    return Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                }

            }
            set
            {
                // Only the in-memory setting changes here.
                Settings.Default.OpenFileInitialDirectory = value;
            }
        }

        public static string AbsoluteTemporayFolder 
        {
            get
            {
                // No separator is inserted, so the setting's text is joined straight onto the base
                // path.
                string tempFolder = AppDomain.CurrentDomain.BaseDirectory + Properties.Settings.Default.TemporaryFolder;
                try
                {
                    //create temporary folder if it is not existed
                    if (!Directory.Exists(tempFolder))
                    {
                        Directory.CreateDirectory(tempFolder);
                    }
                }
                catch (Exception e)
                {
                    // The path is returned even when creation failed, so it may not exist.
                    ZallanexMessageBox.Show(e.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return tempFolder; 
            }
        }
        public static string AudioLibraryBaseDirectory
        {
            get
            {
                string d = AppDomain.CurrentDomain.BaseDirectory + Properties.Settings.Default.LibraryFolder;
                try
                {
                    //create audio library folder if it is not existed
                    if (!Directory.Exists(d))
                    {
                        Directory.CreateDirectory(d);
                    }
                }
                catch (Exception e)
                {
                    ZallanexMessageBox.Show(e.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return d;
            }
        }

        public static string AudioLibraryTempDirectory
        {
            get
            {
                // Reading this also creates the library base folder, because the path goes through
                // AudioLibraryBaseDirectory.
                string d = AudioLibraryBaseDirectory + Properties.Settings.Default.LibraryTempFolder;
                try
                {
                    //create audio library temp folder if it is not existeing
                    if (!Directory.Exists(d))
                    {
                        Directory.CreateDirectory(d);
                    }
                }
                catch (Exception e)
                {
                    ZallanexMessageBox.Show(e.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                return d;
            }
        }

        
    }

}
