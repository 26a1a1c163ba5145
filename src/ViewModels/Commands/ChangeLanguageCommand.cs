using PETWpf.Models.Enumerations;

namespace PETWpf.ViewModels.Commands
{
    /// <summary>
    /// Switches the interface to the LANGUAGE given as parameter.
    /// </summary>
    class ChangeLanguageCommand : MainWindowCommand
    {
        public ChangeLanguageCommand(ViewModelBase vm) : base(vm) { }

        public override bool CanExecute(object parameter)
        {
            return parameter is LANGUAGE;
        }

        public override void Execute(object parameter)
        {
            ViewModel.Language = (LANGUAGE)parameter;
        }
    }
}
