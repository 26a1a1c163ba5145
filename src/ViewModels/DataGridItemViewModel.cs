using System.Collections.ObjectModel;
using PETWpf.Models;

namespace PETWpf.ViewModels
{
    /// <summary>
    /// One row of the playlist grid: wraps one channel, and holds one cell for each of the
    /// channel's frames in the same order.
    /// </summary>
    public class DataGridItemViewModel : ViewModelBase
    {
        private const int INIT_ROW_HEIGHT = 36;

        private int _height = INIT_ROW_HEIGHT;
        private bool _isPlaying = false;

        public DataGridItemViewModel(ViewModelBase parent, ChannelModel model)
            : base(parent, model)
        {
            Cells = new ObservableCollection<DataGridCellViewModel>();
        }

        public ChannelModel Model
        {
            get { return _model as ChannelModel; }
        }

        public DataGridViewModel Parent
        {
            get { return _parent as DataGridViewModel; }
        }

        /// <summary>
        /// Indexed by column display index, as the column bindings Cells[i] expect.
        /// </summary>
        public ObservableCollection<DataGridCellViewModel> Cells { get; private set; }

        /// <summary>
        /// Position of the row in the grid, or -1 while the row is not in it.
        /// </summary>
        public int ItemIndex
        {
            get { return Parent.Rows.IndexOf(this); }
        }

        public int RepeatTimes
        {
            get { return Model.RepeatTimes; }
            set
            {
                Model.RepeatTimes = value;
                OnPropertyChanged("RepeatTimes");
            }
        }

        public int VolumeReduction
        {
            get { return Model.VolumeReduction; }
            set
            {
                Model.VolumeReduction = value;
                OnPropertyChanged("VolumeReduction");
            }
        }

        public int Interval
        {
            get { return Model.Interval; }
            set
            {
                Model.Interval = value;
                OnPropertyChanged("Interval");
            }
        }

        public int Height
        {
            get { return _height; }
            set
            {
                _height = value;
                OnPropertyChanged("Height");
            }
        }

        /// <summary>
        /// True when the row lies beyond the channels the current hardware type offers.
        /// </summary>
        public bool IsExceedance
        {
            get
            {
                return Parent.CurrentHardwareType != null && ItemIndex >= Parent.CurrentHardwareType.MaxChannels;
            }
        }

        /// <summary>
        /// True when no cell of the row holds a file.
        /// </summary>
        public bool IsNull
        {
            get
            {
                foreach (DataGridCellViewModel cell in Cells)
                {
                    if (cell.Text != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
            set
            {
                _isPlaying = value;
                OnPropertyChanged("IsPlaying");
            }
        }

        public DataGridCellViewModel AddCell()
        {
            DataGridCellViewModel cell = new DataGridCellViewModel(this, Model.AddFrame());
            Cells.Add(cell);
            return cell;
        }

        public void AddCells(int count)
        {
            for (int i = 0; i < count; i++)
            {
                AddCell();
            }
        }

        public DataGridCellViewModel InsertCell(int index)
        {
            DataGridCellViewModel cell = new DataGridCellViewModel(this, Model.InsertFrame(index));
            Cells.Insert(index, cell);
            UpdateCellsIndex();
            return cell;
        }

        /// <summary>
        /// Puts back a cell removed earlier, together with its own frame model.
        /// </summary>
        public void InsertSpecifiedCell(int index, DataGridCellViewModel cell)
        {
            Model.InsertSpecifiedFrame(index, cell.Model);
            Cells.Insert(index, cell);
            UpdateCellsIndex();
        }

        public DataGridCellViewModel RemoveCell(int index)
        {
            DataGridCellViewModel cell = Cells[index];
            Cells.RemoveAt(index);
            Model.RemoveFrame(index);
            UpdateCellsIndex();
            return cell;
        }

        public void RemoveAllCells()
        {
            Cells.Clear();
            Model.RemoveAll();
        }

        public void UpdateIndex()
        {
            OnPropertyChanged("ItemIndex");
            Validate();
        }

        public void Validate()
        {
            OnPropertyChanged("IsExceedance");

            foreach (DataGridCellViewModel cell in Cells)
            {
                cell.Validate();
            }
        }

        public void Focus()
        {
            Parent.SelectedItem = this;
        }

        private void UpdateCellsIndex()
        {
            foreach (DataGridCellViewModel cell in Cells)
            {
                cell.UpdateIndex();
            }
        }
    }
}
