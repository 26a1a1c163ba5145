/*
 * Opens the frame dialog for the given cells and writes the entered repeat count and front and
 * back intervals into each cell, recording the old values as one compound undo step.
 */
using System.Collections.Generic;
using System.Windows;
using PETWpf.Views.Dialogs;
using PETWpf.ViewModels.Commands.CommandBases;

namespace PETWpf.ViewModels.Commands {
    class ConfigureFrameCommand : DataGridCommand {
        public ConfigureFrameCommand(ViewModelBase vm) : base(vm) {
        }

        public override bool CanExecute(object parameter) {
            IList<DataGridCellViewModel> cells = parameter as IList<DataGridCellViewModel>;
            if (cells == null) {
                return false;
            }
            // Only the first cell's row is checked for an exceedance channel.
            return cells.Count > 0 && !ViewModel.Parent.IsPlaying && !cells[0].Parent.IsExceedance;
        }

        public override void Execute(object parameter) {
            IList<DataGridCellViewModel> cells = parameter as IList<DataGridCellViewModel>;
            if (cells != null) {
                // The dialog view model reads the grid's own selected cells for its starting
                // values, while the values are applied to the cells passed in.
                FrameConfigurationViewModel frameConfig = new FrameConfigurationViewModel(ViewModel, null);
                FrameConfiguration dlg = new FrameConfiguration() { Owner = Application.Current.MainWindow, DataContext = frameConfig };
                // Cancelling, or confirming without a change, leaves the cells untouched and adds
                // no undo entry.
                if (dlg.ShowDialog() == true && frameConfig.IsValueChanged) {
                    ViewModel.ActionHistory.BeginCompoundDo();
                    foreach (DataGridCellViewModel cell in cells) {
                        // The memento takes the old values before they are overwritten; a null
                        // dialog value keeps each cell's own value.
                        ViewModel.ActionHistory.Do(new Memento.ConfigureFrameCommandMemento(cell, cell.RepeatTimes, cell.FrontInterval, cell.BackInterval));
                        if (frameConfig.RepeatTimes.HasValue) {
                            cell.RepeatTimes = frameConfig.RepeatTimes.Value;
                        }
                        if (frameConfig.BackInterval.HasValue) {
                            cell.BackInterval = frameConfig.BackInterval.Value;
                        }
                        if (frameConfig.FrontInterval.HasValue) {
                            cell.FrontInterval = frameConfig.FrontInterval.Value;
                        }
                        cell.Focus();
                    }
                    ViewModel.ActionHistory.EndCompoundDo();
                    ViewModel.Parent.IsModified = true;
                }
            }
        }
    }
}
