namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for financial series.
    /// </summary>
    interface IFinancialSeries : ISeries
    {
        /// <summary>
        /// Gets the financial chart type of the series.
        /// </summary>
        FinancialChartType? ChartType { get; }
    }
}
