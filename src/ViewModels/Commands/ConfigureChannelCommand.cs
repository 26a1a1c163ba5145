/*
 * Applies one channel configuration dialog to every selected grid row and records each row's
 * previous values for undo.
 */
using System.Collections.Generic;
using PETWpf.Views.Dialogs;
using System.Windows;
using System.Collections;

namespace PETWpf.ViewModels.Commands
{
    class ConfigureChannelCommand : DataGridCommand
    {
        public ConfigureChannelCommand(ViewModelBase vm) : base(vm) { }

        /// <summary>
        /// The command is enabled only for a non-empty selection list while the parent is not
        /// playing, and any other parameter type disables it.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            IList sourceViews = parameter as IList;
            if (sourceViews == null)
                return false;
            return sourceViews.Count > 0 && !ViewModel.Parent.IsPlaying;
        }

        public override void Execute(object parameter)
        {
            IList sourceViews = parameter as IList;
            if (sourceViews != null)
            {
                ChannelConfigurationViewModel cvm = new ChannelConfigurationViewModel(ViewModel, null);
                ChannelConfiguration dlg = new ChannelConfiguration()
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = cvm
                };
                // Rows change only if the dialog returned true and the dialog model reports a
                // change, so a cancel or null result does nothing.
                if ((dlg.ShowDialog().GetValueOrDefault(false)) == true && cvm.IsValueChanged)
                {
                    // Grouping the steps in one compound entry lets a single undo revert all
                    // selected rows together.
                    ViewModel.ActionHistory.BeginCompoundDo();
                    foreach (var obj in sourceViews)
                    {
                        var source = obj as DataGridItemViewModel;
                        // The memento is taken before the assignments below so that it holds the
                        // old values.
                        ViewModel.ActionHistory.Do(new Memento.ConfigureChannelCommandMemento(source, source.RepeatTimes, source.Interval, source.VolumeReduction));
                        // A null field in the dialog model leaves that value as it was on each
                        // row; for example, with only Interval set, each row keeps its own
                        // RepeatTimes and VolumeReduction.
                        if (cvm.RepeatTimes != null) source.RepeatTimes = cvm.RepeatTimes.Value;
                        if (cvm.Interval != null) source.Interval = cvm.Interval.Value;
                        if (cvm.VolumeReduction != null) source.VolumeReduction = cvm.VolumeReduction.Value;
                    }
                    ViewModel.ActionHistory.EndCompoundDo();
                    ViewModel.Parent.IsModified = true;
                }
            }
        }
    }
}
