using C1.Win.Localization;

namespace C1.Chart.Finance
{
    /// <summary>
    /// Chart contract that adds the financial chart type to the base chart interface.
    /// </summary>
    internal interface IFinancialChart: C1.Chart.IChart
    {
        /// <summary>
        /// Specifies the chart's type.
        /// </summary>
        /// <value>
        /// A <see cref="C1.Chart.Finance.FinancialChartType"/> object value representing the chart's type.
        /// </value>
        FinancialChartType ChartType { get; }
    }
}
