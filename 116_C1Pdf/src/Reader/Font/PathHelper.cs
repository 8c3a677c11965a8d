/*
 * Converts glyph outlines, given as contours of on-curve and off-curve points in font units, into
 * filled path geometry of line and quadratic Bezier segments. ContoursToPathData turns each
 * contour into one figure, and the figures share one fill rule. Each point is scaled from font
 * units to the font size, and Y is negated along the way.
 */
using System.Collections.Generic;
using C1.Win.Interop;
using C1.Pdf.Reader.Font.OpenType;
using C1.Pdf.Reader.Font.Shape;

namespace C1.Pdf.Reader.Font
{
    internal static class PathHelper
    {
        internal const double FontFactor = 1000;
        internal const double DPI = 72;

        internal const double PPI = 72;

        public static double FUnitsToPixels(double fUnits, double fontSize, double unitsPerEm)
        {
            // DPI cancels out, so the result is fUnits * fontSize / unitsPerEm; for example, 500
            // units at size 12 with 1000 units per em gives 6.
            return fUnits * DPI * fontSize / (DPI * unitsPerEm); //Not PPI
        }

        public static Point FUnitsOutlinePointToPixels(Point fUnitPoint, double fontSize, double unitsPerEm)
        {
            double x = FUnitsToPixels(fUnitPoint.X, fontSize, unitsPerEm),
                   y = FUnitsToPixels(fUnitPoint.Y, fontSize, unitsPerEm);

            // Only Y is negated, so the outline is flipped vertically while X keeps its direction.
            return new Point(x, -y); //Remenber the Y Axis
        }

        public static C1LineSegment CreateLineSegment(Point point)
        {
            return new C1LineSegment() { Point = point };
        }

        public static C1QuadraticBezierSegment CreateBezierSegment(Point start, Point end)
        {
            return new C1QuadraticBezierSegment() { Point1 = start, Point2 = end };
        }

        public static Point GetMidPoint(Point a, Point b)
        {
            return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2);
        }

        public static C1PathGeometry ContoursToPathData(List<PointRec[]> contours,
                                                        double fontSize, double unitsPerEm,
                                                        C1FillRule fillRule)
        {
            var geometry = new C1PathGeometry();

            foreach (var contour in contours)
                geometry.Figures.Add(CreatePathFigureFromContour(contour, fontSize, unitsPerEm));

            geometry.FillRule = fillRule;

            return geometry;
        }

        private static C1PathFigure CreatePathFigureFromContour(PointRec[] points, double fontSize, double unitsPerEm)
        {
            var figure = new C1PathFigure();

            // Start point
            int first = 1, count = points.Length;
            // An empty contour throws here, since index -1 is out of range.
            var lastRec = points[points.Length - 1];
            // When the first point is on the curve, it is the start, and the loop begins at index
            // 1 and runs to the last point; the closing edge back to the start comes from
            // IsClosed.
            if (points[0].OnCurve)
                figure.StartPoint = FUnitsOutlinePointToPixels(points[0].Point, fontSize, unitsPerEm);
            else
            {
                // An off-curve first point is a control point; the figure starts at the
                // previous on-curve point or at the implied midpoint.
                first = 0;
                // The last on-curve point is already the start, so it is dropped from the loop to
                // avoid emitting it twice.
                if (lastRec.OnCurve)
                    count--;
                figure.StartPoint = FUnitsOutlinePointToPixels(
                    lastRec.OnCurve ? lastRec.Point : GetMidPoint(lastRec.Point, points[0].Point),
                    fontSize, unitsPerEm);
            }


            // In [on A, off B, off C, on D], the start is A; B is followed by off-curve C, so it
            // ends at mid(B, C); C is followed by D, so it ends at D and D is skipped.
            for (int i = first; i < count; i++)
            {
                if (points[i].OnCurve)
                {
                    // Line Segment
                    figure.Segments.Add(CreateLineSegment(FUnitsOutlinePointToPixels(points[i].Point, fontSize, unitsPerEm)));
                }
                else if (points[(i + 1) % points.Length].OnCurve)
                {
                    // Quadratic Bezier Curve Segment
                    figure.Segments.Add(CreateBezierSegment(
                        FUnitsOutlinePointToPixels(points[i].Point, fontSize, unitsPerEm),
                        FUnitsOutlinePointToPixels(points[(i + 1) % points.Length].Point, fontSize, unitsPerEm)));

                    // The on-curve end point was consumed as this curve's end, so it is skipped;
                    // with the modulo, this can be points[0], which ends the loop.
                    i++;
                }
                else
                {
                    // Quadratic Bezier Curve Segment
                    // The rasterizer must know the position of "virtual points" in this case

                    figure.Segments.Add(CreateBezierSegment(
                        FUnitsOutlinePointToPixels(points[i].Point, fontSize, unitsPerEm),
                        FUnitsOutlinePointToPixels(GetMidPoint(points[i].Point, points[(i + 1) % points.Length].Point),
                                                   fontSize, unitsPerEm)
                    ));
                }
            }

            // Close the figure
            figure.IsClosed = true;
            // An off-curve last point wraps to points[0], or to the midpoint start, so the last
            // segment meets the start point.
            figure.IsFilled = true;

            return figure;
        }
    }
}
