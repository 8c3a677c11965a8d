namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents auto complete mode of RibbonComboBox.
    /// </summary>
    public enum ComboBoxAutoCompleteMode
    {
        /// <summary>
        /// No autocomplete functionality.
        /// </summary>
        None,
        /// <summary>
        /// Matching items auto-complete inline in the text box as the user types.
        /// </summary>
        Suggest,
        /// <summary>
        /// Text entered in the text box is appended by the value in the item list that the user is most likely attempting to select.
        /// </summary>
        Append
    }
}
