namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for overlay indicator.
    /// </summary>
    interface IOverlayIndicator : IFinancialSeries
    {
        /// <summary>
        /// Gets input length.
        /// </summary>
        int OriginalLength { get; }
    }
}
