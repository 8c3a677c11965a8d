using System;

namespace C1.Win.Chart.Finance.Ribbon
{
    /// <summary>
    /// Ribbon group for changing <see cref="FlexChart"/> chart type.
    /// </summary>
    public class FinancialChartTypeRibbonGroup : C1.Win.Chart.Ribbon.ChartRibbonGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FinancialChartTypeRibbonGroup"/> class.
        /// </summary>
        public FinancialChartTypeRibbonGroup() : base("Chart Type")
        {
            // The group holds a single chart type menu and passes no chart, so the menu resolves
            // its target through GetChart at run time.
            this.Items.Add(new FinancialChartTypeRibbonMenu("Chart Type"));
        }
    }
}
