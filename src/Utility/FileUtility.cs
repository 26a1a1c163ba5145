/*
 * Shortens by one byte every MP3 file in a folder whose size is an exact multiple of 1024 bytes,
 * and reports any failure in an error message box. Each affected file is copied, one byte short,
 * to a side file named with ".new" appended. The original is then deleted and the copy is renamed
 * into its place.
 */
using System;
using System.IO;
using System.Windows;
using Theme.Unofficial.ViewBase;
using PETWpf.Properties;

namespace PETWpf.Utility
{
    class FileUtility
    {
        private FileUtility() { }
        public static void MP3FileSizeCheckAndResize(string folder)
        {
            try
            {
                // Only files directly in the folder are checked; subfolders are skipped.
                foreach (string filename in Directory.GetFileSystemEntries(folder))
                {
                    if (File.Exists(filename))
                    {
                        FileInfo fi = new FileInfo(filename);
                        // Example: a 4096-byte file matches and becomes 4095 bytes, while a
                        // 4095-byte file does not match.
                        if (fi.Extension.ToLower().Equals(".mp3") && (fi.Length % 1024) == 0)
                        {
                            string src = fi.FullName;
                            string dst = fi.FullName + ".new";
                            ModifyAndCopyMP3File(src, dst);
                            File.Delete(src);
                            File.Move(dst, src);


                        }
                    }
                }
            }
            catch (Exception e)
            {
                ZallanexMessageBox.Show(e.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public static void ModifyAndCopyMP3File(string sourceFile, string targetFile)
        {
            using (FileStream fs = File.OpenRead(sourceFile))
            {
                long size = fs.Length;
                byte[] buffer = new byte[size];
                fs.Read(buffer, 0, buffer.Length);
                using (FileStream dest = File.Create(targetFile))
                {
                    // Writes every byte but the last, which is the whole trim.
                    dest.Write(buffer, 0, buffer.Length - 1);
                }
            }
        }
    }
}
