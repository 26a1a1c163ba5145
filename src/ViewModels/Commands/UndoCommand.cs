/*
 * Undoes the last recorded grid action, but only while no playback is running.
 */
using PETWpf.Utility;
using GongSolutions.Wpf.DragDrop;
using System.Windows;
using PETWpf.Models;
using PETWpf.ViewModels.Commands.Memento;
using Microsoft.Win32;
using System.Windows.Controls;
using PETWpf.Properties;
using PETWpf.Views.Dialogs;
using Theme.Unofficial.ViewBase;
using System.Windows.Threading;

namespace PETWpf.ViewModels.Commands
{
    class UndoCommand : DataGridCommand
    {
        public UndoCommand(ViewModelBase vm) : base(vm) { }

        public override bool CanExecute(object parameter)
        {
            return this.ViewModel.ActionHistory.CanUndo && !this.ViewModel.Parent.IsPlaying;
        }

        /// <summary>
        /// After the undo, the status bar is refreshed and the document is marked modified
        /// unconditionally.
        /// </summary>
        public override void Execute(object parameter)
        {
            this.ViewModel.ActionHistory.Undo();
            this.ViewModel.Parent.UpdateStatusBarInformation();
            this.ViewModel.Parent.IsModified = true;
        }
    }
}
