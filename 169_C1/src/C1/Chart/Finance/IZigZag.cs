namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for ZigZag indicator.
    /// </summary>
    interface IZigZag : IOverlayIndicator
    {
        /// <summary>
        /// Gets X-Values.
        /// </summary>
        double[] XValues { get; }
        /// <summary>
        /// Gets High Low Values.
        /// </summary>
        double[] HighLow { get; }
    }
}
