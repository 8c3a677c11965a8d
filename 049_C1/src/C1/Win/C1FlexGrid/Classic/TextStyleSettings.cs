namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Indicates how to display text.
    /// </summary>
    public enum TextStyleSettings
    {
        /// <summary>
        /// Flat texts.
        /// </summary>
        flexTextFlat,
        /// <summary>
        /// Raised texts.
        /// </summary>
        flexTextRaised,
        /// <summary>
        /// Inset texts.
        /// </summary>
        flexTextInset,
        /// <summary>
        /// Raised and lightly shaded cells. 
        /// </summary>
        flexTextRaisedLight,
        /// <summary>
        /// Inset and lightly shaded cells.
        /// </summary>
        flexTextInsetLight
    }
}
