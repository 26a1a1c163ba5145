/*
 * Lets the user pick an existing playlist file, loads it into the main view model, and then
 * refreshes the grid's file sizes; the command is disabled during playback.
 */
using Microsoft.Win32;
using PETWpf.Models;

namespace PETWpf.ViewModels.Commands
{
    /// <summary>
    /// Opens a playlist file chosen by the user.
    /// </summary>
    class OpenPlaylistCommand : MainWindowCommand
    {
        public OpenPlaylistCommand(ViewModelBase vm) : base(vm) { }

        public override bool CanExecute(object parameter)
        {
            return !ViewModel.IsPlaying;
        }

        public override void Execute(object parameter)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = PlaylistModel.PLAYLIST_FILE_SUFFIX;
            // The filter lists only names ending in the playlist suffix, and CheckFileExists
            // rejects typed names of files that do not exist.
            dlg.Filter = "Playlist|*" + PlaylistModel.PLAYLIST_FILE_SUFFIX;
            dlg.CheckFileExists = true;

            if (dlg.ShowDialog() == true)
            {
                ViewModel.LoadPlaylist(dlg.FileName);
                // This runs after LoadPlaylist so that the sizes reflect the rows that were just
                // loaded.
                ViewModel.DataGridViewModel.UpdateFileSize();
            }
        }
    }
}
