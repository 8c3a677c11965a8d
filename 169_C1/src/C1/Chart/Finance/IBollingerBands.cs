namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for Bollinger Bands indicator.
    /// </summary>
    interface IBollingerBands : IOverlayIndicator
    {
        /// <summary>
        /// Gets upper Y-values.
        /// </summary>
        double[] UpperYVals { get; }

        /// <summary>
        /// Gets middle Y-values.
        /// </summary>
        double[] MiddleYVals { get; }

        /// <summary>
        /// Gets lower Y-values.
        /// </summary>
        double[] LowerYVals { get; }

        /// <summary>
        /// Gets X-values.
        /// </summary>
        double[] XVals { get; }
    }
}
