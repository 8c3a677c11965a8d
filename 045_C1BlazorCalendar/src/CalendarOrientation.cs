namespace C1.Blazor.Calendar
{
    /// <summary>
    /// Specifies values that are used to define the orientation of the C1Calendar control.
    /// </summary>
    public enum CalendarOrientation
    {
        /// <summary>
        /// C1Calendar is positioned horizontally.
        /// </summary>
        Horizontal,
        /// <summary>
        /// C1Calendar is positioned vertically.
        /// </summary>
        Vertical
    }
}
