using System.Windows;
using PETWpf.Models;
using PETWpf.Properties;
using PETWpf.Views.Dialogs;

namespace PETWpf.ViewModels.Commands
{
    /// <summary>
    /// Asks for a folder and a playlist name, then saves the playlist there. The dialog keeps the
    /// chosen folder as the workspace.
    /// </summary>
    class SaveAsPlaylistCommand : MainWindowCommand
    {
        public SaveAsPlaylistCommand(ViewModelBase vm) : base(vm) { }

        public override bool CanExecute(object parameter)
        {
            return !ViewModel.DataGridViewModel.IsEmpty && !ViewModel.IsPlaying;
        }

        public override void Execute(object parameter)
        {
            SaveAsViewModel saveAsViewModel = new SaveAsViewModel(ViewModel, Settings.Default.Workspace);
            SaveAs dlg = new SaveAs()
            {
                Owner = Application.Current.MainWindow,
                DataContext = saveAsViewModel
            };
            if (dlg.ShowDialog() == true)
            {
                ViewModel.SavePlaylist(Settings.Default.Workspace + saveAsViewModel.PlaylistFileName + PlaylistModel.PLAYLIST_FILE_SUFFIX);
            }
        }
    }
}
