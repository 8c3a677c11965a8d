using C1.Chart;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents <see cref="IPlotArea"/> that can be used for a multi-layer presentation in <see cref="FlexChart"/>.
    /// </summary>
    public class PlotArea : IPlotArea
    {
        private int _column;
        private int _row;
        private string _name;

        /// <summary>
        /// Both dimensions default to Auto sizing.
        /// </summary>
        GridLength _w = GridLength.Auto;
        GridLength _h = GridLength.Auto;

        /// <summary>
        /// Gets or sets the column index of plot area.
        /// </summary>
        [C1Description("PlotArea.Column", "Gets or sets the column index of plot area.")]
        public int Column
        {
            get
            {
                return _column;
            }
            set
            {
                // Column, Row and Name only store their values and trigger no redraw; the chart
                // picks up changes on its next layout.
                if (_column != value)
                {
                    _column = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the row index of plot area.
        /// </summary>
        [C1Description("PlotArea.Row", "Gets or sets the row index of plot area.")]
        public int Row
        {
            get
            {
                return _row;
            }
            set
            {
                if (_row != value)
                {
                    _row = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the plot area.
        /// </summary>
        [C1Description("PlotArea.Name", "Gets or sets the name of the plot area.")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                }
            }
        }

        /// <summary>
        /// Set by the layout code to the area's computed rectangle; it is not exposed publicly.
        /// </summary>
        _Rect IPlotArea.Rect { get; set; }

        /// <summary>
        /// Gets or sets the width of plot area.
        /// </summary>
        [C1Description("PlotArea.Width", "Gets or sets the width of plot area.")]
        public GridLength Width
        {
            get
            {
                return _w;
            }
            set
            {
                _w = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of plot area.
        /// </summary>
        [C1Description("PlotArea.Height", "Gets or sets the height of plot area.")]
        public GridLength Height
        {
            get
            {
                return _h;
            }
            set
            {
                _h = value;
            }
        }
    }
}
