namespace C1.WinUI.Grid
{
    /// <summary>
    /// Indicates how the user is allowed to resize rows and columns within the <see cref="C1GridControl"/>.
    /// </summary>
    public enum GridAllowResizing
    {
        /// <summary>
        /// The user cannot resize rows or columns.
        /// </summary>
        None = 0,
        /// <summary>
        /// The user can resize columns, but not rows.
        /// </summary>
        Columns = 1,
        /// <summary>
        /// The user can resize rows, but not columns.
        /// </summary>
        Rows = 2,
        /// <summary>
        /// The user can resize both columns and rows.
        /// </summary>
        Both = 3
    }
}
