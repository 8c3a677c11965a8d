namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for Envelopes indicator.
    /// </summary>
    interface IEnvelopes : IOverlayIndicator
    {
        /// <summary>
        /// Gets upper Y-values.
        /// </summary>
        double[] UpperYVals { get; }

        /// <summary>
        /// Gets lower Y-values.
        /// </summary>
        double[] LowerYVals { get; }
    }
}
