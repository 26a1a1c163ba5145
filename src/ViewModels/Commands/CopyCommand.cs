/*
 * Copies either the selected rows as channels or the selected cells as frames into a clipboard
 * model, through the grid view model's Copy.
 */
using PETWpf.Models;
using PETWpf.ViewModels.Commands.CommandBases;

namespace PETWpf.ViewModels.Commands {
    class CopyCommand : DataGridCommand {
        public CopyCommand(ViewModelBase vm) : base(vm) {
        }

        public override bool CanExecute(object parameter) {
            return ViewModel.SelectedCells.Count > 0 && !ViewModel.Parent.IsPlaying;
        }

        public override void Execute(object parameter) {
            // The parameter must be a boxed int: -1 copies frames, and any other value copies the
            // rows starting at SelectedIndex.
            if ((int)parameter != -1) {
                if (ViewModel.SelectedItems.Count > 0) {
                    ClipboardChannelModel clipboard = new ClipboardChannelModel(ViewModel.SelectedIndex);
                    ViewModel.Copy(clipboard);
                }
            } else {
                if (ViewModel.SelectedCells.Count>0) {
                    // The frame clipboard is anchored at the first selected cell's row and cell
                    // index.
                    ClipboardFrameModel clipboard = new ClipboardFrameModel(ViewModel.SelectedCells[0].Parent.ItemIndex, ViewModel.SelectedCells[0].CellIndex);
                    ViewModel.Copy(clipboard);
                }
            }
        }
    }
}
