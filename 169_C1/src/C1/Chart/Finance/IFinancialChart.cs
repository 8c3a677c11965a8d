namespace C1.Chart.Finance
{
    /// <summary>
    /// Interface for Financial chart.
    /// </summary>
    interface IFinancialChart : IChart
    {
        /// <summary>
        /// This is non-nullable here, while IFinancialSeries.ChartType is nullable.
        /// </summary>
        FinancialChartType ChartType { get; }
    }
}
