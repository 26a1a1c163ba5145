/*
 * Opens the About dialog modally over the main window, with the application's default settings as
 * its data context.
 */
using PETWpf.Views.Dialogs;
using System.Windows;

namespace PETWpf.ViewModels.Commands
{
    class AboutCommand : MainWindowCommand
    {
        public AboutCommand(ViewModelBase vm) : base(vm) { }
        public override bool CanExecute(object parameter)
        {
            return base.CanExecute(parameter);
        }
        /// <summary>
        /// The dialog's result is ignored, because the dialog only displays information.
        /// </summary>
        public override void Execute(object parameter)
        {
            About w = new About()
            {
                Owner = Application.Current.MainWindow,
                DataContext = Properties.Settings.Default
            };
            w.ShowDialog();
        }
    }
}
