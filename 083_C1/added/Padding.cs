// The plot margin of FlexChart (FlexChart.PlotMargin), in no part: the four sides in pixels, as its callers
// read them (Left, Top, Right, Bottom, Padding.Empty, equality).
namespace C1.Blazor.Chart
{
    /// <summary>
    /// Represents the space around the plot area, in pixels.
    /// </summary>
    public struct Padding
    {
        /// <summary>
        /// A padding of zero on every side.
        /// </summary>
        public static readonly Padding Empty = new Padding(0);

        public Padding(int all) : this(all, all, all, all)
        {
        }

        public Padding(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public static bool operator ==(Padding p1, Padding p2)
        {
            return p1.Left == p2.Left && p1.Top == p2.Top && p1.Right == p2.Right && p1.Bottom == p2.Bottom;
        }

        public static bool operator !=(Padding p1, Padding p2)
        {
            return !(p1 == p2);
        }

        public override bool Equals(object obj)
        {
            return obj is Padding && this == (Padding)obj;
        }

        public override int GetHashCode()
        {
            return Left ^ (Top << 8) ^ (Right << 16) ^ (Bottom << 24);
        }
    }
}
