namespace C1.Win.FlexPivot
{
    /// <summary>
    /// Specifies when the pivot chart shows its legend.
    /// </summary>
    public enum ShowLegend
    {
        /// <summary>
        /// Show a legend if multiple series are present on the chart.
        /// </summary>
        Automatic,
        /// <summary>
        /// Always show the legend.
        /// </summary>
        Always,
        /// <summary>
        /// Never show the legend.
        /// </summary>
        Never
    }
}
