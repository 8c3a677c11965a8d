namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the position of <see cref="GridGroupRow"/>.
    /// </summary>
    public enum GridGroupRowPosition
    {
        /// <summary>
        /// Displays the group row above data row.
        /// </summary>
        AboveData,
        /// <summary>
        /// Displays the group row below data row.
        /// </summary>
        BelowData,
        /// <summary>
        /// Don't display the group row.
        /// </summary>
        None,
    }
}
