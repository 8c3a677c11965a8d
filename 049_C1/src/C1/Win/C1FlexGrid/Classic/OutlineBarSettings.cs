namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// This is used to specify how to display/treat outline bars.
    /// </summary>
    public enum OutlineBarSettings
    {
        /// <summary>
        /// Normal (nonhierarchical) arrangement. Users cannot expand or collapse the grid.
        /// </summary>
        flexOutlineBarNone,
        /// <summary>
        /// Complete outline bar with expand/collapse icons, lines, and leaf icons.
        /// </summary>
        flexOutlineBarComplete,
        /// <summary>
        /// Simple outline bar, without lines or icons at the leaf level.
        /// </summary>
        flexOutlineBarSimple,
        /// <summary>
        /// Symbols outline aspect. Shows +/- symbols in a border between cells.
        /// </summary>
        flexOutlineBarSymbols,
        /// <summary>
        /// Complete outline display, including lines and icons at the leaves of the tree.
        /// </summary>
        flexOutlineBarCompleteLeaf,
        /// <summary>
        /// Simple outline display, with lines indicating subordinate rows.
        /// </summary>
        flexOutlineBarSimpleLeaf,
        /// <summary>
        /// Symbols outline display, including the leaves of the tree.
        /// </summary>
        flexOutlineBarSymbolsLeaf,
    }
}
