namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the format of downloaded file containing grid content.
    /// </summary>
    public enum GridFileFormat
    {
        /// <summary>
        /// Comma-Separated Value text file format.
        /// </summary>
        Csv,
        /// <summary>
        /// Plain text file format.
        /// </summary>
        Text,
        /// <summary>
        /// Hyper Text Markup Language file format.
        /// </summary>
        Html
    }
}
