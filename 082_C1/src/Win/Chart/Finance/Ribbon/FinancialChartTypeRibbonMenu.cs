using C1.Chart.Finance;
using C1.Win.Chart.Toolbar.Common;
using IChartChanged = C1.Win.Chart.Toolbar.Common.IChartChanged;

namespace C1.Win.Chart.Finance.Ribbon
{
    /// <summary>
    /// Menu for changing <see cref="FlexChart"/> chart type.
    /// </summary>

    public class FinancialChartTypeRibbonMenu : C1.Win.Chart.Ribbon.ChartRibbonMenu, IChartChanged
	{
		/// <summary>
		/// Only these chart types are offered in the menu, in this order.
		/// (This edition's FinancialChartType has no SplineArea, Bar, Bubble, Spline, Steps or Stock.)
		/// </summary>
		static FinancialChartType[] defChartTypes = new FinancialChartType[] { FinancialChartType.Area, FinancialChartType.Line, FinancialChartType.Column, FinancialChartType.Scatter, FinancialChartType.Candlestick };

		/// <summary>
		/// Caches the type last shown, so OnChartChanged can tell whether the menu needs
		/// rebuilding.
		/// </summary>
		FinancialChartType chartType;

		/// <summary>
		/// Initializes a new instance of the <see cref="FinancialChartTypeRibbonMenu"/> class.
		/// </summary>
		/// <param name="text">Menu content.</param>
		public FinancialChartTypeRibbonMenu(string text = "Chart Type") : base(text)
        {
			Init();
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="FinancialChartTypeRibbonMenu"/> class.
		/// </summary>
		/// <param name="chart">The target <see cref="FlexChart"/>.</param>
		/// <param name="text">Menu content.</param>
		public FinancialChartTypeRibbonMenu(FinancialChart chart, string text = "Chart Type") : base(chart, text)
        {
			Init();
        }

		void Init()
        {
			// With no financial chart attached, this falls back to the enum default.
			chartType = GetChartType();

			MenuItemFromEnum(chartType, (t) => 
			{
				var c = GetChart() as FinancialChart;

				if(c != null)
                {
					// The cache is updated together with the chart so OnChartChanged does not
					// rebuild the menu after the user's own choice.
					chartType = c.ChartType = t;
				}

                // The menu icon follows the selected type, looked up by the enum name.
                SmallImage = GetImage(t.ToString());
                  
			}, defChartTypes);

            SmallImage = GetImage(chartType.ToString());
		}

		void IChartChanged.OnChartChanged()
		{
			// Rebuilds when the menu is still empty or the chart type was changed elsewhere;
			// clearing first keeps items from being doubled.
			if (Items.Count == 0 || GetChartType() != chartType)
            {
				Items.Clear();

				Init();
			}
		}

		FinancialChartType GetChartType()
        {
			var c = GetChart() as FinancialChart;

			if (c == null)
			{
				return default(FinancialChartType);
			}

			return c.ChartType;
		}
	}
}
