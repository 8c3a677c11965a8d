namespace C1.WinUI.Grid
{
    /// <summary>
    /// Specifies the selection state of GridControl's range.
    /// </summary>
    public enum GridSelectedState
    {
        /// <summary>
        /// The specified range is not selected.
        /// </summary>
        None,
        /// <summary>
        /// The specifed range is fully selected.
        /// </summary>
        Selected
    }
}
