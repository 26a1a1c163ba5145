/*
 * View model for the frame dialog. It holds the repeat count and the front and back intervals
 * shared by the grid's selected cells. The constructor takes a copy of the selection and sets each
 * field to the common value, or to null when the cells differ. Setters ignore null and raise
 * IsValueChanged. UpdateSourceCommand pushes the spin box values into these properties and then
 * closes the dialog with a true result. ConfigureFrameCommand then checks IsValueChanged and
 * applies only the non-null values.
 */
using System.Collections.Generic;
using System.Linq;
using PETWpf.Models;
using PETWpf.ViewModels.Commands;
using System.Windows;
using PETWpf.Properties;
using PETWpf.Custom;
using PETWpf.Views.Dialogs;
using PETWpf.Utility;
using PETWpf.ViewModels.Commands.CommandBases;

namespace PETWpf.ViewModels {
    class FrameConfigurationViewModel : ViewModelBase {
        public FrameConfigurationViewModel(ViewModelBase parent, ModelBase model) : base(parent, model) {
            // The parent must be a DataGridViewModel, or this line throws a
            // NullReferenceException. ToList copies the selection, so later selection changes have
            // no effect here.
            _selectedCells = (parent as DataGridViewModel).SelectedCells.ToList();
            foreach (var item in this._selectedCells) {
                // The sums are divided back by the count when all cells agree; for example three
                // cells with a repeat count of 2 give 6 / 3 = 2. With no selected cells the
                // division is by zero and throws.
                this._repeatTimes += item.RepeatTimes;
                this._backInterval += item.BackInterval;
                this._frontInterval += item.FrontInterval;
            }
            // for element in repeat_times have different value, hide these text box.
            if (this._selectedCells.Any(c => c.RepeatTimes != this._selectedCells[0].RepeatTimes)) {
                // Null marks a field whose cells hold different values.
                this._repeatTimes = null;
            } else {
                this._repeatTimes /= this._selectedCells.Count;
            }
            if (this._selectedCells.Any(c => c.FrontInterval != this._selectedCells[0].FrontInterval)) {
                this._frontInterval = null;
            } else {
                this._frontInterval /= this._selectedCells.Count;
            }
            if (this._selectedCells.Any(c => c.BackInterval != this._selectedCells[0].BackInterval)) {
                this._backInterval = null;
            } else {
                this._backInterval /= this._selectedCells.Count;
            }

            this.UpdateSourceCommand = new RelayCommand<FrameConfiguration>(this.UpdateSource);
            this.IsValueChanged = false;
        }

        #region private member
        private IList<DataGridCellViewModel> _selectedCells = null;
        private int? _repeatTimes = 0;
        private int? _frontInterval = 0;
        private int? _backInterval = 0;
        #endregion

        #region public member
        public int? RepeatTimes {
            get {
                return _repeatTimes;
            }
            set {
                // A null entry is ignored, so a field left empty keeps its current value.
                if (value != null) {
                    if (!IsValueChanged) {
                        // The flag is set once and stays set: with 2 stored, entering 5 sets it,
                        // and a later change back to 2 does not clear it. A stored null always
                        // counts as a change.
                        IsValueChanged = (_repeatTimes != value.Value || _repeatTimes == null);
                    }
                    _repeatTimes = value.Value;
                }
            }
        }

        public int? FrontInterval {
            get {
                return _frontInterval;
            }
            set {
                if (value != null) {
                    if (!IsValueChanged) {
                        IsValueChanged = (_frontInterval != value.Value || _frontInterval == null);
                    }
                    _frontInterval = value.Value;
                }
            }
        }

        public int? BackInterval {
            get {
                return _backInterval;
            }
            set {
                if (value != null) {
                    if (!IsValueChanged) {
                        IsValueChanged = (_backInterval != value.Value || _backInterval == null);
                    }
                    _backInterval = value.Value;
                }
            }
        }

        public bool IsValueChanged {
            get;
            private set;
        }

        public RelayCommand<FrameConfiguration> UpdateSourceCommand { get; private set; }

        /// <summary>
        /// The values are pushed before DialogResult is set, so the properties are already final
        /// when ShowDialog returns to ConfigureFrameCommand.
        /// </summary>
        private void UpdateSource(FrameConfiguration view) {
            var be = view.repeatTimesSpinBox.GetBindingExpression(Xceed.Wpf.Toolkit.Primitives.UpDownBase<decimal?>.ValueProperty);
            be.UpdateSource();


            be = view.frontIntervalSpinBox.GetBindingExpression(Xceed.Wpf.Toolkit.Primitives.UpDownBase<decimal?>.ValueProperty);
            be.UpdateSource();

            be = view.backIntervalSpinBox.GetBindingExpression(Xceed.Wpf.Toolkit.Primitives.UpDownBase<decimal?>.ValueProperty);
            be.UpdateSource();

            // close window
            view.DialogResult = true;
            view.Close();
        }
        #endregion
    }
}
