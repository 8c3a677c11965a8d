#nullable enable
using C1.CodeGeneration;
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using System.Linq;
#if DOTNET || NETCORE
using Microsoft.UI.Xaml.Controls;
#else
using Control = C1.WinUI.Core.ControlBase;
#endif

namespace C1.WinUI.Grid
{
    /// <summary>
    ///  A checklist defined as a FlexGrid behavior.
    /// </summary>
    [C1BehaviorAttribute()]
    public class CheckListBehavior : C1Behavior<FlexGrid>, IDependencyObject
    {
        private FlexGrid Grid;
        private GridCheckBoxColumn CheckBoxColumn;

#region Properties

        [C1DependencyPropertyAttribute("string")]
        public static readonly DependencyProperty SelectionBindingProperty =
            C1.WinUI.Core.DependencyPropertyEx.Register<CheckListBehavior, string>("SelectionBinding", null, 
                (c, o, n) =>
                {
                    c.OnSelectionBindingChanged();
                });
        /// <summary>
        ///  The path to the data item property that will be used by the checklist to track item selection.
        /// </summary>
        public string? SelectionBinding
        {
            get { return (string?)GetValue(SelectionBindingProperty); }
            set { SetValue(SelectionBindingProperty, value); }
        }

        private void OnSelectionBindingChanged()
        {
            if (Grid != null)
            {
                RemoveColsWithBinding(SelectionBinding);
                CheckBoxColumn.Binding = SelectionBinding;
            }
        }
#endregion

        #region C1Behavior implementation
        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);
            Grid = grid;
            InitializeGrid();
        }

        protected override void OnDetachingFrom(FlexGrid grid)
        {
            FinalizeGrid();
            Grid = null;
            base.OnDetachingFrom(grid);
        }
        #endregion

        private void InitializeGrid()
        {
            Grid.AutoGeneratingColumn += OnAutoGeneratingColumn;
            RemoveColsWithBinding(SelectionBinding);
            double columnWidth = 80.0;
            CheckBoxColumn = new GridCheckBoxColumn() { Binding = SelectionBinding,
                                                        Width = new GridLength(columnWidth), 
                                                        AllowResizing = false, 
                                                        AllowDragging = false, 
                                                        AllowSorting = false, 
            };
            CheckBoxColumn.CellChecked += OnCellChecked;
            Grid.SelectionMode = GridSelectionMode.None;
            Grid.CellFactory = new CheckListCellFactory(this, Grid.CellFactory);
            Grid.Columns.Insert(0, CheckBoxColumn);
        }

        private void FinalizeGrid()
        {
            Grid.AutoGeneratingColumn -= OnAutoGeneratingColumn;
            CheckBoxColumn.CellChecked -= OnCellChecked;
        }

        private void OnAutoGeneratingColumn(object? sender, GridAutoGeneratingColumnEventArgs e)
        {
            if (e.Property.Name == SelectionBinding)
            {
                e.Cancel = true;
            }
        }

        private void RemoveColsWithBinding(string? binding)
        {
            var columns = Grid.Columns.Where(c => c.Binding == binding).ToArray();
            for (int i = 0; i < columns.Length; i++)
            {
                var column = columns[i];
                Grid.Columns.Remove(column);
            }
        }

        private void OnCellChecked(object? sender, GridCellCheckedEventArgs e)
        {
            if (e.CellType == GridCellType.Cell)
            {
                var gridRow = Grid.Rows[e.CellRange.Row];
                CheckBoxColumn.SetCellValue(gridRow.DataItem, e.IsChecked);
                Grid.Refresh();
                e.Cancel = true;
            }
        }
    }
}
