namespace PETWpf.ViewModels.Commands.Memento
{
    using PETWpf.Utility.UndoRedo;

    /// <summary>
    /// 削除コマンド的命令备忘录类。
    /// </summary>
    internal class DeleteCommandMemento : DataGridCommandMemento
    {
        /// <summary>
        /// 選択メッセージファイル
        /// </summary>
        private string _fileName;

        /// <summary>
        /// Initializes a new instance of the DeleteCommandMemento class.
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <param name="fileName">選択メッセージファイル</param>
        public DeleteCommandMemento(object parameter, string fileName)
            : base(parameter)
        {
            this._fileName = fileName;
        }

        /// <summary>
        /// 復元する命令。
        /// </summary>
        /// <param name="target">ターゲット</param>
        /// <returns>復元する场合は复原员</returns>
        public override IMemento<DataGridViewModel> Restore(DataGridViewModel target)
        {
            // Redoing this undo goes through a SelectMP3CommandMemento carrying the same file
            // name, so redo re-applies the deletion via that memento.
            IMemento<DataGridViewModel> memento = new SelectMP3CommandMemento(this.Parameter, this._fileName, null);

            DataGridCellViewModel cell = this.Parameter as DataGridCellViewModel;
            // Puts the deleted file back into the cell it came from. Parameter must be a
            // DataGridCellViewModel.
            target.RegisterCell(cell, this._fileName, false);

            cell.Focus();
            return memento;
        }
    }
}
