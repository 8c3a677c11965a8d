namespace C1.Blazor.Chart
{
    /// <summary>
    /// Specifies the smoothing mode in FlexChart.
    /// </summary>
    public enum ChartSmoothingMode
    {
        /// <summary>
        /// Enables anti-aliasing when it improves the rendering quality, not the performance.
        /// </summary>
        Auto = 0,

        /// <summary>
        /// Enables anti-aliasing and other visual enhancements when rendering chart, which improves the rendering quality, but sacrifices the performance.
        /// </summary>
        HighQuality = 1,

        /// <summary>
        /// Disables visual enhancements when rendering chart, which improves the performance.
        /// </summary>
        HighSpeed = 2,
    }
}
