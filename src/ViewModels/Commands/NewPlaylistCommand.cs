/*
 * Shows the model-selection dialog over the main window, bound to the main view model's selection
 * view model, then starts an empty playlist for the chosen hardware type.
 */
using System.Windows;
using PETWpf.Views.Dialogs;

namespace PETWpf.ViewModels.Commands
{
    /// <summary>
    /// Asks for the hardware type, then starts an empty playlist for it.
    /// </summary>
    class NewPlaylistCommand : MainWindowCommand
    {
        public NewPlaylistCommand(ViewModelBase vm) : base(vm) { }

        public override bool CanExecute(object parameter)
        {
            // The command is disabled during playback.
            return !ViewModel.IsPlaying;
        }

        public override void Execute(object parameter)
        {
            ModelSelection dlg = new ModelSelection()
            {
                Owner = Application.Current.MainWindow,
                DataContext = ViewModel.ModelSelectionViewModel
            };
            // ShowDialog returns a nullable bool, so only an explicit true counts as confirmation;
            // a confirmed dialog with no hardware type chosen changes nothing.
            if (dlg.ShowDialog() == true && ViewModel.ModelSelectionViewModel.SelectedHardwareType != null)
            {
                ViewModel.NewPlaylist(ViewModel.ModelSelectionViewModel.SelectedHardwareType);
            }
        }
    }
}
