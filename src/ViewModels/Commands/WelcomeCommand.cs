/*
 * Shows the Welcome dialog modally over the main window and starts a new document when the dialog
 * is accepted. The command is disabled while the view model is playing.
 */
using System.Collections.Generic;
using PETWpf.Views.Dialogs;
using System.Windows;

namespace PETWpf.ViewModels.Commands
{
    class WelcomeCommand : MainWindowCommand
    {
        public WelcomeCommand(ViewModelBase vm) : base(vm) { }
        public override bool CanExecute(object parameter)
        {
            return !ViewModel.IsPlaying;
        }
        public override void Execute(object parameter)
        {
            Welcome w = new Welcome()
            {
                Owner = Application.Current.MainWindow,
                DataContext = ViewModel
            };
            bool? ret = w.ShowDialog();
            // NewCommand runs only for a true result, and a false or null result does nothing.
            if (ret.GetValueOrDefault(false) && ret.HasValue) ViewModel.NewCommand.Execute(null);
        }
    }
}
