using PETWpf.ViewModels.Commands.CommandBases;

namespace PETWpf.ViewModels.Commands
{
    class MainWindowCommand : ViewModelCommandBase
    {
        public MainWindowCommand(ViewModelBase vm) : base(vm)
        {
        }

        /// <summary>
        /// Null when the command was built with a view model that is not a MainViewModel.
        /// </summary>
        protected MainViewModel ViewModel
        {
            get { return _viewModel as MainViewModel; }
        }
    }
}
