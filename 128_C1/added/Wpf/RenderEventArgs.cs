using System.Windows;
using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Arguments of the chart's <see cref="FlexChartBase.Rendering"/> and <see cref="FlexChartBase.Rendered"/> events.
    /// </summary>
    public class RenderEventArgs : BaseRenderEventArgs
    {
        internal RenderEventArgs(IRenderEngine engine)
            : base(engine)
        {
        }
    }

    /// <summary>
    /// Arguments of a series' symbol rendering events.
    /// </summary>
    public class RenderSymbolEventArgs : RenderEventArgs
    {
        private ISeries _series;

        internal RenderSymbolEventArgs(IRenderEngine engine, ISeries series, int index, Point point)
            : base(engine)
        {
            _series = series;
            Index = index;
            Point = point;
        }

        /// <summary>Gets or sets the position of the symbol.</summary>
        public Point Point { get; set; }

        /// <summary>Gets the index of the data point.</summary>
        public int Index { get; private set; }

        /// <summary>Gets the data item of the point.</summary>
        public object Item
        {
            get { return _series.GetItem(Index); }
        }

        /// <summary>Gets the series; null when the series is not a <see cref="BELVIVAN.Chart.Series"/>.</summary>
        public Series Series
        {
            get { return _series as Series; }
        }
    }

    /// <summary>
    /// Arguments of the chart's data label rendering events.
    /// </summary>
    public class RenderDataLabelEventArgs : RenderSymbolEventArgs
    {
        internal RenderDataLabelEventArgs(IRenderEngine engine, string text, ISeries series, int index, Point point)
            : base(engine, series, index, point)
        {
            Text = text;
        }

        /// <summary>Gets or sets the text of the label.</summary>
        public string Text { get; set; }
    }
}
