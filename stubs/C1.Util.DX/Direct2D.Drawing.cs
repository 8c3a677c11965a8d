// Stand-in for the Direct2D drawing side of the maker's C1.Util.DX wrapper (no Direct2D renderer here):
// the factory, device, device context, brushes, stroke styles, path geometry and tile effect that the
// chart's Direct2D render engine calls. The device context draws on its target bitmap through GDI+.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SD = System.Drawing;
using SDD = System.Drawing.Drawing2D;
using SDI = System.Drawing.Imaging;

namespace C1.Util.DX.Direct2D
{
    public enum FactoryType { SingleThreaded, MultiThreaded }

    public enum AntialiasMode { PerPrimitive, Aliased }

    public enum DashStyle { Solid, Dash, Dot, DashDot, DashDotDot, Custom }

    public enum FigureBegin { Filled, Hollow }

    public enum FigureEnd { Open, Closed }

    public enum BitmapInterpolationMode { NearestNeighbor, Linear }

    public enum InterpolationMode { NearestNeighbor, Linear, Cubic, MultiSampleLinear, Anisotropic, HighQualityCubic }

    public enum CompositeMode { SourceOver, DestinationOver, SourceIn, DestinationIn, SourceOut, DestinationOut, SourceAtop, DestinationAtop, Xor, Plus, SourceCopy }

    [Flags]
    public enum DrawTextOptions { None = 0, NoSnap = 1, Clip = 2 }

    public partial struct BitmapProperties
    {
        public BitmapProperties(PixelFormat pixelFormat) { PixelFormat = pixelFormat; }
        public PixelFormat PixelFormat;
    }

    public struct Ellipse
    {
        public Ellipse(Point2F point, float radiusX, float radiusY) { Point = point; RadiusX = radiusX; RadiusY = radiusY; }
        public Point2F Point;
        public float RadiusX, RadiusY;
    }

    public partial struct StrokeStyleProperties
    {
        public DashStyle DashStyle;
    }

    public struct GradientStop
    {
        public ColorF Color;
        public float Position;
    }

    public struct LinearGradientBrushProperties
    {
        public Point2F StartPoint, EndPoint;
    }

    public partial class Factory1 : ComObject
    {
        public static Factory1 Create(FactoryType factoryType)
        {
            return new Factory1();
        }

        /// <summary>Drawing goes through GDI+, which is always there.</summary>
        public bool IsSupported
        {
            get { return true; }
        }

        public void GetDesktopDpi(out float dpiX, out float dpiY)
        {
            using (var bmp = new SD.Bitmap(1, 1))
            using (var g = SD.Graphics.FromImage(bmp))
            {
                dpiX = g.DpiX;
                dpiY = g.DpiY;
            }
        }

        public StrokeStyle CreateStrokeStyle(ref StrokeStyleProperties properties, float[] dashes)
        {
            return new StrokeStyle(properties, dashes);
        }

        public PathGeometry CreatePathGeometry()
        {
            return new PathGeometry();
        }
    }

    public partial class Device : ComObject
    {
        public static Device Create(Factory1 factory)
        {
            return new Device();
        }

        public DeviceContext CreateDeviceContext()
        {
            return new DeviceContext();
        }
    }

    public abstract class Brush : ComObject
    {
        internal abstract SD.Brush CreateGdiBrush();
    }

    public partial class SolidColorBrush : Brush
    {
        ColorF _color;

        SolidColorBrush(ColorF color) { _color = color; }

        public static SolidColorBrush Create(RenderTarget context, ColorF color)
        {
            return new SolidColorBrush(color);
        }

        public ColorF GetColor()
        {
            return _color;
        }

        internal override SD.Brush CreateGdiBrush()
        {
            return new SD.SolidBrush(_color.ToColor());
        }
    }

    public class GradientStopCollection : ComObject
    {
        GradientStopCollection(GradientStop[] stops) { Stops = stops; }

        public static GradientStopCollection Create(RenderTarget context, GradientStop[] stops)
        {
            return new GradientStopCollection((GradientStop[])stops.Clone());
        }

        internal GradientStop[] Stops { get; }
    }

    public class LinearGradientBrush : Brush
    {
        readonly LinearGradientBrushProperties _props;
        readonly GradientStopCollection _stops;

