using System.Windows.Forms;

namespace C1.Win.Chart.Finance.Ribbon
{
    /// <summary>
    /// Menu base for defining <see cref="FlexChart"/> settings.
    /// </summary>
    public class FinancialChartRibbonMenu : C1.Win.Chart.Ribbon.ChartRibbonMenu
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FinancialChartRibbonMenu"/> class.
        /// </summary>
        /// <param name="text">Initial text.</param>
        public FinancialChartRibbonMenu(string text) : base(text)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FinancialChartRibbonMenu"/> class.
        /// </summary>
        /// <param name="chart">The target <see cref="FlexChart"/>.</param>
        /// <param name="text">Initial text.</param>
        public FinancialChartRibbonMenu(C1.Win.Chart.FlexChart chart, string text) : base(chart, text)
        {
        }

        /// <summary>
        /// Gets <see cref="FinancialChart"/>.
        /// </summary>
        protected new FinancialChart Chart
        {
            // Returns null when the underlying chart is a FlexChart that is not a FinancialChart.
            get { return base.Chart as FinancialChart; }
            set { base.Chart = value; }
        }
    }
}
