/*
 * Tests whether a pointer position hits an annotation's drawn shape, allowing a tolerance of
 * minDist. The caller fills Annotation, ShapeBoundsRectangle and, for polygons and lines, Points,
 * then calls HitTest. HitTest picks the geometry from the annotation's interface: an ellipse or
 * circle equation about the bounds centre, polygon interior plus edge bands, a band around a line,
 * or else a rectangle grown by minDist.
 */
using System;
using Control = System.Windows.Controls.Control;

namespace C1.Chart.Annotation
{
    internal class AnnotationSize
    {
        public IAnnotationBase Annotation;
        public _Rect ShapeBoundsRectangle;
        /// <summary>
        /// For polygons, the vertices in order; for lines, the two end points followed by a third
        /// entry whose X and Y carry deplHeight and deplWidth.
        /// </summary>
        public _Point[] Points;

        public bool HitTest(_Point pt, int minDist)
        {
            if (Annotation is IEllipse)
            {
                // The ellipse equation with both semi-axes grown by minDist; a sum of at most 1
                // hits. With bounds at 0,0, Width 100, Height 50 and minDist 0, the point (100,25)
                // gives exactly 1 and hits.
                return Math.Pow(pt.X - ShapeBoundsRectangle.Left - ShapeBoundsRectangle.Width / 2d, 2) /
                        Math.Pow((Annotation as IEllipse).Width / 2d + minDist, 2) +
                            Math.Pow(pt.Y - ShapeBoundsRectangle.Top - ShapeBoundsRectangle.Height / 2d, 2) /
                                Math.Pow((Annotation as IEllipse).Height / 2d + minDist, 2) <= 1;
            }
            else if (Annotation is ICircle)
            {
                return Math.Pow(pt.X - ShapeBoundsRectangle.Left - ShapeBoundsRectangle.Width / 2d, 2) +
                            Math.Pow(pt.Y - ShapeBoundsRectangle.Top - ShapeBoundsRectangle.Width / 2d, 2) <= Math.Pow((Annotation as ICircle).Radius + minDist, 2);
            }
            else if (Annotation is IPolygon)
            {
                // With null or fewer than three points, this falls through to the final return
                // false.
                if (Points != null && Points.Length > 2)
                {
                    if (IsPointInPolygon(Points, pt, minDist))
                    {
                        return true;
                    }

                    var length = Points.Length;
                    for (var i = 0; i <= length - 1; i++)
                    {
                        var start = Points[i];
                        // The last vertex pairs with Points[0], so the closing edge is tested too.
                        var end = i < length - 1 ? Points[i + 1] : Points[0];

                        if (LineHitTest(start, end, pt, minDist))
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
            else if (Annotation is ILine)
            {
                if (Points != null && Points.Length == 3)
                {
                    var deplHeight = Points[2].X;
                    var deplWidth = Points[2].Y;

                    // A horizontal line hits anywhere in the bounds less deplWidth off the bottom;
                    // a vertical line hits in the bounds less deplWidth off the left.
                    if (Points[0].Y == Points[1].Y)
                    {
                        var clipRect = new _Rect(ShapeBoundsRectangle.Left, ShapeBoundsRectangle.Top, ShapeBoundsRectangle.Width, ShapeBoundsRectangle.Height);
                        clipRect.Height -= deplWidth;
                        return clipRect.Contains(pt.X, pt.Y);
                    }
                    else if (Points[0].X == Points[1].X)
                    {
                        var clipRect = new _Rect(ShapeBoundsRectangle.Left, ShapeBoundsRectangle.Top, ShapeBoundsRectangle.Width, ShapeBoundsRectangle.Height);
                        clipRect.Left += deplWidth;
                        clipRect.Width -= deplWidth;
                        return clipRect.Contains(pt.X, pt.Y);
                    }
                    else
                    {
                        // The shared expression is the Y of the line through both end points at
                        // pt.X. The band runs from that Y minus (minDist + deplHeight/2 +
                        // deplWidth) up to that Y plus (minDist + deplHeight/2). Only Y is
                        // bounded.
                        return (-pt.X * (Points[0].Y - Points[1].Y) - (Points[0].X * Points[1].Y - Points[1].X * Points[0].Y)) / (Points[1].X - Points[0].X) - (minDist + deplHeight / 2 + deplWidth) < pt.Y &&
                                pt.Y < (-pt.X * (Points[0].Y - Points[1].Y) - (Points[0].X * Points[1].Y - Points[1].X * Points[0].Y)) / (Points[1].X - Points[0].X) + (minDist + deplHeight / 2);
                    }
                }
            }
            else
            {
                return IncreasedRectangleContains(pt, minDist);
            }

            return false;
        }

        private bool LineHitTest(_Point start, _Point end, _Point pt, int minDist)
        {
            // Putting the left end first lets the X range check below use start.X and end.X
            // directly.
            if (start.X > end.X)
            {
                var temp = end;
                end = start;
                start = temp;
            }

            if (start.X == end.X) // a vertical side has no slope
                return start.X - minDist < pt.X && pt.X < start.X + minDist && pt.Y >= Math.Min(start.Y, end.Y) && pt.Y <= Math.Max(start.Y, end.Y);

            // The tolerance is measured vertically. For start (0,0), end (10,10) and minDist 2, k
            // is 1 and b is 0, so pt (5,6) hits since 3 < 6 < 7.
            var k = (start.Y - end.Y) / (start.X - end.X);
            var b = start.Y - k * start.X;

            return k * pt.X + b - minDist < pt.Y && pt.Y < k * pt.X + b + minDist && pt.X >= start.X && pt.X <= end.X;
        }

        public bool IncreasedRectangleContains(_Point pt, int minDist)
        {
            return ShapeBoundsRectangle.Left - minDist <= pt.X &&
                    ShapeBoundsRectangle.Left + ShapeBoundsRectangle.Width + minDist >= pt.X &&
                        ShapeBoundsRectangle.Top - minDist <= pt.Y &&
                            ShapeBoundsRectangle.Top + ShapeBoundsRectangle.Height + minDist >= pt.Y;
        }

        private static bool IsPointInPolygon(_Point[] points, _Point testPoint, int minDist = 0)
        {
            var pointsInside = false;

            var polyPointsCount = points.Length;
            var j = polyPointsCount - 1;

            for (var i = 0; i < polyPointsCount; i++)
            {
                // Even-odd ray casting: an edge counts only when its ends' Y values straddle
                // testPoint.Y, so a shared vertex is counted once and the divisor below is never
                // zero. Each crossing left of testPoint flips the result.
                if ((points[i].Y < testPoint.Y && points[j].Y >= testPoint.Y) ||
                    (points[j].Y < testPoint.Y && points[i].Y >= testPoint.Y))
                {
                    if (points[i].X + (testPoint.Y - points[i].Y) / (points[j].Y - points[i].Y) * (points[j].X - points[i].X) < (testPoint.X))
                    {
                        pointsInside = !pointsInside;
                    }
                }

                j = i;
            }
            return pointsInside;
        }
    }
}
