namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Enumerates the show wizard mode.
    /// </summary>
    public enum PrintType
    {
        /// <summary>
        /// Default value.
        /// </summary>
        General,
        /// <summary>
        /// Show the legend on every page.
        /// </summary>
        LegendEveryPage,
        /// <summary>
        /// Show the legend only on the last page.
        /// </summary>
        LegendLastPage,
        /// <summary>
        /// Customer.
        /// </summary>
        Customer
    }
}
