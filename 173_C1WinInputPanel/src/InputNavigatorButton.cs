namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the default navigation button of InputNavigator store.
    /// </summary>
    public enum InputNavigatorButton
    { 
        /// <summary>
        /// Moves to the first record in the record source.
        /// </summary>
        MoveFirst,
        /// <summary>
        /// Moves to the previous record in the record source.
        /// </summary>
        MovePrevious,
        /// <summary>
        /// Moves to the next record in the record source.
        /// </summary>
        MoveNext,
        /// <summary>
        /// Moves to the last record in the record source.
        /// </summary>
        MoveLast,
        /// <summary>
        /// Adds a new row to the record source.
        /// </summary>
        AddNew,
        /// <summary>
        /// Deletes the current row from the record source.
        /// </summary>
        Delete,
        /// <summary>
        /// Puts the current row to Edit state.
        /// </summary>
        Edit,
        /// <summary>
        /// Commits current changes in edited row.
        /// </summary>
        Apply,
        /// <summary>
        /// Cancels current changes in edited row.
        /// </summary>
        Cancel,
        /// <summary>
        /// Commits current changes in the record source.
        /// </summary>
        Save,
        /// <summary>
        /// Reverts all changes in the record source to the saved state.
        /// </summary>
        Reload
    }
}
