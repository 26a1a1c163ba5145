namespace PETWpf.ViewModels.Commands.Memento
{
    using PETWpf.Utility.UndoRedo;
    using PETWpf.ViewModels.Commands;
    using PETWpf.ViewModels;

    /// <summary>
    /// 配置してコマンド的命令备忘录类。
    /// </summary>
    internal class ConfigureFrameCommandMemento : DataGridCommandMemento
    {
        /// <summary>
        /// Repeat time
        /// </summary>
        private int _repeatTimes;

        /// <summary>
        /// Front interval
        /// </summary>
        private int _frontInterval;

        /// <summary>
        /// Back interval
        /// </summary>
        private int _backInterval;

        /// <summary>
        /// Initializes a new instance of the ConfigureFrameCommandMemento class.
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <param name="repeatTimes">Repeat time</param>
        /// <param name="frontInterval">Front interval</param>
        /// <param name="backInterval">Back interval</param>
        public ConfigureFrameCommandMemento(object parameter, int repeatTimes, int frontInterval, int backInterval)
            : base(parameter)
        {
            // These are the values to put back on Restore, not the cell's current ones.
            this._repeatTimes = repeatTimes;
            this._frontInterval = frontInterval;
            this._backInterval = backInterval;
        }

        /// <summary>
        /// 復元する命令。
        /// </summary>
        /// <param name="target">ターゲット</param>
        /// <returns>復元する场合は复原员</returns>
        public override IMemento<DataGridViewModel> Restore(DataGridViewModel target)
        {
            DataGridCellViewModel cell = this.Parameter as DataGridCellViewModel;
            // The cell's current values are captured before they are overwritten. The returned
            // memento therefore reverses this restore, which lets undo and redo swap. Parameter
            // must be a DataGridCellViewModel.
            IMemento<DataGridViewModel> memento = new ConfigureFrameCommandMemento(this.Parameter, cell.RepeatTimes, cell.FrontInterval, cell.BackInterval);
            cell.RepeatTimes = this._repeatTimes;
            cell.FrontInterval = this._frontInterval;
            cell.BackInterval = this._backInterval;

            // Focus moves to the changed cell so the restored values are visible.
            cell.Focus();
            return memento;
        }
    }
}
