#region Imports
using C1.Chart;
using System;
using System.Drawing;
#endregion

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Provides data for chart symbol rendering events.
    /// </summary>
    public class RenderSymbolEventArgs : RenderEventArgs
    {
        #region ** fields
        /// <summary>
        /// Held as ISeries; the Series property returns null when the series is not a Series.
        /// </summary>
        ISeries _ser;
        #endregion

        #region ** ctor

        /// <summary>
        /// Point is the screen position of the symbol; Index is the data point's position within
        /// the series.
        /// </summary>
        internal RenderSymbolEventArgs(IRenderEngine engine, Series series, int index, PointF point)
            : base(engine)
        {
            _ser = series;
            Index = index;
            Point = point;
        }
        #endregion

        #region ** public

        /// <summary>
        /// Gets or sets the Point of which data label is rendered.
        /// </summary>
        public PointF Point { get; set; }

        /// <summary>
        /// Gets the index of the item being rendered.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Gets the item being rendered.
        /// </summary>
        public object Item
        {
            // Resolved on every access, so it reflects the series' current item at this index.
            get { return _ser.GetItem(Index); }
        }

        /// <summary>
        /// Gets the series being rendered.
        /// </summary>
        public Series Series
        {
            get { return _ser as Series; }
        }
        #endregion
    }
}
