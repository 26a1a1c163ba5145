/*
 * Pastes either a whole channel or a single frame from the Windows Forms clipboard into the data
 * grid and records the paste for undo. CanExecute checks which custom clipboard format is present
 * against the current selection. Execute learns from its parameter which kind to paste, asks
 * before overwriting, calls the view model's Paste, and pushes a PasteCommandMemento built from
 * the returned model into ActionHistory.
 */
namespace PETWpf.ViewModels.Commands
{
    using PETWpf.Models;
    using PETWpf.ViewModels.Commands.Memento;
    using global::Theme.Unofficial.ViewBase;
    using System.Windows;

    /// <summary>
    /// 粘贴命令的命令类。
    /// </summary>
    internal class PasteCommand : DataGridCommand
    {
        /// <summary>
        /// Initializes a new instance of the PasteCommand class
        /// </summary>
        /// <param name="vm">ViewModel</param>
        public PasteCommand(ViewModelBase vm)
            : base(vm)
        {
        }

        /// <summary>
        /// 判断此命令是否可用。
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <returns>是否可以执行</returns>
        public override bool CanExecute(object parameter)
        {
            try
            {
                System.Windows.Forms.IDataObject dataObject = System.Windows.Forms.Clipboard.GetDataObject();
                // A frame paste needs exactly one selected cell, because the frame is placed at
                // that cell's row and cell index.
                bool isFrameClipBoardFormat = (this.ViewModel.SelectedCells.Count == 1
                    && dataObject != null
                    && dataObject.GetDataPresent(DataGridViewModel.FRAME_CLIPBOARD_FORMAT));

                // A channel paste needs a selected row; a SelectedIndex of -1 means nothing is
                // selected.
                bool isChannelClipBoardFormat = (this.ViewModel.SelectedIndex != -1
                    && dataObject != null
                    && dataObject.GetDataPresent(DataGridViewModel.CHANNEL_CLIPBOARD_FORAMT));

                // Pasting is blocked during playback, whatever the clipboard holds.
                return (isFrameClipBoardFormat || isChannelClipBoardFormat) && !this.ViewModel.Parent.IsPlaying;
            }
            catch (System.Exception e)
            {
                // Clipboard access can throw, for example while another process holds the
                // clipboard. In that case the command quietly reports itself unavailable.
                System.Console.Write("PasteCommand.CanExecute : " + e.Message + "\r\n");
            }
            return false;
        }

        /// <summary>
        /// 执行命令。
        /// </summary>
        /// <param name="parameter">参数</param>
        public override void Execute(object parameter)
        {
            // A parameter of -1 selects a frame paste and any other integer selects a channel
            // paste; the value is not used anywhere else.
            bool isPasteFrame = ((int)parameter == -1); 
            try
            {
                var data = System.Windows.Forms.Clipboard.GetDataObject();

                if (!isPasteFrame)
                {
                    if (data != null && data.GetDataPresent(DataGridViewModel.CHANNEL_CLIPBOARD_FORAMT))
                    {
                        ClipboardChannelModel channel = data.GetData(DataGridViewModel.CHANNEL_CLIPBOARD_FORAMT) as ClipboardChannelModel;
                        // When the paste would overwrite existing data the user must confirm. Any
                        // answer but Yes returns before the grid, the history or the modified flag
                        // change.
                        if (this.ViewModel.CheckPasteOverwrite(channel, this.ViewModel.SelectedIndex))
                        {
                            if (ZallanexMessageBox.Show("NCM_10", "InfoMessageBoxTitle", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes)
                            {
                                return;
                            }
                        }
                        ClipboardChannelModel pasterdChannel = this.ViewModel.Paste(channel, this.ViewModel.SelectedIndex);
                        // The memento is built from the model that Paste returns, not from the
                        // clipboard object.
                        this.ViewModel.ActionHistory.Do(new PasteCommandMemento(pasterdChannel));
                    }
                }
                else
                {
                    if (data != null && data.GetDataPresent(DataGridViewModel.FRAME_CLIPBOARD_FORMAT))
                    {
                        ClipboardFrameModel frame = data.GetData(DataGridViewModel.FRAME_CLIPBOARD_FORMAT) as ClipboardFrameModel;
                        // The target is the first selected cell's row index and cell index;
                        // CanExecute offers this path only when exactly one cell is selected.
                        if (this.ViewModel.CheckPasteOverwrite(frame, this.ViewModel.SelectedCells[0].Parent.ItemIndex, this.ViewModel.SelectedCells[0].CellIndex))
                        {
                            if (ZallanexMessageBox.Show("NCM_10", "InfoMessageBoxTitle", System.Windows.MessageBoxButton.YesNo,MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes)
                            {
                                return;
                            }
                        }

                        ClipboardFrameModel frameEx = this.ViewModel.Paste(frame, this.ViewModel.SelectedCells[0].Parent.ItemIndex, this.ViewModel.SelectedCells[0].CellIndex);
                        this.ViewModel.ActionHistory.Do(new PasteCommandMemento(frameEx));
                    }
                }
                // Reached after either branch unless the user declined the overwrite.
                this.ViewModel.Parent.IsModified = true;
            }
            catch (System.Exception e)
            {
                // Clipboard and paste errors are shown to the user instead of propagating out of
                // the command.
                ZallanexMessageBox.Show(e.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
    }
}
