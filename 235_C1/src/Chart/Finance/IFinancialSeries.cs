/*
 * Lets a series carry a financial chart type of its own, which may be null.
 */
namespace C1.Chart.Finance
{
    internal interface IFinancialSeries : ISeries
    {
        FinancialChartType? ChartType { get; }
    }
}
