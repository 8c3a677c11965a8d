namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for Macd indicator.
    /// </summary>
    interface IMacd : IOverlayIndicator
    {
        /// <summary>
        /// Gets Macd X-Values.
        /// </summary>
        double[] MacdXVals { get; }
        /// <summary>
        /// Gets Macd Values.
        /// </summary>
        double[] MacdVals { get; }
        /// <summary>
        /// Gets signal x-values.
        /// </summary>
        double[] SignalXVals { get; }
        /// <summary>
        /// Gets signal values.
        /// </summary>
        double[] SignalVals { get; }
    }
}
