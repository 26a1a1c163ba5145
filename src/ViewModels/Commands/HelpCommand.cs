using System;
using System.Diagnostics;
using System.IO;

namespace PETWpf.ViewModels.Commands
{
    /// <summary>
    /// Opens the help document that ships beside the program.
    /// </summary>
    class HelpCommand : MainWindowCommand
    {
        public HelpCommand(ViewModelBase vm) : base(vm) { }

        public override void Execute(object parameter)
        {
            string helpFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource", "Help.html");
            Process.Start(new ProcessStartInfo(helpFile) { UseShellExecute = true });
        }
    }
}
