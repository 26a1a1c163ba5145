/*
 * Backs a dialog that edits repeat times, volume reduction and interval for all rows selected in a
 * data grid at once. The constructor sums each value over the selection. It keeps the average only
 * when every row matches the first row, and otherwise stores null to mark a mixed value. Setters
 * ignore null and note whether a value moved from its starting value. UpdateSource pushes the
 * dialog's bindings into these properties, then closes the dialog with a positive result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using PETWpf.Models;
using PETWpf.ViewModels.Commands;
using PETWpf.ViewModels.Commands.CommandBases;
using PETWpf.Utility;
using PETWpf.Views;
using PETWpf.Views.Dialogs;
using Xceed.Wpf.Toolkit.Primitives;

namespace PETWpf.ViewModels
{
    class ChannelConfigurationViewModel : ViewModelBase
    {
        /// <summary>
        /// These start at zero so the constructor can add each row's value; after construction,
        /// null means the selected rows differ.
        /// </summary>
        private int? _repeatTimes = 0;
        private int? _volumeReduction = 0;
        private int? _interval = 0;

        private IList<DataGridItemViewModel> _selectedItems;

        public ChannelConfigurationViewModel(ViewModelBase parent, ModelBase model) : base(parent, model)
        {
            // The parent must be a DataGridViewModel, whose current selection supplies the rows
            // being edited.
            _selectedItems = (parent as DataGridViewModel).SelectedItems;
            foreach (var item in _selectedItems)
            {
                _repeatTimes += item.RepeatTimes;
                _volumeReduction += item.VolumeReduction;
                _interval += item.Interval;
            }

            // Make sure all the selected items are the same value.
            var r = _repeatTimes;
            // Each value is compared with the first row's; a null marks a mixed selection.
            if (_selectedItems.Any(x => x.RepeatTimes != _selectedItems[0].RepeatTimes) || r == null)
                _repeatTimes = null;
            else _repeatTimes = _repeatTimes / _selectedItems.Count;

            // With two rows both at 3, the sum 6 is divided by 2 to give 3; with rows at 3 and 5,
            // the value becomes null.
            var v = _volumeReduction;
            if (_selectedItems.Any(x => x.VolumeReduction != _selectedItems[0].VolumeReduction) || v == null)
                _volumeReduction = null;
            else _volumeReduction = _volumeReduction / _selectedItems.Count;

            var i = _interval;
            if (_selectedItems.Any(x => x.Interval != _selectedItems[0].Interval) || i == null)
                _interval = null;
            else _interval = _interval / _selectedItems.Count;

            // The command receives the dialog view itself, so UpdateSource can reach its controls
            // and close it.
            UpdateSourceCommand = new RelayCommand<ChannelConfiguration>(UpdateSource);
            // Starts false, so only later setter calls with a non-null value can mark a change.
            IsValueChanged = false;
        }

        /// <summary>
        /// Once true it stays true, because the setters recompute it only while it is false.
        /// </summary>
        public bool IsValueChanged { get; private set; }

        public int? RepeatTimes
        {
            get
            {
                return _repeatTimes;
            }
            set
            {
                // A null coming from the binding is ignored, and the previous value is kept.
                if (value != null)
                {
                    // A mixed (null) starting value counts as changed even when the new value
                    // equals one row's value.
                    if (false == IsValueChanged)
                        IsValueChanged = _repeatTimes != value.Value || _repeatTimes == null ? true : false;
                    _repeatTimes = value.Value;
                }
            }
        }
        
        public int? VolumeReduction
        {
            get
            {
                return _volumeReduction;
            }
            set
            {
                if (value != null)
                {
                    if (false == IsValueChanged)
                        IsValueChanged = _volumeReduction != value.Value || _volumeReduction == null ? true : false;
                    _volumeReduction = value.Value;
                }
            }
        }

        public int? Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                if (value != null)
                {
                    if (false == IsValueChanged)
                        IsValueChanged = _interval != value.Value || _interval == null ? true : false;
                    _interval = value.Value;
                }
            }
        }

        public RelayCommand<ChannelConfiguration> UpdateSourceCommand { get; private set; }

        #region Update source

        private void UpdateSource(ChannelConfiguration view)
        {
            // The three bindings are pushed explicitly, so edits reach the view model only when
            // confirmed here. The slider cannot show a mixed (null) value, so it is pushed only
            // when the user moved it.
            view.repeatTimesSpinBox.GetBindingExpression(UpDownBase<decimal?>.ValueProperty).UpdateSource();
            view.intervalSpinBox.GetBindingExpression(UpDownBase<decimal?>.ValueProperty).UpdateSource();
            var volume = view.volumeReductionSilder.GetBindingExpression(Slider.ValueProperty);
            if (volume.IsDirty)
                volume.UpdateSource();

            // A true DialogResult tells the code that opened the dialog that the edits were
            // confirmed.
            view.DialogResult = true;
            view.Close();
        }

        #endregion
    }
}
