/*
 * Keeps a grid's current cell and a view-model cell in step in both directions. When the grid's
 * current cell changes, FocusedCell is set to the matching DataGridCellViewModel. When FocusedCell
 * is set, the matching grid cell is found through the row and cell container generators and given
 * keyboard focus. The property callback runs the instance logic only when the dependency object is
 * the behavior itself.
 */
using System.Windows;
using System.Windows.Controls;
using PETWpf.Utility;
using System.Windows.Controls.Primitives;
using System;
using System.Windows.Interactivity;

namespace PETWpf.ViewModels.Behaviors
{
    public class DataGridBehavior : Behavior< DataGrid >
    {
        /// <summary>
        /// The property is registered as attached but is read and written through the instance
        /// wrapper below, and its default value is null.
        /// </summary>
        public static readonly DependencyProperty FocusedCellProperty = DependencyProperty.RegisterAttached(
                            "FocusedCell", typeof(object), typeof(DataGridBehavior), 
                            new UIPropertyMetadata(null, OnFocusedCellPropertyChanged));

        public object FocusedCell 
        { 
            get { return GetValue(FocusedCellProperty); }
            set { SetValue(FocusedCellProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            DataGrid grid = AssociatedObject;
            // The handler is removed in OnDetaching, so the grid holds no reference to a detached
            // behavior.
            grid.CurrentCellChanged += OnCurrentCellChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            DataGrid grid = AssociatedObject;
            grid.CurrentCellChanged -= OnCurrentCellChanged;
        }
        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            // Setting FocusedCell here also runs OnFocusedCellChanged, which focuses the same cell
            // again.
            FocusedCell = CellInfoToCellViewModel(grid.CurrentCell);
        }

        private DataGridCellViewModel CellInfoToCellViewModel(DataGridCellInfo cellInfo)
        {
            // The result is null when there is no current column or the row item is not a
            // DataGridItemViewModel.
            var item = cellInfo.Item as DataGridItemViewModel;

            if (cellInfo.Column == null)
            {
                return null;
            }

            if (item == null)
            {
                return null;
            }

            // The column's display position indexes the row's Cells list; for example, the third
            // visible column maps to Cells[2].
            return item.Cells[cellInfo.Column.DisplayIndex];
        }

        public void OnFocusedCellChanged(DependencyPropertyChangedEventArgs e)
        {
            DataGrid view = AssociatedObject;
            if (view != null)
            {
                // A null value, or a value of another type, changes no focus.
                DataGridCellViewModel cellInfo = e.NewValue as DataGridCellViewModel;
                if (cellInfo != null)
                {
                    int rowIndex = cellInfo.Parent.ItemIndex;
                    int cellIndex = cellInfo.CellIndex;
                    
                    // ContainerFromIndex gives null before row containers exist, so the focus
                    // waits until the generator reports ContainersGenerated.
                    if (view.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
                    {
                        EventHandler retry = null;
                        // The handler removes itself once the containers exist, then repeats the
                        // whole lookup with the same change arguments.
                        retry = (sender, args) =>
                        {
                            if (view.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                            {
                                view.ItemContainerGenerator.StatusChanged -= retry;
                                OnFocusedCellChanged(e);
                            }
                        };
                        view.ItemContainerGenerator.StatusChanged += retry;
                        return;
                    }
                    DataGridRow row = view.ItemContainerGenerator.ContainerFromIndex(rowIndex) as DataGridRow;
                    if (row != null)
                    {
                        // Cells are found inside the row's cells presenter, whose own generator
                        // maps CellIndex to a DataGridCell.
                        DataGridCellsPresenter presenter = VisualUtility.GetVisualChild<DataGridCellsPresenter>(row);
                        if (presenter != null)
                        {
                            DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(cellIndex) as DataGridCell;
                            if (cell != null)
                            {
                                cell.Focus();
                                return;
                            }
                        }
                    }
                    else
                    {
                        // This only writes a diagnostic; focus does not change when the row
                        // container is missing.
                        Console.Write("OnFocusedCellChanged : view.ItemContainerGenerator.ContainerFromIndex(rowIndex) returns null\r\n");
                    }
                }
            }
        }

        public static void OnFocusedCellPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Other dependency objects that carry the attached value are ignored.
            var behavior = d as DataGridBehavior;
            if (behavior != null)
            {
                behavior.OnFocusedCellChanged(e);
            }
        }

    }
}
