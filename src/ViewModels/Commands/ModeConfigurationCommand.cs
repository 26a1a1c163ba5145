/*
 * Shows the mode dialog over the main window for the grid's model. The command is enabled only
 * when the grid is not empty and nothing is playing.
 */
using PETWpf.Custom;
using PETWpf.Models;
using PETWpf.Properties;
using System.Windows;
using PETWpf.Utility;
using PETWpf.Views.Dialogs;
using PETWpf.ViewModels.Commands.CommandBases;

namespace PETWpf.ViewModels.Commands {
    class ModeConfigurationCommand : DataGridCommand {
        public ModeConfigurationCommand(ViewModelBase vm) : base(vm) {
        }

        public override bool CanExecute(object parameter) {
            return !ViewModel.IsEmpty && !ViewModel.Parent.IsPlaying;
        }

        public override void Execute(object parameter) {
            ModeConfiguration dlg = new ModeConfiguration() { Owner = Application.Current.MainWindow, DataContext = (new ModeConfigurationViewModel(ViewModel, ViewModel.Model)) };
            // A true result only marks the project modified; no undo entry is recorded here.
            if (dlg.ShowDialog() == true) {
                ViewModel.Parent.IsModified = true;
            }
        }
    }
}
