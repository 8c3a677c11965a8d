namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>
    /// Displays an ellipsis (...) to indicate that a cell contains truncated text.
    /// </summary>
    public enum EllipsisSettings
    {
        /// <summary>
        /// No ellipsis.
        /// </summary>
        flexNoEllipsis,
        /// <summary>
        /// End ellipsis
        /// </summary>
        flexEllipsisEnd,
        /// <summary>
        /// Path ellipsis
        /// </summary>
        flexEllipsisPath
    }
}