        LinearGradientBrush(LinearGradientBrushProperties props, GradientStopCollection stops) { _props = props; _stops = stops; }

        public static LinearGradientBrush Create(DeviceContext context, LinearGradientBrushProperties props, GradientStopCollection stops)
        {
            return new LinearGradientBrush(props, stops);
        }

        internal override SD.Brush CreateGdiBrush()
        {
            var stops = new List<GradientStop>(_stops.Stops);
            stops.Sort((a, b) => a.Position.CompareTo(b.Position));
            if (stops.Count == 0)
                return new SD.SolidBrush(SD.Color.Transparent);
            var p0 = new SD.PointF(_props.StartPoint.X, _props.StartPoint.Y);
            var p1 = new SD.PointF(_props.EndPoint.X, _props.EndPoint.Y);
            // A gradient without length, or with one stop, paints its first colour.
            if (stops.Count == 1 || (p0.X == p1.X && p0.Y == p1.Y))
                return new SD.SolidBrush(stops[0].Color.ToColor());
            var brush = new SDD.LinearGradientBrush(p0, p1, stops[0].Color.ToColor(), stops[stops.Count - 1].Color.ToColor());
            var blend = new SDD.ColorBlend(stops.Count + 2);
            var colors = new List<SD.Color>();
            var positions = new List<float>();
            // GDI+ wants the blend to run from 0 to 1; the colours before the first and after the last stop
            // stay those of the end stops, as in Direct2D's clamp mode.
            if (stops[0].Position > 0)
            {
                colors.Add(stops[0].Color.ToColor());
                positions.Add(0f);
            }
            foreach (var s in stops)
            {
                colors.Add(s.Color.ToColor());
                positions.Add(Math.Max(0f, Math.Min(1f, s.Position)));
            }
            if (positions[positions.Count - 1] < 1)
            {
                colors.Add(stops[stops.Count - 1].Color.ToColor());
                positions.Add(1f);
            }
            blend.Colors = colors.ToArray();
            blend.Positions = positions.ToArray();
            brush.InterpolationColors = blend;
            brush.WrapMode = SDD.WrapMode.TileFlipXY;
            return brush;
        }
    }

    public partial class StrokeStyle : ComObject
    {
        internal StrokeStyle(StrokeStyleProperties props, float[] dashes)
        {
            Properties = props;
            Dashes = dashes == null ? null : (float[])dashes.Clone();
        }

        internal StrokeStyleProperties Properties { get; }
        internal float[] Dashes { get; }

        internal void Apply(SD.Pen pen)
        {
            switch (Properties.DashStyle)
            {
                case DashStyle.Dash: pen.DashStyle = SDD.DashStyle.Dash; break;
                case DashStyle.Dot: pen.DashStyle = SDD.DashStyle.Dot; break;
                case DashStyle.DashDot: pen.DashStyle = SDD.DashStyle.DashDot; break;
                case DashStyle.DashDotDot: pen.DashStyle = SDD.DashStyle.DashDotDot; break;
                case DashStyle.Custom:
                    // Both take the dash lengths in multiples of the stroke width; GDI+ refuses zero lengths.
                    if (Dashes != null && Dashes.Length > 0)
                    {
                        var pattern = new float[Dashes.Length];
                        for (int i = 0; i < pattern.Length; i++)
                            pattern[i] = Math.Max(Dashes[i], 0.001f);
                        pen.DashPattern = pattern;
                    }
                    break;
            }
        }
    }

    public partial class PathGeometry : ComObject
    {
        // Every figure is stroked; only the figures begun as filled are filled.
        internal readonly SDD.GraphicsPath Outline = new SDD.GraphicsPath();
        internal readonly SDD.GraphicsPath Filled = new SDD.GraphicsPath();

        public GeometrySink Open()
        {
            return new GeometrySink(this);
        }

        protected override void Dispose(bool disposing)
        {
            Outline.Dispose();
            Filled.Dispose();
        }
    }

    public partial class GeometrySink : ComObject
    {
        readonly PathGeometry _geometry;
        readonly List<SD.PointF> _points = new List<SD.PointF>();
        bool _filled;

        internal GeometrySink(PathGeometry geometry) { _geometry = geometry; }

