/*
 * Exports the data grid to a CSV file chosen through a save dialog, picking the field separator
 * from the system default language. CanExecute requires a non-empty grid. Execute asks for a path
 * and passes it, with the separator, to the view model's ExportCSV.
 */
namespace PETWpf.ViewModels.Commands
{
    using Microsoft.Win32;
    using System;
    using System.Windows;
    using System.Runtime.InteropServices;
    using System.IO;

    /// <summary>
    /// MainWindow的ExportCVSCommand类。
    /// </summary>
    internal class ExportCSVCommand : MainWindowCommand
    {
        /// <summary>
        /// Win32 call that returns the system default language identifier as a 16-bit LANGID.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern UInt16 GetSystemDefaultLangID (); 
        /// <summary>
        /// Compared with the full LANGID, so only this exact value switches to a semicolon; any
        /// other value gives a comma.
        /// </summary>
        private static int LANG_FRENCH = 1036;
        
        
        /// <summary>
        /// Initializes a new instance of the ExportCSVCommand class
        /// </summary>
        /// <param name="vm">ViewModel</param>
        public ExportCSVCommand(ViewModelBase vm) : base(vm)
        {
        }

        /// <summary>
        /// このコマンドが実行できるかどうかの判断。
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <returns>実行できるかどうか</returns>
        public override bool CanExecute(object parameter)
        {
            // Export is offered only when the grid holds data.
            return !this.ViewModel.DataGridViewModel.IsEmpty;
        }

        /// <summary>
        /// 执行命令。
        /// </summary>
        /// <param name="parameter">参数</param>
        public override void Execute(object parameter)
        {
            // 开库文件对话框
            SaveFileDialog fileDlg = new SaveFileDialog();
            fileDlg.FileName = "file";
            fileDlg.DefaultExt = ".csv";
            fileDlg.Filter = @"Comma Separated Value File|*.csv";

            fileDlg.RestoreDirectory = true;
            fileDlg.ValidateNames = true;

            // ShowDialog returns true only when the user confirms a file name; on cancel it
            // returns false and nothing is written.
            bool? result = fileDlg.ShowDialog();

            if (result == true && result.HasValue)
            {
                //获取当前系统的默认语言ID,如果为French into ";" else "," 
                if (GetSystemDefaultLangID() == LANG_FRENCH)
                {
                    // A semicolon is used because French number formatting uses the comma as the
                    // decimal separator.
                    this.ViewModel.ExportCSV(fileDlg.FileName, ';');
                }
                else
                {
                    this.ViewModel.ExportCSV(fileDlg.FileName, ',');
                }

            }
        }
    }
}
