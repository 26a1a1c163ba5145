/*
 * Gives data grid commands their view model already cast to DataGridViewModel.
 */
using PETWpf.ViewModels.Commands.CommandBases;

namespace PETWpf.ViewModels.Commands
{
    class DataGridCommand : ViewModelCommandBase
    {
        public DataGridCommand(ViewModelBase vm) : base(vm)
        {
        }

        protected DataGridViewModel ViewModel
        {
            // This is null when the command was built with another view model type.
            get { return _viewModel as DataGridViewModel; }
        }
    }
    
}
