// The float comparison helper's test of a text block against a selection area, in no part: written from its caller
// (C1FreeLayoutDocumentRange's fragment selection, IntersectsWith). A text block is a quadrilateral (its corners
// may be rotated), so it is tested by separating axes: the rectangle's two axes and the block's two edge normals.
using C1.Win.Interop;

namespace C1.Win.Document
{
    internal static partial class FC
    {
        /// <summary>Whether the rectangle and the text block's quadrilateral share any area or edge.</summary>
        public static bool IntersectsWith(Rect rect, ref C1TextBlockCoords tbc)
        {
            Point[] quad = { tbc.TL, tbc.TR, tbc.BR, tbc.BL };
            Point[] box = { new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom) };
            Point[] axes =
            {
                new Point(1, 0),
                new Point(0, 1),
                new Point(-(tbc.TR.Y - tbc.TL.Y), tbc.TR.X - tbc.TL.X),
                new Point(-(tbc.BL.Y - tbc.TL.Y), tbc.BL.X - tbc.TL.X),
            };
            foreach (Point axis in axes)
            {
                if (EQ(axis.X, 0) && EQ(axis.Y, 0))
                    continue;
                double min1, max1, min2, max2;
                Project(quad, axis, out min1, out max1);
                Project(box, axis, out min2, out max2);
                if (max1 < min2 && !EQ(max1, min2) || max2 < min1 && !EQ(max2, min1))
                    return false;
            }
            return true;
        }

        private static void Project(Point[] points, Point axis, out double min, out double max)
        {
            min = double.MaxValue;
            max = double.MinValue;
            foreach (Point p in points)
            {
                double d = p.X * axis.X + p.Y * axis.Y;
                if (d < min) min = d;
                if (d > max) max = d;
            }
        }
    }
}
