using System;


namespace C1.Blazor.Grid
{
    /// <summary>
    /// Defines the export options for the <see cref="GridRowColRanges"/>.
    /// </summary>
    [Flags]
    public enum GridRowColRangesOptions
    {
        /// <summary>
        /// No option selected.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Defines if export operation only exports isVisible columns and/or rows.
        /// False by default.
        /// </summary>
        VisibleOnly = 0x02,

        /// <summary>
        /// Defines if frozenCells are exported or not.
        /// True by default.
        /// </summary>
        RenderFrozen = 0x04,

        /// <summary>
        /// Defines if export operation only returns the selected cells in the grid.
        /// False by default.
        /// </summary>
        SelectedOnly = 0x10,

        /// <summary>
        /// Defines if the columns/rows included in the c1orderedSet will be exported or not.
        /// False by default. True will exclude the set ranges of being exported.
        /// </summary>
        ExludeRange = 0x20,

        /// <summary>
        /// Defines if the cells with null or empty values are exported or not.
        /// True by default.
        /// </summary>
        ExcludeEmpty = 0x40,

        /// <summary>
        /// Defines if the output will contain the groups
        /// False by default.
        /// </summary>
        RenderGroups = 0x80
    }
}
