/*
 * Turns a FlexGrid into a check list. A checkbox column bound to the SelectionBinding property is
 * inserted first, the grid's own selection is switched off, and checked rows are painted with the
 * grid's selection colors. Attaching wires up the column, a filter on column auto-generation and a
 * wrapping cell factory. A checkbox click writes straight into the row's data item and refreshes
 * the grid, and the cell factory then reads that value back to choose each row's style. Changing
 * SelectionBinding while attached rebinds the same column.
 */
using C1.Blazor.Core;
using C1.Blazor.Core.Licensing;
using C1.Blazor.Core.Util;
using C1.Blazor.Grid;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// The <see cref="CheckListBehavior"/> class provides checkbox column that uses <see cref="GridCellType.Cell"/> mode for editing
    /// that allows to select multiple items by clicking on sinle cell and support persistent selection.
    /// </summary>
    [C1.CodeGeneration.C1Behavior]
    public class CheckListBehavior : C1Behavior<FlexGrid>, IDependencyObject
    {
        /// <summary>
        /// The attached grid; null before attaching and after detaching, which
        /// OnSelectionBindingChanged checks before touching the grid.
        /// </summary>
        private FlexGrid Grid;
        /// <summary>
        /// Created in InitializeGrid and kept as the column bound to SelectionBinding, including
        /// after the binding changes.
        /// </summary>
        private GridCheckBoxColumn CheckBoxColumn;
        [C1.CodeGeneration.C1DependencyProperty]
        private string _selectionBinding;

        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);
            this.Grid = grid;
            InitializeGrid();
        }

        protected override void OnDetachingFrom(FlexGrid grid)
        {
            FinalizeGrid();
            this.Grid = null;
            base.OnDetachingFrom(grid);
        }

        private void InitializeGrid()
        {
            // Cancels auto-generation of a column for the selection property, so that property
            // appears only through the checkbox column inserted below.
            Grid.AutoGeneratingColumn += OnAutoGeneratingColumn;
            // Removes any column already bound to the selection property, for the same reason.
            RemoveColsWithBinding(SelectionBinding);

            // create and insert checkbox column.
            var width = 80;
            CheckBoxColumn = new GridCheckBoxColumn() 
            { 
                Binding = SelectionBinding, 
                Width = new GridLength(width),
                AllowResizing = false,
                AllowDragging = false,
                AllowSorting = false,
            };
            CheckBoxColumn.CellChecked += OnCellChecked;

            // Row selection is turned off because the checked state takes its place; the cell
            // factory reuses the selection colors for checked rows.
            Grid.SelectionMode = GridSelectionMode.None;
            // Wraps the current factory rather than replacing it, so its styling still runs before
            // the check-list highlight is applied.
            Grid.CellFactory = new CheckListCellFactory(this, Grid.CellFactory);
            Grid.Columns.Insert(0, CheckBoxColumn);
        }

        private void FinalizeGrid()
        {
            // Removes only the two handlers that InitializeGrid added.
            Grid.AutoGeneratingColumn -= OnAutoGeneratingColumn;
            CheckBoxColumn.CellChecked -= OnCellChecked;
        }

        private void OnAutoGeneratingColumn(object sender, GridAutoGeneratingColumnEventArgs e)
        {
            if (e.Property.Name == SelectionBinding)
                e.Cancel = true;
        }

        private void RemoveColsWithBinding(string binding)
        {
            // ToArray snapshots the matches so that removing them does not change the sequence
            // being enumerated.
            var cols = Grid.Columns.Where(c => c.Binding == binding).ToArray();
            foreach (var col in cols)
            {
                Grid.Columns.Remove(col);
            }
        }

        private void OnCellChecked(object sender, GridCellCheckedEventArgs e)
        {
            // Only data cells are handled here; checkbox events for other cell types fall through
            // to the column's default handling.
            if (e.CellType == GridCellType.Cell)
            {
                var row = Grid.Rows[e.CellRange.Row];
                // Writes the new state to the row's data item through the column's binding.
                this.CheckBoxColumn.SetCellValue(row.DataItem, e.IsChecked);

                // Repaints the grid so the row gains or loses the highlight applied in
                // PrepareCellStyle.
                Grid.Refresh();

                // Cancel is set after the value has already been stored, so the event's default
                // handling does not apply the change a second time.
                e.Cancel = true;
            }
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        [Parameter]
        public string SelectionBinding
        {
            get { return (string)GetValue(SelectionBindingProperty); }
            set { SetValue(SelectionBindingProperty, value); }
        }

        private void OnSelectionBindingChanged()
        {
            if (Grid != null)
            {
                // Runs before the rebinding, so the checkbox column, which still holds the old
                // binding, is not among the removed columns.
                RemoveColsWithBinding(SelectionBinding);
                CheckBoxColumn.Binding = SelectionBinding;
            }
        }

        /// <summary>
        /// The default is null, and every change is routed to OnSelectionBindingChanged.
        /// </summary>
        public static readonly DependencyProperty SelectionBindingProperty = DependencyPropertyEx.Register<CheckListBehavior, string>(
            "SelectionBinding",
            null,
            null,
            (c, o, n) => c.OnSelectionBindingChanged(),
            false);
    }

    /// <summary>
    /// Cell factory that paints checked rows with the grid's selection colors after the wrapped
    /// factory has prepared the style.
    /// </summary>
    internal class CheckListCellFactory : GridWrapCellFactory
    {
        private CheckListBehavior _behavior;

        public CheckListCellFactory(CheckListBehavior behavior, GridCellFactory innerFactory) : base(innerFactory)
        {
            this._behavior = behavior;
        }

        public override void PrepareCellStyle(GridCellType cellType, GridCellRange range, C1Style style, C1Thickness internalBorders)
        {
            base.PrepareCellStyle(cellType, range, style, internalBorders);
            if(cellType == GridCellType.Cell)
            {
                var row = Grid.Rows[range.Row];
                // Reads this row's checkbox value from the column indexed by the SelectionBinding
                // string; a null or non-bool value counts as unchecked.
                if((Grid.Columns[_behavior.SelectionBinding].GetCellValue(GridCellType.Cell, row) as bool?).GetValueOrDefault())
                {
                    style.BackgroundColor = Grid.SelectionBackground;
                    style.Color = Grid.SelectionForeground;
                }
            }
        }

        public override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridCellRange range)
        {
            return base.GetCellContentRenderFragment(cellType, range);
        }
    }
}
