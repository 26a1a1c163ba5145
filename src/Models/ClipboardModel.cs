using System;
using System.Collections.Generic;

namespace PETWpf.Models {
    /// <summary>
    /// Clipboard channel content model. Represent only one clipboard channel
    /// </summary>
    [Serializable]
    public class ClipboardChannelModelContent {
        /// <summary>
        /// The channel is copied on construction, so later edits to the grid do not change the
        /// clipboard content.
        /// </summary>
        public ClipboardChannelModelContent(ChannelModel channel, int rowIndex) {
            Content = new ChannelModel(channel);
            RowIndex = rowIndex;
        }

        public ChannelModel Content {get; private set; }

        public int RowIndex { get; private set; }
    }

    /// <summary>
    /// Clipboard channle model. Used for clipboard. Could represent multiple channel contents.
    /// </summary>
    [Serializable]
    public class ClipboardChannelModel : List<ClipboardChannelModelContent> {
        /// <summary>
        /// StartRowIndex is the row at which the copied channels began.
        /// </summary>
        public ClipboardChannelModel(int startRowIndex) {
            StartRowIndex = startRowIndex;
        }

        public int StartRowIndex { get; private set; }
    }
    /// <summary>
    /// Clipboard frame content model. Represent only one clipboard frame
    /// </summary>
    [Serializable]
    public class ClipboardFrameModelContent {
        /// <summary>
        /// The frame is copied on construction, so later edits to the grid do not change the
        /// clipboard content.
        /// </summary>
        public ClipboardFrameModelContent(FrameModel frame, int rowIndex, int columnIndex) {
            Content = new FrameModel(frame);
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public FrameModel Content { get; private set; }

        public int RowIndex { get; private set; }

        public int ColumnIndex { get; private set; }
    }

    /// <summary>
    /// Clipboard frame model. Used for clipboard. Could represent multiple frame contents.
    /// </summary>
    [Serializable]
    public class ClipboardFrameModel : List<ClipboardFrameModelContent> {
        /// <summary>
        /// StartRowIndex and StartColumnIndex are the cell at which the copied frames began.
        /// </summary>
        public ClipboardFrameModel(int startRowIndex, int startColumnIndex) {
            StartRowIndex = startRowIndex;
            StartColumnIndex = startColumnIndex;
        }

        public int StartRowIndex { get; private set; }

        public int StartColumnIndex { get; private set; }
    }
}
