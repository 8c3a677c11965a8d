using System.Windows.Forms;
using C1.Win.Chart.Toolbar.Common;

namespace C1.Win.Chart.Toolbar
{
    /// <summary>
    /// A toolbar whose items change the <see cref="FlexChart"/> it is attached to.
    /// </summary>
    public class FlexChartToolbar : ToolStrip
    {
        FlexChart _chart;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexChartToolbar"/> class with the standard items.
        /// </summary>
        public FlexChartToolbar() : this(true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexChartToolbar"/> class.
        /// </summary>
        /// <param name="initStandardItems">Whether the standard items are added.</param>
        public FlexChartToolbar(bool initStandardItems)
        {
            if (initStandardItems)
            {
                InitStandardItems();
            }
        }

        /// <summary>
        /// Gets or sets the chart the toolbar items change.
        /// </summary>
        public FlexChart Chart
        {
            get { return _chart; }
            set
            {
                if (_chart != value)
                {
                    _chart = value;

                    foreach (ToolStripItem item in Items)
                    {
                        NotifyChartChanged(item);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the standard items: palette, legend, data labels, export and print.
        /// </summary>
        public virtual void InitStandardItems()
        {
            Items.Add(new PaletteMenuItem());
            Items.Add(new ToolStripSeparator());
            Items.Add(new LegendMenuItem());
            Items.Add(new DataLabelMenuItem());
            Items.Add(new ToolStripSeparator());
            Items.Add(new ExportMenuItem());
            Items.Add(new PrintMenuItem());
        }

        /// <summary>
        /// An item added after the chart was set is built for that chart.
        /// </summary>
        protected override void OnItemAdded(ToolStripItemEventArgs e)
        {
            base.OnItemAdded(e);

            if (_chart != null)
            {
                NotifyChartChanged(e.Item);
            }
        }

        static void NotifyChartChanged(ToolStripItem item)
        {
            var changed = item as IChartChanged;
            if (changed != null)
            {
                changed.OnChartChanged();
            }
        }
    }
}
