/*
 * Deletes the text of selected grid cells as one undoable step and marks the document modified.
 * The command is disabled during playback.
 */
using System.Collections.Generic;
using PETWpf.Utility;
using GongSolutions.Wpf.DragDrop;
using System.Windows;
using PETWpf.Models;
using PETWpf.ViewModels.Commands.Memento;
using Microsoft.Win32;
using System.Collections;
using System.Windows.Controls;
using PETWpf.Properties;
using PETWpf.Views.Dialogs;
using Theme.Unofficial.ViewBase;
using System.Windows.Threading;

namespace PETWpf.ViewModels.Commands
{
    class DeleteCommand : DataGridCommand
    {
        public DeleteCommand(ViewModelBase vm) : base(vm) { }

        /// <summary>
        /// Enabled only when nothing is playing and at least one selected cell holds text. A
        /// selection of empty cells alone keeps it disabled.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            bool isValid = false;
            if (!this.ViewModel.Parent.IsPlaying)
            {
                foreach (var item in this.ViewModel.SelectedCells)
                {
                    if (item.Text != null)
                    {
                        isValid = true;
                        break;
                    }
                }
            }


            return isValid;
        }

        public override void Execute(object parameter)
        {

            // The cells come from the command parameter rather than from SelectedCells, and any
            // other parameter type does nothing.
            IList<DataGridCellViewModel> list = parameter as IList<DataGridCellViewModel>;
            if (list != null)
            {
                // Begin and End group every deletion into a single compound entry, so one undo
                // restores all the cells.
                ViewModel.ActionHistory.BeginCompoundDo();
                foreach (DataGridCellViewModel cell in list)
                {
                    if (cell.Text != null)
                    {
                        // The memento is recorded with the cell's text before UnregisterCell runs,
                        // so undo has the old text to put back.
                        ViewModel.ActionHistory.Do(new DeleteCommandMemento(cell, cell.Text));
                        ViewModel.UnregisterCell(cell);
                    }
                }
                ViewModel.ActionHistory.EndCompoundDo();
                ViewModel.Parent.IsModified = true;
            }
        }
    }
}
