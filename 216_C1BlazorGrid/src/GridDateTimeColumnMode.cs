using C1.Blazor.Input;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Specifies the usage mode of a date and time column.
    /// </summary>
    public enum GridDateTimeColumnMode
    {
        /// <summary>
        /// The input calendar is shown to pick the value from.
        /// </summary>
        /// <see cref="InputDate"/>
        Date,
        /// <summary>
        /// The input combo box with predefined items is shown.
        /// </summary>
        /// <see cref="InputTime"/>
        Time
    }
}
