using Microsoft.Win32;
using System.IO;
using PETWpf.Utility;
using PETWpf.ViewModels.Commands.CommandBases;

namespace PETWpf.ViewModels.Commands {
    class SelectMP3Command : DataGridCommand {
        public SelectMP3Command(ViewModelBase vm) : base(vm) { }

        public override bool CanExecute(object parameter) {
            // Requires free flash space and a channel that is not an exceedance channel, checked
            // only on the first selected cell.
            return ViewModel.SelectedCells.Count > 0    //selected cells larged than 0
                   && ViewModel.SelectedCells[0] != null    //have at least one of them selected
                   && !ViewModel.Parent.IsPlaying   //currnetly not playing
                   && ViewModel.FreeFlashSize > 0   //exist sufficient free space to store
                   && !ViewModel.SelectedCells[0].Parent.IsExceedance; // sound exceedance channel can't modify
        }

        public override void Execute(object parameter) {
            // Only the first selected cell receives the sound, even when several cells are
            // selected.
            DataGridCellViewModel view = ViewModel.SelectedCells[0];

            // open file dialog to select mp3 songs
            if (view != null) {
                // Determine current initial folder.
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.FileName = "sound";   // Default file name
                dlg.DefaultExt = ".mp3"; // Default file extension
                dlg.Filter = "MPEG Layer-3|*.mp3"; // Filter files by extension
                dlg.InitialDirectory = DirectoryUtility.OpenFileInitalDirectory;
                dlg.RestoreDirectory = true;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;

                bool? result = dlg.ShowDialog();

                // process the result
                if (result == true) {
                    // set current initial folder.
                    DirectoryUtility.OpenFileInitalDirectory = new FileInfo(dlg.FileName).DirectoryName;

                    // The file is checked before anything changes, so a rejected file leaves no
                    // history entry and no modified flag.
                    if (ViewModel.TryRegisterCell(dlg.FileName)) {
                        // The memento is made before RegisterCell, so it keeps the cell's previous
                        // text for undo.
                        ViewModel.ActionHistory.Do(new Memento.SelectMP3CommandMemento(view, dlg.FileName, view.Text));

                        ViewModel.RegisterCell(view, dlg.FileName, true);
                        ViewModel.Parent.IsModified = true;

                        // configure new mp3 frame
                        ViewModel.ConfigureFrameCommand.Execute(ViewModel.SelectedCells);
                    }
                }
            }
        }
    }
}
