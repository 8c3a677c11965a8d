using C1.Chart;
using C1.Chart.Finance;
using C1.Win.Localization;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Chart.Finance.Toolbar
{
	/// <summary>
	/// Menu for changing <see cref="FlexChart"/> chart type.
	/// </summary>
    public class FinancialChartTypeMenuItem : FinancialChartMenuItemBase
    {
		/// <summary>
		/// Only these chart types are offered in the toolbar menu, in this order.
		/// (This edition's FinancialChartType has no SplineArea, Bar, Bubble, Spline, Steps or Stock.)
		/// </summary>
		static FinancialChartType[] defChartTypes = new FinancialChartType[] { FinancialChartType.Area, FinancialChartType.Line, FinancialChartType.Column, FinancialChartType.Scatter, FinancialChartType.Candlestick };

		FinancialChartType chartType;
		Stacking stacking;

		/// <summary>
		/// Initializes a new instance of the <see cref="FinancialChartTypeMenuItem"/> class.
		/// </summary>
		public FinancialChartTypeMenuItem() : this(null, "Chart Type")
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="FinancialChartTypeMenuItem"/> class.
		/// </summary>
		/// <param name="chart">The target <see cref="FlexChart"/>.</param>
		/// <param name="text">Menu content.</param>
		public FinancialChartTypeMenuItem(FinancialChart chart = null, string text = "Chart Type") : base(chart, text)
		{
		}

		///<inheritdoc/>
		protected override void Init()
		{
			// Items are cleared first so that repeated Init calls never duplicate entries; with no
			// chart the menu stays empty.
			DropDownItems.Clear();

			if (Chart == null)
            {
				return;
            }

			chartType = Chart != null ? Chart.ChartType : default(FinancialChartType);

			MenuItemFromEnum(chartType, (t) => 
			{
				// The cache is updated before the chart so IsDirty reports no change after the
				// user's own selection.
				chartType = t;

                if (Chart != null)
                {
                    Chart.ChartType = t;
                }

				Image = GetImage(t.ToString());

			}, defChartTypes);

			Image = GetImage(chartType.ToString());
		}

		///<inheritdoc/>
		protected override bool IsDirty()
		{
			if(!base.IsDirty())
            {
				// Compares the chart with the cached values so a change made elsewhere marks the
				// menu for rebuilding.
				return Chart?.ChartType != chartType || Chart?.Stacking != stacking;
            }

			return true;
        }
	}
}
