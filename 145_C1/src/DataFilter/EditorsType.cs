namespace C1.DataFilter
{
    /// <summary>
    /// Specifies the type of editor controls to be applied in the <see cref="FilterValuesEditor"/> of the filter.
    /// </summary>
    /// <remarks>
    /// This can be useful if you want to customize the <see cref="C1DataFilter"/> to look like a
    /// query user interface or a parameter oriented user interface.
    /// </remarks>
    public enum EditorsType
    {
        /// <summary>
        /// Normal <see cref="System.Windows.Forms.TextBox"/> controls are used for editing filter values.
        /// </summary>
        TextBox,
        /// <summary>
        /// The C1.Win.Input.C1NumericTextBox control used for editing filter values.
        /// </summary>
        SpinEditor,
        /// <summary>
        /// No editors: the range is set with the slider only (the drawn view's range filter element).
        /// </summary>
        Hidden
    }
}