        public void BeginFigure(Point2F startPoint, FigureBegin figureBegin)
        {
            _points.Clear();
            _points.Add(new SD.PointF(startPoint.X, startPoint.Y));
            _filled = figureBegin == FigureBegin.Filled;
        }

        public void AddLines(Point2F[] points)
        {
            foreach (var p in points)
                _points.Add(new SD.PointF(p.X, p.Y));
        }

        public void EndFigure(FigureEnd figureEnd)
        {
            if (_points.Count == 0)
                return;
            var pts = _points.ToArray();
            Add(_geometry.Outline, pts, figureEnd == FigureEnd.Closed);
            if (_filled)
                Add(_geometry.Filled, pts, true);
            _points.Clear();
        }

        static void Add(SDD.GraphicsPath path, SD.PointF[] pts, bool closed)
        {
            path.StartFigure();
            if (pts.Length == 1)
                path.AddLine(pts[0], pts[0]);
            else
                path.AddLines(pts);
            if (closed)
                path.CloseFigure();
        }

        public void Close()
        {
        }
    }

    /// <summary>A bitmap the device context can draw.</summary>
    public partial class Bitmap : ComObject
    {
        internal Bitmap(SD.Bitmap image) { Image = image; }
        internal SD.Bitmap Image { get; private set; }

        protected override void Dispose(bool disposing)
        {
            if (Image != null)
                Image.Dispose();
            Image = null;
        }
    }

    /// <summary>An effect; the tile effect repeats the rectangle (value 0) of its input bitmap over the surface.</summary>
    public partial class Effect : ComObject
    {
        public static readonly Guid Tile = new Guid("B0784138-3B76-4BC5-B13B-0FA2AD02659F");

        internal Effect(Guid id) { Id = id; }
        internal Guid Id { get; }
        internal Bitmap Input { get; private set; }
        internal RectF? Rect { get; private set; }

        public void SetInput(int index, Bitmap input, bool invalidate)
        {
            Input = input;
        }

        public void SetValue(int index, RectF value)
        {
            Rect = value;
        }
    }

    public partial class DeviceContext
    {
        // The target's pixels: the context keeps its own reference, so the Bitmap1 may be disposed once set.
        SD.Bitmap _target;
        SD.Graphics _g;
        AntialiasMode _antialiasMode = AntialiasMode.PerPrimitive;
        Matrix3x2 _transform = Matrix3x2.Identity;
        readonly Stack<SD.Region> _clips = new Stack<SD.Region>();

        public static DeviceContext Create(Device device)
        {
            return new DeviceContext();
        }

        /// <summary>Sets the bitmap drawn on; the context keeps it until another target is set.</summary>
        public void SetTarget(Bitmap1 target)
        {
            EndGraphics();
            _target = target == null ? null : target.Image;
        }

        /// <summary>A bitmap sharing the pixels of a DXGI surface (a swap chain's back buffer).</summary>
        public Bitmap1 CreateBitmap1FromDxgiSurface(DXGI.Surface2 surface, BitmapProperties1 props)
        {
            return new Bitmap1(surface.Image, props, false);
        }

