using C1.Chart;
using C1.Chart.Finance;

namespace C1.Win.Chart.Finance
{
    /// <summary>
    /// Represents a <see cref="C1.Win.Chart.Finance.FinancialChart"/> of <see cref="C1.Chart.Finance.FinancialChartType.Atr"/>.
    /// </summary>
    public class ATR : IndicatorBase
    {
        /// <summary>
        /// This is called from the base constructor, before the fields of this class exist.
        /// </summary>
        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new AtrCalculator();
        }
    }
}
