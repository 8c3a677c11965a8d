namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the id of the font to control its behavior in any of the 
    /// GetFont/SetFont/ResetFont methods.
    /// </summary>
    public enum StyleFont
    {
        /// <summary>
        /// No text font.
        /// </summary>
        None = 0,
        /// <summary>
        /// Global text font of the input panel.
        /// </summary>
        Text,
        /// <summary>
        /// Global text header font of the input panel.
        /// </summary>
        HeaderText,
        /// <summary>
        /// Global menu header font of the input panel.
        /// </summary>
        MenuHeader,
        /// <summary>
        /// Tooltip text font.
        /// </summary>
        Tooltip
    }
}
