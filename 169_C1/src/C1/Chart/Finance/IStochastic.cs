namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for Stochastic indicator.
    /// </summary>
    interface IStochastic : IOverlayIndicator
    {
        /// <summary>
        /// Gets K values.
        /// </summary>
        double[] KValues { get; }
        /// <summary>
        /// Gets K X-values.
        /// </summary>
        double[] KXValues { get; }
        /// <summary>
        /// Gets D X-values.
        /// </summary>
        double[] DXValues { get; }
        /// <summary>
        /// Gets D values.
        /// </summary>
        double[] DValues { get; }
    }
}
