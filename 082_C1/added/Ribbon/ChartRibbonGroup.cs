using C1.Win.Ribbon;

namespace C1.Win.Chart.Ribbon
{
    /// <summary>
    /// Ribbon group whose items change the <see cref="FlexChart"/> of the <see cref="ChartRibbonTab"/>
    /// holding it.
    /// </summary>
    public class ChartRibbonGroup : RibbonGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartRibbonGroup"/> class.
        /// </summary>
        /// <param name="text">The group caption.</param>
        public ChartRibbonGroup(string text) : base(text)
        {
        }

        /// <summary>
        /// Gets the chart of the <see cref="ChartRibbonTab"/> holding this group, or null.
        /// </summary>
        public FlexChart Chart
        {
            get
            {
                var tab = Tab as ChartRibbonTab;
                return tab != null ? tab.Chart : null;
            }
        }

        /// <summary>
        /// Gets the chart of the chart group or tab holding <paramref name="item"/>, or null.
        /// </summary>
        internal static FlexChart ChartOf(RibbonItem item)
        {
            var group = item.Group as ChartRibbonGroup;
            if (group != null)
            {
                return group.Chart;
            }

            var tab = item.Tab as ChartRibbonTab;
            return tab != null ? tab.Chart : null;
        }
    }
}
