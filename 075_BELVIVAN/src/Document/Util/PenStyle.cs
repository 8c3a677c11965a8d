/*
 * Holds the cap, join, miter and dash settings for stroking a line. Both constructors set the same
 * default caps and join, and differ only in how the dash is chosen.
 */
using System.ComponentModel;

namespace BELVIVAN.Document.Util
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
        /// Takes a named dash style and leaves DashPattern null.
        /// </summary>
        public PenStyle(DashStyle dashStyle)
        {
            this.StartCap = CapStyle.Flat;
            this.EndCap = CapStyle.Flat;
            this.DashCap = CapStyle.Square;
            this.LineJoin = LineJoin.Miter;
            this.MiterLimit = 10;

            this.DashStyle = dashStyle;
            this.DashOffset = 0.0f;
            this.DashPattern = null;
        }

        public PenStyle(float[] dashPattern)
        {
            this.StartCap = CapStyle.Flat;
            this.EndCap = CapStyle.Flat;
            this.DashCap = CapStyle.Square;
            this.LineJoin = LineJoin.Miter;
            this.MiterLimit = 10;

            this.DashOffset = 0.0f;

            // A null or empty pattern falls back to a solid line. Otherwise the caller's array is
            // stored by reference with DashStyle set to None, so later edits to that array show
            // through here.
            if (dashPattern == null || dashPattern.Length == 0)
            {
                this.DashStyle = DashStyle.Solid;
                this.DashPattern = null;
            }
            else
            {
                this.DashStyle = DashStyle.None;
                this.DashPattern = dashPattern;
            }
        }
    }
}
