namespace C1.WinUI.Grid
{
    /// <summary>
    /// Indicates how the user is allowed to drag rows and columns within the <see cref="C1GridControl"/>.
    /// </summary>
    public enum GridAllowDragging
    {
        /// <summary>
        /// The user cannot drag rows or columns.
        /// </summary>
        None = 0,
        /// <summary>
        /// The user can drag columns, but not rows.
        /// </summary>
        Columns = 1,
        /// <summary>
        /// The user can drag rows, but not columns.
        /// </summary>
        Rows = 2,
        /// <summary>
        /// The user can drag both columns and rows.
        /// </summary>
        Both = 3
    }
}
