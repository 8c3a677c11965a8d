using System;
using System.Drawing;
using C1.Win.Chart.Toolbar.Common;
using C1.Win.Ribbon;

namespace C1.Win.Chart.Ribbon
{
    /// <summary>
    /// Ribbon menu base for defining <see cref="FlexChart"/> settings: a menu whose items change the
    /// chart it is attached to.
    /// </summary>
    public class ChartRibbonMenu : RibbonMenu
    {
        FlexChart _chart;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartRibbonMenu"/> class that takes the chart of
        /// the ribbon group or tab holding it.
        /// </summary>
        /// <param name="text">Menu content.</param>
        public ChartRibbonMenu(string text) : this(null, text)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartRibbonMenu"/> class.
        /// </summary>
        /// <param name="chart">The target <see cref="FlexChart"/>; when null, the chart of the ribbon
        /// group or tab holding the menu is used.</param>
        /// <param name="text">Menu content.</param>
        public ChartRibbonMenu(FlexChart chart, string text)
        {
            _chart = chart;
            Text = text;

            // The items are brought up to date with the chart before the menu opens.
            DropDown += (o, e) => ChartRibbonTab.NotifyChartChanged(this);
        }

        /// <summary>
        /// Gets or sets the associated <see cref="FlexChart"/>: the chart given to this menu, else the
        /// chart of the ribbon group or tab that holds it.
        /// </summary>
        public FlexChart Chart
        {
            get { return GetChart(); }
            set
            {
                if (_chart != value)
                {
                    _chart = value;
                    ChartRibbonTab.NotifyChartChanged(this);
                }
            }
        }

        /// <summary>
        /// Gets the chart the menu items change: the chart given to this menu, else the chart of the
        /// ribbon group or tab that holds it, or null.
        /// </summary>
        protected FlexChart GetChart()
        {
            return _chart ?? ChartRibbonGroup.ChartOf(this);
        }

        /// <summary>
        /// Gets an image by name from the resources of this assembly, or null when there is none.
        /// </summary>
        /// <param name="name">The image name, for example a chart type name.</param>
        protected virtual Image GetImage(string name)
        {
            var assembly = typeof(ChartRibbonMenu).Assembly;
            var imageStream = assembly.GetManifestResourceStream(string.Format("C1.Win.Chart.Toolbar.Resources.{0}.png", name));

            return imageStream != null ? Image.FromStream(imageStream) : null;
        }

        /// <summary>
        /// Adds a toggle button for each enum value; choosing one presses it (and releases the others
        /// of the enum) and passes its value to <paramref name="action"/>.
        /// </summary>
        /// <param name="value">The current value, shown pressed.</param>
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
                var item = new RibbonToggleButton(GetImage(val.ToString()));
                item.Text = val.ToString();
                item.Tag = val;
                item.Pressed = val.Equals(value);
                item.Click += (o, e) =>
                {
                    foreach (RibbonItem other in Items)
                    {
                        var button = other as RibbonToggleButton;
                        if (button != null && button.Tag is T)
                        {
                            button.Pressed = button == item;
                        }
                    }

                    action(val);
                };
                Items.Add(item);
            }
        }
    }
}
