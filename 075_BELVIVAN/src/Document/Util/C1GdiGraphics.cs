/*
 * Implements the abstract C1Graphics drawing surface on top of a System.Drawing Graphics, turning
 * WPF-typed geometry, colors, brushes, pens, paths, clip regions and images into GDI+ calls on the
 * wrapped object. Gradient brushes are rebuilt for each fill: linear ones through a
 * rotate-and-scale matrix that lays the gradient axis across the bounds, and radial ones as a path
 * gradient on an enlarged ellipse. Paths are built through a sink that tracks the current point
 * and turns arcs and quadratic curves into cubic Beziers. Text is measured by a nested layout that
 * converts its pixel metrics to DIPs around each base call. DrawGlyphRun converts back to pixels
 * and draws with DrawString, resyncing positions cluster by cluster.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Media;
using System.Windows;
using C1.Util.DX.DirectWrite;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Interop;
namespace BELVIVAN.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class C1GdiGraphics : C1Graphics, IC1DXTextLayoutOwner
    {
        /// <summary>
        /// True only when the constructor created _dwFactory itself; Dispose then releases it,
        /// while a factory passed in stays the caller's to dispose.
        /// </summary>
        private bool _disposeFactory;
        /// <summary>
        /// The wrapped GDI+ target that every drawing call goes to; nothing in this class disposes
        /// it, so its lifetime stays with the caller.
        /// </summary>
        private Graphics _graphics;
        private Factory _dwFactory;
        /// <summary>
        /// Last value given to Transform, kept in WPF form so the getter returns it exactly instead
        /// of reading back the float GDI+ matrix.
        /// </summary>
        private System.Windows.Media.Matrix _transform;

        /// <summary>
        /// Orders gradient stops by Position with null stops first, so the brush builders can map
        /// stops to ascending ColorBlend positions. Array.Sort is not stable, so stops sharing a
        /// Position may come out in either order.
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
        /// Sets PageUnit to Pixel, so coordinates handed to the GDI+ calls below are device pixels,
        /// and turns on ClearType grid fitting for DrawString output. A null factory makes the
        /// constructor create a shared one and take ownership of it. The text layout is built last,
        /// after _dwFactory is assigned, through CreateTextLayout.
        /// </summary>
        public C1GdiGraphics(Graphics graphics, Factory dwFactory)
        {
            _graphics = graphics;
            _graphics.PageUnit = GraphicsUnit.Pixel;
            _graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            if (dwFactory == null)
            {
                _dwFactory = Factory.Create(FactoryType.Shared);
                _disposeFactory = true;
            }
            else
            {
                _dwFactory = dwFactory;
                _disposeFactory = false;
            }
            _transform = System.Windows.Media.Matrix.Identity;
            m_TextLayout = (C1DXTextLayout)CreateTextLayout();
        }

        /// <summary>
        /// Same as passing a null factory: a shared factory is created here and disposed together
        /// with this object.
        /// </summary>
        public C1GdiGraphics(Graphics graphics) : this(graphics, null)
        {
        }

        public Graphics Graphics
        {
            get
            {
                return _graphics;
            }
        }

        /// <summary>
        /// Resolution reported by the wrapped Graphics; the DIP conversions below and NativeImage
        /// sizing both depend on it.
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

        public override System.Windows.Media.Matrix Transform
        {
            get
            {
                return _transform;
            }
            set
            {
                // Stores the WPF matrix and pushes a float copy of its six elements to the
                // Graphics; the temporary GDI+ matrix is disposed right after the assignment.
                _transform = value;
                using (var mat = new System.Drawing.Drawing2D.Matrix((float)value.M11, (float)value.M12, (float)value.M21, (float)value.M22, (float)value.OffsetX, (float)value.OffsetY))
                {
                    _graphics.Transform = mat;
                }
            }
        }

        private static RectangleF ToRectangleF(Rect r)
        {
            return new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
        }

        private static PointF ToPointF(System.Windows.Point p)
        {
            return new PointF((float)p.X, (float)p.Y);
        }

        /// <summary>
        /// Converts device pixels to DIPs (1/96 inch) at the horizontal DPI: 192 px at 192 DPI
        /// gives 96 DIP. FromDipX reverses this, so 96 DIP at 144 DPI gives 144 px; the Y variants
        /// use DpiY.
        /// </summary>
        private double ToDipX(double valuePix)
        {
            return valuePix / DpiX * 96.0;
        }

        private double ToDipY(double valuePix)
        {
            return valuePix / DpiY * 96.0;
        }

        private double FromDipX(double valuePix)
        {
            return valuePix / 96.0 * DpiX;
        }

        private double FromDipY(double valuePix)
        {
            return valuePix / 96.0 * DpiY;
        }

        /// <summary>
        /// Maps the library dash styles to GDI+ values; any value not listed here becomes Custom.
        /// </summary>
        private static System.Drawing.Drawing2D.DashStyle ToDashStyle(BELVIVAN.Document.Util.DashStyle style)
        {
            switch (style)
            {
                case BELVIVAN.Document.Util.DashStyle.Solid:
                    return System.Drawing.Drawing2D.DashStyle.Solid;
                case BELVIVAN.Document.Util.DashStyle.Dash:
                    return System.Drawing.Drawing2D.DashStyle.Dash;
                case BELVIVAN.Document.Util.DashStyle.Dot:
                    return System.Drawing.Drawing2D.DashStyle.Dot;
                case BELVIVAN.Document.Util.DashStyle.DashDot:
                    return System.Drawing.Drawing2D.DashStyle.DashDot;
                case BELVIVAN.Document.Util.DashStyle.DashDotDot:
                    return System.Drawing.Drawing2D.DashStyle.DashDotDot;
                default:
                    return System.Drawing.Drawing2D.DashStyle.Custom;
            }
        }

        /// <summary>
        /// Builds the transform that lays a gradient axis at the given angle across rect. It
        /// rotates by the angle and moves the rotated rectangle origin back onto a corner of rect
        /// chosen by quadrant. It then scales about that corner by k so the axis spans the
        /// rectangle in that direction. At angle 0 the rotation is zero, Tx and Ty are 0, and k =
        /// diagonal·cos(bottomAngle)/width = 1, which gives the identity.
        /// </summary>
        private static System.Drawing.Drawing2D.Matrix GetMatrix(Rect rect, int angle)
        {
            //Re-calculate angle
            if (angle < 0)
            {
                // Folds negative angles into range: -30 gives -30 + 360 = 330. A negative multiple
                // of 360 gives 360, which the last quadrant branch accepts.
                angle = angle % 360 + 360;
            }
            else
            {
                angle = angle % 360;
            }
            var resultMatrix = new System.Drawing.Drawing2D.Matrix();
            var cos = System.Math.Cos(angle * System.Math.PI / 180);
            var sin = System.Math.Sin(angle * System.Math.PI / 180);
            // Where rotation about the origin moves rect's top-left corner; Tx and Ty below cancel
            // this offset.
            double rectX = rect.X * cos - rect.Y * sin,
                    rectY = rect.X * sin + rect.Y * cos;
            resultMatrix.Rotate(angle, MatrixOrder.Append);

            double verticalAngle = 0;
            var point = Utils.ZeroPoint;
            // bottomAngle is the diagonal's angle against the bottom edge, and diagonalDist is the
            // diagonal length, since height / sin(bottomAngle) = sqrt(width² + height²).
            var bottomAngle = System.Math.Atan2(rect.Height, rect.Width);
            var diagonalDist = rect.Height / System.Math.Sin(bottomAngle);
            var angleInRad = angle * System.Math.PI / 180;
            // Each quadrant picks the corner the gradient starts from and the angle between the
            // rotated axis and the diagonal. That angle's cosine times the diagonal is the
            // diagonal's projection on the axis, which is the length the axis must cover.
            if (angle >= 0 && angle <= 90)
            {
                verticalAngle = bottomAngle - angleInRad;
                point = new System.Windows.Point(rect.X, rect.Y);
            }
            else if (angle > 90 && angle <= 180)
            {
                verticalAngle = System.Math.PI - bottomAngle - angleInRad;
                point = new System.Windows.Point(rect.Right, rect.Y);
            }
            else if (angle > 180 && angle <= 270)
            {
                verticalAngle = angleInRad - System.Math.PI - bottomAngle;
                point = new System.Windows.Point(rect.Right, rect.Bottom);
            }
            else if (angle > 270 && angle <= 360)
            {
                verticalAngle = 2 * System.Math.PI - bottomAngle - angleInRad;
                point = new System.Windows.Point(rect.X, rect.Bottom);
            }
            float Tx = (float)(point.X - rectX), Ty = (float)(point.Y - rectY);
            resultMatrix.Translate(Tx, Ty, MatrixOrder.Append);
            float k = (float)(diagonalDist * System.Math.Cos(verticalAngle) / rect.Width);
            // Scaling is about point, not the origin: the following translation by (1 - k)·point
            // keeps the chosen corner fixed.
            resultMatrix.Scale(k, k, MatrixOrder.Append);
            resultMatrix.Translate((1 - k) * (float)point.X, (1 - k) * (float)point.Y, MatrixOrder.Append);
            return resultMatrix;
        }

        /// <summary>
        /// Returns the direction from p1 to p2 in degrees, from 0 to 360, measured from the +X
        /// axis. Acos alone gives 0 to 180, so a vector pointing toward negative Y is mirrored to
        /// 360 - a. From (0,0) to (0,-10): acos(0) is 90, Y is negative, so the result is 270.
        /// </summary>
        private static double CalculateAngle(PointF p1, PointF p2)
        {
            var v2 = new PointF(p2.X - p1.X, p2.Y - p1.Y);
            var v1 = new PointF(1, 0);
            var a = System.Math.Acos((v1.X * v2.X + v1.Y * v2.Y) / (System.Math.Pow((v1.X * v1.X + v1.Y * v1.Y), 0.5) * System.Math.Pow((v2.X * v2.X + v2.Y * v2.Y), 0.5)));
            a = a * 180 / System.Math.PI;
            if (v2.Y < v1.Y)
            {
                a = 360 - a;
            }
            return a;
        }

        /// <summary>
        /// Maps the brush's relative StartPoint and EndPoint into bounds, takes the angle between
        /// them, and uses GetMatrix to place a GDI+ gradient axis across bounds at that angle. The
        /// start and end points become fractions t0 and t1 of that axis. The stops are squeezed
        /// into the t0–t1 span, and the start and end colors fill the rest. The angle is truncated
        /// to whole degrees before the matrix is built.
        /// </summary>
        private static System.Drawing.Drawing2D.LinearGradientBrush GetLinearGradientBrush(C1LinearBrush brush, Rect bounds)
        {
            PointF start = new PointF()
            {
                X = (float)(bounds.X + brush.StartPoint.X * bounds.Width),
                Y = (float)(bounds.Y + brush.StartPoint.Y * bounds.Height)
            };
            PointF end = new PointF()
            {
                X = (float)(bounds.X + brush.EndPoint.X * bounds.Width),
                Y = (float)(bounds.Y + brush.EndPoint.Y * bounds.Height)
            };
            double angle = CalculateAngle(start, end);
            var matrix = GetMatrix(bounds, (int)angle);
            PointF[] pointArray = new PointF[] {
                new PointF((float)bounds.X,(float)bounds.Y),new PointF((float)bounds.Right,(float)bounds.Y)
            };
            // The transformed top-left and top-right corners become the two end points of the GDI+
            // gradient axis.
            matrix.TransformPoints(pointArray);
            float y0, y1, y2, y3;
            // For axes nearer vertical (45–135 and 225–315 degrees) fractions are measured along
            // Y, otherwise along X, so the divisor comes from the coordinate the axis mainly runs
            // along.
            if ((angle >= 45 && angle < 135) || (angle >= 225 && angle < 315))
            {
                y0 = pointArray[0].Y;
                y1 = pointArray[1].Y;
                y2 = start.Y;
                y3 = end.Y;
            }
            else
            {
                y0 = pointArray[0].X;
                y1 = pointArray[1].X;
                y2 = start.X;
                y3 = end.X;
            }
            float height = y1 - y0;
            // t0 and t1 are distances from the axis start as fractions of its length. With the
            // axis X running from 0 to 200, a start at 50 and an end at 150 give t0 = 0.25 and t1
            // = 0.75.
            float t0 = System.Math.Abs(y2 - y0) / System.Math.Abs(height);
            float t1 = System.Math.Abs(y3 - y0) / System.Math.Abs(height);
            float coeff = t1 - t0;
            var count = brush.GradientStops.Count;
            var stops = new GradientStop[count];
            brush.GradientStops.CopyTo(stops, 0);
            Array.Sort(stops, new GradientStopComparer());
            var colors = new List<System.Drawing.Color>();
            var positions = new List<float>();
            for (var i = 0; i < count; i++)
            {
                var gradientStop = stops[i];
                colors.Add(Utils.ToWinColor(gradientStop.Color));
                // Each stop's 0..1 position is remapped into t0..t1; with t0 = 0.25 and t1 = 0.75,
                // a stop at 0.5 lands at 0.5 and a stop at 1 lands at 0.75.
                positions.Add(t0 + (float)gradientStop.Position * coeff);
            }
            var resultBrush = new System.Drawing.Drawing2D.LinearGradientBrush(pointArray[0], pointArray[1], Utils.ToWinColor(brush.StartColor), Utils.ToWinColor(brush.EndColor));
            // GDI+ requires a ColorBlend to begin at 0 and end at 1. Stops at 0 and 1 with t0 0.25
            // and t1 0.75 give [0.25, 0.75]. The end gets t1 and 1 in EndColor, and the start gets
            // 0 and t0 in StartColor, making [0, 0.25, 0.25, 0.75, 0.75, 1] with flat color
            // outside the stops. With no stops the plain StartColor-to-EndColor gradient is kept.
            if (count > 0)
            {
                if (positions[count - 1] != 1f)
                {
                    positions.Add(t1);
                    colors.Add(Utils.ToWinColor(brush.EndColor));
                    positions.Add(1);
                    colors.Add(Utils.ToWinColor(brush.EndColor));
                }
                if (positions[0] != 0f)
                {
                    positions.Insert(0, t0);
                    colors.Insert(0, Utils.ToWinColor(brush.StartColor));
                    positions.Insert(0, 0);
                    colors.Insert(0, Utils.ToWinColor(brush.StartColor));
                }
                resultBrush.InterpolationColors = new ColorBlend()
                {
                    Colors = colors.ToArray(),
                    Positions = positions.ToArray()
                };
            }
            return resultBrush;
        }

        /// <summary>
        /// Builds a path gradient on an ellipse grown by 0.207 of the width and height on each
        /// side. Its axes are about √2 times the bounds, so it passes through the corners of the
        /// original bounds. A path gradient's blend runs from 0 at the edge to 1 at the centre, so
        /// stops are reversed and flipped to 1 - Position. The centre is placed at brush.Center
        /// relative to the enlarged bounds.
        /// </summary>
        private static PathGradientBrush GetRadialGradientBrush(C1RadialBrush brush, Rect bounds)
        {
            var path = new GraphicsPath();
            bounds.Inflate(bounds.Width * 0.207, bounds.Height * 0.207);
            path.AddEllipse(ToRectangleF(bounds));
            var count = brush.GradientStops.Count;
            var stops = new GradientStop[count];
            brush.GradientStops.CopyTo(stops, 0);
            Array.Sort(stops, new GradientStopComparer());
            var colors = new List<System.Drawing.Color>();
            var positions = new List<float>();
            for (var i = 0; i < count; i++)
            {
                var gradientStop = stops[i];
                colors.Insert(0, Utils.ToWinColor(gradientStop.Color));
                positions.Insert(0, 1f - (float)gradientStop.Position);
            }
            var resultBrush = new PathGradientBrush(path);
            // Stops at 0 (red) and 0.6 (blue) become [0.4 blue, 1 red]. The last is already 1, and
            // 0 is prepended with the first color, giving [0 blue, 0.4 blue, 1 red], so the outer
            // band stays solid.
            if (count > 0)
            {
                if (positions[count - 1] != 1f)
                {
                    positions.Add(1);
                    colors.Add(colors[count - 1]);
                }
                if (positions[0] != 0f)
                {
                    positions.Insert(0, 0);
                    colors.Insert(0, colors[0]);
                }
                resultBrush.InterpolationColors = new ColorBlend()
                {
                    Colors = colors.ToArray(),
                    Positions = positions.ToArray()
                };
            }
            float centerx = (float)(bounds.X + bounds.Width * brush.Center.X), centery = (float)(bounds.Y + bounds.Height * brush.Center.Y);
            resultBrush.CenterPoint = new PointF(centerx, centery);
            return resultBrush;
        }

        /// <summary>
        /// Gradients are fitted to the path's bounding box, so the same brush stretches differently
        /// on paths of different size. Only linear and radial brushes are handled; any other brush
        /// raises ArgumentException.
        /// </summary>
        protected override void InternalFillPath(C1Brush brush, IPath path)
        {
            // The cast needs a path created by CreatePath of this class; any other IPath raises
            // InvalidCastException.
            var p = (Path)path;
            var bounds = p.GraphicsPath.GetBounds();
            Rect bounds2 = new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            var linearBrush = brush as C1LinearBrush;
            if (linearBrush != null)
            {
                using var winBrush = GetLinearGradientBrush(linearBrush, bounds2);
                _graphics.FillPath(winBrush, p.GraphicsPath);
                return;
            }
            var radialBrush = brush as C1RadialBrush;
            if (radialBrush != null)
            {
                using var winBrush = GetRadialGradientBrush(radialBrush, bounds2);
                _graphics.FillPath(winBrush, p.GraphicsPath);
                return;
            }
            throw new ArgumentException("brush");
        }

        protected override void InternalFillRectangle(C1Brush brush, Rect bounds)
        {
            var linearBrush = brush as C1LinearBrush;
            if (linearBrush != null)
            {
                using var winBrush = GetLinearGradientBrush(linearBrush, bounds);
                _graphics.FillRectangle(winBrush, ToRectangleF(bounds));
                return;
            }
            var radialBrush = brush as C1RadialBrush;
            if (radialBrush != null)
            {
                // The rectangle is first filled with SurroundColor, and the radial gradient is
                // then laid over the same rectangle.
                var rect = ToRectangleF(bounds);
                using (var winBrush = new SolidBrush(Utils.ToWinColor(radialBrush.SurroundColor)))
                {
                    _graphics.FillRectangle(winBrush, rect);
                }
                using (var winBrush = GetRadialGradientBrush(radialBrush, bounds))
                {
                    _graphics.FillRectangle(winBrush, rect);
                }
                return;
            }
            throw new ArgumentException("brush");
        }

        /// <summary>
        /// Unlisted cap styles fall back to Flat.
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
                default:
                    return LineCap.Flat;
            }
        }

        /// <summary>
        /// GDI+ DashCap has no square member, so Square dashes get flat ends; unlisted values are
        /// flat as well.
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
                default:
                    return DashCap.Flat;
            }
        }

        /// <summary>
        /// MiterOrBevel maps to MiterClipped; an unlisted value gives Round joins.
        /// </summary>
        private System.Drawing.Drawing2D.LineJoin ToLineJoin(LineJoin lj)
        {
            switch (lj)
            {
                case LineJoin.Bevel:
                    return System.Drawing.Drawing2D.LineJoin.Bevel;
                case LineJoin.Miter:
                    return System.Drawing.Drawing2D.LineJoin.Miter;
                case LineJoin.MiterOrBevel:
                    return System.Drawing.Drawing2D.LineJoin.MiterClipped;
                case LineJoin.Round:
                    return System.Drawing.Drawing2D.LineJoin.Round;
                default:
                    return System.Drawing.Drawing2D.LineJoin.Round;
            }
        }

        /// <summary>
        /// Builds a new pen for a single call, and every caller here disposes it with using. An
        /// explicit DashPattern wins over DashStyle by switching to Custom. DashOffset is applied
        /// in both cases.
        /// </summary>
        private System.Drawing.Pen CreatePen(System.Windows.Media.Color color, double lineWidth, PenStyle penStyle)
        {
            var result = new System.Drawing.Pen(Utils.ToWinColor(color), (float)lineWidth);
            result.StartCap = ToLineCap(penStyle.StartCap);
            result.EndCap = ToLineCap(penStyle.EndCap);
            result.DashCap = ToDashCap(penStyle.DashCap);
            result.LineJoin = ToLineJoin(penStyle.LineJoin);
            result.MiterLimit = penStyle.MiterLimit;
            if (penStyle.DashPattern != null)
            {
                result.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
                result.DashPattern = penStyle.DashPattern;
            }
            else
            {
                result.DashStyle = ToDashStyle(penStyle.DashStyle);
            }
            result.DashOffset = penStyle.DashOffset;
            return result;
        }

        protected override void InternalDrawEllipse(Rect bounds, System.Windows.Media.Color color, double lineWidth, PenStyle penStyle)
        {
            using var pen = CreatePen(color, lineWidth, penStyle);
            _graphics.DrawEllipse(pen, ToRectangleF(bounds));
        }

        /// <summary>
        /// The image bytes are decoded when the wrapper is created, not at draw time.
        /// </summary>
        internal override INativeImage InternalCreateImage(C1Image image)
        {
            return new NativeImage(this, image);
        }

        /// <summary>
        /// The image must come from InternalCreateImage of this class, since it is cast to
        /// NativeImage.
        /// </summary>
        internal override void InternalDrawImage(INativeImage image, Rect dstRect)
        {
            var nativeImage = (NativeImage)image;
            nativeImage.Draw(_graphics, dstRect);
        }

        /// <summary>
        /// Set saves the current clip before narrowing it, so InternalRemoveClip with the same
        /// region object can restore it.
        /// </summary>
        protected override void InternalSetClip(IClipRegion clipRegion)
        {
            var nativeClipRegion = (ClipRegion)clipRegion;
            nativeClipRegion.Set(_graphics);
        }

        protected internal override void InternalRemoveClip(IClipRegion clipRegion)
        {
            var nativeClipRegion = (ClipRegion)clipRegion;
            nativeClipRegion.Remove(_graphics);
        }

        /// <summary>
        /// Path.Fill reflects the last BeginFigure, so the whole path is either filled with a solid
        /// brush, ignoring width and pen style, or stroked with a pen.
        /// </summary>
        protected override void InternalDrawPath(IPath path, System.Windows.Media.Color color, double lineWidth, PenStyle penStyle)
        {
            Path p = (Path)path;
            if (p.Fill)
            {
                using var brush = new SolidBrush(Utils.ToWinColor(color));
                _graphics.FillPath(brush, p.GraphicsPath);
            }
            else
            {
                using var pen = CreatePen(color, lineWidth, penStyle);
                _graphics.DrawPath(pen, p.GraphicsPath);
            }
        }

        protected override void InternalDrawLine(double x1, double y1, double x2, double y2, System.Windows.Media.Color lineColor, double lineWidth, PenStyle penStyle)
        {
            using var pen = CreatePen(lineColor, lineWidth, penStyle);
            _graphics.DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
        }

        protected override void InternalDrawRectangle(Rect bounds, System.Windows.Media.Color color, double lineWidth, PenStyle penStyle)
        {
            using var pen = CreatePen(color, lineWidth, penStyle);
            _graphics.DrawRectangle(pen, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
        }

        /// <summary>
        /// Unlike InternalFillRectangle, the radial case here paints no SurroundColor first.
        /// </summary>
        protected override void InternalFillEllipse(C1Brush brush, Rect bounds)
        {
            var linearBrush = brush as C1LinearBrush;
            if (linearBrush != null)
            {
                using (var winBrush = GetLinearGradientBrush(linearBrush, bounds))
                {
                    _graphics.FillEllipse(winBrush, ToRectangleF(bounds));
                }
                return;
            }
            var radialBrush = brush as C1RadialBrush;
            if (radialBrush != null)
            {
                using (var winBrush = GetRadialGradientBrush(radialBrush, bounds))
                {
                    _graphics.FillEllipse(winBrush, ToRectangleF(bounds));
                }
                return;
            }
            throw new ArgumentException("brush");
        }

        /// <summary>
        /// Only a factory this object created is disposed, and the field is then nulled, so a
        /// second call does nothing further.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (_disposeFactory && _dwFactory != null)
                {
                    _dwFactory.Dispose();
                    _dwFactory = null;
                }
            }
        }

        /// <summary>
        /// Returns the layout that converts its metrics between pixels and DIPs around each measure
        /// and draw.
        /// </summary>
        public override C1TextLayout CreateTextLayout()
        {
            return new C1GdiTextLayout(this);
        }

        /// <summary>
        /// Solid fills need no bounds, so they skip the gradient mapping and use one disposable
        /// SolidBrush per call.
        /// </summary>
        public override void FillPath(System.Windows.Media.Color color, IPath path)
        {
            using var brush = new SolidBrush(Utils.ToWinColor(color));
            _graphics.FillPath(brush, ((Path)path).GraphicsPath);
        }

        public override void FillRectangle(System.Windows.Media.Color color, Rect bounds)
        {
            using var brush = new SolidBrush(Utils.ToWinColor(color));
            _graphics.FillRectangle(brush, ToRectangleF(bounds));
        }

        public override void FillEllipse(System.Windows.Media.Color color, Rect bounds)
        {
            using var brush = new SolidBrush(Utils.ToWinColor(color));
            _graphics.FillEllipse(brush, ToRectangleF(bounds));
        }

        public override IPath CreatePath()
        {
            return new Path();
        }

        /// <summary>
        /// The region does nothing until Set, and it holds the path by reference, so the path must
        /// stay undisposed until the clip is applied.
        /// </summary>
        public override IClipRegion CreateClipRegion(IPath graphicsPath)
        {
            return new PathClipRegion(graphicsPath);
        }

        public override IClipRegion CreateClipRegion(Rect bounds)
        {
            return new RectClipRegion(bounds);
        }

        /// <summary>
        /// Converts bounds from UnitTypeEnum.Dip to whole device pixels at the target DPI, rounding
        /// by adding 0.5 before truncating (10.4 gives 10, 10.6 gives 11). It adds one pixel of
        /// height, then converts the pixel rectangle to rounded twips for the rich text renderer. A
        /// rich text object is created and disposed on each call.
        /// </summary>
        public override void DrawRtf(Graphics measurementGraphics, string rtf, int firstCharIndex, int length, Rect bounds, bool detectUrls, System.Windows.Media.Color backColor)
        {
            double dpix = _graphics.DpiX;
            double dpiy = _graphics.DpiY;
            System.Drawing.Rectangle r = new System.Drawing.Rectangle();
            r.X = (int)(Unit.Convert(bounds.X, UnitTypeEnum.Dip, dpix) + 0.5);
            r.Y = (int)(Unit.Convert(bounds.Y, UnitTypeEnum.Dip, dpiy) + 0.5);
            r.Width = (int)(Unit.Convert(bounds.Width, UnitTypeEnum.Dip, dpix) + 0.5);
            r.Height = (int)(Unit.Convert(bounds.Height, UnitTypeEnum.Dip, dpiy) + 0.5);
            r.Height += 1;

            using (C1RichText richText = new C1RichText())
            {
                richText.DetectUrls = detectUrls;
                // CheckRtf can replace rtf through the ref parameter before the text is loaded.
                C1RichText.CheckRtf(ref rtf);
                richText.SetRtf(rtf);
                richText.Transparent = true;

                System.Windows.Rect twipBounds = new System.Windows.Rect();
                twipBounds.X = (int)(Unit.Convert((double)r.X, dpix, UnitTypeEnum.Twip) + 0.5);
                twipBounds.Y = (int)(Unit.Convert((double)r.Y, dpiy, UnitTypeEnum.Twip) + 0.5);
                twipBounds.Width = (int)(Unit.Convert(r.Width, dpix, UnitTypeEnum.Twip) + 0.5);
                twipBounds.Height = (int)(Unit.Convert(r.Height, dpiy, UnitTypeEnum.Twip) + 0.5);
                richText.DrawOrMeasure(_graphics, _graphics, twipBounds, firstCharIndex, length, false);
            }
        }

        public override void SetSmoothingMode(SmoothingMode mode)
        {
            _graphics.SmoothingMode = mode;
        }

        public override SmoothingMode GetSmoothingMode()
        {
            return _graphics.SmoothingMode;
        }

        #region Draw glyph run
        /// <summary>
        /// Advances textPos past one cluster, the run of characters whose cluster-map entries hold
        /// the same first-glyph index, and moves glyphPos by the gap to the next cluster's first
        /// glyph. At the end of the text, glyphPos becomes glyphCount. With map [0,0,1,3], starting
        /// from 0,0, it returns 2,1, then 3,3, then 4,glyphCount. textPos must be below textLength
        /// on entry.
        /// </summary>
        private unsafe void NextPos(int textLength, int glyphCount, short* cm, ref int textPos, ref int glyphPos)
        {
            var curPos = cm[textPos++];
            while (textPos < textLength)
            {
                if (cm[textPos] != curPos)
                {
                    glyphPos += cm[textPos] - curPos;
                    return;
                }
                textPos++;
            }
            glyphPos = glyphCount;
        }

        /// <summary>
        /// Draws a glyph run from the text layout with GDI+ DrawString rather than glyph indices,
        /// using the layout's glyph advances to keep the text where the layout placed it. The
        /// pointer arguments are read as short cluster-map entries and float advances. Coordinates
        /// arrive in DIPs and are turned into pixels first.
        /// </summary>
        public unsafe override void DrawGlyphRun(double baselineOriginX, double baselineOriginY, int glyphCount, nint glyphIndices, nint glyphAdvances, nint glyphOffsets, nint clusterMap, System.Windows.Media.Color foreColor, IC1TextRange format, C1.Util.DX.DirectWrite.C1TextLayout textLayout, string text)
        {
            var sideways = format.IsSideways;
            var pCM = (short*)clusterMap;
            var pAdv = (float*)glyphAdvances;

            baselineOriginX = FromDipX(baselineOriginX);
            baselineOriginY = FromDipY(baselineOriginY);

            // FontEmSize is in DIPs; dividing by 96 and multiplying by 72 gives points, so 16 DIP
            // becomes 12 pt.
            using var font = new Font(format.GdiFontName, (float)((format.FontEmSize / 96) * 72), format.GdiFontStyle, GraphicsUnit.Point);
            // GenericTypographic drops the extra padding that DrawString and MeasureString add by
            // default, keeping measured widths close to glyph advances.
            using var sf = new StringFormat(StringFormat.GenericTypographic);
            using var brush = new SolidBrush(Utils.ToWinColor(foreColor));
            // Sideways text is drawn as one vertical string at the baseline origin, with no
            // per-cluster correction.
            if (sideways)
            {
                sf.FormatFlags |= StringFormatFlags.DirectionVertical;
                _graphics.DrawString(text, font, brush, (float)baselineOriginX, (float)baselineOriginY, sf);
            }
            else
            {
                var x = (float)baselineOriginX;
                // DrawString places text by the top of its line box, so the baseline offset,
                // converted to pixels, is subtracted to move from the baseline to the top.
                var y = (float)(baselineOriginY - FromDipY(format.GetBaseLineOffset()));
                // An odd bidi level means right-to-left, so x moves left after each flushed run.
                bool rightToLeft = (format.BidiLevel & 1) != 0;
                if (rightToLeft)
                    sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

                int curPosText = 0, curPos = 0;
                int startTextRunText = 0, startTextRun = 0;
                // Walks the text one cluster at a time. A cluster whose GDI width matches its
                // glyph advances within 1 pixel stays pending. When one differs, all pending text
                // through that cluster is drawn as one string, and x jumps by the advances of
                // exactly those glyphs, so the next run starts where the layout placed it.
                while (curPosText < text.Length)
                {
                    var nextPos = curPos;
                    var nextPosText = curPosText;

                    NextPos(text.Length, glyphCount, pCM, ref nextPosText, ref nextPos);
                    var gdiStrSize = _graphics.MeasureString(text.Substring(curPosText, nextPosText - curPosText), font, int.MaxValue, sf);
                    var glyphRunAdvances = 0f;
                    for (var i = curPos; i < nextPos; i++)
                    {
                        glyphRunAdvances += pAdv[i];
                    }

                    // Advances arrive in DIPs and are converted to pixels before they are compared
                    // with the GDI measurement.
                    glyphRunAdvances = (float)FromDipX(glyphRunAdvances);

                    if (Math.Abs(gdiStrSize.Width - glyphRunAdvances) > 1f)
                    {
                        // draw pending
                        _graphics.DrawString(text.Substring(startTextRunText, nextPosText - startTextRunText), font, brush, x, y, sf);

                        glyphRunAdvances = 0f;
                        for (var i = startTextRun; i < nextPos; i++)
                        {
                            glyphRunAdvances += pAdv[i];
                        }

                        glyphRunAdvances = (float)FromDipX(glyphRunAdvances);

                        if (rightToLeft)
                        {
                            x -= glyphRunAdvances;
                        }
                        else
                        {
                            x += glyphRunAdvances;
                        }

                        startTextRunText = nextPosText;
                        startTextRun = nextPos;
                    }

                    curPosText = nextPosText;
                    curPos = nextPos;
                }
                // Text still pending after the last cluster is drawn from the current x.
                if (startTextRunText < text.Length)
                {
                    // draw pending
                    _graphics.DrawString(text.Substring(startTextRunText), font, brush, x, y, sf);
                }
            }
        }
        #endregion

        /// <summary>
        /// Holds the decoded System.Drawing image for one C1Image and sizes it in the owner's
        /// device pixels.
        /// </summary>
        private sealed class NativeImage : INativeImage
        {
            private C1GdiGraphics _graphics;
            private Image _image;

            public NativeImage(C1GdiGraphics graphics, C1Image image)
            {
                _graphics = graphics;
                _image = Image.FromStream(image.GetData());
            }

            /// <summary>
            /// Returns the image size in target pixels: pixel size / image DPI × target DPI, so a
            /// 300 px image at 150 DPI on a 96 DPI target measures 192. Metafiles reporting under
            /// 200 DPI on both axes are scaled by the screen's logical DPI instead of their own
            /// resolution.
            /// </summary>
            public System.Windows.Size GetSize()
            {
                var sz = _image.Size;
                var mf = _image as Metafile;
                if (mf != null)
                {
                    if (mf.HorizontalResolution < 200 && mf.VerticalResolution < 200)
                    {
                        float dpiX, dpiY;
                        Utils.GetScreenLogicalDpi(out dpiX, out dpiY);
                        return new System.Windows.Size(sz.Width / dpiX * _graphics.DpiX, sz.Height / dpiY * _graphics.DpiY);
                    }
                    else
                    {
                        return new System.Windows.Size(sz.Width / _image.HorizontalResolution * _graphics.DpiX, sz.Height / _image.VerticalResolution * _graphics.DpiY);
                    }
                }

                return new System.Windows.Size(sz.Width / _image.HorizontalResolution * _graphics.DpiX, sz.Height / _image.VerticalResolution * _graphics.DpiY);
            }

            public void Draw(Graphics graphics, Rect dstRect)
            {
                RectangleF dstRectF = C1GdiGraphics.ToRectangleF(dstRect);
                graphics.DrawImage(_image, dstRectF);
            }

            /// <summary>
            /// The image is nulled after disposal, so repeated calls do nothing further.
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
        /// Wraps the GraphicsPath that PathSink builds; Fill records whether the most recent figure
        /// was begun as filled.
        /// </summary>
        private sealed class Path : IPath
        {
            private GraphicsPath _graphicsPath;

            public GraphicsPath GraphicsPath
            {
                get { return _graphicsPath; }
            }

            public bool Fill
            {
                get;
                internal set;
            }

            public Path()
            {
                _graphicsPath = new GraphicsPath();
            }

            IPathSink IPath.Open()
            {
                return new PathSink(this);
            }

            /// <summary>
            /// Bounds of the path after applying matrix, converted back to a WPF Rect.
            /// </summary>
            Rect IPath.GetBounds(System.Windows.Media.Matrix matrix)
            {
                var bounds = _graphicsPath.GetBounds(new System.Drawing.Drawing2D.Matrix((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY));
                return new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }

            void IDisposable.Dispose()
            {
                _graphicsPath.Dispose();
            }
        }

        /// <summary>
        /// Appends figures to a Path and remembers the current point in _pt. Every segment starts
        /// from that point and then moves it to the segment's end. The sink does not own the path,
        /// so Close and Dispose do nothing.
        /// </summary>
        private sealed class PathSink : IPathSink
        {
            private const double RadiansPerDegree = Math.PI / 180.0;
            private const double DoublePI = Math.PI * 2.0;
            private Path _path;
            private PointF _pt;

            public PathSink(Path path)
            {
                _path = path;
            }

            /// <summary>
            /// Values other than Alternate and Winding leave the path's fill mode unchanged.
            /// </summary>
            public void SetFillMode(FillMode fillMode)
            {
                if (fillMode == FillMode.Alternate)
                {
                    _path.GraphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Alternate;
                }
                else if (fillMode == FillMode.Winding)
                {
                    _path.GraphicsPath.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                }
            }

            /// <summary>
            /// Starts a new GDI+ figure without adding a point; the first segment draws from _pt.
            /// Each call overwrites Path.Fill, so the last figure decides fill or stroke for the
            /// whole path.
            /// </summary>
            public void BeginFigure(System.Windows.Point point, FigureBegin figureBegin)
            {
                _pt = ToPointF(point);
                _path.GraphicsPath.StartFigure();
                _path.Fill = figureBegin == FigureBegin.Filled;
            }

            /// <summary>
            /// Open figures are left as they are; only Closed joins the last point back to the
            /// figure's start.
            /// </summary>
            public void EndFigure(FigureEnd figureEnd)
            {
                if (figureEnd == FigureEnd.Closed)
                {
                    _path.GraphicsPath.CloseFigure();
                }
            }

            /// <summary>
            /// Angle in radians, in [0, 2π), turning from u toward v in the direction of increasing
            /// atan2. u = (1,0) and v = (0,1) give π/2; swapping them gives 2π - π/2 = 3π/2.
            /// </summary>
            private static double CalculateVectorAngle(double ux, double uy, double vx, double vy)
            {
                var ta = Math.Atan2(uy, ux);
                var tb = Math.Atan2(vy, vx);

                if (tb >= ta)
                    return tb - ta;

                return DoublePI - (ta - tb);
            }

            /// <summary>
            /// Converts an arc given by endpoints, radii, rotation, size and sweep flags into
            /// centre form, then approximates it with cubic Beziers of at most 90 degrees each.
            /// Equal endpoints add nothing, and a zero radius adds a straight line. _pt becomes the
            /// last computed endpoint, which can differ from arcSegment.Point by float rounding.
            /// </summary>
            public void AddArc(ArcSegment arcSegment)
            {
                var pt1 = _pt;
                var pt2 = ToPointF(arcSegment.Point);

                double rx = arcSegment.Size.Width;
                double ry = arcSegment.Size.Height;

                if (pt1 == pt2)
                    return;

                if (rx == 0 || ry == 0)
                {
                    _path.GraphicsPath.AddLine(pt1, pt2);
                    return;
                }

                //degrees to radians
                double sin_th = Math.Sin(arcSegment.RotationAngle * RadiansPerDegree);
                double cos_th = Math.Cos(arcSegment.RotationAngle * RadiansPerDegree);
                double tmp;

                //step 1 of conversion
                double dx2 = (pt1.X - pt2.X) / 2.0;
                double dy2 = (pt1.Y - pt2.Y) / 2.0;

                // Rotates the half-chord by -RotationAngle so the ellipse axes line up with X and
                // Y for the centre calculation.
                double x1 = cos_th * dx2 + sin_th * dy2;
                double y1 = -(sin_th * dx2) + cos_th * dy2;

                //step 2 of conversion

                double cx;
                tmp = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
                float rx1 = (float)rx, ry1 = (float)ry;
                // A negative tmp means the radii are too small to reach both endpoints. Both radii
                // are scaled by the same factor, and the centre is put at the chord midpoint (cx =
                // 0).
                if (tmp < 0)
                {
                    var s = (float)Math.Sqrt(1 - tmp / (rx * rx * ry * ry));
                    rx1 *= s;
                    ry1 *= s;
                    cx = 0;
                }
                else
                {
                    // The sign picks one of the two possible centres: large-clockwise and
                    // small-counterclockwise arcs take the negative root.
                    cx = ((arcSegment.ArcSize == ArcSize.Large && arcSegment.SweepDirection == SweepDirection.Clockwise) ||
                          (arcSegment.ArcSize == ArcSize.Small && arcSegment.SweepDirection == SweepDirection.Counterclockwise) ?
                        -1 : 1) * Math.Sqrt(tmp / (rx * rx * y1 * y1 + ry * ry * x1 * x1));
                }

                //step 3 of conversion

                double cx1 = cx * rx1 * y1 / ry1;
                double cy1 = -cx * ry1 * x1 / rx1;

                // convert back to original co ordinate space

                double cx2 = cos_th * cx1 - sin_th * cy1 + (pt1.X + pt2.X) / 2.0;
                double cy2 = sin_th * cx1 + cos_th * cy1 + (pt1.Y + pt2.Y) / 2.0;

                // step 4 of conversion
                double angle1 = CalculateVectorAngle(1, 0, (x1 - cx1) / rx1, (y1 - cy1) / ry1);

                double temp = CalculateVectorAngle((x1 - cx1) / rx1, (y1 - cy1) / ry1, (-x1 - cx1) / rx1, (-y1 - cy1) / ry1);

                if (arcSegment.SweepDirection == SweepDirection.Counterclockwise && temp > 0)
                    temp -= DoublePI;
                else if (arcSegment.SweepDirection == SweepDirection.Clockwise && temp < 0)
                    temp += DoublePI;

                // Splits the sweep into pieces of at most π/2: a sweep of 3π/4 gives 2 segments of
                // 3π/8. bcp is the control-handle length factor; for a quarter turn it is
                // 8/3·sin²(π/8)/sin(π/4) ≈ 0.5523.
                int segments = (int)Math.Ceiling(Math.Abs((temp / (Math.PI / 2.0))));
                double delta = temp / segments;
                double bcp = 8.0 / 3 * Math.Sin(delta / 4) * Math.Sin(delta / 4) / Math.Sin(delta / 2);

                double sin_th_2 = sin_th;
                double cos_th_2 = cos_th;

                float r1 = pt1.X, r2 = pt1.Y;
                for (int i = 0; i < segments; i++)
                {
                    double cosTheta1 = Math.Cos(angle1);
                    double sinTheta1 = Math.Sin(angle1);
                    double angleDelta = angle1 + delta;
                    double cosTheta2 = Math.Cos(angleDelta);
                    double sinTheta2 = Math.Sin(angleDelta);

                    // Each pass computes the segment's end on the rotated ellipse and the tangent
                    // handles at both ends. The Bezier starts at the previous end (r1, r2), so the
                    // pieces join.
                    double endpointX = cos_th_2 * rx1 * cosTheta2 - sin_th * ry1 * sinTheta2 + cx2;
                    double endpointY = sin_th_2 * rx1 * cosTheta2 + cos_th_2 * ry1 * sinTheta2 + cy2;

                    double dx1 = bcp * (-cos_th_2 * rx1 * sinTheta1 - sin_th * ry1 * cosTheta1);
                    double dy1 = bcp * (-sin_th_2 * rx1 * sinTheta1 + cos_th_2 * ry1 * cosTheta1);

                    double dxe = bcp * (cos_th_2 * rx1 * sinTheta2 + sin_th * ry1 * cosTheta2);
                    double dye = bcp * (sin_th_2 * rx1 * sinTheta2 - cos_th_2 * ry1 * cosTheta2);

                    _path.GraphicsPath.AddBezier(r1, r2, (float)(r1 + dx1), (float)(r2 + dy1), (float)(endpointX + dxe), (float)(endpointY + dye), (float)endpointX, (float)endpointY);

                    angle1 = angleDelta;

                    r1 = (float)endpointX;
                    r2 = (float)endpointY;
                }

                _pt = new PointF(r1, r2);
            }

            /// <summary>
            /// Draws a line from the current point; _pt then moves to its end, so the next segment
            /// continues from there.
            /// </summary>
            public void AddLine(System.Windows.Point pointTo)
            {
                var pt = ToPointF(pointTo);
                _path.GraphicsPath.AddLine(_pt, pt);
                _pt = pt;
            }

            /// <summary>
            /// Draws a cubic curve from the current point, with p1 and p2 as control points and
            /// endPoint as its end.
            /// </summary>
            public void AddBeizer(System.Windows.Point p1, System.Windows.Point p2, System.Windows.Point endPoint)
            {
                var pt = ToPointF(endPoint);
                _path.GraphicsPath.AddBezier(_pt, ToPointF(p1), ToPointF(p2), pt);
                _pt = pt;
            }

            public void AddQuadraticBeizer(System.Windows.Point p1, System.Windows.Point p2)
            {
                // The cubic control points lie two thirds of the way from each end point
                // toward the quadratic control point P1.
                double c1x = _pt.X + 2.0 / 3.0 * (p1.X - _pt.X);
                double c1y = _pt.Y + 2.0 / 3.0 * (p1.Y - _pt.Y);
                double p0cx = p2.X + 2.0 / 3.0 * (p1.X - p2.X);
                double p0cy = p2.Y + 2.0 / 3.0 * (p1.Y - p2.Y);

                // With _pt at (0,0), p1 at (3,3) and p2 at (6,0), the cubic controls are (2,2) and
                // (4,2); _pt then moves to p2.
                var pt = ToPointF(p2);
                _path.GraphicsPath.AddBezier(_pt, ToPointF(new System.Windows.Point(c1x, c1y)), ToPointF(new System.Windows.Point(p0cx, p0cy)), pt);
                _pt = pt;
            }

            public void Close()
            {
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Saves the clip in effect when Set runs and restores it in Remove with Replace, so each
        /// Set must come before its Remove on the same Graphics. One object holds a single
        /// snapshot, so nested clipping needs a separate region object for each level.
        /// </summary>
        private abstract class ClipRegion : IClipRegion
        {
            private RegionData _data;

            /// <summary>
            /// The finalizer and Dispose both end in Dispose(bool), which has nothing to release at
            /// this level.
            /// </summary>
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

            /// <summary>
            /// Only records the current clip; subclasses call it first and then intersect their own
            /// shape.
            /// </summary>
            public virtual void Set(Graphics graphics)
            {
                _data = graphics.Clip.GetRegionData();
            }

            /// <summary>
            /// Rebuilds a region from the snapshot and replaces the clip with it, undoing the
            /// intersection made by Set.
            /// </summary>
            public void Remove(Graphics graphics)
            {
                using (var region = new Region(_data))
                {
                    graphics.SetClip(region, CombineMode.Replace);
                }
            }
        }

        /// <summary>
        /// Intersects the clip with a path's GraphicsPath. Disposing only drops the reference and
        /// leaves the path with its creator.
        /// </summary>
        private sealed class PathClipRegion : ClipRegion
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
                graphics.SetClip(((Path)_path).GraphicsPath, CombineMode.Intersect);
            }
        }

        /// <summary>
        /// Intersects the clip with a fixed rectangle given at creation.
        /// </summary>
        private sealed class RectClipRegion : ClipRegion
        {
            private Rect _bounds;

            public RectClipRegion(Rect bounds)
            {
                _bounds = bounds;
            }

            public override void Set(Graphics graphics)
            {
                base.Set(graphics);
                graphics.SetClip(C1GdiGraphics.ToRectangleF(_bounds), CombineMode.Intersect);
            }
        }

        /// <summary>
        /// Lets the base layout measure and draw in DIPs while this graphics works in pixels. Each
        /// public measure or draw converts the layout's sizes and line metrics to DIPs, runs the
        /// base method, and converts them back. With no try/finally, an exception in the base call
        /// leaves these values in DIPs.
        /// </summary>
        private sealed class C1GdiTextLayout : C1DXTextLayout
        {
            public C1GdiTextLayout(C1GdiGraphics gdiGraphics)
                : base(gdiGraphics)
            {
            }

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
            /// Converts the indent, limits, size and every line's size in place, and null limits
            /// stay null. With the BottomToTop flow flag, line width converts with the X DPI and
            /// height with the Y DPI; otherwise the pair is swapped. FromDip uses the same pairing,
            /// so a round trip returns the original values apart from rounding.
            /// </summary>
            private void ToDip()
            {
                TextIndent = ToDipX(TextIndent);
                if (MaxWidth != null)
                {
                    MaxWidth = ToDipX(MaxWidth.Value);
                }
                if (MaxHeight != null)
                {
                    MaxHeight = ToDipY(MaxHeight.Value);
                }
                Width = ToDipX(Width);
                Height = ToDipY(Height);

                if ((LinesFlowDirection & C1.Util.DX.DirectWrite.C1TextLayout.LinesFlowDirectionEnum.BottomToTop) != 0)
                {
                    foreach (var line in this.Lines)
                    {
                        line.Width = ToDipX(line.Width);
                        line.Height = ToDipY(line.Height);
                    }
                }
                else
                {
                    foreach (var line in this.Lines)
                    {
                        line.Width = ToDipY(line.Width);
                        line.Height = ToDipX(line.Height);
                    }
                }
            }

            private void FromDip()
            {
                TextIndent = FromDipX(TextIndent);
                if (MaxWidth != null)
                {
                    MaxWidth = FromDipX(MaxWidth.Value);
                }
                if (MaxHeight != null)
                {
                    MaxHeight = FromDipY(MaxHeight.Value);
                }
                Width = FromDipX(Width);
                Height = FromDipY(Height);

                if ((LinesFlowDirection & C1.Util.DX.DirectWrite.C1TextLayout.LinesFlowDirectionEnum.BottomToTop) != 0)
                {
                    foreach (var line in this.Lines)
                    {
                        line.Width = FromDipX(line.Width);
                        line.Height = FromDipY(line.Height);
                    }
                }
                else
                {
                    foreach (var line in this.Lines)
                    {
                        line.Width = FromDipY(line.Width);
                        line.Height = FromDipX(line.Height);
                    }
                }
            }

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
            /// x and y also go to DIPs; DrawGlyphRun later turns its baseline origin back into
            /// pixels with FromDipX and FromDipY.
            /// </summary>
            public override void Draw(C1Graphics graphics, double x, double y)
            {
                ToDip();
                base.Draw(graphics, ToDipX(x), ToDipY(y));
                FromDip();
            }

            public override bool ForceSpacesForJustify
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// DrawGlyphRun reads the cluster map through a raw pointer for every horizontal run.
            /// </summary>
            public override bool BuildCharMapWhenDrawGlyphRun
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Sideways text is handled inside DrawGlyphRun with a vertical StringFormat instead of
            /// a transform.
            /// </summary>
            public override bool UseTransformForSidewaysText
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Hides the base Owner with a typed version so the conversions can reach the owner's
            /// private DIP helpers.
            /// </summary>
            public new C1GdiGraphics Owner
            {
                get
                {
                    return (C1GdiGraphics)base.Owner;
                }
            }

        }

        #region IC1DXTextLayoutOwner
        /// <summary>
        /// Supplies the factory the constructor chose, whether created here or passed in.
        /// </summary>
        Factory IC1DXTextLayoutOwner.Factory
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
                // Font name used when none is given; FallbackFonts below comes from the shared
                // measurement context.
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
        #endregion IC1DXTextLayoutOwner
    }
}
