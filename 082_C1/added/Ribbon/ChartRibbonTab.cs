using C1.Win.Chart.Toolbar.Common;
using C1.Win.Ribbon;

namespace C1.Win.Chart.Ribbon
{
    /// <summary>
    /// Ribbon tab bound to a <see cref="FlexChart"/>: the chart groups and menus it holds change that chart.
    /// </summary>
    public class ChartRibbonTab : RibbonTab
    {
        FlexChart _chart;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartRibbonTab"/> class.
        /// </summary>
        /// <param name="chart">The target <see cref="FlexChart"/>.</param>
        /// <param name="text">The tab caption.</param>
        public ChartRibbonTab(FlexChart chart, string text) : base(text)
        {
            _chart = chart;
        }

        /// <summary>
        /// Gets or sets the chart the items of the tab's groups change.
        /// </summary>
        public FlexChart Chart
        {
            get { return _chart; }
            set
            {
                if (_chart != value)
                {
                    _chart = value;

                    foreach (RibbonGroup group in Groups)
                    {
                        foreach (RibbonItem item in group.Items)
                        {
                            NotifyChartChanged(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tells an item that shows settings of a chart that its chart was set or changed.
        /// </summary>
        internal static void NotifyChartChanged(RibbonItem item)
        {
            var changed = item as IChartChanged;
            if (changed != null)
            {
                changed.OnChartChanged();
            }
        }
    }
}
