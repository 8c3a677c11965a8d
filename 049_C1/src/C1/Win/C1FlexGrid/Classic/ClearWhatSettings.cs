namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Select the contents of the grid or range you want to erase.
    /// </summary>
    public enum ClearWhatSettings
    {
        /// <summary>
        /// Clears text, brackets, and formatting.
        /// </summary>
        flexClearEverything,
        /// <summary>
        /// Clears text but not brackets or formatting.
        /// </summary>
        flexClearText,
        /// <summary>
        /// Clears formatting, including bracket formats, back colors, character widths, and so on.
        /// </summary>
        flexClearFormatting,
        /// <summary>
        /// Clears all text in non-fixed cells.
        /// </summary>
        flexClearData
    }
}
