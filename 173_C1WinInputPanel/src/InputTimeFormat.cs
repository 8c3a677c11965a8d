namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the date format.
    /// </summary>
    public enum InputTimeFormat
    {
        /// <summary>
        /// Short time format.
        /// </summary>
        ShortTime,
        /// <summary>
        /// Long time format.
        /// </summary>
        LongTime,
        /// <summary>
        /// Custom time format.
        /// </summary>
        Custom
    }
}
