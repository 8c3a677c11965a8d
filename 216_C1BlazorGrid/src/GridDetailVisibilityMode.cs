namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the visibility of row detail when expanded.
    /// </summary>
    public enum GridDetailVisibilityMode
    {
        /// <summary>
        /// All rows are collapsed.
        /// </summary>
        /// <remarks>
        /// A row detail can be expanded by clicking on the expander. 
        /// Only one row can be expanded at a time.
        /// </remarks>
        ExpandSingle,
        /// <summary>
        /// Multiple rows can be expanded.
        /// </summary>
        /// <remarks>
        /// A row detail can be expanded by clicking on the expander. 
        /// </remarks>
        ExpandMultiple,
        /// <summary>
        /// The details section of the row will be shown while the row is selected.
        /// </summary>
        /// <remarks>
        /// A row detail can not be expanded by clicking on the expander.
        /// </remarks>
        Selection
    }
}
