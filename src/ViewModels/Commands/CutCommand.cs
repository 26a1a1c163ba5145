namespace PETWpf.ViewModels.Commands
{
    using PETWpf.Models;
    using PETWpf.ViewModels.Commands.Memento;
    using PETWpf.Utility.UndoRedo;

    /// <summary>
    /// 剪切命令的命令类。
    /// </summary>
    internal class CutCommand : DataGridCommand
    {
        /// <summary>
        /// Initializes a new instance of the CutCommand class
        /// </summary>
        /// <param name="vm">ViewModel</param>
        public CutCommand(ViewModelBase vm)
            : base(vm)
        {
        }

        /// <summary>
        /// 判断此命令是否可执行。
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <returns>是否可以执行</returns>
        public override bool CanExecute(object parameter)
        {
            // Cut is offered only when both copy and delete would be allowed for the same
            // parameter.
            return this.ViewModel.DeleteCommand.CanExecute(parameter) 
                && this.ViewModel.CopyCommand.CanExecute(parameter);
        }

        /// <summary>
        /// 执行命令。
        /// </summary>
        /// <param name="parameter">参数</param>
        public override void Execute(object parameter)
        {
            // Copy must run before delete so the clipboard gets the content before it is removed.
            // Copy receives SelectedIndex, while delete receives the original parameter.
            this.ViewModel.CopyCommand.Execute(this.ViewModel.SelectedIndex);
            this.ViewModel.DeleteCommand.Execute(parameter);
            this.ViewModel.Parent.IsModified = true;
        }
    }
}
