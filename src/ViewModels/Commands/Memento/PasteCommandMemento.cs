/*
 * An undo or redo step that repeats a paste of stored clipboard content.
 */
using PETWpf.Utility.UndoRedo;
using PETWpf.Models;

namespace PETWpf.ViewModels.Commands.Memento
{
    class PasteCommandMemento : DataGridCommandMemento
    {
        public PasteCommandMemento(object parameter) : base(parameter) { }

        /// <summary>
        /// Pastes a frame at its start row and column, or a channel at its start row, and wraps
        /// Paste's result as the reverse step. Any other parameter gives null.
        /// </summary>
        public override IMemento<DataGridViewModel> Restore(DataGridViewModel target)
        {
            var frame = Parameter as ClipboardFrameModel;
            if (frame != null)
            {
                var clip = target.Paste(frame, frame.StartRowIndex, frame.StartColumnIndex);
                return new PasteCommandMemento(clip);
            }

            var channel = Parameter as ClipboardChannelModel;
            if (channel != null)
            {
                var clip = target.Paste(channel, channel.StartRowIndex);
                return new PasteCommandMemento(clip);
            }

            return null;
        }
    }
}
