namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the position of new row placeholder.
    /// </summary>
    public enum GridNewRowPosition
    {
        /// <summary>
        /// No new row placeholder.
        /// </summary>
        None,
        /// <summary>
        /// Shows new row placeholder at the top.
        /// </summary>
        Top,
        /// <summary>
        /// Shows new row placeholder at the bottom.
        /// </summary>
        Bottom
    }
}
