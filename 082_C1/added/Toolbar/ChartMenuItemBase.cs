using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Chart.Toolbar.Common;

namespace C1.Win.Chart.Toolbar
{
    /// <summary>
    /// Base menu item for defining <see cref="FlexChart"/> settings: a menu item whose drop-down
    /// items change the chart it is attached to.
    /// </summary>
    public class ChartMenuItemBase : ToolStripMenuItem, IChartChanged
    {
        FlexChart _chart;
        FlexChart _initChart;
        bool _initialized;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartMenuItemBase"/> class.
        /// </summary>
        /// <param name="chart">The target <see cref="FlexChart"/>; when null, the chart of the
        /// owner item or toolbar is used.</param>
        /// <param name="text">Menu content.</param>
        protected ChartMenuItemBase(FlexChart chart, string text) : base(text)
        {
            _chart = chart;

            if (chart != null)
            {
                UpdateItems();
            }
        }

        /// <summary>
        /// Gets the associated <see cref="FlexChart"/>: the chart given to this item, else the chart
        /// of the menu item or toolbar that holds it.
        /// </summary>
        public FlexChart Chart
        {
            get
            {
                if (_chart != null)
                {
                    return _chart;
                }

                var ownerItem = OwnerItem as ChartMenuItemBase;
                if (ownerItem != null)
                {
                    return ownerItem.Chart;
                }

                var toolbar = Owner as FlexChartToolbar;
                return toolbar != null ? toolbar.Chart : null;
            }
        }

        /// <summary>
        /// Builds the drop-down items from the settings of <see cref="Chart"/>.
        /// </summary>
        protected virtual void Init()
        {
        }

        /// <summary>
        /// Gets whether the drop-down items must be built again: they were not built yet, or were
        /// built for another chart.
        /// </summary>
        protected virtual bool IsDirty()
        {
            return !_initialized || _initChart != Chart;
        }

        /// <summary>
        /// Gets an image by name from the resources of this assembly, or null when there is none.
        /// </summary>
        /// <param name="name">The image name, for example a chart type name.</param>
        protected virtual Image GetImage(string name)
        {
            var assembly = typeof(ChartMenuItemBase).Assembly;
            var imageStream = assembly.GetManifestResourceStream(string.Format("C1.Win.Chart.Toolbar.Resources.{0}.png", name));

            return imageStream != null ? Image.FromStream(imageStream) : null;
        }

        /// <summary>
        /// Adds a checked drop-down item for each enum value; choosing one checks it and passes
        /// its value to <paramref name="action"/>.
        /// </summary>
        /// <param name="value">The current value, shown checked.</param>
        /// <param name="action">Applies the chosen value.</param>
        /// <param name="values">The values offered, in this order; all values of the enum when null.</param>
        protected void MenuItemFromEnum<T>(T value, Action<T> action, T[] values = null) where T : struct, Enum
        {
            if (values == null)
            {
                values = (T[])Enum.GetValues(typeof(T));
            }

            foreach (var v in values)
            {
                var val = v;
                var item = new ToolStripMenuItem(val.ToString(), GetImage(val.ToString()));
                item.Tag = val;
                item.Checked = val.Equals(value);
                item.Click += (o, e) =>
                {
                    // Only the items of this enum are unchecked; other groups of the drop-down keep
                    // their checks.
                    foreach (ToolStripItem other in DropDownItems)
                    {
                        var menuItem = other as ToolStripMenuItem;
                        if (menuItem != null && menuItem.Tag is T)
                        {
                            menuItem.Checked = menuItem == item;
                        }
                    }

                    action(val);
                };
                DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// Adds a labelled numeric editor to the drop-down; each change of its value is passed to
        /// <paramref name="action"/>.
        /// </summary>
        /// <param name="text">The label.</param>
        /// <param name="value">The current value (kept within the range).</param>
        /// <param name="action">Applies the edited value.</param>
        /// <param name="min">The least value.</param>
        /// <param name="max">The greatest value.</param>
        /// <param name="decimals">The number of decimal places shown.</param>
        protected void AddNumericProperty(string text, double value, Action<double> action, double min, double max, int decimals)
        {
            var editor = new NumericUpDown();
            editor.Minimum = (decimal)min;
            editor.Maximum = (decimal)max;
            editor.DecimalPlaces = decimals;
            editor.Value = (decimal)Math.Min(max, Math.Max(min, value));
            editor.ValueChanged += (o, e) => action((double)editor.Value);

            DropDownItems.Add(new ToolStripLabel(text));
            DropDownItems.Add(new ToolStripControlHost(editor));
        }

        /// <summary>
        /// Rebuilds the drop-down before it opens when the chart changed since it was built.
        /// </summary>
        protected override void OnDropDownShow(EventArgs e)
        {
            UpdateItems();
            base.OnDropDownShow(e);
        }

        void IChartChanged.OnChartChanged()
        {
            UpdateItems();
        }

        void UpdateItems()
        {
            if (IsDirty())
            {
                Init();
                _initChart = Chart;
                _initialized = true;
            }

            // Nested items (an overlays menu's entries) follow the same chart.
            foreach (ToolStripItem item in DropDownItems)
            {
                var changed = item as IChartChanged;
                if (changed != null)
                {
                    changed.OnChartChanged();
                }
            }
        }
    }
}
