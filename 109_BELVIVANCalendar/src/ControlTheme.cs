namespace BELVIVAN.Calendar
{
    /// <summary>
    /// Specifies Visual Style of the Calendar/>.
    /// </summary>
    public enum ControlTheme
    {
        /// <summary>
        /// Default Visual Style.
        /// </summary>
        Default
    }
}
