namespace C1.Pdf.Reader
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents a graphics path in PDF
    /// </summary>
    internal class PdfPath
    {
        /// <summary>
        /// The current point is tracked apart from the subpaths because the v operator
        /// (AppendBezier2) uses it as the first control point.
        /// </summary>
        private double _cx;
        private double _cy;

        /// <summary>
        /// Subpaths
        /// </summary>
        public List<PdfSubPath> SubPaths = new List<PdfSubPath>();

        /// <summary>
        /// Clones the path
        /// </summary>
        /// <returns></returns>
        public PdfPath Clone()
        {
            PdfPath newPath = new PdfPath();
            // The current point is copied as well, so v operators on the clone continue from the
            // same position.
            newPath._cx = _cx;
            newPath._cy = _cy;
            foreach (var subPath in SubPaths)
            {
                // Subpaths are cloned one by one, so editing the copy never touches the source
                // path.
                newPath.SubPaths.Add(subPath.Clone());
            }
            return newPath;
        }

        /// <summary>
        /// Removes all subpaths
        /// </summary>
        public void Clear()
        {
            SubPaths.Clear();
        }

        /// <summary>
        /// Begins a new subpath by moving the current point to coordinates (<paramref name="x"/>, <paramref name="y"/>),
        /// omitting any connecting line segment. If the previous path construction operator in the current path was also m,
        /// the new m overrides it; no vestige of the previous m operation remains in the path.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void BeginSubPath(double x, double y)
        {
            // The current point moves even when the previous m is overwritten, so a repeated m
            // leaves the last coordinates in effect.
            _cx = x;
            _cy = y;
            var subPath = CurrentSubPath;
            // A subpath with no segments holds only a pending m; reusing it keeps a run of m
            // operators from leaving empty subpaths behind.
            if (subPath != null && subPath.Segments.Count <= 0)
            {
                subPath.X = x;
                subPath.Y = y;
            }
            else
            {
                SubPaths.Add(new PdfSubPath { X = x, Y = y });
            }
        }

        /// <summary>
        /// Appends a straight line segment from the current point to the coordinates (<paramref name="x"/>, <paramref name="y"/>).
        /// The new current point shall be (<paramref name="x"/>, <paramref name="y"/>).
        /// </summary>
        /// <param name="x">The x coordinate of the endpoint of the straight line.</param>
        /// <param name="y">The y coordinate of the endpoint of the straight line.</param>
        public void AppendLine(double x, double y)
        {
            // With no subpath begun, the segment and the current point change are both dropped;
            // after a closed subpath a new one starts at the current point.
            var subPath = OpenSubPath();
            if (subPath != null)
            {
                subPath.Segments.Add(new PdfLineSubPathSegment { X = x, Y = y });
                _cx = x;
                _cy = y;
            }
        }

        /// <summary>
        /// Appends a cubic Bézier curve to the current path.
        /// The curve extends from the current point to the point (x3, y3),
        /// using the current point and (x1, y1) as Bézier control points.
        /// The new current point shall be (<paramref name="x3"/>, <paramref name="y3"/>).
        /// </summary>
        /// <param name="x1">The x coordinate of the first Bézier control point.</param>
        /// <param name="y1">The y coordinate of the first Bézier control point.</param>
        /// <param name="x2">The x coordinate of the second Bézier control point.</param>
        /// <param name="y2">The y coordinate of the second Bézier control point.</param>
        /// <param name="x3">The x coordinate of the endpoint of the curve.</param>
        /// <param name="y3">The y coordinate of the endpoint of the curve.</param>
        public void AppendBezier1(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // Without any subpath begun the curve is ignored and the current point stays where it
            // was.
            var subPath = OpenSubPath();
            if (subPath != null)
            {
                subPath.Segments.Add(new PdfBezierSubPathSegment { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, X3 = x3, Y3 = y3 });
                _cx = x3;
                _cy = y3;
            }
        }

        /// <summary>
        /// Appends a cubic Bézier curve to the current path.
        /// The curve extends from the current point to the point (x3, y3), using the current point and (x2, y2) as Bézier control points.
        /// The new current point shall be (<paramref name="x3"/>, <paramref name="y3"/>).
        /// </summary>
        /// <param name="x2">The x coordinate of the second Bézier control point.</param>
        /// <param name="y2">The y coordinate of the second Bézier control point.</param>
        /// <param name="x3">The x coordinate of the endpoint of the curve.</param>
        /// <param name="y3">The y coordinate of the endpoint of the curve.</param>
        public void AppendBezier2(double x2, double y2, double x3, double y3)
        {
            // The current point doubles as the first control point; it is read before
            // AppendBezier1 moves it to (x3, y3).
            AppendBezier1(_cx, _cy, x2, y2, x3, y3);
        }

        /// <summary>
        /// Appends a cubic Bézier curve to the current path.
        /// The curve extends from the current point to the point (x3, y3), using (x1, y1) and (x3, y3) as Bézier control points.
        /// The new current point shall be (<paramref name="x3"/>, <paramref name="y3"/>).
        /// </summary>
        /// <param name="x1">The x coordinate of the first Bézier control point.</param>
        /// <param name="y1">The y coordinate of the first Bézier control point.</param>
        /// <param name="x3">The x coordinate of the endpoint of the curve.</param>
        /// <param name="y3">The y coordinate of the endpoint of the curve.</param>
        public void AppendBezier3(double x1, double y1, double x3, double y3)
        {
            // The endpoint is passed twice, so the second control point coincides with (x3, y3).
            AppendBezier1(x1, y1, x3, y3, x3, y3);
        }

        /// <summary>
        /// Closes the current subpath by appending a straight line segment from the current point to the starting point of the subpath.
        /// This operator terminates the current subpath.
        /// Appending another segment to the current path begins a new subpath, even if the new segment begins at the endpoint reached by
        /// the h operation.
        /// </summary>
        public void CloseSubPath()
        {
            // Only the flag is set; no closing line segment is stored, so consumers must draw the
            // edge back to (X, Y) themselves.
            var subPath = CurrentSubPath;
            if (subPath != null)
            {
                subPath.Closed = true;
                _cx = subPath.X;
                _cy = subPath.Y;
            }
        }

        /// <summary>
        /// Returns the current subpath, starting a new one at the current point if the last one is closed.
        /// </summary>
        private PdfSubPath OpenSubPath()
        {
            var subPath = CurrentSubPath;
            if (subPath == null && SubPaths.Count > 0)
            {
                subPath = new PdfSubPath { X = _cx, Y = _cy };
                SubPaths.Add(subPath);
            }
            return subPath;
        }

        /// <summary>
        /// Appends a rectangle to the current path as a complete subpath with (<paramref name="x"/>, <paramref name="y"/>) as the
        /// lower-left corner and <paramref name="width"/> and <paramref name="height"/> as the dimensions. The operation shall be
        /// equivalent to m l l l h.
        /// </summary>
        /// <param name="x">The x coordinate of the lower-left corner of the rectangle.</param>
        /// <param name="y">The y coordinate of the lower-left corner of the rectangle.</param>
        /// <param name="width">The width of the rectangle.</param>
        /// <param name="height">The height of the rectangle.</param>
        public void AppendRectangle(double x, double y, double width, double height)
        {
            // For x=10, y=20, width=5, height=3 the vertices are (10,20), (15,20), (15,23),
            // (10,23), then the subpath closes.
            BeginSubPath(x, y);
            AppendLine(x + width, y);
            AppendLine(x + width, y + height);
            AppendLine(x, y + height);
            // Closing makes CurrentSubPath null, so any later segment starts a new subpath at
            // (x, y).
            CloseSubPath();
        }

        /// <summary>
        /// Current subpath
        /// </summary>
        public PdfSubPath CurrentSubPath
        {
            get
            {
                // Null here means no open subpath exists to append segments to.
                if (SubPaths.Count <= 0)
                    return null;
                var subPath = SubPaths[SubPaths.Count - 1];
                // A closed subpath is never reopened; the next segment or BeginSubPath adds a new one.
                if (subPath.Closed)
                    return null;
                return subPath;
            }
        }
    }
}
