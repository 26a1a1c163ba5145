/*
 * Backs a mode configuration dialog with three combo box lists built from the playlist's hardware
 * type. Each list maps a display name to a numeric value stored in the playlist configuration.
 * Display names come from application resources keyed by the collection key, falling back to the
 * key itself. Combo indices turn into model values by position in each dictionary. UpdateSource
 * pushes the three combo bindings into the model before closing the dialog. Setting the selected
 * signal input mode name re-evaluates whether sound suppression applies to that mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PETWpf.ViewModels.Commands.CommandBases;
using PETWpf.Models;
using PETWpf.Views.Dialogs;
using System.Windows.Controls.Primitives;
using System.Windows;

namespace PETWpf.ViewModels
{
    class ModeConfigurationViewModel : ViewModelBase
    {
        private string _selectedSignalInputModeName;
        private Dictionary<string, int> _signalInputModeItems = new Dictionary<string, int>();
        private Dictionary<string, int> _operationModeItems = new Dictionary<string, int>();
        private Dictionary<string, int> _soundSuppressValueItems = new Dictionary<string, int>();
        /// <summary>
        /// Maps a signal input mode index to whether that mode supports sound suppression.
        /// </summary>
        private Dictionary<int, bool> _isSuppressSupported = new Dictionary<int, bool>();

        public ModeConfigurationViewModel(ViewModelBase parent, ModelBase model) : base(parent, model)
        {
            UpdateSourceCommand = new RelayCommand<ModeConfiguration>(UpdateSource);
            foreach (var kv in Model.HardwareType.SignalInputModeCollection)
            {
                string name = Application.Current.Resources[kv.Key] as string;
                // Display names are dictionary keys, so two entries that resolve to the same name
                // make Add throw.
                _signalInputModeItems.Add(name == null ? kv.Key : name, kv.Value.ModeIndex);
                _isSuppressSupported.Add(kv.Value.ModeIndex, kv.Value.IsSupportSuppress);
            }
            foreach (var kv in Model.HardwareType.OperationModeCollection)
            {
                string name = Application.Current.Resources[kv.Key] as string;
                _operationModeItems.Add(name == null ? kv.Key : name, kv.Value);
            }
            foreach (var kv in Model.HardwareType.SoundSuppressValueCollection)
            {
                string name = Application.Current.Resources[kv.Key] as string;
                _soundSuppressValueItems.Add(name == null ? kv.Key : name, kv.Value);
            }
        }

        public IList<string> SignalInputModeItems { get { return _signalInputModeItems.Keys.ToList(); } }
        public IList<string> OperationModeItems { get { return _operationModeItems.Keys.ToList(); } }
        public IList<string> SoundSuppressValueItems { get { return _soundSuppressValueItems.Keys.ToList(); } }

        public int SignalInputModeIndex
        {
            // A Dictionary's Keys and Values enumerate in matching order, so a combo index lines
            // up with both lists. For example, values [0, 2, 5] with SignalInputMode 5 give index
            // 2, and a value not in the list gives -1.
            get { return _signalInputModeItems.Values.ToList().IndexOf(Model.Configuration.SignalInputMode); }
            set
            {
                // A value of -1 (no selection) leaves the model unchanged, while index 1 in the
                // example above would store 2.
                if (value != -1)
                    Model.Configuration.SignalInputMode = _signalInputModeItems.Values.ToList()[value];
            }
        }
        public int OperationModeIndex
        {
            get { return _operationModeItems.Values.ToList().IndexOf(Model.Configuration.OperationMode); }
            set
            {
                if (value != -1)
                    Model.Configuration.OperationMode = _operationModeItems.Values.ToList()[value];
            }
        }
        public int SoundSuppressValueIndex
        {
            get { return _soundSuppressValueItems.Values.ToList().IndexOf(Model.Configuration.SoundSuppressValue); }
            set
            {
                if (value != -1)
                    Model.Configuration.SoundSuppressValue = _soundSuppressValueItems.Values.ToList()[value];
            }
        }

        public string SelectedSignalInputModeName
        {
            get { return _selectedSignalInputModeName; }
            // Raises the change for IsSuppressSupported, which depends on this name, rather than
            // for the name itself.
            set { _selectedSignalInputModeName = value; OnPropertyChanged("IsSuppressSupported"); }
        }
        public bool IsSuppressSupported
        {
            get
            {
                if (_selectedSignalInputModeName != null)
                {
                    // The dictionary indexer throws if the name is not one of the listed display
                    // names.
                    int index = _signalInputModeItems[_selectedSignalInputModeName];
                    if (index != -1)
                        return _isSuppressSupported[index];
                }
                return false;
            }
        }

        public RelayCommand<ModeConfiguration> UpdateSourceCommand { get; private set; }

        private void UpdateSource(ModeConfiguration view)
        {
            // Explicitly pushes each combo box's SelectedIndex through its binding into the index
            // setters above, then closes the dialog with a true result.
            view.comboBox1.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();
            view.comboBox2.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();
            view.comboBox3.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();
            view.DialogResult = true;
            view.Close();
        }

        /// <summary>
        /// Null if the model passed in is not a PlaylistModel, and the constructor dereferences it
        /// at once.
        /// </summary>
        private PlaylistModel Model { get { return _model as PlaylistModel; } }
    }
}
