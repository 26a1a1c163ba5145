/*
 * Backs a save-as dialog. When the directory tree loads, it selects the given directory, or the
 * application's base directory if the given one does not exist. Save builds a playlist file path
 * from the folder text and PlaylistFileName, and stores the folder as the workspace setting. It
 * asks before overwriting an existing file, and closes the dialog with a positive result unless
 * the user declines.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using PETWpf.Models;
using PETWpf.ViewModels.Commands.CommandBases;
using PETWpf.Views;
using PETWpf.Views.Dialogs;
using System;
using System.IO;
using Theme.Unofficial.ViewBase;
using PETWpf.Properties;
using QuickZip.IO.PIDL.UserControls;

namespace PETWpf.ViewModels
{
    class SaveAsViewModel : ViewModelBase
    {
        private string _initialDirectory;
        public SaveAsViewModel(ViewModelBase parent, string selectedDirectory) : base(parent, null)
        {
            _initialDirectory = selectedDirectory;
            SaveCommand = new RelayCommand<SaveAs>(Save);
            ViewLoadedEvent = new RelayCommand<DirectoryTree>(OnViewLoaded);
        }
        public RelayCommand<SaveAs> SaveCommand { get; private set; }
        public RelayCommand<DirectoryTree> ViewLoadedEvent { get; private set; }

        private void OnViewLoaded(DirectoryTree dir)
        {
            // Set the default directory.
            if (Directory.Exists(_initialDirectory))
                dir.SelectedDirectory = FileSystemInfoEx.FromString(_initialDirectory) as DirectoryInfoEx;
            else
                dir.SelectedDirectory = FileSystemInfoEx.FromString(AppDomain.CurrentDomain.BaseDirectory) as DirectoryInfoEx;
        }

        private void Save(SaveAs view)
        {
            var dirName = view.folderNameText.Text;
            // A trailing backslash is added so the file name joins as a path part; "C:\Lists"
            // becomes "C:\Lists\".
            if (!dirName.EndsWith("\\"))
                dirName += "\\";

            // Save the workspace for the next time.
            Settings.Default.Workspace = dirName;

            // For folder "C:\Lists\" and name "Mix", this gives "C:\Lists\Mix" followed by the
            // playlist suffix.
            var fileName = dirName + PlaylistFileName + PlaylistModel.PLAYLIST_FILE_SUFFIX;
            if (File.Exists(fileName))
            {
                var message = Application.Current.Resources["NCM_02"] as string;
                // Answering No returns with the dialog still open, but the workspace setting has
                // already been updated.
                if (ZallanexMessageBox.Show(string.Format(message, fileName), "ConfirmMessageBoxTitle",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    return;
            }

            view.DialogResult = true;
            view.Close();
        }

        public string PlaylistFileName { get; set; }
    }
}
