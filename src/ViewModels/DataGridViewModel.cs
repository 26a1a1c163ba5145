/*
 * Drives the playlist editor grid: each row view model stands for a channel of the PlaylistModel
 * and each of its cells for a frame, while the frame columns are the grid's own column collection,
 * captured in OnViewLoaded. Row and column edits keep Rows, the model's channels, each row's cells
 * and Columns in step, then renumber rows, rebind the column cell paths and re-raise the size
 * properties. Audio files that are dropped or registered are copied into a temporary folder, and
 * flash usage is worked out from the files there that cells still reference. Pasting and dropping
 * capture what they replace, and dropping also records it in ActionHistory. Save and Load write
 * and read a binary header with the layout before handing the rest of the stream to the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO;
using Theme.Unofficial.ViewBase;
using PETWpf.Models;
using PETWpf.Utility;
using PETWpf.Properties;
using PETWpf.Utility.UndoRedo;
using PETWpf.ViewModels.Commands.Memento;
using PETWpf.ViewModels.Converters;

namespace PETWpf.ViewModels
{
    public class DataGridViewModel : ViewModelBase
    {
        /// <summary>
        /// Upper bound on the column count that Load accepts from a file.
        /// </summary>
        public static readonly int MAX_FRAME = 16;          // 最大格式數
        /// <summary>
        /// Number of frame columns CreateNew starts with.
        /// </summary>
        public static readonly int INIT_FRAMES = 8;         // 預設格式數
        /// <summary>
        /// Width given to every newly created frame column before Load overrides it with saved
        /// widths.
        /// </summary>
        public static readonly double INIT_FRAME_WIDTH = 100;

        /// <summary>
        /// Format name under which Copy(ClipboardChannelModel) places whole channels on the
        /// clipboard.
        /// </summary>
        public static readonly string CHANNEL_CLIPBOARD_FORAMT = "PlaylistChannel";   // 欄剪貼簿格式
        /// <summary>
        /// Format name under which Copy(ClipboardFrameModel) places the selected frames on the
        /// clipboard.
        /// </summary>
        public static readonly string FRAME_CLIPBOARD_FORMAT = "PlaylistFrame";       // 格剪貼簿格式

        private DataGridItemViewModel _selectedItem = null;
        private DataGridCellViewModel _selectedCell = null;

        /// <summary>
        /// Raised after RegisterCell or UnregisterCell changes which file a cell refers to.
        /// </summary>
        public event EventHandler RegisteredContentChanged;

        private bool _isEnabled = true;
        private int _selectedIndex = -1;

        public DataGridViewModel(ViewModelBase parent, PlaylistModel model)
            : base(parent, model)
        {
            // Selections start empty and are refilled by the grid event handlers. Columns stays
            // null until OnViewLoaded runs, so column operations and ColumnCount need the view to
            // be loaded first.
            Rows = new ObservableCollection<DataGridItemViewModel>();
            SelectedCells = new Collection<DataGridCellViewModel>();
            SelectedItems = new Collection<DataGridItemViewModel>();
            ActionHistory = new UndoRedoHistory<DataGridViewModel>(this, 100);
        }

        #region Data source operations
        /// <summary>
        /// Nothing raises this when Rows changes; CreateNew and Load notify it by hand after
        /// rebuilding the grid.
        /// </summary>
        public bool IsEmpty
        {
            get 
            {
                return (Rows.Count == 0);
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set 
            { 
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// Yields -1 when there is no selected cell; it raises no change notice of its own.
        /// </summary>
        public int SelectedColumnIndex
        {
            get 
            {
                if (SelectedCell == null)
                    return -1;
                else
                    return SelectedCell.CellIndex;
            }
        }

        public DataGridItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public Collection<DataGridItemViewModel> SelectedItems
        {
            get;
            private set;
        }

        public Collection<DataGridCellViewModel> SelectedCells
        {
            get;
            private set;
        }

        public DataGridCellViewModel SelectedCell
        {
            get { return _selectedCell; }
            set
            {
                _selectedCell = value;
                OnPropertyChanged("SelectedCell");
            }
        }

        public ObservableCollection<DataGridItemViewModel> Rows
        {
            get;
            private set;
        }

        /// <summary>
        /// Null when the parent is not a MainViewModel; the drop, status bar and hardware-type code
        /// dereference it without a check.
        /// </summary>
        public MainViewModel Parent
        {
            get { return _parent as MainViewModel; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }
        #endregion

        #region Drag drop event handling
        public void OnDragOver(object sender, DragEventArgs e)
        {
            // Both the cell and the row under the pointer are needed; hovering over headers or
            // empty space returns early.
            DataGridCell cell = VisualUtility.FindVisualParent<DataGridCell>(e.OriginalSource as UIElement);
            DataGridRow row = VisualUtility.FindVisualParent<DataGridRow>(e.OriginalSource as UIElement);

            if (cell == null || row == null)
                return;

            if (IsEmpty)
                return;

            // The column's display position is used as the index into the row's Cells, so display
            // order and cell order must match.
            int colIndex = cell.Column.DisplayIndex;
            DataGridItemViewModel item = row.Item as DataGridItemViewModel;
            DataGridCellViewModel itemCell = item.Cells[colIndex];

            itemCell.Focus();
        }


        public void OnDrop(object sender, DragEventArgs e)
        {
            DataGridCell cell = VisualUtility.FindVisualParent<DataGridCell>(e.OriginalSource as UIElement);
            DataGridRow row = VisualUtility.FindVisualParent<DataGridRow>(e.OriginalSource as UIElement);

            if (cell == null || row == null)
                return;

            if (IsEmpty)
                return;

            // Is the dragged data explorer's MP3 file, or from audio library ?
            string[] fileNames = null;
            // A file drop from outside the application arrives as an array of paths.
            object dropedObject = e.Data.GetData(DataFormats.FileDrop);

            // Is dragged from external (explorer)
            if (dropedObject != null)
            {
                fileNames = dropedObject as string[];
            }
            else    // Is Drapped from internal (audio library)
            {
                // A drag from inside the application carries a node view model; only nodes that
                // wrap an AudioFileModel and are valid go on.
                dropedObject = e.Data.GetData("GongSolutions.Wpf.DragDrop");

                if (dropedObject != null && dropedObject is NodeViewModel)
                {
                    NodeViewModel nodeVM = dropedObject as NodeViewModel;
                    AudioFileModel audioModel = nodeVM.Model as AudioFileModel;

                    if (audioModel != null)
                    {
                        if (!nodeVM.IsValid)
                            return;

                        // Directory and file name are joined by plain concatenation, so the base
                        // and temp directory values must end with a separator.
                        string srcFile = DirectoryUtility.AudioLibraryBaseDirectory + audioModel.StorageName;
                        string dstFile = DirectoryUtility.AudioLibraryTempDirectory + audioModel.DisplayName;

                        // 若原檔案不存在則離開
                        if (!File.Exists(srcFile))
                            return;

                        // The library file is copied into the temp directory under its display
                        // name, overwriting any earlier copy, and that copy is then treated like a
                        // dropped file.
                        File.Copy(srcFile, dstFile, true);

                        fileNames = new string[] { dstFile };
                    }
                }
            }

            // Only a single file can be dropped; a multi-file drop or an unknown payload does
            // nothing.
            if (fileNames == null || fileNames.Length > 1)
                return;

            int colIndex = cell.Column.DisplayIndex;
            DataGridItemViewModel item = row.Item as DataGridItemViewModel;

            // 不允許溢出的放開滑鼠
            if (item.IsExceedance)
                return;

            DataGridCellViewModel itemCell = item.Cells[colIndex];

            // 若將要放開的格式不為空，顯示詢訊息盒
            if (CheckDropOverwrite(item.ItemIndex, itemCell.CellIndex) && ZallanexMessageBox.Show("NCM_10", "InfoMessageBoxTitle", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            // TryRegisterCell rejects missing, non-MP3 or read-only files and files that do not
            // fit in free flash, so nothing is recorded or changed for them.
            if (TryRegisterCell(fileNames[0]))
            {
                // The memento is built before RegisterCell so it holds the cell's previous text
                // for undo.
                ActionHistory.Do(new SelectMP3CommandMemento(itemCell, fileNames[0], itemCell.Text));
                RegisterCell(itemCell, fileNames[0], true);
                Parent.IsModified = true;
                // The dropped-on cell becomes the only selected cell so the frame configuration
                // opens for it alone.
                SelectedCells.Clear();
                SelectedCells.Add(itemCell);
                ConfigureFrameCommand.Execute(SelectedCells);
            }
        }

        private bool ValidateDropedFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                FileInfo info = new FileInfo(fileName);

                if (info.Extension.ToLower() == ".mp3")
                    return true;
            }
            return false;
        }
        #endregion

        #region CellClick event handling
        public void OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            DataGrid grid = sender as DataGrid;

            // SelectedCells is rebuilt in full from the grid each time instead of applying the
            // added and removed lists in e.
            SelectedCells.Clear();

            foreach (DataGridCellInfo cellInfo in grid.SelectedCells)
            {
                // An entry can be null when the grid reports a cell without a column.
                SelectedCells.Add(CellInfoToCellViewModel(cellInfo));
            }


            // Collection raises no change events, so the property is notified by hand for bindings
            // that read it.
            OnPropertyChanged("SelectedCells");
        }

        public void OnCurrentCellChanged(object sender, EventArgs e)
        {
            // The parent reads the current cell to refresh the status bar.
            Parent.UpdateStatusBarInformation();
        }

        public void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataGrid grid = sender as DataGrid;

            // Mirrors the grid's selected rows; channel copy and ConfigureChannelCommand read this
            // list.
            SelectedItems.Clear();

            foreach (DataGridItemViewModel item in grid.SelectedItems)
            {
                SelectedItems.Add(item);
            }
        }

        public void OnPreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGridCell cell = VisualUtility.FindVisualParent<DataGridCell>(e.OriginalSource as UIElement);
            DataGridRow row = VisualUtility.FindVisualParent<DataGridRow>(e.OriginalSource as UIElement);

            // A double click on a cell opens MP3 selection for that cell; on a row outside any
            // cell, such as its header, it opens channel configuration for the selected rows.
            if (row != null)
            {
                DataGridItemViewModel item = row.Item as DataGridItemViewModel;

                if (cell != null)
                {
                    int colIndex = cell.Column.DisplayIndex;
                    DataGridCellViewModel itemCell = item.Cells[colIndex];

                    if (SelectMP3Command.CanExecute(itemCell))
                        SelectMP3Command.Execute(itemCell);
                }
                else
                {
                    if (ConfigureChannelCommand.CanExecute(SelectedItems))
                        ConfigureChannelCommand.Execute(SelectedItems);
                }
                
            } 
        }
        #endregion

        #region ViewLoaded event handling
        public void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            // Columns is the grid's live collection, so every later Add, Insert or RemoveAt here
            // changes the view directly.
            Columns = grid.Columns;
        }
        #endregion

        #region Channel add / insert / remove operation
        public void AddRow()
        {
            // The model channel is created first and wrapped; cells are added after the row joins
            // Rows, one per existing column.
            DataGridItemViewModel item = new DataGridItemViewModel(this, Model.AddChannel());
            Rows.Add(item);
            item.AddCells(ColumnCount);
        }

        public void AddRows(int count)
        {
            for (int i = 0; i < count; i++)
            {
                AddRow();
            }
        }

        public DataGridItemViewModel InsertRow(int index)
        {
            DataGridItemViewModel item = new DataGridItemViewModel(this, Model.InsertChannel(index));
            Rows.Insert(index, item);
            // The new row gets one cell per column, so its Cells line up with the Cells[n]
            // bindings.
            item.AddCells(Columns.Count);

            // Rows after the insertion point shift by one, so every row renumbers its ItemIndex.
            UpdateItemsIndex();

            return item;
        }

        public void InsertSpecifiedRow(int index, DataGridItemViewModel row)
        {
            // Puts back an existing row with its cells and model, keeping Rows and the model's
            // channel list at the same index.
            Rows.Insert(index, row);
            Model.InsertSpecifiedChannel(index, row.Model);
            UpdateItemsIndex();
            UpdateFileSize();
        }

        public void RemoveRow(int index)
        {
            // Rows and the model are trimmed at the same index so the two lists stay aligned, then
            // later rows are renumbered.
            Rows.RemoveAt(index);
            Model.RemoveChannel(index);
            UpdateItemsIndex();
            UpdateFileSize();
        }

        public void RemoveAllRows()
        {
            // Raises no size or IsEmpty notices; RemoveAll and its callers handle that.
            Rows.Clear();
            Model.RemoveAllChannel();
        }
        #endregion

        #region Frame add / insert / remove operation
        public void AddColumn()
        {
            DataGridTextColumn col = new DataGridTextColumn();
            col.Width = new DataGridLength(INIT_FRAME_WIDTH);

            // Every row gets its new cell before the column is added, so Cells[n] exists when the
            // new column binds to it.
            foreach (DataGridItemViewModel item in Rows)
            {
                item.AddCell();
            }

            // ColumnBinding reads DisplayIndex, which is only meaningful once the column is in the
            // grid's collection.
            Columns.Add(col);
            ColumnBinding(col);
        }

        public void AddColumns(int count)
        {
            for (int i = 0; i < count; i++)
            {
                AddColumn();
            }
        }

        public Collection<DataGridCellViewModel> InsertColumn(int index)
        {
            Collection<DataGridCellViewModel> frameCollection = new Collection<DataGridCellViewModel>();
            DataGridTextColumn col = new DataGridTextColumn();

            col.Width = new DataGridLength(INIT_FRAME_WIDTH);

            foreach (DataGridItemViewModel item in Rows)
            {
                // One new cell per row is collected in row order and returned for the caller.
                frameCollection.Add(item.InsertCell(index));
            }

            // Columns from index onward now have a DisplayIndex one higher and must be rebound to
            // their new Cells[n] paths; with five columns and index 2, columns 2 to 5 are rebound.
            Columns.Insert(index, col);

            // Rebind the following columns
            for (int i = index; i < Columns.Count; i++)
            {
                ColumnBinding(Columns[i] as DataGridTextColumn);
            }

            return frameCollection;
        }

        public void InsertSpecifiedColumn(int index, Collection<DataGridCellViewModel> cells)
        {
            DataGridTextColumn col = new DataGridTextColumn();

            col.Width = new DataGridLength(INIT_FRAME_WIDTH);

            foreach (DataGridItemViewModel row in Rows)
            {
                // cells is indexed by ItemIndex, which matches the row order in which RemoveColumn
                // collects its result.
                row.InsertSpecifiedCell(index, cells[row.ItemIndex]);
            }

            Columns.Insert(index, col);

            // Rebind the following columns
            for (int i = index; i < Columns.Count; i++)
            {
                ColumnBinding(Columns[i] as DataGridTextColumn);
            }

            UpdateFileSize();
        }

        public Collection<DataGridCellViewModel> RemoveColumn(int index)
        {
            Collection<DataGridCellViewModel> frameCollection = new Collection<DataGridCellViewModel>();

            // The grid column goes first and the following columns are rebound, then each row
            // drops its cell; the removed cells are returned in row order so InsertSpecifiedColumn
            // can put them back.
            Columns.RemoveAt(index);

            // Rebind the following columns
            for (int i = index; i < Columns.Count; i++)
            {
                ColumnBinding(Columns[i] as DataGridTextColumn);
            }

            foreach (DataGridItemViewModel item in Rows)
            {
                frameCollection.Add(item.RemoveCell(index));
            }

            UpdateFileSize();

            return frameCollection;
        }

        public void RemoveAllColumns()
        {
            // Grid columns and every row's cells are cleared together so no binding is left
            // pointing at a missing cell.
            Columns.Clear();

            foreach (DataGridItemViewModel item in Rows)
            {
                item.RemoveAllCells();
            }
        }
        

        /// <summary>
        /// Columns are cleared before rows so that each row's cells are dropped while the row is
        /// still in Rows. The undo history is emptied too, as its steps refer to the removed rows.
        /// </summary>
        public void RemoveAll()
        {
            RemoveAllColumns();
            RemoveAllRows();
            ActionHistory.Clear();
        }
        #endregion

        #region Edit operation
        public int ColumnCount
        {
            // Needs Columns, so it is only valid after OnViewLoaded.
            get { return Columns.Count; }
        }

        public PlaylistModel Model
        {
            get { return _model as PlaylistModel; }
        }

        public IList<DataGridColumn> Columns
        {
            get;
            private set;
        }

        public HardwareTypeModel CurrentHardwareType
        {
            get 
            {
                return Model.HardwareType;
            }
            set
            {
                // The model changes first so Validate and the MaxChannels check below see the new
                // type.
                Model.HardwareType = value;
                OnPropertyChanged("CurrentHardwareType");

                foreach (DataGridItemViewModel item in Rows)
                {
                    // Every row is revalidated against the new hardware type.
                    item.Validate();
                }

                // Rows are topped up to the initial channel count only while there are fewer than
                // both limits; for example, with 5 rows, an initial count of 8 and a maximum of
                // 16, 3 rows are added.
                if (Rows.Count < Parent.ModelSelectionViewModel.InitialChannels && Rows.Count < Model.HardwareType.MaxChannels)
                {
                    AddRows(Parent.ModelSelectionViewModel.InitialChannels - Rows.Count);
                }

                Model.Configuration.RestoreDefault(CurrentHardwareType);
                UpdateFileSize();
            }
        }

        /// <summary>
        /// Sums, in bytes, the temp-folder files that at least one cell in a row without
        /// IsExceedance refers to; unreferenced leftovers are not counted.
        /// </summary>
        public int TotalFileSize
        {
            get
            {
                int size = 0;

                // GetFileSystemEntries also returns subfolders, which the File.Exists test skips.
                foreach(string file in Directory.GetFileSystemEntries(DirectoryUtility.AbsoluteTemporayFolder))
                {
                    if (File.Exists(file))
                    {
                        FileInfo info = new FileInfo(file);

                        // FileReferenceCount also revalidates each matching cell, so reading this
                        // property has that effect too.
                        if (FileReferenceCount(info.Name) != 0)
                        {
                            size += (int)info.Length;
                        }
                    }
                }
                return size;
            }
        }

        public int TotalFlashSize
        {
            get
            {
                if (Model.HardwareType == null)
                    return 0;

                // Zero when no hardware type is set; otherwise the hardware's flash size
                // multiplied by 1024, the figure FreeFlashSize and TryRegisterCell compare byte
                // lengths against.
                return Model.HardwareType.ActualFlashMemorySize * 1024;
            }
        }

        public int FreeFlashSize
        {
            get
            {
                // Clamped at zero when the referenced files exceed flash.
                int result = TotalFlashSize - TotalFileSize;

                if (result < 0)
                    return 0;
                else
                    return result;
            }
        }

        public int FlashSizeUsageRate
        {
            get
            {
                // For example, 500 used against 1000 total gives 0.5 and so 50; any rate above 1.0
                // reports 100.
                double rate = ((double)TotalFileSize) / ((double)TotalFlashSize);

                if (rate > 1.0)
                {
                    return 100;
                }
                else
                {
                    return (int)(rate * 100);
                }
            }
        }

        public void Copy(ClipboardFrameModel frames)
        {
            foreach (DataGridCellViewModel cell in SelectedCells)
            {
                // Each selected cell is recorded with its model and its row and column index, so
                // Paste can later work out offsets from those positions.
                frames.Add(
                    new ClipboardFrameModelContent(
                        cell.Model,
                        cell.Parent.ItemIndex,
                        cell.CellIndex));
            }

            try
            {
                System.Windows.Forms.DataFormats.Format format = System.Windows.Forms.DataFormats.GetFormat(FRAME_CLIPBOARD_FORMAT);
                System.Windows.Forms.DataObject dataObj = new System.Windows.Forms.DataObject();

                dataObj.SetData(format.Name, false, frames);
                // With copy set to false the data is not kept on the clipboard after the
                // application exits; failures are shown in an error box and frames stays filled.
                System.Windows.Forms.Clipboard.SetDataObject(dataObj, false);
            }
            catch (Exception ex)
            {
                ZallanexMessageBox.Show(ex.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public bool CheckPasteOverwrite(ClipboardFrameModel frames, int startRowIndex, int startColumnIndex)
        {
            // Offsets map the copied block onto the new anchor; for example, a block that started
            // at (2,1) pasted at (5,3) gives offsets -3 and -2, so a frame from (3,2) lands on
            // (6,4).
            int rowOffset = frames.StartRowIndex - startRowIndex;
            int columnOffset = frames.StartColumnIndex - startColumnIndex;

            foreach (ClipboardFrameModelContent frame in frames)
            {
                int rowIndex = frame.RowIndex - rowOffset;
                int colIndex = frame.ColumnIndex - columnOffset;

                // Targets outside the grid are ignored rather than treated as overwrites.
                if (rowIndex < Rows.Count && rowIndex >= 0 && colIndex < ColumnCount && colIndex >= 0)
                {
                    DataGridCellViewModel cell = Rows[rowIndex].Cells[colIndex];
                    // A cell counts as occupied as soon as its Text is not null.
                    if (cell.Text != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool CheckPasteOverwrite(ClipboardChannelModel channels, int startRowIndex)
        {
            // Same shifting as the frame version, but only by row.
            int rowOffset = channels.StartRowIndex - startRowIndex;

            foreach (ClipboardChannelModelContent channel in channels)
            {
                int rowIndex = channel.RowIndex - rowOffset;

                if (rowIndex < Rows.Count && rowIndex >= 0)
                {
                    DataGridItemViewModel row = Rows[rowIndex];
                    // A channel paste needs confirmation whenever any target row is not empty.
                    if (!row.IsNull)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool CheckDropOverwrite(int rowIndex, int columnIndex)
        {
            // No range check here; OnDrop passes the indexes of the row and cell under the
            // pointer.
            DataGridCellViewModel cell = Rows[rowIndex].Cells[columnIndex];

            if (cell.Text != null)
            {
                return true;
            }

            return false;
        }

        public ClipboardFrameModel Paste(ClipboardFrameModel frames, int startRowIndex, int startColumnIndex)
        {
            // result is anchored at the paste position and lists each target cell that gets
            // written.
            ClipboardFrameModel result = new ClipboardFrameModel(startRowIndex, startColumnIndex);
            int rowOffset = frames.StartRowIndex - startRowIndex;
            int columnOffset = frames.StartColumnIndex - startColumnIndex;

            foreach (ClipboardFrameModelContent frame in frames)
            {
                int rowIndex = frame.RowIndex - rowOffset;
                int colIndex = frame.ColumnIndex - columnOffset;

                if (rowIndex < Rows.Count && rowIndex >= 0 && colIndex < ColumnCount && colIndex >= 0)
                {
                    DataGridCellViewModel cell = Rows[rowIndex].Cells[colIndex];
                    // The target cell's model and position go into result before its fields are
                    // assigned.
                    result.Add(new ClipboardFrameModelContent(cell.Model, rowIndex, colIndex));

                    cell.Text = frame.Content.Name;
                    cell.RepeatTimes = frame.Content.RepeatTimes;
                    cell.FrontInterval = frame.Content.FrontInterval;
                    cell.BackInterval = frame.Content.BackInterval;

                    // Each written cell is focused in turn, so focus ends on the last frame
                    // pasted.
                    cell.Focus();
                }
            }

            return result;
        }

        public void Copy(ClipboardChannelModel channels)
        {
            foreach (DataGridItemViewModel row in SelectedItems)
            {
                // Each selected row is recorded with its model and current ItemIndex.
                channels.Add(new ClipboardChannelModelContent(row.Model, row.ItemIndex));
            }

            try
            {
                System.Windows.Forms.DataFormats.Format format = System.Windows.Forms.DataFormats.GetFormat(CHANNEL_CLIPBOARD_FORAMT);
                System.Windows.Forms.DataObject dataObj = new System.Windows.Forms.DataObject();

                dataObj.SetData(format.Name, false, channels);
                System.Windows.Forms.Clipboard.SetDataObject(dataObj, false);
            }
            catch (Exception ex)
            {
                ZallanexMessageBox.Show(ex.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Copies channel settings and every frame into the shifted rows and returns what was
        /// replaced, for undo. Frames are looked up by each cell's own index; cells beyond the
        /// copied frames are left as they are.
        /// </summary>
        public ClipboardChannelModel Paste(ClipboardChannelModel channels, int startRowIndex)
        {
            ClipboardChannelModel result = new ClipboardChannelModel(startRowIndex);
            int rowOffset = channels.StartRowIndex - startRowIndex;

            foreach (ClipboardChannelModelContent channel in channels)
            {
                int rowIndex = channel.RowIndex - rowOffset;

                if (rowIndex < Rows.Count && rowIndex >= 0)
                {
                    DataGridItemViewModel row = Rows[rowIndex];
                    result.Add(new ClipboardChannelModelContent(row.Model, rowIndex));

                    // Channel-level settings are taken first, then frames are copied by matching
                    // cell index.
                    row.RepeatTimes = channel.Content.RepeatTimes;
                    row.VolumeReduction = channel.Content.VolumeReduction;
                    row.Interval = channel.Content.Interval;

                    foreach (DataGridCellViewModel cell in row.Cells)
                    {
                        // Stops at the first cell past the copied frame count, which relies on
                        // Cells being in CellIndex order.
                        if (cell.CellIndex >= channel.Content.Frames.Count)
                            break;
                        cell.Text = channel.Content.Frames[cell.CellIndex].Name;
                        cell.RepeatTimes = channel.Content.Frames[cell.CellIndex].RepeatTimes;
                        cell.FrontInterval = channel.Content.Frames[cell.CellIndex].FrontInterval;
                        cell.BackInterval = channel.Content.Frames[cell.CellIndex].BackInterval;
                    }

                    // Each pasted row is focused in turn, so focus ends on the last one.
                    row.Focus();
                }
            }

            return result;
        }

        public void CreateNew(int initailChannels, HardwareTypeModel hardwareType)
        {
            RemoveAll();
            // Row count is the smaller of the requested and hardware maximum; for example, 8
            // requested on hardware allowing 4 gives 4 rows, and the setter below then adds none
            // because 4 is not below 4.
            AddRows(initailChannels < hardwareType.MaxChannels ? initailChannels : hardwareType.MaxChannels);
            AddColumns(INIT_FRAMES);
            // The setter revalidates rows, may add rows and resets the configuration before the
            // explicit reset below.
            CurrentHardwareType = hardwareType;
            Model.Configuration.RestoreDefault(CurrentHardwareType);
            UpdateFileSize();

            // RemoveAll and AddRows raise no IsEmpty notice, so it is raised here.
            OnPropertyChanged("IsEmpty");
        }

        /// <summary>
        /// Layout: four signature bytes, four version values, the hardware model id, row and column
        /// counts, one width per column, one height per written row, a reserved zero, then the
        /// model's own data.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            // Save signature
            bw.Write((byte)'P');
            bw.Write((byte)'E');
            bw.Write((byte)'T');
            bw.Write((byte)0);

            // Save software version
            bw.Write(Settings.Default.MajorVer);
            bw.Write(Settings.Default.MinorVer);
            bw.Write(Settings.Default.Revision);
            bw.Write(Settings.Default.BuildVer);

            // Load reads this id back to pick the hardware type before anything else.
            bw.Write(CurrentHardwareType.ModelId);

            // Rows past the hardware's MaxChannels are not counted here and their heights are not
            // written.
            int rowCount = (Rows.Count > CurrentHardwareType.MaxChannels) ? CurrentHardwareType.MaxChannels : Rows.Count;

            bw.Write(rowCount);
            bw.Write(Columns.Count);

            foreach (DataGridColumn column in Columns)
            {
                // Widths are truncated to whole numbers.
                bw.Write((int)column.Width.Value);
            }

            for (int i = 0; i < rowCount; i++)
            {
                bw.Write((int)(Rows[i].Height));
            }

            // Reserved value that Load reads and discards.
            bw.Write(0);    // Row height per row temporary not in use
            Model.Save(bw);
        }

        public bool CheckFileHeader(BinaryReader br)
        {
            // Seeks to the start so it works whatever the stream's current position.
            br.BaseStream.Seek(0, SeekOrigin.Begin);

            byte[] bytes = br.ReadBytes(4);

            if (bytes[0] != 'P' || bytes[1] != 'E' || bytes[2] != 'T' || bytes[3] != 0)
                return false;

            return true;
        }

        public byte[] GetFileVersion(BinaryReader br)
        {
            // The version values sit right after the four signature bytes; each is read as a
            // 32-bit integer and kept only as its low byte.
            br.BaseStream.Seek(4, SeekOrigin.Begin);

            byte[] minorVer = 
            {
                (byte)(br.ReadInt32()),
                (byte)(br.ReadInt32()),
                (byte)(br.ReadInt32()),
                (byte)(br.ReadInt32()),
            };

            return minorVer;
        }

        public void Load(BinaryReader br)
        {
            // Skips 20 bytes: four signature bytes and four 32-bit version values, matching
            // GetFileVersion's reads.
            br.BaseStream.Seek(20, SeekOrigin.Begin);

            int modeId = br.ReadInt32();

            // The hardware type is set first so MaxChannels is known for the range check; any rows
            // its setter adds are removed by RemoveAll below.
            CurrentHardwareType = Parent.ModelSelectionViewModel.GetHardwareTypeModelById(modeId);

            int rowsCount = br.ReadInt32();
            int colCount = br.ReadInt32();

            // Negative counts, more rows than the hardware allows or more than MAX_FRAME columns
            // reject the file before the grid is touched.
            if (rowsCount < 0 || rowsCount > CurrentHardwareType.MaxChannels || colCount < 0 || colCount > MAX_FRAME)
                throw new InvalidDataException();

            // Start from zero
            RemoveAll();

            // Generate data grid rows and columns
            AddRows(rowsCount);
            // The grid is rebuilt to the saved shape so the width and height values can be read
            // straight into it.
            AddColumns(colCount);

            foreach (DataGridColumn column in Columns)
            {
                // Widths are read in column order, the order Save wrote them.
                column.Width = br.ReadInt32();
            }

            foreach (DataGridItemViewModel row in Rows)
            {
                row.Height = br.ReadInt32();
            }

            br.ReadInt32();     // Row height per row temporary not in use.

            // The rest of the stream belongs to the model.
            Model.Load(br);

            OnPropertyChanged("IsEmpty");
        }

        /// <summary>
        /// Update modified mp3 file to temorary folder
        /// </summary>
        public bool UpdateAudioFolder(string sourceFolder, string destinationFolder)
        {
            // Copies every file named by a cell from sourceFolder to destinationFolder,
            // overwriting; the return is false if any named source file is missing, but the loop
            // still goes on.
            bool result = true;

            foreach (DataGridItemViewModel row in Rows)
            {
                foreach (DataGridCellViewModel cell in row.Cells)
                {
                    if (cell.Text != null)
                    {
                        // Folder and file name are joined by concatenation, so both folder
                        // arguments must end with a separator.
                        string srcFile = sourceFolder + cell.Text;
                        string dstFile = destinationFolder + cell.Text;

                        if (File.Exists(srcFile))
                        {
                            File.Copy(srcFile, dstFile, true);
                        }
                        else
                        {
                            result = false;
                        }
                    }

                    // Every cell is revalidated, including empty ones and those whose file was
                    // missing.
                    cell.Validate();
                }
            }

            return result;
        }

        /// <summary>
        /// 註冊格式
        /// </summary>
        public bool TryRegisterCell(string content)
        {
            // A missing path returns false with no message.
            if (File.Exists(content))
            {
                FileInfo info = new FileInfo(content);

                // A file no cell refers to yet must fit entirely in the free flash.
                if (FileReferenceCount(info.Name) == 0)
                {
                    if (info.Length > FreeFlashSize)
                    {
                        ZallanexMessageBox.Show("NCM_11", "InfoMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }
                }
                else
                {
                    // A name already in use replaces the temp copy, so only growth counts; for
                    // example, 500 bytes replacing 300 needs 200 free.
                    FileInfo orginalFileInfo = new FileInfo(DirectoryUtility.AbsoluteTemporayFolder + info.Name);

                    if (orginalFileInfo != null && orginalFileInfo.Exists && info.Length > orginalFileInfo.Length)
                    {
                        long diff = info.Length - orginalFileInfo.Length;

                        if (diff > FreeFlashSize)
                        {
                            ZallanexMessageBox.Show("NCM_11", "InfoMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Information);
                            return false;
                        }
                    }
                }

                // The size check runs before the extension check, so an oversize non-MP3 file gets
                // the size message.
                if (info.Extension.ToLower() != ".mp3")
                {
                    string message = Application.Current.Resources["NCM_08"] as string;
                    ZallanexMessageBox.Show(String.Format(message, content), "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // Read-only source files are refused with a message naming the file.
                if (info.Attributes.HasFlag(FileAttributes.ReadOnly))
                {
                    string message = Application.Current.Resources["NCM_18"] as string;
                    ZallanexMessageBox.Show(String.Format(message, info.Name), "InfoMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public void RegisterCell(DataGridCellViewModel cell, string content, bool copy)
        {
            // Only the file name is stored in the cell; the copy lives in the temp folder under
            // that name.
            string fileName = new FileInfo(content).Name;

            if (copy)
            {
                try
                {
                    // définit que soit le fichier existe, soit il n'existe pas encore
                    if (File.Exists(DirectoryUtility.AbsoluteTemporayFolder + fileName))
                    {
                        // si le fichier existe et est déjà référencé -> on demande la confirmation de l'utilisateur
                        string SameMP3 = Application.Current.Resources["NCM_02"] as string;

                        if (FileReferenceCount(fileName) > 0)
                        {
                            if (ZallanexMessageBox.Show(String.Format(SameMP3, fileName), "ConfirmMessageBoxTitle", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                File.Copy(content, DirectoryUtility.AbsoluteTemporayFolder + fileName, true);
                            }
                        }
                        else
                        {
                            File.Copy(content, DirectoryUtility.AbsoluteTemporayFolder + fileName, true);
                        }
                    }
                    else // si le fichier de destination et inexistant alors on copie le fichier
                    {
                        File.Copy(content, DirectoryUtility.AbsoluteTemporayFolder + fileName, true);
                    }
                }
                catch (Exception ex)
                {
                    ZallanexMessageBox.Show(ex.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                    // A failed copy leaves the cell unchanged and raises no events.
                    return;
                }
            }

            // The cell takes the name even when the user declined to overwrite an existing
            // referenced copy, so it then points at the older file.
            cell.Text = fileName;

            UpdateFileSize();
            OnRegisteredContentChanged();
        }

        public void UnregisterCell(DataGridCellViewModel cell)
        {
            // The temp file stays on disk; once nothing references it, TotalFileSize stops
            // counting it.
            cell.Text = null;

            UpdateFileSize();
            OnRegisteredContentChanged();
        }

        public int FileReferenceCount(string fileName)
        {
            int count = 0;

            foreach (DataGridItemViewModel row in Rows)
            {
                foreach (DataGridCellViewModel cell in row.Cells)
                {
                    // Matching is by exact file name, and cells in rows flagged IsExceedance are
                    // skipped.
                    if (cell.Text == fileName && ((cell.Parent != null) && !cell.Parent.IsExceedance))
                    {
                        count++;
                        // Each counted cell is revalidated, so this count has side effects on cell
                        // state.
                        cell.Validate();
                    }
                }
            }

            return count;
        }
        #endregion

        #region Update properties
        public void UpdateItemsIndex()
        {
            // Each row refreshes its index from its position; needed after any insert or remove in
            // the middle.
            foreach (DataGridItemViewModel item in Rows)
            {
                item.UpdateIndex();
            }
        }

        public void UpdateFileSize()
        {
            // These four properties are computed on read, so they are only refreshed in the view
            // when notified here.
            OnPropertyChanged("TotalFileSize");
            OnPropertyChanged("TotalFlashSize");
            OnPropertyChanged("FreeFlashSize");
            OnPropertyChanged("FlashSizeUsageRate");
        }

        public void UpdateColumnHeaderText()
        {
            foreach (DataGridColumn column in Columns)
            {
                // Headers are 1-based from the display position; the first column reads as the
                // base text followed by 1.
                int index = column.DisplayIndex;
                string baseText = "Frame";

                // Without a running application, such as at design time, the plain fallback text
                // is used.
                if (Application.Current != null)
                {
                    baseText = Application.Current.Resources["DataGridHeaderText"].ToString();
                }

                column.Header = baseText + (index + 1).ToString();
            }
        }

        public void UpdateCellsToolTips()
        {
            foreach (DataGridItemViewModel row in Rows)
            {
                foreach (DataGridCellViewModel cell in row.Cells)
                {
                    cell.UpdateToolTip();
                }
            }
        }
        #endregion

        #region Data Binding
        private Style GernerateColumnCellStyle(int columnIndex)
        {
            Style style = new Style(typeof(DataGridCell));

            // The path is relative to the row item, so the style for column 2 binds Cells[2] of
            // whichever row it shows.
            string path = String.Format("Cells[{0}]", columnIndex);
            style.Setters.Add(new Setter(DataGridCell.ToolTipProperty, new Binding(path + ".TooltipInfo")));

            if (Application.Current != null)
            {
                style.Setters.Add(new Setter(DataGridCell.TemplateProperty, Application.Current.Resources["ZallanexDataGridCell"]));
            }

            // In WPF the later of several true triggers wins, so invalid overrides registered or
            // configured, and playing overrides all three.
            DataTrigger trigger = null;

            trigger = new DataTrigger();
            trigger.Binding = new Binding(path + ".IsRegistered");
            trigger.Value = true;
            trigger.Setters.Add(new Setter(DataGridCell.BackgroundProperty, new SolidColorBrush(DataGridCellViewModel.RegisteredColor)));
            style.Triggers.Add(trigger);

            trigger = new DataTrigger();
            trigger.Binding = new Binding(path + ".IsConfigured");
            trigger.Value = true;
            trigger.Setters.Add(new Setter(DataGridCell.BackgroundProperty, new SolidColorBrush(DataGridCellViewModel.RegisteredColor)));
            style.Triggers.Add(trigger);

            trigger = new DataTrigger();
            trigger.Binding = new Binding(path + ".IsValid");
            trigger.Value = false;
            trigger.Setters.Add(new Setter(DataGridCell.BackgroundProperty, new SolidColorBrush(DataGridCellViewModel.InvalidColor)));
            style.Triggers.Add(trigger);

            // While a cell is playing its background starts at the start colour and is animated
            // from there.
            trigger = new DataTrigger();
            trigger.Binding = new Binding(path + ".IsPlaying");
            trigger.Value = true;
            trigger.Setters.Add(new Setter(DataGridCell.BackgroundProperty, new SolidColorBrush(DataGridCellViewModel.StartPlayingColor)));

            BeginStoryboard beginStoryboard = new BeginStoryboard();

            beginStoryboard.Storyboard = new Storyboard();
            beginStoryboard.Storyboard.RepeatBehavior = RepeatBehavior.Forever;

            // One-second fade to the end colour and back, repeated until the trigger turns false.
            ColorAnimation colorAnimation = new ColorAnimation(DataGridCellViewModel.StartPlayingColor, DataGridCellViewModel.EndPlayingColor, new Duration(new TimeSpan(0, 0, 1)));
            colorAnimation.AutoReverse = true;

            Storyboard.SetTargetProperty(colorAnimation, new PropertyPath("Background.Color"));
            beginStoryboard.Storyboard.Children.Add(colorAnimation);

            trigger.EnterActions.Add(beginStoryboard);

            style.Triggers.Add(trigger);
            return style;
        }

        private Style GernerateColumnElementStyle()
        {
            Style style = new Style(typeof(TextBlock));

            style.Setters.Add(new Setter(TextBlock.TextWrappingProperty, TextWrapping.Wrap));

            return style;
        }

        private void ColumnBinding(DataGridTextColumn column)
        {
            // Must be called after the column is in Columns, since DisplayIndex decides which
            // Cells[n] it binds to.
            int index = column.DisplayIndex;

            string path = String.Format("Cells[{0}]", index);

            Binding binding = null;

            string baseText = "Frame";

            if (Application.Current != null)
            {
                baseText = Application.Current.Resources["DataGridHeaderText"].ToString();
            }

            column.Header = baseText + (index + 1).ToString();

            // Display only: the converter shortens the stored file name and edits never flow back
            // into the cell.
            binding = new Binding(path + ".Text");
            binding.Converter = new FileNameToShortName();
            binding.Mode = BindingMode.OneWay;
            column.Binding = binding;

            // A fresh cell style is built per column because the bindings inside it include the
            // column index.
            column.CellStyle = GernerateColumnCellStyle(index);
            column.ElementStyle = GernerateColumnElementStyle();
        }
        #endregion

        #region Events
        private void OnRegisteredContentChanged()
        {
            // Does nothing when there are no subscribers.
            if (RegisteredContentChanged != null)
            {
                RegisteredContentChanged(this, new EventArgs());
            }
        }
        #endregion

        #region Helpers
        private DataGridCellViewModel CellInfoToCellViewModel(DataGridCellInfo cellInfo)
        {
            // Maps grid cell info to the cell view model through the column's display position;
            // returns null when no column is given.
            DataGridItemViewModel row = cellInfo.Item as DataGridItemViewModel;

            if (cellInfo.Column == null)
                return null;

            return row.Cells[cellInfo.Column.DisplayIndex];
        }
        #endregion

        #region Commands
        /// <summary>
        /// All command and event properties are assigned from outside and used here through Execute
        /// and CanExecute.
        /// </summary>
        public ICommand InsertChannelCommand
        {
            get;
            set;
        }

        public ICommand RemoveChannelCommand
        {
            get;
            set;
        }

        public ICommand InsertColumnCommand
        {
            get;
            set;
        }

        public ICommand RemoveColumnCommand
        {
            get;
            set;
        }

        public ICommand SelectMP3Command
        {
            get;
            set;
        }

        public ICommand CopyCommand
        {
            get;
            set;
        }

        public ICommand CutCommand
        {
            get;
            set;
        }

        public ICommand PasteCommand
        {
            get;
            set;
        }

        public ICommand DeleteCommand
        {
            get;
            set;
        }

        public ICommand UndoCommand
        {
            get;
            set;
        }

        public ICommand RedoCommand
        {
            get;
            set;
        }

        public ICommand ConfigureFrameCommand
        {
            get;
            set;
        }

        public ICommand ConfigureChannelCommand
        {
            get;
            set;
        }

        public ICommand ModeConfigCommand
        {
            get;
            set;
        }

        public ICommand ViewLoadedEvent
        {
            get;
            set;
        }

        public ICommand SelectionChangedEvent
        {
            get;
            set;
        }

        public ICommand SelectedCellsChangedEvent
        {
            get;
            set;
        }

        public ICommand PreviewMouseDoubleClickEvent
        {
            get;
            set;
        }

        public ICommand DropEvent
        {
            get;
            set;
        }

        public ICommand CurrentCellChangedEvent
        {
            get;
            set;
        }

        public ICommand DragOverEvent
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Holds the undo and redo steps for grid edits; RemoveAll clears it.
        /// </summary>
        public UndoRedoHistory<DataGridViewModel> ActionHistory
        {
            get;
            private set;
        }

        public ViewModelBase FindViewModelByModel(ModelBase model)
        {
            // Compares by reference, checking each row before its cells, and returns the first
            // match or null.
            foreach (DataGridItemViewModel item in Rows)
            {
                if (item.Model == model)
                {
                    return item;
                }

                foreach (DataGridCellViewModel cell in item.Cells)
                {
                    if (cell.Model == model)
                    {
                        return cell;
                    }
                }
            }
            return null;
        }
    }
}
