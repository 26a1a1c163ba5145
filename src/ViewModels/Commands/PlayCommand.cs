/*
 * Toggles playback: it starts the player on the selected row or cell, or stops it when it is
 * already playing.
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
    class PlayCommand : MainWindowCommand
    {
        public PlayCommand(ViewModelBase vm) : base(vm) { }

        public override bool CanExecute(object parameter)
        {
            // While playing, the command stays enabled so that it can stop. Otherwise a
            // SelectedIndex of -1 means no row is selected, and exactly one valid cell with text
            // is required; with a row selected, exactly one non-null item is required.
            if (!ViewModel.IsPlaying)
            {
                if (this.ViewModel.DataGridViewModel.SelectedIndex == -1)
                {
                    return this.ViewModel.DataGridViewModel.SelectedCells.Count == 1 &&
                        this.ViewModel.DataGridViewModel.SelectedCells[0].Text != null &&
                        this.ViewModel.DataGridViewModel.SelectedCells[0].IsValid;
                }
                else
                {
                    return (this.ViewModel.DataGridViewModel.SelectedItems.Count == 1 &&
                        !this.ViewModel.DataGridViewModel.SelectedItem.IsNull);
                }
            }
            else
            {
                return true;
            }

        }

        public override void Execute(object parameter)
        {
            // Set on every run, so the player always resolves names against the temporary folder.
            ViewModel.Player.AudioFolderRoot = DirectoryUtility.AbsoluteTemporayFolder;
            if (!ViewModel.IsPlaying)
            {
                // A selected row wins over selected cells, and resetRepeat true starts the repeat
                // counts afresh.
                if (this.ViewModel.DataGridViewModel.SelectedIndex != -1)
                    this.ViewModel.Player.Play(this.ViewModel.DataGridViewModel.SelectedItem.Model, true);
                else
                    this.ViewModel.Player.Play(this.ViewModel.DataGridViewModel.SelectedCells[0].Model, true);

            }
            else
            {
                // Stopping here also clears IsPlaying, which makes the command's start branch
                // available again.
                ViewModel.Player.Stop();
                ViewModel.IsPlaying = false;
            }

        }
    }
}
