/*
 * Holds the settings for drawing a stroke: cap shapes, line join, miter limit and dash. Both
 * constructors set the same defaults and differ only in how the dash is chosen.
 */
using System.ComponentModel;

namespace C1.Win.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct PenStyle
    {
        public CapStyle StartCap;
        public CapStyle EndCap;
        public CapStyle DashCap;
        public LineJoin LineJoin;
        public float MiterLimit;
        public DashStyle DashStyle;
        public float DashOffset;
        public float[] DashPattern;

        /// <summary>
        /// Uses a named dash style and leaves DashPattern null.
        /// </summary>
        public PenStyle(DashStyle dashStyle)
        {
            StartCap = CapStyle.Flat;
            EndCap = CapStyle.Flat;
            DashCap = CapStyle.Square;
            LineJoin = LineJoin.Miter;
            MiterLimit = 10;
            DashStyle = dashStyle;
            DashOffset = 0.0f;
            DashPattern = null;
        }

        public PenStyle(float[] dashPattern)
        {
            StartCap = CapStyle.Flat;
            EndCap = CapStyle.Flat;
            DashCap = CapStyle.Square;
            LineJoin = LineJoin.Miter;
            MiterLimit = 10;
            DashOffset = 0.0f;
            // A null or empty array falls back to Solid, so DashPattern is non-null only when it
            // has entries. The array is stored by reference, so later changes by the caller show
            // here.
            if (dashPattern == null || dashPattern.Length == 0)
            {
                DashStyle = DashStyle.Solid;
                DashPattern = null;
            }
            else
            {
                DashStyle = DashStyle.None;
                DashPattern = dashPattern;
            }
        }
    }
}
