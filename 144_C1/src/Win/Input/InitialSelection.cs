namespace C1.Win.Input
{
    /// <summary>
    /// Speciefies editor selection behavior on got focus.
    /// </summary>
    public enum InitialSelection
    {
        /// <summary>
        /// All editor text is selected.
        /// </summary>
        SelectAll,
        /// <summary>
        /// Caret is placed at text start.
        /// </summary>
        CaretAtStart,
        /// <summary>
        /// Caret is placed at text end.
        /// </summary>
        CaretAtEnd,
        /// <summary>
        /// The selection is left as it is.
        /// </summary>
        None
    }
}
