namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the date format.
    /// </summary>
    public enum InputDateFormat
    {
        /// <summary>
        /// Short date format.
        /// </summary>
        ShortDate,
        /// <summary>
        /// Long date format.
        /// </summary>
        LongDate,
        /// <summary>
        /// Month day format.
        /// </summary>
        MonthDay,
        /// <summary>
        /// Year month format.
        /// </summary>
        YearMonth,
        /// <summary>
        /// Custom date format.
        /// </summary>
        Custom
    }
}
