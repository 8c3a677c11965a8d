namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Indicates how users can resize rows and columns.
    /// </summary>
    public enum AllowUserResizeSettings
    {
        /// <summary>
        /// Cannot be resized by dragging borders between cells.
        /// </summary>
        flexResizeNone,
        /// <summary>
        /// Column width can be changed by dragging the borders.
        /// </summary>
        flexResizeColumns,
        /// <summary>
        /// Row height can be changed by dragging the borders between rows.
        /// </summary>
        flexResizeRows,
        /// <summary>
        /// Both rows and columns can be resized.
        /// </summary>
        flexResizeBoth,
        /// <summary>
        /// Both rows and columns, when resized, are size uniformly. This means that when the width
        /// of a single column changes, the width of all columns changes by the same amount.
        /// </summary>
        flexResizeBothUniform,
        /// <summary>
        /// Rows, when resized, are sized uniformly. This means that when the height
        /// of a single row changes, the height of all rows changes by the same amount.
        /// </summary>
        flexResizeRowsUniform
    }
}
