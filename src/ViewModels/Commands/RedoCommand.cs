namespace PETWpf.ViewModels.Commands
{
    using PETWpf.ViewModels.Commands.Memento;

    /// <summary>
    /// 重做命令的命令类。
    /// </summary>
    internal class RedoCommand : DataGridCommand
    {
        /// <summary>
        /// Initializes a new instance of the RedoCommand class
        /// </summary>
        /// <param name="vm">ViewModel</param>
        public RedoCommand(ViewModelBase vm)
            : base(vm)
        {
        }

        /// <summary>
        /// 判断此命令是否可以执行。
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <returns>是否可以执行</returns>
        public override bool CanExecute(object parameter)
        {
            // Redo is disabled during playback so the grid cannot change while it plays.
            return this.ViewModel.ActionHistory.CanRedo && !this.ViewModel.Parent.IsPlaying;
        }

        /// <summary>
        /// 执行命令。
        /// </summary>
        /// <param name="parameter">参数</param>
        public override void Execute(object parameter)
        {
            this.ViewModel.ActionHistory.Redo();
            this.ViewModel.Parent.UpdateStatusBarInformation();
            // Redo always marks the document modified, even if it returns to the saved state.
            this.ViewModel.Parent.IsModified = true;
        }
    }
}