        /// <summary>A bitmap of size pixels copied from 32-bit data, pitch bytes a row.</summary>
        public Bitmap CreateBitmap(Size2L size, IntPtr data, int pitch, BitmapProperties props)
        {
            var format = props.PixelFormat.AlphaMode == AlphaMode.Premultiplied ? SDI.PixelFormat.Format32bppPArgb : SDI.PixelFormat.Format32bppArgb;
            var bmp = new SD.Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height), format);
            var bd = bmp.LockBits(new SD.Rectangle(0, 0, bmp.Width, bmp.Height), SDI.ImageLockMode.WriteOnly, format);
            try
            {
                var row = new byte[4 * size.Width];
                for (int y = 0; y < size.Height; y++)
                {
                    Marshal.Copy(data + y * pitch, row, 0, row.Length);
                    Marshal.Copy(row, 0, bd.Scan0 + y * bd.Stride, row.Length);
                }
            }
            finally
            {
                bmp.UnlockBits(bd);
            }
            return new Bitmap(bmp);
        }

        public Effect CreateEffect(Guid effectId)
        {
            return new Effect(effectId);
        }

        public void BeginDraw()
        {
            EndGraphics();
            if (_target == null)
                return;
            _g = SD.Graphics.FromImage(_target);
            _g.SmoothingMode = _antialiasMode == AntialiasMode.Aliased ? SDD.SmoothingMode.None : SDD.SmoothingMode.AntiAlias;
            _g.TextRenderingHint = SD.Text.TextRenderingHint.AntiAlias;
            using (var m = _transform.ToMatrix())
                _g.Transform = m;
        }

        /// <summary>
        /// Ends drawing; false when there was no target to draw on (the device is lost). With noThrow
        /// false that is an exception.
        /// </summary>
        public bool EndDraw(bool noThrow)
        {
            bool drawn = _g != null;
            EndGraphics();
            if (!drawn && !noThrow)
                throw new InvalidOperationException("EndDraw without a target to draw on.");
            return drawn;
        }

        void EndGraphics()
        {
            while (_clips.Count > 0)
                _clips.Pop().Dispose();
            if (_g != null)
            {
                _g.Dispose();
                _g = null;
            }
        }

        public void SetAntialiasMode(AntialiasMode mode)
        {
            _antialiasMode = mode;
            if (_g != null)
                _g.SmoothingMode = mode == AntialiasMode.Aliased ? SDD.SmoothingMode.None : SDD.SmoothingMode.AntiAlias;
        }

        public void GetTransform(out Matrix3x2 transform)
        {
            transform = _transform;
        }

        public void SetTransform(Matrix3x2 transform)
        {
            _transform = transform;
            if (_g != null)
            {
                using (var m = transform.ToMatrix())
                    _g.Transform = m;
            }
        }

        public void Clear(ColorF color)
        {
            if (_g == null)
                return;
            // Clear replaces the pixels (alpha too) inside the clip, whatever the transform.
            var state = _g.Save();
            _g.ResetTransform();
            _g.CompositingMode = SDD.CompositingMode.SourceCopy;
            using (var b = new SD.SolidBrush(color.ToColor()))
                _g.FillRectangle(b, _g.VisibleClipBounds);
            _g.Restore(state);
            // Mono's GDI+ does not restore the compositing mode with the state.
            _g.CompositingMode = SDD.CompositingMode.SourceOver;
        }

        public void PushAxisAlignedClip(RectF clipRect, AntialiasMode mode)
        {
            if (_g == null)
                return;
            _clips.Push(_g.Clip);
            _g.SetClip(clipRect.ToRectangle(), SDD.CombineMode.Intersect);
        }

        public void PopAxisAlignedClip()
        {
            if (_g == null || _clips.Count == 0)
                return;
            using (var clip = _clips.Pop())
                _g.Clip = clip;
        }

        SD.Pen CreatePen(Brush brush, float strokeWidth, StrokeStyle strokeStyle)
        {
            SD.Pen pen;
            using (var b = brush.CreateGdiBrush())
                pen = new SD.Pen(b, strokeWidth);
            if (strokeStyle != null)
                strokeStyle.Apply(pen);
            if (strokeStyle != null)
                strokeStyle.ApplyShape(pen);
            return pen;
        }

        public void DrawLine(Point2F point0, Point2F point1, Brush brush, float strokeWidth, StrokeStyle strokeStyle)
        {
            if (_g == null || brush == null)
                return;
            using (var pen = CreatePen(brush, strokeWidth, strokeStyle))
                _g.DrawLine(pen, point0.X, point0.Y, point1.X, point1.Y);
        }

        public void DrawGeometry(PathGeometry geometry, Brush brush, float strokeWidth, StrokeStyle strokeStyle)
        {
            if (_g == null || brush == null)
                return;
            using (var pen = CreatePen(brush, strokeWidth, strokeStyle))
                _g.DrawPath(pen, geometry.Outline);
        }

        public void FillGeometry(PathGeometry geometry, Brush brush)
        {
            if (_g == null || brush == null)
                return;
            using (var b = brush.CreateGdiBrush())
                _g.FillPath(b, geometry.Filled);
        }

        public void DrawRectangle(RectF rect, Brush brush, float strokeWidth, StrokeStyle strokeStyle)
        {
            if (_g == null || brush == null)
                return;
            using (var pen = CreatePen(brush, strokeWidth, strokeStyle))
                _g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void FillRectangle(RectF rect, Brush brush)
        {
            if (_g == null || brush == null)
                return;
            using (var b = brush.CreateGdiBrush())
                _g.FillRectangle(b, rect.ToRectangle());
        }

        public void DrawEllipse(Ellipse ellipse, Brush brush, float strokeWidth, StrokeStyle strokeStyle)
        {
            if (_g == null || brush == null)
                return;
            using (var pen = CreatePen(brush, strokeWidth, strokeStyle))
                _g.DrawEllipse(pen, ellipse.Point.X - ellipse.RadiusX, ellipse.Point.Y - ellipse.RadiusY, 2 * ellipse.RadiusX, 2 * ellipse.RadiusY);
        }

        public void FillEllipse(Ellipse ellipse, Brush brush)
        {
            if (_g == null || brush == null)
                return;
            using (var b = brush.CreateGdiBrush())
                _g.FillEllipse(b, ellipse.Point.X - ellipse.RadiusX, ellipse.Point.Y - ellipse.RadiusY, 2 * ellipse.RadiusX, 2 * ellipse.RadiusY);
        }

        public void DrawBitmap(Bitmap bitmap, RectF destinationRectangle, float opacity, BitmapInterpolationMode interpolationMode)
        {
            if (_g == null || bitmap == null || bitmap.Image == null)
                return;
            var mode = _g.InterpolationMode;
            _g.InterpolationMode = interpolationMode == BitmapInterpolationMode.NearestNeighbor ? SDD.InterpolationMode.NearestNeighbor : SDD.InterpolationMode.Bilinear;
            var dest = destinationRectangle.ToRectangle();
            var img = bitmap.Image;
            if (opacity >= 1)
                _g.DrawImage(img, dest);
            else
            {
                using (var attrs = new SDI.ImageAttributes())
                {
                    attrs.SetColorMatrix(new SDI.ColorMatrix { Matrix33 = Math.Max(0f, opacity) });
                    _g.DrawImage(img, new[] { dest.Location, new SD.PointF(dest.Right, dest.Top), new SD.PointF(dest.Left, dest.Bottom) },
                        new SD.RectangleF(0, 0, img.Width, img.Height), SD.GraphicsUnit.Pixel, attrs);
                }
            }
            _g.InterpolationMode = mode;
        }

        /// <summary>Draws the output of an effect; the tile effect covers the whole target (within the clip).</summary>
        public void DrawImage(Effect effect, InterpolationMode interpolationMode, CompositeMode compositeMode)
        {
            if (_g == null || effect == null || effect.Input == null || effect.Input.Image == null || effect.Id != Effect.Tile)
                return;
            var img = effect.Input.Image;
            var rect = effect.Rect ?? new RectF(0, 0, img.Width, img.Height);
            using (var brush = new SD.TextureBrush(img, SDD.WrapMode.Tile, rect.ToRectangle()))
            {
                var state = _g.Save();
                if (compositeMode == CompositeMode.SourceCopy)
                    _g.CompositingMode = SDD.CompositingMode.SourceCopy;
                _g.FillRectangle(brush, _g.VisibleClipBounds);
                _g.Restore(state);
                _g.CompositingMode = SDD.CompositingMode.SourceOver;
            }
        }

        public void DrawTextLayout(Point2F origin, DirectWrite.TextLayout textLayout, Brush defaultForegroundBrush)
        {
            DrawTextLayout(origin, textLayout, defaultForegroundBrush, DrawTextOptions.None);
        }

        /// <summary>
        /// Draws the layout's text in its layout box at origin; text out of the box shows unless the Clip
        /// option is given.
        /// </summary>
        public void DrawTextLayout(Point2F origin, DirectWrite.TextLayout textLayout, Brush defaultForegroundBrush, DrawTextOptions options)
        {
            if (_g == null || textLayout == null || defaultForegroundBrush == null)
                return;
            using (var b = defaultForegroundBrush.CreateGdiBrush())
            using (var format = textLayout.CreateFormat((options & DrawTextOptions.Clip) == 0))
                _g.DrawString(textLayout.Text, textLayout.Format.Font, b, new SD.RectangleF(origin.X, origin.Y, textLayout.MaxWidth, textLayout.MaxHeight), format);
        }

        protected override void Dispose(bool disposing)
        {
            EndGraphics();
            _target = null;
        }
    }
}
