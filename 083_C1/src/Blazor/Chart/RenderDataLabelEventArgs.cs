#region Imports
using System.Drawing;
using C1.Chart;
#endregion

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Provides data for the RenderDataLabel event.
    /// </summary>
    public class RenderDataLabelEventArgs : RenderSymbolEventArgs
    {
        #region ** properties

        /// <summary>
        /// Gets or sets the text displayed in the data label.
        /// </summary>
        public string Text { get; set; }
        #endregion

        #region ** ctor

        /// <summary>
        /// The series arrives as an ISeries and is cast to Series for the base constructor, so a
        /// series of any other type throws InvalidCastException here.
        /// </summary>
        internal RenderDataLabelEventArgs(IRenderEngine engine, string text, ISeries series, int index, PointF point)
            : base(engine, (Series)series, index, point)
        {
            // Text starts as the caller's label and stays settable, so a handler can replace the
            // label text before it is drawn.
            Text = text;
        }
        #endregion
    }
}
