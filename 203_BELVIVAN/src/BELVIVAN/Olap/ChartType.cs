namespace BELVIVAN.Olap
{
    /// <summary>
    /// Specifies the type of chart that <see cref="OlapChart"/> should display.
    /// </summary>
    public enum ChartType
    {
        /// <summary>
        /// Bar chart.
        /// </summary>
        Bar,
        /// <summary>
        /// Column chart.
        /// </summary>
        Column,
        /// <summary>
        /// Area chart.
        /// </summary>
        Area,
        /// <summary>
        /// Line chart.
        /// </summary>
        Line,
        /// <summary>
        /// Symbol over lines chart.
        /// </summary>
        Scatter,
        /// <summary>
        /// Pie chart.
        /// </summary>
        Pie
    }
}
