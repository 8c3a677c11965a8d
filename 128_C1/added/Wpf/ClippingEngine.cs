using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using _Rect = C1.Chart._Rect;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Cuts polylines to a rectangle for the canvas render engine (Cohen-Sutherland clipping of each segment).
    /// </summary>
    internal static class ClippingEngine
    {
        /// <summary>
        /// The visible parts of the polyline through (xs[i], ys[i]) inside <paramref name="r"/>, as WPF polylines:
        /// consecutive visible segments that meet are joined, and a hidden stretch starts a new polyline.
        /// </summary>
        public static List<Polyline> CreateClippedPolyLines(double[] xs, double[] ys, _Rect r)
        {
            var lines = new List<Polyline>();
            PointCollection current = null;
            for (int i = 1; i < xs.Length; i++)
            {
                double x1 = xs[i - 1], y1 = ys[i - 1], x2 = xs[i], y2 = ys[i];
                if (!ClipSegment(r, ref x1, ref y1, ref x2, ref y2))
                {
                    current = null;
                    continue;
                }
                if (current != null && current[current.Count - 1] == new Point(x1, y1))
                {
                    current.Add(new Point(x2, y2));
                }
                else
                {
                    current = new PointCollection { new Point(x1, y1), new Point(x2, y2) };
                    lines.Add(new Polyline { Points = current });
                }
            }
            return lines;
        }

        /// <summary>
        /// Clips the segment (x1, y1)-(x2, y2) to the rectangle, keeping its direction; false when no part of it is inside.
        /// </summary>
        public static bool ClipSegment(_Rect rect, ref double x1, ref double y1, ref double x2, ref double y2)
        {
            int code1 = Code(rect, x1, y1), code2 = Code(rect, x2, y2);
            // Each pass moves one outside end onto an edge; four passes cover the four edges.
            for (int pass = 0; pass < 5; pass++)
            {
                if ((code1 | code2) == 0)
                    return true;
                if ((code1 & code2) != 0)
                    return false;
                bool first = code1 != 0;
                int code = first ? code1 : code2;
                double x, y;
                if ((code & 1) != 0)
                {
                    x = rect.Left;
                    y = y1 + (y2 - y1) * (x - x1) / (x2 - x1);
                }
                else if ((code & 2) != 0)
                {
                    x = rect.Right;
                    y = y1 + (y2 - y1) * (x - x1) / (x2 - x1);
                }
                else if ((code & 4) != 0)
                {
                    y = rect.Bottom;
                    x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);
                }
                else
                {
                    y = rect.Top;
                    x = x1 + (x2 - x1) * (y - y1) / (y2 - y1);
                }
                if (first)
                {
                    x1 = x;
                    y1 = y;
                    code1 = Code(rect, x1, y1);
                }
                else
                {
                    x2 = x;
                    y2 = y;
                    code2 = Code(rect, x2, y2);
                }
            }
            return (code1 | code2) == 0;
        }

        private static int Code(_Rect rect, double x, double y)
        {
            int code = 0;
            if (x < rect.Left) code |= 1;
            else if (x > rect.Right) code |= 2;
            if (y > rect.Bottom) code |= 4;
            else if (y < rect.Top) code |= 8;
            return code;
        }
    }
}
