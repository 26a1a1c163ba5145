using PETWpf.Utility.UndoRedo;

namespace PETWpf.ViewModels.Commands.Memento
{
    /// <summary>
    /// Undo record for a channel's values. Restore puts the stored values back and returns a
    /// record of the values it replaced, so undo and redo use the same class.
    /// </summary>
    class ConfigureChannelCommandMemento : DataGridCommandMemento
    {
        private int _repeatTimes;
        private int _interval;
        private int _volumeReduction;

        public ConfigureChannelCommandMemento(object parameter, int repeatTimes, int interval, int volumeReduction)
            : base(parameter)
        {
            _repeatTimes = repeatTimes;
            _interval = interval;
            _volumeReduction = volumeReduction;
        }

        public override IMemento<DataGridViewModel> Restore(DataGridViewModel target)
        {
            DataGridItemViewModel row = Parameter as DataGridItemViewModel;
            IMemento<DataGridViewModel> memento = new ConfigureChannelCommandMemento(Parameter, row.RepeatTimes, row.Interval, row.VolumeReduction);
            row.RepeatTimes = _repeatTimes;
            row.Interval = _interval;
            row.VolumeReduction = _volumeReduction;

            row.Focus();
            return memento;
        }
    }
}
