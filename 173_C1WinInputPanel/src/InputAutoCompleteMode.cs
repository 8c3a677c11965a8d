namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the autocompletion mode and type of the control.
    /// </summary>
    public enum InputAutoCompleteMode
    {
        /// <summary>
        /// No autocompletion is used.
        /// </summary>
        None = 0,
        /// <summary>
        /// Suggest mode - text is not completed, but items matching the beginning of text are suggested.
        /// </summary>
        Suggest = 1,
        /// <summary>
        /// Append mode - text is completed, so selection is focused on the portion of text entered by user.
        /// </summary>
        Append = 2
    }
}
