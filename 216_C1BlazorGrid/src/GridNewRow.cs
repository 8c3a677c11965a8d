using C1.Blazor.Core;
using C1.Blazor.Grid;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents the row within <see cref="FlexGrid"/> for adding a new data item.
    /// </summary>
    public class GridNewRow : GridRow
    {
        private object _dataItem;
        private string _placeholder;

        internal GridNewRow() : base()
        {}

        /// <inheritdoc/>
        public override object DataItem => _dataItem;

        /// <summary>
        /// Gets or sets a value indicating the text shown in the middle of the row until a cell is in editing mode 
        /// or the user commits something in the row.
        /// </summary>
        public string Placeholder
        {
            get
            {
                return _placeholder;
            }
            set
            {
                _placeholder = value;
                Grid?.Refresh(GridCellType.Cell, new GridCellRange(Index, 0, Index, Grid.CellFactory.CellsColumnsCount));
            }
        }


        /// <inheritdoc/>
        protected internal override void PrepareCellStyle(GridCellType cellType, GridColumn column, C1Style style, C1Thickness internalBorders)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    // With no placeholder, or while editing or finishing, the row has the ordinary
                    // data row style.
                    if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                    {
                        base.PrepareCellStyle(cellType, column, style, internalBorders);
                        return;
                    }
                    // With the placeholder shown, base styling is skipped entirely for the merged
                    // cell.
                    break;

                case GridCellType.RowHeader:
                    // Also skips base styling; only the centring is set before editing.
                    if(EditingState == GridRowEditingState.None)
                    {
                        style.JustifyContent = C1StyleJustifyContent.Center;
                    }
                    break;
            }
        }

        /// <inheritdoc/>
        protected internal override RenderFragment GetCellContentRenderFragment(GridCellType cellType, GridColumn column)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    if (string.IsNullOrWhiteSpace(Placeholder) || EditingState == GridRowEditingState.Editing || EditingState == GridRowEditingState.Finishing)
                    {
                        return base.GetCellContentRenderFragment(cellType, column);
                    }
                    else
                    {
                        return new RenderFragment(builder =>
                        {
                            // Placeholder is inserted as markup unencoded, so HTML in it is
                            // rendered.
                            builder.AddMarkupContent(0, $"<i>{Placeholder}</i>");
                        });
                    }

                case GridCellType.RowHeader:
                    // The icon replaces the header only while the row is not being edited.
                    if (EditingState == GridRowEditingState.None)
                    {
                        return new RenderFragment(builder =>
                        {
                            builder.AddContent(0, Grid.NewRowIconTemplate ?? C1IconTemplate.Asterisk, new C1Style() { Width = C1GridControl.DefaultIconSize, Height = C1GridControl.DefaultIconSize, Color = ActualRowHeaderForeground });
                        });
                    }
                    break;
            }
            return base.GetCellContentRenderFragment(cellType, column);
        }

        /// <inheritdoc/>
        protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridColumn column)
        {
            if(cellType == GridCellType.Cell && !string.IsNullOrWhiteSpace(Placeholder))
            {
                // While Beginning, the placeholder cell stays merged; separate cells return from
                // Editing on.
                if(EditingState == GridRowEditingState.None || EditingState == GridRowEditingState.Beginning)
                {
                    return new GridCellRange(range.Row, 0, range.Row, Grid.Columns.Count - 1);
                }
            }
            return base.GetMergedRange(cellType, range, column);
        }
        internal override bool IsDataRow() => false;

        /// <summary>
        /// Gets a value indicating whether the edit mode of a cell in the row is allowed.
        /// </summary>
        /// <param name="column">The column containing the cell.</param>
        /// <returns>True if the cell can be edited; False otherwise.</returns>
        protected internal override bool AllowEditing(GridColumn column)
        {
            // Every column can be edited here, unlike the other special rows.
            return true;
        }

        /// <summary>
        /// Set the data item.
        /// </summary>
        /// <param name="dataItem">The data item.</param>
        internal void SetDataItem(object dataItem)
        {
            _dataItem = dataItem;
        }
    }
}
