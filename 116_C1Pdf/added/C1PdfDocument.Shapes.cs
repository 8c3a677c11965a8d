// Written for the build from the calls of the metafile converter (src/PdfMetafileConverter.cs), which draws a
// metafile's records with them: rounded rectangles, ellipses, arcs, pies, polygons, polylines, Bezier curves and
// GDI+ paths, in points from the top-left corner of the page like the rest of the writer. A null pen or brush (a
// record drawn with GDI's null pen or brush) draws nothing. Angles are in degrees, clockwise on the page, and are
// the ellipse's parametric angles (the converter turns a record's end points into these). Between BeginPath and
// EndPath (C1PdfDocument.Paths.cs) a Draw call adds its outline to the path instead of painting, and a Fill call adds
// nothing (the converter fills and then outlines each shape).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace C1.Pdf
{
    public partial class C1PdfDocument
    {
        /// <summary>How far the control points of a quarter ellipse lie from its ends, as a fraction of the radius.</summary>
        const float QuarterArcControl = 0.5522847f;

        #region shapes

        /// <summary>
        /// Draws the outline of a rectangle whose corners are rounded by ellipses of the size <paramref name="corner"/>.
        /// </summary>
        public void DrawRectangle(Pen pen, RectangleF rc, SizeF corner)
        {
            var path = new StringBuilder();
            AppendRoundRectangle(path, rc, corner);
            StrokeShape(pen, path, "s");
        }

        /// <summary>
        /// Fills a rectangle whose corners are rounded by ellipses of the size <paramref name="corner"/>.
        /// </summary>
        public void FillRectangle(Brush brush, RectangleF rc, SizeF corner)
        {
            var path = new StringBuilder();
            AppendRoundRectangle(path, rc, corner);
            FillShape(brush, path, "f");
        }

        /// <summary>
        /// Draws the outline of the ellipse that fits a rectangle.
        /// </summary>
        public void DrawEllipse(Pen pen, RectangleF rc)
        {
            var path = new StringBuilder();
            AppendArc(path, rc, 0, 360, true);
            path.Append("h\r\n");
            StrokeShape(pen, path, "S");
        }

        /// <summary>
        /// Fills the ellipse that fits a rectangle.
        /// </summary>
        public void FillEllipse(Brush brush, RectangleF rc)
        {
            var path = new StringBuilder();
            AppendArc(path, rc, 0, 360, true);
            FillShape(brush, path, "f");
        }

        /// <summary>
        /// Draws an arc of the ellipse that fits a rectangle, from <paramref name="startAngle"/> through
        /// <paramref name="sweepAngle"/> degrees.
        /// </summary>
        public void DrawArc(Pen pen, RectangleF rc, float startAngle, float sweepAngle)
        {
            var path = new StringBuilder();
            AppendArc(path, rc, startAngle, sweepAngle, true);
            StrokeShape(pen, path, "S");
        }

        /// <summary>
        /// Fills the part of the ellipse that fits a rectangle cut off by the chord of an arc (the arc closed by a
        /// straight line between its ends).
        /// </summary>
        public void FillArc(Brush brush, RectangleF rc, float startAngle, float sweepAngle)
        {
            var path = new StringBuilder();
            AppendArc(path, rc, startAngle, sweepAngle, true);
            path.Append("h\r\n");
            FillShape(brush, path, "f");
        }

        /// <summary>
        /// Draws the outline of a pie: an arc of the ellipse that fits a rectangle, joined to the ellipse's centre.
        /// </summary>
        public void DrawPie(Pen pen, RectangleF rc, float startAngle, float sweepAngle)
        {
            var path = new StringBuilder();
            AppendPie(path, rc, startAngle, sweepAngle);
            StrokeShape(pen, path, "S");
        }

        /// <summary>
        /// Fills a pie: an arc of the ellipse that fits a rectangle, joined to the ellipse's centre.
        /// </summary>
        public void FillPie(Brush brush, RectangleF rc, float startAngle, float sweepAngle)
        {
            var path = new StringBuilder();
            AppendPie(path, rc, startAngle, sweepAngle);
            FillShape(brush, path, "f");
        }

        /// <summary>
        /// Draws the closed outline through points.
        /// </summary>
        public void DrawPolygon(Pen pen, PointF[] points)
        {
            if (points == null || points.Length == 0)
                return;
            var path = new StringBuilder();
            AppendPolyline(path, points, false);
            path.Append("h\r\n");
            StrokeShape(pen, path, "S");
        }

        /// <summary>
        /// Fills the polygon through points; <paramref name="fillMode"/> tells which parts of a polygon that crosses
        /// itself are inside.
        /// </summary>
        public void FillPolygon(Brush brush, PointF[] points, FillMode fillMode)
        {
            if (points == null || points.Length == 0)
                return;
            var path = new StringBuilder();
            AppendPolyline(path, points, false);
            FillShape(brush, path, FillOperator(fillMode));
        }

        /// <summary>
        /// Draws the open line through points (in a path, continuing the figure when it starts where the path is).
        /// </summary>
        public void DrawLines(Pen pen, PointF[] points)
        {
            if (points == null || points.Length == 0)
                return;
            var path = new StringBuilder();
            AppendPolyline(path, points, true);
            StrokeShape(pen, path, "S");
        }

        /// <summary>
        /// Draws Bezier curves: the first point starts the first curve, and each next three points (two control
        /// points and an end point) add a curve from where the last one ended.
        /// </summary>
        public void DrawBeziers(Pen pen, PointF[] points)
        {
            if (points == null || points.Length < 4)
                return;
            if ((points.Length - 1) % 3 != 0)
                throw new ArgumentException("Bezier points are a start point and three points for each curve.", "points");
            var path = new StringBuilder();
            AppendStart(path, points[0], true);
            for (int i = 1; i + 2 < points.Length; i += 3)
                AppendCurve(path, points[i], points[i + 1], points[i + 2]);
            StrokeShape(pen, path, "S");
        }

        /// <summary>
        /// Draws the outline of a GDI+ path, each figure as the path closes it or leaves it open.
        /// </summary>
        public void DrawPath(Pen pen, GraphicsPath path)
        {
            DrawPath(pen, path, false);
        }

        /// <summary>
        /// Draws the outline of a GDI+ path; with <paramref name="closeFigures"/> every figure is closed, as the
        /// outline of a filled path is.
        /// </summary>
        public void DrawPath(Pen pen, GraphicsPath path, bool closeFigures)
        {
            if (path == null || path.PointCount == 0)
                return;
            var ops = new StringBuilder();
            AppendGraphicsPath(ops, path, closeFigures);
            StrokeShape(pen, ops, "S");
        }

        /// <summary>
        /// Fills a GDI+ path with the path's own fill mode; every figure is closed.
        /// </summary>
        public void FillPath(Brush brush, GraphicsPath path)
        {
            if (path == null || path.PointCount == 0)
                return;
            var ops = new StringBuilder();
            AppendGraphicsPath(ops, path, true);
            FillShape(brush, ops, FillOperator(path.FillMode));
        }

        #endregion

        #region path writing

        /// <summary>
        /// Strokes a shape's path with a pen (nothing for a null pen); in a path under construction, adds the path
        /// to it instead, whatever the pen.
        /// </summary>
        void StrokeShape(Pen pen, StringBuilder path, string paintOp)
        {
            if (AddToPath(path))
                return;
            if (pen == null)
                return;
            BeginDraw();
            WritePen(pen);
            Write(path.ToString());
            Write(paintOp + "\r\n");
            EndDraw();
        }

        /// <summary>
        /// Fills a shape's path with a brush (nothing for a null brush); in a path under construction, adds nothing.
        /// </summary>
        void FillShape(Brush brush, StringBuilder path, string paintOp)
        {
            if (_pathState == PdfPathState.Building || brush == null)
                return;
            BeginDraw();
            WriteColor(BrushColor(brush), false);
            Write(path.ToString());
            Write(paintOp + "\r\n");
            EndDraw();
        }

        static string FillOperator(FillMode fillMode)
        {
            return fillMode == FillMode.Alternate ? "f*" : "f";
        }

        void AppendPoint(StringBuilder path, PointF point, string op)
        {
            PointF p = ConvertCoordinates(point);
            path.AppendFormat("{0} {1} {2}\r\n", FmtDouble(p.X), FmtDouble(p.Y), op);
            _lastPathPoint = point;
        }

        /// <summary>
        /// Starts a figure at a point; with <paramref name="continueFigure"/>, a path under construction whose last
        /// point is that point goes on from it instead.
        /// </summary>
        void AppendStart(StringBuilder path, PointF point, bool continueFigure)
        {
            if (continueFigure && _pathState == PdfPathState.Building && _lastPathPoint == point)
                return;
            AppendPoint(path, point, "m");
            _figureStart = point;
        }

        void AppendCurve(StringBuilder path, PointF control1, PointF control2, PointF end)
        {
            PointF c1 = ConvertCoordinates(control1), c2 = ConvertCoordinates(control2), e = ConvertCoordinates(end);
            path.AppendFormat("{0} {1} {2} {3} {4} {5} c\r\n", FmtDouble(c1.X), FmtDouble(c1.Y), FmtDouble(c2.X), FmtDouble(c2.Y), FmtDouble(e.X), FmtDouble(e.Y));
            _lastPathPoint = end;
        }

        void AppendPolyline(StringBuilder path, PointF[] points, bool continueFigure)
        {
            AppendStart(path, points[0], continueFigure);
            for (int i = 1; i < points.Length; i++)
                AppendPoint(path, points[i], "l");
        }

        /// <summary>
        /// The arc of the ellipse fitting <paramref name="rc"/> as Bezier curves of at most a quarter turn each;
        /// starts a new figure at the arc's start when <paramref name="moveToStart"/>, else draws a line to it.
        /// </summary>
        void AppendArc(StringBuilder path, RectangleF rc, float startAngle, float sweepAngle, bool moveToStart)
        {
            float rx = rc.Width / 2, ry = rc.Height / 2;
            float cx = rc.X + rx, cy = rc.Y + ry;
            sweepAngle = Math.Max(-360, Math.Min(360, sweepAngle));
            int segments = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweepAngle) / 90 - 0.0001));
            double step = sweepAngle / segments * Math.PI / 180;
            double t = startAngle * Math.PI / 180;
            // The control points lie along the tangents, 4/3 tan(step/4) of the radius away.
            double k = 4.0 / 3.0 * Math.Tan(step / 4);
            var start = new PointF(cx + rx * (float)Math.Cos(t), cy + ry * (float)Math.Sin(t));
            if (moveToStart)
                AppendStart(path, start, false);
            else
                AppendPoint(path, start, "l");
            for (int i = 0; i < segments; i++)
            {
                double t2 = t + step;
                double cos1 = Math.Cos(t), sin1 = Math.Sin(t), cos2 = Math.Cos(t2), sin2 = Math.Sin(t2);
                var control1 = new PointF((float)(cx + rx * (cos1 - k * sin1)), (float)(cy + ry * (sin1 + k * cos1)));
                var control2 = new PointF((float)(cx + rx * (cos2 + k * sin2)), (float)(cy + ry * (sin2 - k * cos2)));
                AppendCurve(path, control1, control2, new PointF((float)(cx + rx * cos2), (float)(cy + ry * sin2)));
                t = t2;
            }
        }

        void AppendPie(StringBuilder path, RectangleF rc, float startAngle, float sweepAngle)
        {
            AppendStart(path, new PointF(rc.X + rc.Width / 2, rc.Y + rc.Height / 2), false);
            AppendArc(path, rc, startAngle, sweepAngle, false);
            path.Append("h\r\n");
        }

        /// <summary>
        /// A rectangle with its corners cut by quarter ellipses of the size <paramref name="corner"/> (at most the
        /// rectangle's size); a closed figure, clockwise on the page from the top edge.
        /// </summary>
        void AppendRoundRectangle(StringBuilder path, RectangleF rc, SizeF corner)
        {
            float rx = Math.Min(Math.Abs(corner.Width), Math.Abs(rc.Width)) / 2;
            float ry = Math.Min(Math.Abs(corner.Height), Math.Abs(rc.Height)) / 2;
            float left = rc.Left, top = rc.Top, right = rc.Right, bottom = rc.Bottom;
            if (rx <= 0 || ry <= 0)
            {
                AppendPolyline(path, new[] { new PointF(left, top), new PointF(right, top), new PointF(right, bottom), new PointF(left, bottom) }, false);
                path.Append("h\r\n");
                return;
            }
            float kx = rx * QuarterArcControl, ky = ry * QuarterArcControl;
            AppendStart(path, new PointF(left + rx, top), false);
            AppendPoint(path, new PointF(right - rx, top), "l");
            AppendCurve(path, new PointF(right - rx + kx, top), new PointF(right, top + ry - ky), new PointF(right, top + ry));
            AppendPoint(path, new PointF(right, bottom - ry), "l");
            AppendCurve(path, new PointF(right, bottom - ry + ky), new PointF(right - rx + kx, bottom), new PointF(right - rx, bottom));
            AppendPoint(path, new PointF(left + rx, bottom), "l");
            AppendCurve(path, new PointF(left + rx - kx, bottom), new PointF(left, bottom - ry + ky), new PointF(left, bottom - ry));
            AppendPoint(path, new PointF(left, top + ry), "l");
            AppendCurve(path, new PointF(left, top + ry - ky), new PointF(left + rx - kx, top), new PointF(left + rx, top));
            path.Append("h\r\n");
        }

        /// <summary>
        /// The figures of a GDI+ path: lines and cubic Bezier curves, each figure closed where the path marks it
        /// (or every figure, with <paramref name="closeFigures"/>).
        /// </summary>
        void AppendGraphicsPath(StringBuilder ops, GraphicsPath path, bool closeFigures)
        {
            PointF[] points = path.PathPoints;
            byte[] types = path.PathTypes;
            for (int i = 0; i < points.Length; i++)
            {
                PathPointType type = (PathPointType)(types[i] & (byte)PathPointType.PathTypeMask);
                if (type == PathPointType.Start)
                {
                    // A figure left open is closed before the next starts when every figure is closed.
                    if (closeFigures && i > 0 && (types[i - 1] & (byte)PathPointType.CloseSubpath) == 0)
                        ops.Append("h\r\n");
                    AppendStart(ops, points[i], false);
                }
                else if (type == PathPointType.Bezier && i + 2 < points.Length)
                {
                    AppendCurve(ops, points[i], points[i + 1], points[i + 2]);
                    i += 2;
                }
                else
                    AppendPoint(ops, points[i], "l");
                if ((types[i] & (byte)PathPointType.CloseSubpath) != 0)
                    ops.Append("h\r\n");
            }
            if (closeFigures && points.Length > 0 && (types[points.Length - 1] & (byte)PathPointType.CloseSubpath) == 0)
                ops.Append("h\r\n");
        }

        #endregion
    }
}
