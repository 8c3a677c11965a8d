/*
 * Toolbar for a FinancialChart that builds on the FlexChart toolbar. Its standard item set uses a
 * financial chart-type menu. The parameterless constructor passes false to the base constructor.
 */
using C1.Win.Chart.Toolbar;
using C1.Win.Localization;

using System.Drawing.Design;
using System.Windows.Forms;


namespace C1.Win.Chart.Finance.Toolbar
{
	/// <summary>
	/// Represents toolbar for commands.
	/// </summary>
	public class FinancialChartToolbar : FlexChartToolbar 
	{
		///<inheritdoc/>
		public new FinancialChart Chart
		{
			get
			{
				// Null when the bound chart is not a FinancialChart.
				return base.Chart as FinancialChart;
			}
		}

		///<inheritdoc/>
		public FinancialChartToolbar() : base(false)
        {
        }

		///<inheritdoc/>
		public FinancialChartToolbar(bool initStandardItems) : base(initStandardItems) 
		{
		}

		///<inheritdoc/>
		public override void InitStandardItems()
		{
            // Overrides the base set; separators split type and palette, legend and labels, and
            // export and print.
            Items.Add(new FinancialChartTypeMenuItem());
            Items.Add(new PaletteMenuItem());
            Items.Add(new ToolStripSeparator());
            Items.Add(new LegendMenuItem());
            Items.Add(new DataLabelMenuItem());
            Items.Add(new ToolStripSeparator());
            Items.Add(new ExportMenuItem());
            Items.Add(new PrintMenuItem());
        }
	}
}
