namespace C1.DataFilter
{
    /// <summary>
    /// Specifies the filter layout. This affects how the filters appear in the panel.
    /// </summary>
    public enum LayoutType
    {
        /// <summary>
        /// Filters are displayed in a horizontal layout
        /// flowing from one line to the next.
        /// </summary>
        Flow,
        /// <summary>
        /// Filters are displayed in a vertical list layout,
        /// with one filter under the other.
        /// </summary>
        List,
    }
}
