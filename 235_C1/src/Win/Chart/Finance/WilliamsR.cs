namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Represents a <see cref="C1.Win.Chart.Finance.FinancialChart"/> of <see cref="C1.Chart.Finance.FinancialChartType.WilliamsR"/>.
    /// </summary>
    public class WilliamsR : IndicatorBase
    {
        /// <summary>
        /// This is called from the base constructor, before the fields of this class exist.
        /// </summary>
        internal override C1.Chart.Finance.BaseIndicatorCalculator CreateCalculator()
        {
            return new C1.Chart.Finance.WilliamsRCalculator();
        }
    }
}
