/*
 * Implements the library's C1Graphics drawing surface on top of a System.Drawing Graphics, turning
 * its brushes, pens, paths, clip regions, images and text calls into GDI+ calls. Gradient fills
 * are rebuilt as GDI+ LinearGradientBrush or PathGradientBrush objects fitted to the shape's
 * bounds. Path geometry is collected through PathSink into a GraphicsPath, with arcs and quadratic
 * curves turned into cubic Beziers. Text is laid out by a DirectWrite-based layout that works in
 * DIPs, so its pixel-valued properties are converted to DIPs before each measure or draw and back
 * afterwards. Glyph runs then return through DrawGlyphRun and are drawn with GDI+ DrawString. Each
 * GDI+ pen and brush made for a call is disposed when that call returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using C1.Util.DX.DirectWrite;
using C1.Win.Interop;
using Matrix = C1.Win.Interop.Matrix;

namespace C1.Win.Document.Util
{
    /// <summary>
    /// Provides methods for drawing graphics via the Microsoft GDI API using .Net Drawing framework.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1GdiGraphics : C1Graphics, IC1DXTextLayoutOwner
    {
        /// <summary>
        /// True only when the constructor created the DirectWrite factory itself; Dispose releases
        /// the factory only in that case, so a caller-supplied factory stays with the caller.
        /// </summary>
        private bool _disposeFactory;
        /// <summary>
        /// The wrapped GDI+ surface; every drawing call in this class ends up on it, and DpiX and
        /// DpiY are read from it.
        /// </summary>
        private Graphics _graphics;
        /// <summary>
        /// DirectWrite factory handed to the text layout through IC1DXTextLayoutOwner.Factory; set
        /// to null once this instance disposes it.
        /// </summary>
        private C1.Util.DX.DirectWrite.Factory _dwFactory;
        /// <summary>
        /// Last matrix assigned through Transform, kept so the getter can return it in the interop
        /// Matrix type rather than reading the GDI+ transform back.
        /// </summary>
        private Matrix _transform;

        /// <summary>
        /// Passing null for dwFactory makes this instance create a shared DirectWrite factory and
        /// own it. The Graphics is switched to pixel page units and ClearType grid-fit text before
        /// anything is drawn. The text layout is created last, after the factory and transform
        /// fields are assigned.
        /// </summary>
        public C1GdiGraphics(Graphics graphics, C1.Util.DX.DirectWrite.Factory dwFactory)
        {
            _graphics = graphics;
            _graphics.PageUnit = GraphicsUnit.Pixel;
            _graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            if (dwFactory == null)
            {
                _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(FactoryType.Shared);
                _disposeFactory = true;
            }
            else
            {
                _dwFactory = dwFactory;
                _disposeFactory = false;
            }

            _transform = Matrix.Identity;
            m_TextLayout = (C1DXTextLayout)CreateTextLayout();
        }

        /// <summary>
        /// Same as the two-argument constructor with no factory, so the instance creates and later
        /// disposes its own.
        /// </summary>
        public C1GdiGraphics(Graphics graphics) : this(graphics, null) { }

        /// <summary>
        /// Narrows each double to float, because the interop types carry doubles while GDI+ takes
        /// floats.
        /// </summary>
        private static RectangleF ToRectangleF(C1.Win.Interop.Rect r)
        {
            return new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
        }

        private static PointF ToPointF(C1.Win.Interop.Point p)
        {
            return new PointF((float)p.X, (float)p.Y);
        }

        /// <summary>
        /// Converts device pixels to 96-per-inch DIPs using the horizontal DPI of the wrapped
        /// Graphics; at 144 DPI, 150 pixels become 100 DIPs.
        /// </summary>
        private double ToDipX(double valuePix)
        {
            return valuePix / DpiX * 96;
        }
        private double ToDipY(double valuePix)
        {
            return valuePix / DpiY * 96;
        }

        /// <summary>
        /// Inverse of ToDipX, turning DIPs into device pixels, so 100 DIPs at 144 DPI become 150
        /// pixels. DrawGlyphRun and the text layout wrapper rely on these pairs being exact
        /// inverses.
        /// </summary>
        private double FromDipX(double valuePix)
        {
            return valuePix / 96 * DpiX;
        }
        private double FromDipY(double valuePix)
        {
            return valuePix / 96 * DpiY;
        }

        /// <summary>
        /// Maps the library dash style by name; any value not listed yields Custom.
        /// </summary>
        private static System.Drawing.Drawing2D.DashStyle ToDashStyle(C1.Win.Document.DashStyle style)
        {
            switch (style)
            {
                case C1.Win.Document.DashStyle.Solid: return System.Drawing.Drawing2D.DashStyle.Solid;
                case C1.Win.Document.DashStyle.Dash: return System.Drawing.Drawing2D.DashStyle.Dash;
                case C1.Win.Document.DashStyle.Dot: return System.Drawing.Drawing2D.DashStyle.Dot;
                case C1.Win.Document.DashStyle.DashDot: return System.Drawing.Drawing2D.DashStyle.DashDot;
                case C1.Win.Document.DashStyle.DashDotDot: return System.Drawing.Drawing2D.DashStyle.DashDotDot;
                default: return System.Drawing.Drawing2D.DashStyle.Custom;
            }
        }

        /// <summary>
        /// Builds the transform that carries the rectangle's top edge onto the axis of a gradient
        /// at the given angle. It rotates about the origin, translates so the rotated top-left
        /// corner lands on a corner chosen by quadrant, then scales about that corner. For a 100 by
        /// 50 rectangle at the origin and 90 degrees, the diagonal lies about 0.464 radians above
        /// the base and is about 111.8 long. The scale is 111.8 times cos(0.464 minus pi/2),
        /// divided by 100, giving 0.5, so the 100-wide top edge shrinks to the 50-pixel height.
        /// </summary>
        private static System.Drawing.Drawing2D.Matrix GetMatrix(C1.Win.Interop.Rect rect, int angle)
        {
            // Normalizes the angle into 0 to 359 for non-negative input and 1 to 360 for negative
            // input. For example, -90 becomes 270 and -360 becomes 360, which the last quadrant
            // branch still handles.
            if (angle < 0)
            {
                angle = angle % 360 + 360;
            }
            else
            {
                angle = angle % 360;
            }

            System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();

            double cos = Math.Cos(angle * Math.PI / 180.0);
            double sin = Math.Sin(angle * Math.PI / 180.0);

            // (tx, ty) is where the rectangle's top-left corner lands after the rotation alone;
            // the translation below moves it onto point1.
            double tx = rect.X * cos - rect.Y * sin;
            double ty = rect.X * sin + rect.Y * cos;
            m.Rotate(angle, MatrixOrder.Append);

            // Evaluate scale parameters.

            double AngleLB = 0;
            C1.Win.Interop.Point point1 = Utils.ZeroPoint;
            // DiagLB is the angle of the rectangle's diagonal above its base. DiagLBlength is the
            // diagonal's length, since the height divided by the sine of that angle is the
            // hypotenuse.
            double DiagLB = Math.Atan2(rect.Height, rect.Width);
            double DiagLBlength = rect.Height / Math.Sin(DiagLB);
            double TapeAngle = angle * Math.PI / 180;

            // Each quadrant picks the corner the gradient axis starts from (top-left, top-right,
            // bottom-right, bottom-left). It also picks AngleLB, whose cosine projects the
            // diagonal length onto the gradient direction.
            if (angle >= 0 && angle <= 90)
            {
                AngleLB = DiagLB - TapeAngle;
                point1 = rect.Location;
            }
            else if (angle > 90 && angle <= 180)
            {
                AngleLB = Math.PI - DiagLB - TapeAngle;
                point1 = new C1.Win.Interop.Point(rect.Right, rect.Y);
            }
            else if (angle > 180 && angle <= 270)
            {
                AngleLB = TapeAngle - Math.PI - DiagLB;
                point1 = new C1.Win.Interop.Point(rect.Right, rect.Bottom);
            }
            else if (angle > 270 && angle <= 360)
            {
                AngleLB = 2 * Math.PI - DiagLB - TapeAngle;
                point1 = new C1.Win.Interop.Point(rect.X, rect.Bottom);
            }

            // Do translation.

            float translateX = (float)(point1.X - tx);
            float translateY = (float)(point1.Y - ty);
            // Appended after the rotation, so the rotation is applied first and this shift moves
            // the rotated corner exactly onto point1.
            m.Translate(translateX, translateY, MatrixOrder.Append);

            // Do scale.

            float scaleValue = (float)(DiagLBlength * Math.Cos(AngleLB) / rect.Width);
            // Scaling and then translating by (1 - s) times point1 makes point1 the fixed point of
            // the scale, so the corner chosen above does not move.
            m.Scale(scaleValue, scaleValue, MatrixOrder.Append);
            m.Translate((1 - scaleValue) * (float)point1.X, (1 - scaleValue) * (float)point1.Y, MatrixOrder.Append);

            return m;
        }

        /// <summary>
        /// Returns the direction from p1 to p2 in degrees, measured from the positive X axis. Acos
        /// only yields 0 to 180, so a vector with negative Y is mirrored to 360 minus that angle.
        /// With Y pointing down on screen, (0, 1) gives 90 and (0, -1) gives 270.
        /// </summary>
        private static double CalculateAngle(PointF p1, PointF p2)
        {
            PointF v1 = new PointF(p2.X - p1.X, p2.Y - p1.Y);
            PointF v2 = new PointF(1f, 0f);

            double angle = Math.Acos((v2.X * v1.X + v2.Y * v1.Y) / (Math.Pow(v2.X * v2.X + v2.Y * v2.Y, 0.5) * Math.Pow(v1.X * v1.X + v1.Y * v1.Y, 0.5)));
            angle = angle * 180 / Math.PI;

            if (v1.Y < v2.Y)
            {
                angle = 360 - angle;
            }

            return angle;
        }

        /// <summary>
        /// Orders gradient stops by Position and places null stops before all others, so the arrays
        /// sorted with it run from the lowest position up.
        /// </summary>
        private class GradientStopComparer : IComparer<GradientStop>
        {
            public int Compare(GradientStop x, GradientStop y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }
                if (x == null)
                {
                    return -1;
                }
                if (y == null)
                {
                    return 1;
                }

                return x.Position.CompareTo(y.Position);
            }
        }

        /// <summary>
        /// Creates a GDI+ linear gradient whose start and end points are the rectangle's top edge
        /// after GetMatrix. It then rescales the brush's stop positions, which are relative to
        /// StartPoint and EndPoint, into fractions of that edge. StartPoint and EndPoint are
        /// fractions of the bounds, so (0, 0.5) on a 100 by 100 rectangle at the origin is the
        /// pixel point (0, 50).
        /// </summary>
        private static LinearGradientBrush GetLinearGradientBrush(C1LinearBrush brush, C1.Win.Interop.Rect bounds)
        {
            PointF start = new PointF();
            start.X = (float)(bounds.X + brush.StartPoint.X * bounds.Width);
            start.Y = (float)(bounds.Y + brush.StartPoint.Y * bounds.Height);

            PointF end = new PointF();
            end.X = (float)(bounds.X + brush.EndPoint.X * bounds.Width);
            end.Y = (float)(bounds.Y + brush.EndPoint.Y * bounds.Height);
            // The angle is truncated to whole degrees before the matrix is built.
            double angle = CalculateAngle(start, end);
            System.Drawing.Drawing2D.Matrix matrix = GetMatrix(bounds, (int)angle);

            // Top-left and top-right corners of the bounds; after the transform they become the
            // two ends of the GDI+ gradient line.
            PointF[] points = new PointF[2] { new PointF((float)bounds.X, (float)bounds.Y), new PointF((float)bounds.Right, (float)bounds.Y) };
            matrix.TransformPoints(points);

            float base1, base2, start1, end1;
            // Angles nearer vertical (45 up to 135, 225 up to 315) are measured along Y and all
            // others along X, so the measurement uses the coordinate that changes most along the
            // gradient line.
            if ((angle >= 45 && angle < 135) || (angle >= 225 && angle < 315))
            {
                base1 = points[0].Y;
                base2 = points[1].Y;
                start1 = start.Y;
                end1 = end.Y;
            }
            else
            {
                base1 = points[0].X;
                base2 = points[1].X;
                start1 = start.X;
                end1 = end.X;
            }

            // xStart and xEnd are the start and end points' fractional distances from the first
            // end of the line. For a 100 by 100 box with StartPoint (0, 0.5) and EndPoint (1,
            // 0.5), the angle is 0 and the matrix is identity. The line then runs from X 0 to 100,
            // so xStart is 0, xEnd is 1, and stop positions pass through unchanged.
            float length = base2 - base1;
            float xStart = Math.Abs(start1 - base1) / Math.Abs(length);
            float xEnd = Math.Abs(end1 - base1) / Math.Abs(length);
            float xDelta = xEnd - xStart;

            int stopCount = brush.GradientStops.Count;
            GradientStop[] stops = new GradientStop[stopCount];
            brush.GradientStops.CopyTo(stops, 0);
            // Copies and sorts the stops so the ColorBlend gets positions in increasing order; the
            // brush's own collection is not reordered.
            Array.Sort(stops, new GradientStopComparer());

            List<Color> colors = new List<Color>();
            List<float> positions = new List<float>();
            for (int i = 0; i < stopCount; i++)
            {
                GradientStop stop = stops[i];
                colors.Add(stop.Color);
                // Maps each stop from the StartPoint to EndPoint range into the xStart to xEnd
                // slice of the line. With xStart 0.2 and xEnd 0.8, a stop at 0.5 lands at 0.5 and
                // one at 1 lands at 0.8.
                positions.Add(xStart + (float)stop.Position * xDelta);
            }
            LinearGradientBrush result;
            // StartColor and EndColor give a two-color gradient that is used as is when there are
            // no stops; when there are stops, the InterpolationColors below replace it.
            result = new LinearGradientBrush(points[0], points[1], brush.StartColor, brush.EndColor);
            if (stopCount > 0)
            {
                // ColorBlend positions have to start at 0 and end at 1. When the last stop is not
                // exactly 1, EndColor is held from xEnd to 1; when the first is not exactly 0,
                // StartColor is held from 0 to xStart. The end is checked before anything is
                // inserted at the front, so index stopCount - 1 still points at the last stop.
                if (positions[stopCount - 1] != 1.0f)
                {
                    positions.Add(xEnd);
                    colors.Add(brush.EndColor);
                    positions.Add(1.0f);
                    colors.Add(brush.EndColor);
                }
                if (positions[0] != 0.0f)
                {
                    positions.Insert(0, xStart);
                    colors.Insert(0, brush.StartColor);
                    positions.Insert(0, 0.0f);
                    colors.Insert(0, brush.StartColor);
                }
                result.InterpolationColors = new ColorBlend
                {
                    Colors = colors.ToArray(),
                    Positions = positions.ToArray()
                };
            }
            return result;
        }

        /// <summary>
        /// Builds a GDI+ path gradient on an ellipse around the bounds. The stops are reversed
        /// because a path gradient's interpolation positions run from 0 at the path outline to 1 at
        /// its center point. Stops of red at 0 and blue at 1 become blue then red at positions 0
        /// and 1, so red ends up at the center.
        /// </summary>
        private static PathGradientBrush GetRadialGradientBrush(C1RadialBrush brush, C1.Win.Interop.Rect bounds)
        {
            var gp = new GraphicsPath();
            // Grows each side by 20.7 percent of the size, so a 100 by 50 box at the origin
            // becomes -20.7, -10.35 with size 141.4 by 70.7. The ellipse and the center point
            // below both use these enlarged bounds.
            bounds.Inflate(bounds.Width * 0.207, bounds.Height * 0.207);
            gp.AddEllipse(ToRectangleF(bounds));
            var stopCount = brush.GradientStops.Count;
            var stops = new GradientStop[stopCount];
            brush.GradientStops.CopyTo(stops, 0);
            Array.Sort(stops, new GradientStopComparer());

            var colors = new List<Color>();
            var positions = new List<float>();
            for (int i = 0; i < stopCount; i++)
            {
                var stop = stops[i];
                // Inserting at the front while taking 1 minus each position reverses the sorted
                // order, which keeps the positions ascending.
                colors.Insert(0, stop.Color);
                positions.Insert(0, 1.0f - (float)stop.Position);
            }
            var result = new PathGradientBrush(gp);
            if (stopCount > 0)
            {
                // Pads the blend to span 0 to 1 by repeating the outermost colors. Stops of red at
                // 0.2 and blue at 0.6 become blue at 0.4 and red at 0.8; then red at 1 is appended
                // and blue at 0 is prepended.
                if (positions[stopCount - 1] != 1.0f)
                {
                    positions.Add(1.0f);
                    colors.Add(colors[stopCount - 1]);
                }
                if (positions[0] != 0.0f)
                {
                    positions.Insert(0, 0.0f);
                    colors.Insert(0, colors[0]);
                }

                var colorBlend = new ColorBlend();
                colorBlend.Colors = colors.ToArray();
                colorBlend.Positions = positions.ToArray();
                result.InterpolationColors = colorBlend;
            }
            // The center is a fraction of the enlarged bounds, so (0.5, 0.5) stays at the middle
            // of the original rectangle.
            var x = (float)(bounds.X + bounds.Width * brush.Center.X);
            var y = (float)(bounds.Y + bounds.Height * brush.Center.Y);
            result.CenterPoint = new PointF(x, y);
            return result;
        }

        /// <summary>
        /// Fills with a linear or radial gradient fitted to the path's own bounding box, and throws
        /// ArgumentException for any other brush type. Solid colors go through the FillPath(Color,
        /// IPath) overload instead. The path has to come from CreatePath, because it is cast to the
        /// private Path type.
        /// </summary>
        protected override void InternalFillPath(C1Brush brush, IPath path)
        {
            var wp = (Path)path;
            var bounds = wp.GraphicsPath.GetBounds();
            var rect = new C1.Win.Interop.Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            var lb = brush as C1LinearBrush;
            if (lb != null)
            {
                using (var b = GetLinearGradientBrush(lb, rect))
                {
                    _graphics.FillPath(b, wp.GraphicsPath);
                }
                return;
            }
            var rb = brush as C1RadialBrush;
            if (rb != null)
            {
                using (var b = GetRadialGradientBrush(rb, rect))
                {
                    _graphics.FillPath(b, wp.GraphicsPath);
                }
                return;
            }
            throw new ArgumentException("brush");
        }

        /// <summary>
        /// Unlike the path and ellipse fills, a radial fill here first paints the whole rectangle
        /// in SurroundColor and then draws the path gradient over the same rectangle.
        /// </summary>
        protected override void InternalFillRectangle(C1Brush brush, C1.Win.Interop.Rect bounds)
        {
            var lb = brush as C1LinearBrush;
            if (lb != null)
            {
                using (var b = GetLinearGradientBrush(lb, bounds))
                {
                    _graphics.FillRectangle(b, ToRectangleF(bounds));
                }
                return;
            }

            var rb = brush as C1RadialBrush;
            if (rb != null)
            {
                var b = ToRectangleF(bounds);
                using (var sb = new SolidBrush(rb.SurroundColor))
                {
                    _graphics.FillRectangle(sb, b);
                }
                using (var pb = GetRadialGradientBrush(rb, bounds))
                {
                    _graphics.FillRectangle(pb, b);
                }
                return;
            }
            throw new ArgumentException("brush");
        }

        /// <summary>
        /// Cap styles not listed fall back to Flat.
        /// </summary>
        private LineCap ToLineCap(CapStyle cs)
        {
            switch (cs)
            {
                case CapStyle.Flat:
                    return LineCap.Flat;
                case CapStyle.Round:
                    return LineCap.Round;
                case CapStyle.Square:
                    return LineCap.Square;
                case CapStyle.Triangle:
                    return LineCap.Triangle;
            }
            return LineCap.Flat;
        }

        /// <summary>
        /// GDI+ DashCap has no square member, so Square maps to Flat; values not listed also give
        /// Flat.
        /// </summary>
        private DashCap ToDashCap(CapStyle cs)
        {
            switch (cs)
            {
                case CapStyle.Flat:
                    return DashCap.Flat;
                case CapStyle.Round:
                    return DashCap.Round;
                case CapStyle.Square:
                    return DashCap.Flat;
                case CapStyle.Triangle:
                    return DashCap.Triangle;
            }
            return DashCap.Flat;
        }

        /// <summary>
        /// MiterOrBevel maps to MiterClipped, and any value not listed gives Round.
        /// </summary>
        private System.Drawing.Drawing2D.LineJoin ToLineJoin(C1.Win.Document.Util.LineJoin lj)
        {
            switch (lj)
            {
                case C1.Win.Document.Util.LineJoin.Bevel:
                    return System.Drawing.Drawing2D.LineJoin.Bevel;
                case C1.Win.Document.Util.LineJoin.Miter:
                    return System.Drawing.Drawing2D.LineJoin.Miter;
                case C1.Win.Document.Util.LineJoin.MiterOrBevel:
                    return System.Drawing.Drawing2D.LineJoin.MiterClipped;
                case C1.Win.Document.Util.LineJoin.Round:
                    return System.Drawing.Drawing2D.LineJoin.Round;
            }
            return System.Drawing.Drawing2D.LineJoin.Round;
        }

        /// <summary>
        /// Builds a new pen that the caller has to dispose. A non-null DashPattern takes precedence
        /// over DashStyle and forces Custom; DashOffset is applied in both cases.
        /// </summary>
        private Pen CreatePen(Color color, double lineWidth, C1.Win.Document.Util.PenStyle penStyle)
        {
            Pen pen = new Pen(color, (float)lineWidth);
            pen.StartCap = ToLineCap(penStyle.StartCap);
            pen.EndCap = ToLineCap(penStyle.EndCap);
            pen.DashCap = ToDashCap(penStyle.DashCap);
            pen.LineJoin = ToLineJoin(penStyle.LineJoin);
            pen.MiterLimit = penStyle.MiterLimit;
            if (penStyle.DashPattern != null)
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                pen.DashPattern = penStyle.DashPattern;
            }
            else
            {
                pen.DashStyle = ToDashStyle(penStyle.DashStyle);
            }
            pen.DashOffset = penStyle.DashOffset;
            return pen;
        }

        /// <summary>
        /// Each stroke method creates a pen for just this one call and disposes it on return.
        /// </summary>
        protected override void InternalDrawEllipse(C1.Win.Interop.Rect bounds, Color color, double lineWidth, C1.Win.Document.Util.PenStyle penStyle)
        {
            using (var pen = CreatePen(color, lineWidth, penStyle))
            {
                _graphics.DrawEllipse(pen, ToRectangleF(bounds));
            }
        }

        /// <summary>
        /// Wraps the image by decoding its data into a GDI+ Image through NativeImage.
        /// </summary>
        internal override INativeImage InternalCreateImage(C1Image image)
        {
            return new NativeImage(this, image);
        }

        internal override INativeImage InternalCreateImage(GrapeCity.Documents.Imaging.GcBitmap image)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The image has to come from InternalCreateImage on a GDI surface, because it is cast to
        /// NativeImage.
        /// </summary>
        internal override void InternalDrawImage(INativeImage image, C1.Win.Interop.Rect dstRect)
        {
            ((NativeImage)image).Draw(_graphics, dstRect);
        }

        /// <summary>
        /// Set records the current clip before narrowing it, and InternalRemoveClip restores that
        /// record. Each Set therefore needs a matching Remove on the same region, innermost first
        /// when regions are nested.
        /// </summary>
        protected override void InternalSetClip(IClipRegion clipRegion)
        {
            ((ClipRegion)clipRegion).Set(_graphics);
        }

        protected internal override void InternalRemoveClip(IClipRegion clipRegion)
        {
            ((ClipRegion)clipRegion).Remove(_graphics);
        }

        /// <summary>
        /// A path whose Fill flag was set by BeginFigure is filled with a solid brush of the color,
        /// and lineWidth and penStyle are then ignored; otherwise the path is stroked.
        /// </summary>
        protected override void InternalDrawPath(IPath path, Color color, double lineWidth, C1.Win.Document.Util.PenStyle penStyle)
        {
            var wp = (Path)path;
            if (wp.Fill)
            {
                using (var b = new SolidBrush(color))
                {
                    _graphics.FillPath(b, wp.GraphicsPath);
                }
                return;
            }
            using (var pen = CreatePen(color, lineWidth, penStyle))
            {
                _graphics.DrawPath(pen, wp.GraphicsPath);
            }
        }

        protected override void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, C1.Win.Document.Util.PenStyle penStyle)
        {
            using (var pen = CreatePen(lineColor, lineWidth, penStyle))
            {
                _graphics.DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
            }
        }

        protected override void InternalDrawRectangle(C1.Win.Interop.Rect bounds, Color color, double lineWidth, C1.Win.Document.Util.PenStyle penStyle)
        {
            using (var pen = CreatePen(color, lineWidth, penStyle))
            {
                _graphics.DrawRectangle(pen, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
            }
        }

        /// <summary>
        /// Uses the same brush dispatch as InternalFillPath, but the gradient is fitted to the
        /// ellipse's bounding rectangle.
        /// </summary>
        protected override void InternalFillEllipse(C1Brush brush, C1.Win.Interop.Rect bounds)
        {
            var lb = brush as C1LinearBrush;
            if (lb != null)
            {
                using (var b = GetLinearGradientBrush(lb, bounds))
                {
                    _graphics.FillEllipse(b, ToRectangleF(bounds));
                }
                return;
            }
            var rb = brush as C1RadialBrush;
            if (rb != null)
            {
                using (var b = GetRadialGradientBrush(rb, bounds))
                {
                    _graphics.FillEllipse(b, ToRectangleF(bounds));
                }
                return;
            }
            throw new ArgumentException("brush");
        }

        /// <summary>
        /// Base disposal runs first. The DirectWrite factory is released only when this instance
        /// created it, and clearing the field makes a second Dispose skip it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && _disposeFactory && _dwFactory != null)
            {
                _dwFactory.Dispose();
                _dwFactory = null;
            }
        }
        #region ** implementation

        /// <summary>
        /// Wraps a GDI+ Image decoded from a C1Image's data stream and keeps the owning surface so
        /// it can read that surface's DPI.
        /// </summary>
        private class NativeImage : INativeImage, IDisposable
        {
            private C1GdiGraphics _graphics;
            private Image _image;

            public NativeImage(C1GdiGraphics graphics, C1Image image)
            {
                _graphics = graphics;
                _image = Image.FromStream(image.GetData());
            }

            /// <summary>
            /// Returns the image size in the owner's device pixels: pixel size divided by the
            /// image's resolution, times the surface DPI, so 300 pixels at 300 DPI on a 96 DPI
            /// surface give 96. Metafiles reporting under 200 DPI on both axes use the screen's
            /// logical DPI instead. A 100-unit metafile with a 96 DPI screen on a 144 DPI surface
            /// therefore gives 150.
            /// </summary>
            public C1.Win.Interop.Size GetSize()
            {
                var s = _image.Size;
                var metafile = _image as Metafile;
                if (metafile != null)
                {
                    if (metafile.HorizontalResolution < 200 && metafile.VerticalResolution < 200)
                    {
                        float hRes, vRes;
                        Utils.GetScreenLogicalDpi(out hRes, out vRes);
                        return new C1.Win.Interop.Size(s.Width / hRes * _graphics.DpiX, s.Height / vRes* _graphics.DpiY);
                    }
                    else
                    {
                        return new C1.Win.Interop.Size(s.Width / _image.HorizontalResolution * _graphics.DpiX, s.Height / _image.VerticalResolution * _graphics.DpiY);
                    }
                }
                return new C1.Win.Interop.Size(s.Width / _image.HorizontalResolution * _graphics.DpiX, s.Height / _image.VerticalResolution * _graphics.DpiY);
            }

            /// <summary>
            /// Stretches the image to fill the destination rectangle.
            /// </summary>
            public void Draw(Graphics graphics, C1.Win.Interop.Rect dstRect)
            {
                var rect = ToRectangleF(dstRect);
                graphics.DrawImage(_image, rect);
            }

            /// <summary>
            /// A second call does nothing, because the field is cleared after the first.
            /// </summary>
            public void Dispose()
            {
                if (_image != null)
                {
                    _image.Dispose();
                    _image = null;
                }

            }
        }

        /// <summary>
        /// GraphicsPath holder returned by CreatePath; geometry is added only through the PathSink
        /// returned by Open.
        /// </summary>
        private class Path : IPath, IDisposable
        {
            private GraphicsPath _graphicsPath;

            public GraphicsPath GraphicsPath
            {
                get
                {
                    return _graphicsPath;
                }
            }

            /// <summary>
            /// Set by each BeginFigure, so in a path with several figures the last figure's
            /// FigureBegin decides whether InternalDrawPath fills or strokes the whole path.
            /// </summary>
            public bool Fill { get; internal set; }

            public Path()
            {
                _graphicsPath = new GraphicsPath();
            }

            IPathSink IPath.Open()
            {
                return new PathSink(this);
            }

            /// <summary>
            /// Bounds of the path as transformed by the given matrix, whose six elements are copied
            /// into a GDI+ Matrix.
            /// </summary>
            Win.Interop.Rect IPath.GetBounds(Interop.Matrix matrix)
            {
                RectangleF r = _graphicsPath.GetBounds(new System.Drawing.Drawing2D.Matrix(
                    (float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22,
                    (float)matrix.OffsetX, (float)matrix.OffsetY));
                return new Win.Interop.Rect(r.X, r.Y, r.Width, r.Height);
            }

            void IDisposable.Dispose()
            {
                _graphicsPath.Dispose();
            }
        }

        /// <summary>
        /// Writes figures into a Path's GraphicsPath and tracks the current point, so each segment
        /// starts where the previous one ended. BeginFigure has to come first to set that point.
        /// </summary>
        private class PathSink : IPathSink, IDisposable
        {
            /// <summary>
            ///     This is the radian multiplier needed to convert degrees to radians
            /// </summary>
            const double RadiansPerDegree = Math.PI / 180.0;
            /// <summary>
            ///     Two times pi.
            /// </summary>
            const double DoublePI = Math.PI * 2;
            private Path _path;
            /// <summary>
            /// Current pen position, set by BeginFigure and updated after each added segment.
            /// </summary>
            private PointF _pt;

            public PathSink(Path path)
            {
                _path = path;
            }

            /// <summary>
            /// Values other than Alternate and Winding leave the fill mode unchanged.
            /// </summary>
            public void SetFillMode(FillMode fillMode)
            {
                switch (fillMode)
                {
                    case FillMode.Alternate:
                        _path.GraphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
                        break;
                    case FillMode.Winding:
                        _path.GraphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                        break;
                }
            }

            /// <summary>
            /// StartFigure begins a new subpath, so the previous figure's last point is not joined
            /// to this one.
            /// </summary>
            public void BeginFigure(C1.Win.Interop.Point point, FigureBegin figureBegin)
            {
                _pt = ToPointF(point);
                _path.GraphicsPath.StartFigure();
                _path.Fill = figureBegin == FigureBegin.Filled;
            }

            /// <summary>
            /// Only FigureEnd.Closed adds the closing segment; other values leave the figure open.
            /// </summary>
            public void EndFigure(FigureEnd figureEnd)
            {
                if (figureEnd == FigureEnd.Closed)
                {
                    _path.GraphicsPath.CloseFigure();
                }
            }

            /// <summary>
            /// Angle from vector u to vector v as the difference of their atan2 angles, wrapped
            /// into 0 up to 2 pi. From (1, 0) to (0, 1) it is pi/2, and from (0, 1) to (1, 0) it is
            /// 3 pi/2.
            /// </summary>
            private static double CalculateVectorAngle(double ux, double uy, double vx, double vy)
            {
                double ta = Math.Atan2(uy, ux);
                double tb = Math.Atan2(vy, vx);

                if (tb >= ta)
                {
                    return (tb - ta);
                }

                return DoublePI - (ta - tb);
            }

            /// <summary>
            /// Converts an elliptical arc, given by its end point, radii, rotation, size flag and
            /// sweep direction, into center form and emits it as cubic Beziers. Identical start and
            /// end points add nothing, and a width and height both of zero produce a straight line.
            /// </summary>
            public void AddArc(ArcSegment arcSegment)
            {

                PointF endPoint = _pt;
                PointF ptTo = ToPointF(arcSegment.Point);

                double width = arcSegment.Size.Width;
                double height = arcSegment.Size.Height;
                if (endPoint == ptTo)
                {
                    return;
                }
                if (width == 0 && height == 0)
                {
                    _path.GraphicsPath.AddLine(endPoint, ptTo);
                    return;
                }

                double sinPhi = Math.Sin(arcSegment.RotationAngle * RadiansPerDegree);
                double cosPhi = Math.Cos(arcSegment.RotationAngle * RadiansPerDegree);

                // (x1dash, y1dash) is half the chord from the end point back to the start, rotated
                // by minus the ellipse rotation so the ellipse axes line up with X and Y.
                double x1dash = cosPhi * (endPoint.X - ptTo.X) / 2.0 + sinPhi * (endPoint.Y - ptTo.Y) / 2.0;
                double y1dash = -sinPhi * (endPoint.X - ptTo.X) / 2.0 + cosPhi * (endPoint.Y - ptTo.Y) / 2.0;
                double root;
                // A negative numerator means the radii are too small to reach both points. Both
                // radii are then scaled by the same factor, and the center goes at the chord
                // midpoint (root 0).
                double numerator = width * width * height * height - width * width * y1dash * y1dash - height * height * x1dash * x1dash;
                float rx = (float)width;
                float ry = (float)height;
                if (numerator < 0.0)
                {
                    float s = (float)Math.Sqrt(1.0 - numerator / (width * width * height * height));
                    rx *= s;
                    ry *= s;
                    root = 0.0;
                }
                else
                {
                    // The sign picks which of the two possible centers gives the requested
                    // combination of large or small arc and sweep direction.
                    root = ((arcSegment.ArcSize == ArcSize.Large && arcSegment.SweepDirection ==
                        SweepDirection.Clockwise) || (arcSegment.ArcSize == ArcSize.Small && arcSegment.SweepDirection ==
                        SweepDirection.CounterClockwise) ? -1.0 : 1.0) *
                          Math.Sqrt(numerator / (width * width * y1dash * y1dash + height * height * x1dash * x1dash));
                }

                double cxdash = root * rx * y1dash / ry;
                double cydash = -root * ry * x1dash / rx;
                // Rotates the center back and moves it by the chord midpoint to get the center in
                // path coordinates.
                double cx = cosPhi * cxdash - sinPhi * cydash + (endPoint.X + ptTo.X) / 2.0;
                double cy = sinPhi * cxdash + cosPhi * cydash + (endPoint.Y + ptTo.Y) / 2.0;

                // theta1 is the start angle on the unit-circle form of the ellipse, and dTheta is
                // the sweep from start to end. A counterclockwise sweep direction then forces
                // dTheta negative.
                double theta1 = CalculateVectorAngle(1.0, 0.0, (x1dash - cxdash) / rx, (y1dash - cydash) / ry);
                double dTheta = CalculateVectorAngle((x1dash - cxdash) / rx, (y1dash - cydash) / ry, (-x1dash - cxdash) / rx, (-y1dash - cydash) / ry);

                if (arcSegment.SweepDirection == SweepDirection.CounterClockwise && dTheta > 0)
                {
                    dTheta -= DoublePI;
                }
                else if (arcSegment.SweepDirection == SweepDirection.Clockwise && dTheta < 0)
                {
                    dTheta += DoublePI;
                }

                // Splits the sweep into equal pieces of at most 90 degrees each; a sweep of pi
                // gives 2 pieces of pi/2, and 100 degrees gives 2 pieces of 50.
                int segments = (int)(Math.Ceiling(Math.Abs(dTheta / (Math.PI / 2.0))));

                double delta = dTheta / segments;
                // t scales the ellipse tangents at each piece's ends into the Bezier control-point
                // offsets added below.
                double t = 8.0 / 6.0 * Math.Sin(delta / 4.0) * Math.Sin(delta / 4.0) / Math.Sin(delta / 2.0);

                double startX = endPoint.X;
                double startY = endPoint.Y;

                for (int i = 0; i < segments; ++i)
                {

                    // A point at angle theta on the rotated ellipse is (cosPhi rx cos theta minus
                    // sinPhi ry sin theta, sinPhi rx cos theta plus cosPhi ry sin theta) plus the
                    // center.
                    double cosTheta1 = Math.Cos(theta1);
                    double sinTheta1 = Math.Sin(theta1);
                    double theta2 = theta1 + delta;
                    double cosTheta2 = Math.Cos(theta2);
                    double sinTheta2 = Math.Sin(theta2);

                    // End point of the curve fragment.

                    double endpointX = cosPhi * rx * cosTheta2 - sinPhi * ry * sinTheta2 + cx;
                    double endpointY = sinPhi * rx * cosTheta2 + cosPhi * ry * sinTheta2 + cy;

                    // Start control point.

                    double startControlPointX = t * (-cosPhi * rx * sinTheta1 - sinPhi * ry * cosTheta1);
                    // Control offsets are t times the tangent at theta1 and, negated, at theta2,
                    // so the first control point leads out of the start and the second leads back
                    // into the end.
                    double startControlPointY = t * (-sinPhi * rx * sinTheta1 + cosPhi * ry * cosTheta1);

                    // End control point.

                    double endControlPointX = t * (cosPhi * rx * sinTheta2 + sinPhi * ry * cosTheta2);
                    double endControlPointY = t * (sinPhi * rx * sinTheta2 - cosPhi * ry * cosTheta2);

                    // Each piece starts at the previous piece's end, so the Beziers form one
                    // continuous curve.
                    _path.GraphicsPath.AddBezier((float)startX, (float)startY,
                        (float)(startX + startControlPointX), (float)(startY + startControlPointY),
                        (float)(endpointX + endControlPointX), (float)(endpointY + endControlPointY),
                        (float)endpointX, (float)endpointY);

                    theta1 = theta2;
                    startX = (float)endpointX;
                    startY = (float)endpointY;
                }
                // The current point is left at the last computed end point of the final piece.
                _pt = new PointF((float)startX, (float)startY);
            }

            /// <summary>
            /// Adds a straight segment from the current point and moves the current point to its
            /// end.
            /// </summary>
            public void AddLine(C1.Win.Interop.Point pointTo)
            {
                var pt = ToPointF(pointTo);
                _path.GraphicsPath.AddLine(_pt, pt);
                _pt = pt;
            }

            /// <summary>
            /// Cubic Bezier from the current point, with p1 and p2 as control points.
            /// </summary>
            public void AddBeizer(C1.Win.Interop.Point p1, C1.Win.Interop.Point p2, C1.Win.Interop.Point endPoint)
            {
                var pt = ToPointF(endPoint);
                _path.GraphicsPath.AddBezier(_pt, ToPointF(p1), ToPointF(p2), pt);
                _pt = pt;
            }

            /// <summary>
            /// Raises a quadratic curve to the equivalent cubic by placing each control point two
            /// thirds of the way from an end point toward p1. From (0, 0) with p1 (3, 3) and end
            /// (6, 0), the controls are (2, 2) and (4, 2).
            /// </summary>
            public void AddQuadraticBeizer(C1.Win.Interop.Point p1, C1.Win.Interop.Point p2)
            {
                var x1 = _pt.X + 2.0 / 3.0 * (p1.X - _pt.X);
                var y1 = _pt.Y + 2.0 / 3.0 * (p1.Y - _pt.Y);
                var x = p2.X + 2.0 / 3.0 * (p1.X - p2.X);
                var y = p2.Y + 2.0 / 3.0 * (p1.Y - p2.Y);
                var pt = ToPointF(p2);
                _path.GraphicsPath.AddBezier(_pt, ToPointF(new Interop.Point(x1, y1)), ToPointF(new Interop.Point(x, y)), pt);
                _pt = pt;
            }

            /// <summary>
            /// Segments are already written into the GraphicsPath as they are added, so there is
            /// nothing left to do here.
            /// </summary>
            public void Close()
            {
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Saves the graphics clip when a region is applied and restores it on removal, while
        /// subclasses intersect their own shape with the saved clip. Nothing is released here, and
        /// the finalizer only calls Dispose(false).
        /// </summary>
        private abstract class ClipRegion : IClipRegion, IDisposable
        {
            RegionData _data;

            ~ClipRegion()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
            }

            public virtual void Set(Graphics graphics)
            {
                // Captures the clip in force before the subclass narrows it; Remove reads this, so
                // Remove has to follow Set.
                _data = graphics.Clip.GetRegionData();
            }

            public void Remove(Graphics graphics)
            {
                // Replaces rather than intersects, which puts back the clip exactly as it was when
                // Set ran.
                using (var r = new Region(_data))
                {
                    graphics.SetClip(r, CombineMode.Replace);
                }
            }
        }

        /// <summary>
        /// Clips to the interior of a Path built by CreatePath; disposing only drops the reference
        /// and leaves the path itself undisposed.
        /// </summary>
        private class PathClipRegion : ClipRegion
        {
            private IPath _path;

            public PathClipRegion(IPath path)
            {
                _path = path;
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                _path = null;
            }
            public override void Set(Graphics graphics)
            {
                base.Set(graphics);
                // Intersect keeps any clip already in force, so nested regions can only narrow the
                // drawable area.
                graphics.SetClip(((Path)_path).GraphicsPath, CombineMode.Intersect);
            }
        }

        private class RectClipRegion : ClipRegion
        {
            private C1.Win.Interop.Rect _bounds;

            public RectClipRegion(Win.Interop.Rect bounds)
            {
                _bounds = bounds;
            }
            public override void Set(Graphics graphics)
            {
                base.Set(graphics);
                graphics.SetClip(ToRectangleF(_bounds), CombineMode.Intersect);
            }
        }

        /// <summary>
        /// Text layout that keeps its public sizes in pixels of the owning surface while the
        /// DirectWrite base class works in DIPs. Each measure or draw converts to DIPs, runs the
        /// base, and converts back.
        /// </summary>
        private class C1GdiTextLayout : C1DXTextLayout
        {
            public C1GdiTextLayout(C1GdiGraphics gdiGraphics) : base(gdiGraphics) { }

            private double ToDipX(double valuePix)
            {
                return Owner.ToDipX(valuePix);
            }
            private double ToDipY(double valuePix)
            {
                return Owner.ToDipY(valuePix);
            }

            private double FromDipX(double valuePix)
            {
                return Owner.FromDipX(valuePix);
            }
            private double FromDipY(double valuePix)
            {
                return Owner.FromDipY(valuePix);
            }

            /// <summary>
            /// Converts the indent, optional maximum size, overall size and each line's size to
            /// DIPs in place. When the BottomToTop flag is set, line widths use the horizontal DPI
            /// and heights the vertical DPI. Otherwise the two are swapped: width uses the vertical
            /// DPI and height the horizontal.
            /// </summary>
            private void ToDip()
            {
                TextIndent = ToDipX(TextIndent);
                if (MaxWidth != null) MaxWidth = ToDipX(MaxWidth.Value);
                if (MaxHeight != null) MaxHeight = ToDipY(MaxHeight.Value);
                Width = ToDipX(Width);
                Height = ToDipY(Height);
                if ((LinesFlowDirection & LinesFlowDirectionEnum.BottomToTop) != 0)
                {
                    foreach (var line in Lines)
                    {
                        line.Width = ToDipX(line.Width);
                        line.Height = ToDipY(line.Height);
                    }
                }
                else
                {
                    foreach (var line in Lines)
                    {
                        line.Width = ToDipY(line.Width);
                        line.Height = ToDipX(line.Height);
                    }
                }
            }

            /// <summary>
            /// Exact reverse of ToDip, and it has to follow every ToDip; otherwise the stored sizes
            /// stay in DIPs and get converted a second time on the next call.
            /// </summary>
            private void FromDip()
            {
                TextIndent = FromDipX(TextIndent);
                if (MaxWidth != null) MaxWidth = FromDipX(MaxWidth.Value);
                if (MaxHeight != null) MaxHeight = FromDipY(MaxHeight.Value);
                Width = FromDipX(Width);
                Height = FromDipY(Height);
                if ((LinesFlowDirection & LinesFlowDirectionEnum.BottomToTop) != 0)
                {
                    foreach (var line in Lines)
                    {
                        line.Width = FromDipX(line.Width);
                        line.Height = FromDipY(line.Height);
                    }
                }
                else
                {
                    foreach (var line in Lines)
                    {
                        line.Width = FromDipY(line.Width);
                        line.Height = FromDipX(line.Height);
                    }
                }
            }

            /// <summary>
            /// Runs the base measurement on DIP values, then turns the results back into pixels.
            /// </summary>
            public override void MeasureAutoSize()
            {
                ToDip();
                base.MeasureAutoSize();
                FromDip();
            }
            public override void MeasureLayout()
            {
                ToDip();
                base.MeasureLayout();
                FromDip();
            }

            /// <summary>
            /// The origin is converted to DIPs as well; DrawGlyphRun on the owner turns the DIP
            /// baseline origins it receives back into pixels.
            /// </summary>
            public override void Draw(C1Graphics graphics, double x, double y)
            {
                ToDip();
                base.Draw(graphics, ToDipX(x), ToDipY(y));
                FromDip();
            }

            public override HitTestInfo HitTest(double x, double y)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Fixed layout options for this surface. BuildCharMapWhenDrawGlyphRun returns true,
            /// and DrawGlyphRun in this class dereferences the cluster map it is given.
            /// </summary>
            public override bool ForceSpacesForJustify
            {
                get { return true; }
            }

            public override bool BuildCharMapWhenDrawGlyphRun
            {
                get { return true; }
            }

            public override bool UseTransformForSidewaysText
            {
                get { return false; }
            }

            /// <summary>
            /// Narrows the base Owner to C1GdiGraphics so the private DIP conversions can be
            /// reached.
            /// </summary>
            public new C1GdiGraphics Owner
            {
                get { return (C1GdiGraphics)base.Owner; }
            }
        }

        #endregion ** implementation

        #region ** fields & properties

        /// <summary>
        /// The wrapped GDI+ Graphics, exactly as passed to the constructor.
        /// </summary>
        public Graphics Graphics
        {
            get
            {
                return _graphics;
            }
        }

        /// <summary>
        /// Device DPI of the wrapped Graphics, used by every DIP conversion in this class.
        /// </summary>
        public override double DpiX
        {
            get
            {
                return _graphics.DpiX;
            }
        }

        public override double DpiY
        {
            get
            {
                return _graphics.DpiY;
            }
        }
        /// <summary>
        /// Setting stores the interop matrix and replaces the GDI+ world transform with a matrix
        /// built from the same six elements; that temporary GDI+ matrix is disposed once assigned.
        /// Reading returns the stored matrix, so transforms applied directly to the Graphics do not
        /// show up here.
        /// </summary>
        public override Matrix Transform
        {
            get
            {
                return _transform;
            }
            set
            {
                _transform = value;
                using (var m = new System.Drawing.Drawing2D.Matrix((float)value.M11, (float)value.M12, (float)value.M21, (float)value.M22,
                    (float)value.OffsetX, (float)value.OffsetY))
                {
                    _graphics.Transform = m;
                }
            }
        }
        /// <summary>
        /// Shares this surface's DirectWrite factory with the text layout.
        /// </summary>
        C1.Util.DX.DirectWrite.Factory IC1DXTextLayoutOwner.Factory
        {
            get
            {
                return _dwFactory;
            }
        }
        string IC1DXTextLayoutOwner.DefaultFont
        {
            get
            {
                return "Arial";
            }
        }

        string[] IC1DXTextLayoutOwner.FallbackFonts
        {
            get
            {
                return C1DXTextMeasurementContext.FallbackFonts;
            }
        }

        #endregion ** fields & properties

        /// <summary>
        /// Each call returns a new layout bound to this surface; the constructor keeps one such
        /// layout.
        /// </summary>
        public override C1TextLayout CreateTextLayout()
        {
            return new C1GdiTextLayout(this);
        }

        /// <summary>
        /// Solid-color fills use a temporary SolidBrush, and the path has to come from CreatePath.
        /// </summary>
        public override void FillPath(Color color, IPath path)
        {
            using (var b = new SolidBrush(color))
            {
                _graphics.FillPath(b, ((Path)path).GraphicsPath);
            }
        }
        public override void FillRectangle(Color color, Win.Interop.Rect bounds)
        {
            using (var b = new SolidBrush(color))
            {
                _graphics.FillRectangle(b, ToRectangleF(bounds));
            }
        }
        public override void FillEllipse(Color color, Win.Interop.Rect bounds)
        {
            using (var b = new SolidBrush(color))
            {
                _graphics.FillEllipse(b, ToRectangleF(bounds));
            }
        }

        /// <summary>
        /// The returned Path is the type every path method in this class casts to; it receives
        /// geometry through its sink.
        /// </summary>
        public override IPath CreatePath()
        {
            return new Path();
        }

        /// <summary>
        /// Both clip factories return regions that change nothing until InternalSetClip applies
        /// them.
        /// </summary>
        public override IClipRegion CreateClipRegion(IPath graphicsPath)
        {
            return new PathClipRegion(graphicsPath);
        }

        public override IClipRegion CreateClipRegion(Win.Interop.Rect bounds)
        {
            return new RectClipRegion(bounds);
        }

        /// <summary>
        /// Converts the DIP bounds to a whole-pixel rectangle, rounding each value by adding 0.5
        /// before truncating, so 10.6 becomes 11, and adds one pixel of height. That rectangle is
        /// then converted to twips for C1RichText, which draws the RTF transparently onto this
        /// surface.
        /// </summary>
        public override void DrawRtf(Graphics measurementGraphics, string rtf, int firstCharIndex, int length, Win.Interop.Rect bounds, bool detectUrls, System.Drawing.Color backColor)
        {
            float dpiX = _graphics.DpiX, dpiY = _graphics.DpiY;
            var rect = new System.Drawing.Rectangle(
                (int)(Unit.Convert(bounds.X, UnitTypeEnum.Dip, dpiX) + 0.5),
                (int)(Unit.Convert(bounds.Y, UnitTypeEnum.Dip, dpiY) + 0.5),
                (int)(Unit.Convert(bounds.Width, UnitTypeEnum.Dip, dpiX) + 0.5),
                (int)(Unit.Convert(bounds.Height, UnitTypeEnum.Dip, dpiY) + 0.5));
            rect.Height += 1;
            using (var rt = new C1RichText())
            {
                rt.DetectUrls = detectUrls;
                // CheckRtf receives the string by reference, so it may replace the string before
                // it is loaded.
                C1RichText.CheckRtf(ref rtf);
                rt.SetRtf(rtf);
                rt.Transparent = true;
                var r = new C1.Win.Interop.Rect
                {
                    X = (int)(Unit.Convert(rect.X, dpiX, UnitTypeEnum.Twip) + 0.5),
                    Y = (int)(Unit.Convert(rect.Y, dpiY, UnitTypeEnum.Twip) + 0.5),
                    Width = (int)(Unit.Convert(rect.Width, dpiX, UnitTypeEnum.Twip) + 0.5),
                    Height = (int)(Unit.Convert(rect.Height, dpiY, UnitTypeEnum.Twip) + 0.5),
                };
                rt.DrawOrMeasure(_graphics, _graphics, r, firstCharIndex, length, false);
            }
        }

        /// <summary>
        /// Casts between the two SmoothingMode enums by numeric value, so their members have to
        /// keep matching values.
        /// </summary>
        public override void SetSmoothingMode(SmoothingMode mode)
        {
            _graphics.SmoothingMode = (System.Drawing.Drawing2D.SmoothingMode)mode;
        }

        public override SmoothingMode GetSmoothingMode()
        {
            return (SmoothingMode)_graphics.SmoothingMode;
        }

        /// <summary>
        /// Moves textPos past one cluster, the run of characters that share the same first glyph in
        /// the cluster map, and advances glyphPos by that cluster's glyph count. At the end of the
        /// text, glyphPos becomes glyphCount. With a map of 0, 0, 1, 3 starting at 0, the first
        /// call stops at text 2 and glyph 1, and the second at text 3 and glyph 3. The third
        /// reaches the end and sets glyphCount.
        /// </summary>
        private unsafe void NextPos(int textLength, int glyphCount, short* cm, ref int textPos, ref int glyphPos)
        {
            var n = cm[textPos++];
            while (textPos < textLength)
            {
                if (cm[textPos] != n)
                {
                    // Adds the difference between the next cluster's first glyph and this
                    // cluster's, which assumes glyphPos held this cluster's first glyph on entry.
                    glyphPos += (cm[textPos] - n);
                    return;
                }
                ++textPos;
            }
            glyphPos = glyphCount;
        }

        /// <summary>
        /// Draws a series of glyphs at a specified location using GDI+ text rendering.
        /// </summary>
        /// <param name="baselineOriginX">The horizontal coordinate of the glyph run's starting point.</param>
        /// <param name="baselineOriginY">The vertical coordinate of the glyph run's starting point.</param>
        /// <param name="glyphCount">The number of glyphs to draw.</param>
        /// <param name="glyphIndices">An array of indexes to fonts' glyph tables. The size of the array is specified in glyphCount.</param>
        /// <param name="glyphAdvances">An array of glyph advance widths. The size of the array is specified in glyphCount. The advance is usually positive in the horizontal direction and zero in the vertical direction.</param>
        /// <param name="glyphOffsets">An array of glyph offsets. The size of the array is specified in glyphCount.</param>
        /// <param name="clusterMap">An array of UTF-16 character indexes. The size of this array is usually the same as that of the string (glyphs' representation) that is passed to the shaping routine. The value of each element is the zero-based index of the first glyph resulting from the character at that position in the string.</param>
        /// <param name="foreColor">The <see cref="Color"/> of the text being drawn.</param>
        /// <param name="format">The <see cref="IC1TextRange"/> that supplies the font, direction and baseline offset.</param>
        /// <param name="textLayout">The <see cref="C1TextLayout"/> associated with this.</param>
        /// <param name="text">The text represented by the glyphs.</param>
        public unsafe override void DrawGlyphRun(double baselineOriginX, double baselineOriginY, int glyphCount, IntPtr glyphIndices,
            IntPtr glyphAdvances, IntPtr glyphOffsets, IntPtr clusterMap, Color foreColor, IC1TextRange format, C1TextLayout textLayout, string text)
        {
            // The native arrays are read as 16-bit cluster indexes and float advances in DIPs, and
            // each advance is converted to pixels before use.
            var cm = (short*)clusterMap;
            var ga = (float*)glyphAdvances;

            // The layout passes DIP coordinates, so the origin is converted back to pixels of this
            // surface.
            baselineOriginX = FromDipX(baselineOriginX);
            baselineOriginY = FromDipY(baselineOriginY);

            // The em size in DIP is scaled by 72/96 to points. For example, 16 becomes 12.
            using (var font = new System.Drawing.Font(format.GdiFontName, (float)(format.FontEmSize / 96f * 72f), format.GdiFontStyle, GraphicsUnit.Point))
            using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic))
            using (SolidBrush sb = new SolidBrush(foreColor))
            {
                // Sideways text is drawn in one call with the vertical direction flag, without the
                // baseline offset or per-cluster positioning.
                if (format.IsSideways)
                {
                    sf.FormatFlags |= StringFormatFlags.DirectionVertical;
                    _graphics.DrawString(text, font, sb, (float)baselineOriginX, (float)baselineOriginY, sf);
                }
                else
                {
                    float x = (float)baselineOriginX;
                    // DrawString places text by its top-left corner, so the baseline offset,
                    // converted from DIPs, is subtracted from the baseline origin.
                    float y = (float)(baselineOriginY - FromDipY(format.GetBaseLineOffset()));

                    // An odd bidi level marks right-to-left text, and the pen position then moves
                    // left after each flushed piece.
                    bool rtl = format.BidiLevel % 2 != 0;
                    if (rtl)
                        sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                    // startIndex and nextGlyph walk one cluster at a time. fsStartIndex and
                    // fsGlyph mark the first cluster not yet drawn, and x is where that pending
                    // text starts.
                    int startIndex = 0;
                    int nextGlyph = 0;
                    int fsStartIndex = 0;
                    int fsGlyph = 0;
                    while (startIndex < text.Length)
                    {
                        int fsNextGlyph = nextGlyph;
                        int nextIndex = startIndex;
                        NextPos(text.Length, glyphCount, cm, ref nextIndex, ref fsNextGlyph);

                        // GDI+ width of this single cluster, to compare with the DirectWrite
                        // advances of the same glyphs.
                        var sz = _graphics.MeasureString(text.Substring(startIndex, nextIndex - startIndex),
                            font, int.MaxValue, sf);

                        float logicalWidth = 0;
                        for (int i = nextGlyph; i < fsNextGlyph; ++i)
                        {
                            logicalWidth += ga[i];
                        }

                        logicalWidth = (float)FromDipX(logicalWidth);
                        // When GDI+ and DirectWrite disagree on a cluster by more than one pixel,
                        // all pending text through this cluster is drawn in one call at x. x then
                        // moves by the DirectWrite advances of that text, so later text restarts
                        // at the DirectWrite position. For example, pending clusters of 6 and 7
                        // pixels, with GDI+ measuring the second as 9, are drawn together and x
                        // advances by 13.
                        if (Math.Abs(sz.Width - logicalWidth) > 1)
                        {
                            // flush
                            _graphics.DrawString(text.Substring(fsStartIndex, nextIndex - fsStartIndex), font, sb, x, y, sf);
                            logicalWidth = 0;
                            for (int i = fsGlyph; i < fsNextGlyph; ++i)
                            {
                                logicalWidth += ga[i];
                            }
                            logicalWidth = (float)FromDipX(logicalWidth);

                            if (rtl)
                            {
                                x -= logicalWidth;
                            }
                            else
                            {
                                x += logicalWidth;
                            }
                            // Nothing is pending now; the next piece starts with the following
                            // cluster.
                            fsStartIndex = nextIndex;
                            fsGlyph = fsNextGlyph;
                        }

                        startIndex = nextIndex;
                        nextGlyph = fsNextGlyph;
                    }

                    // Draws the clusters that matched within one pixel and were never flushed,
                    // starting at the current x.
                    if (fsStartIndex < text.Length)
                    {
                        _graphics.DrawString(text.Substring(fsStartIndex), font, sb, x, y, sf);
                    }
                }
            }
        }
    }
}
