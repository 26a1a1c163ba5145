using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using PETWpf.Models;
using PETWpf.Utility;

namespace PETWpf.ViewModels
{
    /// <summary>
    /// One cell of the playlist grid: wraps one frame of its row's channel.
    /// </summary>
    public class DataGridCellViewModel : ViewModelBase
    {
        public static readonly Color RegisteredColor = Color.FromRgb(0xC6, 0xEF, 0xCE);
        public static readonly Color InvalidColor = Color.FromRgb(0xFF, 0xC7, 0xCE);
        public static readonly Color StartPlayingColor = Color.FromRgb(0xFF, 0xD9, 0x66);
        public static readonly Color EndPlayingColor = Color.FromRgb(0xFF, 0xF2, 0xCC);

        private bool _isPlaying = false;

        public DataGridCellViewModel(ViewModelBase parent, FrameModel model)
            : base(parent, model)
        {
        }

        public FrameModel Model
        {
            get { return _model as FrameModel; }
        }

        public DataGridItemViewModel Parent
        {
            get { return _parent as DataGridItemViewModel; }
        }

        /// <summary>
        /// Position of the cell in its row, or -1 while the cell is not in it.
        /// </summary>
        public int CellIndex
        {
            get { return Parent.Cells.IndexOf(this); }
        }

        /// <summary>
        /// The frame's file name, without its path; null when the frame holds no file.
        /// </summary>
        public string Text
        {
            get { return Model.Name; }
            set
            {
                Model.Name = value;
                OnPropertyChanged("Text");
                OnPropertyChanged("IsRegistered");
                Validate();
                UpdateToolTip();
            }
        }

        public int RepeatTimes
        {
            get { return Model.RepeatTimes; }
            set
            {
                Model.RepeatTimes = value;
                OnFrameValueChanged("RepeatTimes");
            }
        }

        public int FrontInterval
        {
            get { return Model.FrontInterval; }
            set
            {
                Model.FrontInterval = value;
                OnFrameValueChanged("FrontInterval");
            }
        }

        public int BackInterval
        {
            get { return Model.BackInterval; }
            set
            {
                Model.BackInterval = value;
                OnFrameValueChanged("BackInterval");
            }
        }

        public bool IsRegistered
        {
            get { return Text != null; }
        }

        /// <summary>
        /// True when any of the frame's values differs from a new frame's.
        /// </summary>
        public bool IsConfigured
        {
            get { return RepeatTimes != 1 || FrontInterval != 0 || BackInterval != 0; }
        }

        /// <summary>
        /// False when the frame names a file that is not in the temporary folder.
        /// </summary>
        public bool IsValid
        {
            get { return Text == null || File.Exists(DirectoryUtility.AbsoluteTemporayFolder + Text); }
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

        /// <summary>
        /// The frame's file and values in the current language; null for a cell without a file.
        /// </summary>
        public string TooltipInfo
        {
            get
            {
                if (Text == null || Application.Current == null)
                {
                    return null;
                }

                string format = Application.Current.Resources["CellToolTipFormat"] as string;
                return String.Format(format, Text, RepeatTimes, FrontInterval, BackInterval);
            }
        }

        public void Validate()
        {
            OnPropertyChanged("IsValid");
        }

        public void UpdateToolTip()
        {
            OnPropertyChanged("TooltipInfo");
        }

        public void UpdateIndex()
        {
            OnPropertyChanged("CellIndex");
        }

        /// <summary>
        /// Makes this the grid's selected cell, which moves the keyboard focus to it.
        /// </summary>
        public void Focus()
        {
            Parent.Parent.SelectedCell = this;
        }

        private void OnFrameValueChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
            OnPropertyChanged("IsConfigured");
            UpdateToolTip();
        }
    }
}
