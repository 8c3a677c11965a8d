namespace C1.WinUI.Grid
{
    /// <summary>
    /// Specifies the type of selection allowed in a <see cref="C1FlexGrid"/>.
    /// </summary>
    public enum GridSelectionMode
    {
        /// <summary>
        /// No selection is allowed.
        /// </summary>
        None,
        /// <summary>
        /// One cell is selected, and it can be a merged cell. Each time the user selects a cell, the previous selection is lost.
        /// </summary>
        Cell,
        /// <summary>
        /// A rectangular range of cells is selected. The active range of cells is extended each time the user holds the SHIFT key and clicks another cell. Each time the user selects a new range, the previous selection is lost.
        /// </summary>
        CellRange,
        /// <summary>
        /// A full row is selected. Each time the user selects a row, the previous selection is lost.
        /// </summary>
        Row,
        /// <summary>
        /// One or more full rows are selected. The active range of rows is extended each time the user holds the SHIFT key and clicks another row. The selection is extended when the user selects more rows by holding the CTRL key while clicking a empty cell. Each time the user selects a new set of rows, the previous selection is lost.
        /// </summary>
        RowRange,
        /// <summary>
        /// A full column is selected. Each time the user selects a column, the previous selection is lost.
        /// </summary>
        Column,
        /// <summary>
        /// One or more full columns are selected. The active range of columns is extended each time the user holds the SHIFT key and clicks another column. The selection is extended when the user selects more columns by holding the CTRL key while clicking a empty cell. Each time the user selects a new set of columns, the previous selection is lost.
        /// </summary>
        ColumnRange,
        // The names the FlexGrid layer (163) uses: Range for CellRange, ListBox for its row-by-row mode, which this
        // grid control layer selects as RowRange.
        Range = CellRange,
        ListBox = RowRange
    }
}
