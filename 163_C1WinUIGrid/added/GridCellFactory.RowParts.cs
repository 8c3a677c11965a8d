// Written for the build: the parts of the data rows that FlexGrid's row removal walks (FlexGrid.Editing.cs), in no file.
using System;

namespace C1.WinUI.Grid
{
    public partial class GridCellFactory
    {
        /// <summary>
        /// The data rows frozen at the top (the grid's FrozenRows, at most all of them).
        /// </summary>
        internal int FrozenRows => Math.Max(0, Math.Min(CellsRowsCount, Grid?.FrozenRows ?? 0));

        /// <summary>
        /// The data rows frozen at the bottom; this edition of the grid freezes none.
        /// </summary>
        internal int FrozenTrailingRows => 0;

        /// <summary>
        /// The data rows that scroll: those after the frozen ones.
        /// </summary>
        internal int ScrollableRows => CellsRowsCount - FrozenRows - FrozenTrailingRows;
    }
}
