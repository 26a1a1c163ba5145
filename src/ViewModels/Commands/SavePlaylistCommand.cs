namespace PETWpf.ViewModels.Commands
{
    /// <summary>
    /// Saves to the current playlist file, or asks for one when the playlist has none yet.
    /// </summary>
    class SavePlaylistCommand : MainWindowCommand
    {
        public SavePlaylistCommand(ViewModelBase vm) : base(vm) { }

        public override bool CanExecute(object parameter)
        {
            return !ViewModel.DataGridViewModel.IsEmpty && !ViewModel.IsPlaying;
        }

        public override void Execute(object parameter)
        {
            if (ViewModel.CurrentPlaylistFile == null)
            {
                ViewModel.SaveAsCommand.Execute(parameter);
            }
            else
            {
                ViewModel.SavePlaylist(ViewModel.CurrentPlaylistFile);
            }
        }
    }
}
