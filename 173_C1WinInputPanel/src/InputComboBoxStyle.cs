namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the style of combo box.
    /// </summary>
    public enum InputComboBoxStyle
    {
        /// <summary>
        /// Drop-down combo box.
        /// </summary>
        DropDown, 
        /// <summary>
        /// Drop-down list combo box.
        /// </summary>
        DropDownList
    }
}
