using C1.Win.Localization;
using System.Windows.Forms;

namespace C1.Win.Chart.Finance.Toolbar
{
	/// <summary>
	/// Base menu item for defining <see cref="FlexChart"/> settings.
	/// </summary>
    public class FinancialChartMenuItemBase : C1.Win.Chart.Toolbar.ChartMenuItemBase
	{
		/// <summary>
		/// Internal, so only this assembly can derive menu items from it.
		/// </summary>
		internal FinancialChartMenuItemBase(C1.Win.Chart.FlexChart chart, string text) : base(chart, text)
        {
		}

		/// <summary>
		/// Gets the associated <see cref="FinancialChart"/>.
		/// </summary>
		public new FinancialChart Chart
        {
            // Null when no chart is attached or the chart is not a FinancialChart.
            get { return base.Chart as FinancialChart; }
        }
	}
}
