namespace BELVIVAN.Olap
{
    /// <summary>
    /// Specifies when <see cref="OlapChart"/> whould show the legend.
    /// </summary>
    public enum ShowLegend
    {
        /// <summary>
        /// Show a legend if multiple series are present on the chart.
        /// </summary>
        Automatic,
        /// <summary>
        /// Always show the <i>Legend</i>.
        /// </summary>
        Always,
        /// <summary>
        /// Never show the <i>Legend</i>.
        /// </summary>
        Never
    }
}
