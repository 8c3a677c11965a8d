// Stand-in for the maker's C1.Util.DX wrapper (not available): the Direct2D/WIC members that the document
// engine's Direct2D back end (095, C1DXGraphics) calls beyond those of the other parts, done with System.Drawing
// (GDI+) like the rest of this stand-in: radial gradients, layers clipped by a geometry, GDI metafiles, the
// GDI interop target, glyph runs (the stand-in's glyph of a character is the character, drawn as a GDI+ text
// path), the context's target and device, and the image encoder writing a Direct2D bitmap into a WIC frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using SD = System.Drawing;
using SDD = System.Drawing.Drawing2D;
using SDI = System.Drawing.Imaging;

namespace C1.Util.DX
{
    public partial struct ColorF
    {
        public static readonly ColorF White = new ColorF(0xffffffff);

        /// <summary>Transparent black, all components zero.</summary>
        public static readonly ColorF Empty = default(ColorF);

        public bool IsEmpty
        {
            get { return this == Empty; }
        }

        public ColorF(SD.Color color) : this((uint)color.ToArgb())
        {
        }
    }

    public partial struct Bool
    {
        public static readonly Bool False = (Bool)false;
        public static readonly Bool True = (Bool)true;
    }

    public partial struct Point2F
    {
        public static readonly Point2F Empty = default(Point2F);

        public Point2F(C1.Win.Interop.Point point)
        {
            X = (float)point.X;
            Y = (float)point.Y;
        }
    }

    public partial struct RectF
    {
        public RectF(C1.Win.Interop.Rect rect)
        {
            X = (float)rect.X;
            Y = (float)rect.Y;
            Width = (float)rect.Width;
            Height = (float)rect.Height;
        }

        public C1.Win.Interop.Rect ToRect()
        {
            return new C1.Win.Interop.Rect(X, Y, Width, Height);
        }
    }

    public partial struct Matrix3x2
    {
        public Matrix3x2(float m11, float m12, float m21, float m22, float m31, float m32)
        {
            M11 = m11; M12 = m12; M21 = m21; M22 = m22; M31 = m31; M32 = m32;
        }

        /// <summary>Rotation by angle degrees about the origin.</summary>
        public static Matrix3x2 Rotation(float angle)
        {
            return Rotation(angle, new Point2F(0, 0));
        }

        public static Matrix3x2 Scale(float x, float y)
        {
            return new Matrix3x2(x, 0, 0, y, 0, 0);
        }

        /// <summary>The transform applying a, then b.</summary>
        public static Matrix3x2 Multiply(ref Matrix3x2 a, ref Matrix3x2 b)
        {
            return new Matrix3x2(
                a.M11 * b.M11 + a.M12 * b.M21,
                a.M11 * b.M12 + a.M12 * b.M22,
                a.M21 * b.M11 + a.M22 * b.M21,
                a.M21 * b.M12 + a.M22 * b.M22,
                a.M31 * b.M11 + a.M32 * b.M21 + b.M31,
                a.M31 * b.M12 + a.M32 * b.M22 + b.M32);
        }

        public static Matrix3x2 operator *(Matrix3x2 a, Matrix3x2 b)
        {
            return Multiply(ref a, ref b);
        }
    }
}

namespace C1.Util.DX.Direct2D
{
    public enum LineJoin { Miter, Bevel, Round, MiterOrBevel }

    public enum CapStyle { Flat, Square, Round, Triangle }

    public enum Gamma { Gamma2_2, Gamma1_0 }

    public enum ExtendMode { Clamp, Wrap, Mirror }

    public enum DeviceContextInitializeMode { Copy, Clear }

    public partial struct StrokeStyleProperties
    {
        public CapStyle StartCap, EndCap, DashCap;
        public LineJoin LineJoin;
        public float MiterLimit;
        public float DashOffset;
    }

    public struct RadialGradientBrushProperties
    {
        public Point2F Center;
        public Point2F GradientOriginOffset;
        public float RadiusX, RadiusY;
    }

    public struct BezierSegment
    {
        public Point2F Point1, Point2, Point3;
    }

    public struct QuadraticBezierSegment
    {
        public Point2F Point1, Point2;
    }

    /// <summary>A layer's parameters; the geometric mask clips what is drawn while the layer is pushed.</summary>
    public struct LayerParameters
    {
        public RectF ContentBounds;
        public float Opacity;
        public Matrix3x2 MaskTransform;
        internal PathGeometry GeometricMask;

        public void SetGeometricMask(PathGeometry geometry)
        {
            GeometricMask = geometry;
        }
    }

    /// <summary>A layer resource; the stand-in's layers hold nothing of their own.</summary>
    public class Layer : ComObject
    {
    }

    /// <summary>The base factory interface; the stand-in's factory is always the <see cref="Factory1"/> it views.</summary>
    public partial class Factory : ComObject
    {
        readonly Factory1 _factory;

        Factory(Factory1 factory) { _factory = factory; }

        public static implicit operator Factory(Factory1 factory)
        {
            return factory == null ? null : new Factory(factory);
        }

        protected override ComObject QueryInterfaceCore(Type type)
        {
            return type.IsInstanceOfType(_factory) ? _factory : null;
        }
    }

    public partial class Factory1
    {
        /// <summary>A GDI metafile read from the stream (the stream is read now and stays the caller's).</summary>
        public GdiMetafile CreateGdiMetafile(Stream stream)
        {
            return new GdiMetafile(new SDI.Metafile(stream));
        }
    }

    /// <summary>An image that can be a context's target: the pixels of the target bitmap.</summary>
    public class Image : ComObject
    {
        internal Image(SD.Bitmap target) { Target = target; }

        internal SD.Bitmap Target { get; private set; }

        /// <summary>A Direct2D bitmap is an image (as in Direct2D, where the bitmap interfaces derive from the image's).</summary>
        public static implicit operator Image(Bitmap1 bitmap)
        {
            return bitmap == null ? null : new Image(bitmap.Image);
        }

        protected override void Dispose(bool disposing)
        {
            // The pixels belong to the bitmap the image was taken from.
            Target = null;
        }
    }

    /// <summary>A GDI metafile, played back through GDI+.</summary>
    public class GdiMetafile : ComObject
    {
        internal GdiMetafile(SDI.Metafile metafile) { Metafile = metafile; }

        internal SDI.Metafile Metafile { get; private set; }

        /// <summary>The bounds of the metafile's frame, in pixels of its own resolution.</summary>
        public RectF GetBounds()
        {
            var unit = SD.GraphicsUnit.Pixel;
            var b = Metafile.GetBounds(ref unit);
            return new RectF(b.X, b.Y, b.Width, b.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (Metafile != null)
                Metafile.Dispose();
            Metafile = null;
        }
    }

    /// <summary>A radial gradient: the stops run from the origin (centre plus offset) out to the ellipse.</summary>
    public class RadialGradientBrush : Brush
    {
        readonly RadialGradientBrushProperties _props;
        readonly GradientStopCollection _stops;

        internal RadialGradientBrush(RadialGradientBrushProperties props, GradientStopCollection stops) { _props = props; _stops = stops; }

        internal override SD.Brush CreateGdiBrush()
        {
            var stops = new List<GradientStop>(_stops.Stops);
            stops.Sort((a, b) => a.Position.CompareTo(b.Position));
            if (stops.Count == 0)
                return new SD.SolidBrush(SD.Color.Transparent);
            if (stops.Count == 1 || _props.RadiusX <= 0 || _props.RadiusY <= 0)
                return new SD.SolidBrush(stops[0].Color.ToColor());
            var path = new SDD.GraphicsPath();
            path.AddEllipse(_props.Center.X - _props.RadiusX, _props.Center.Y - _props.RadiusY, 2 * _props.RadiusX, 2 * _props.RadiusY);
            var brush = new SDD.PathGradientBrush(path);
            path.Dispose();
            brush.CenterPoint = new SD.PointF(_props.Center.X + _props.GradientOriginOffset.X, _props.Center.Y + _props.GradientOriginOffset.Y);
            // GDI+ runs a path gradient's blend from the outline (0) to the centre (1): the stops are reversed, and
            // the colours before the first and after the last stop stay those of the end stops (clamp).
            var colors = new List<SD.Color>();
            var positions = new List<float>();
            if (stops[stops.Count - 1].Position < 1)
            {
                colors.Add(stops[stops.Count - 1].Color.ToColor());
                positions.Add(0f);
            }
            for (int i = stops.Count - 1; i >= 0; i--)
            {
                colors.Add(stops[i].Color.ToColor());
                positions.Add(1f - Math.Max(0f, Math.Min(1f, stops[i].Position)));
            }
            if (positions[positions.Count - 1] < 1)
            {
                colors.Add(stops[0].Color.ToColor());
                positions.Add(1f);
            }
            brush.InterpolationColors = new SDD.ColorBlend { Colors = colors.ToArray(), Positions = positions.ToArray() };
            // Outside the ellipse Direct2D paints the last stop's colour.
            return brush;
        }
    }

    public partial class SolidColorBrush
    {
        public void SetColor(ColorF color)
        {
            _color = color;
        }
    }

    public partial class StrokeStyle
    {
        /// <summary>
        /// Gives the pen the caps, join, miter limit and dash offset of the style. Direct2D's miter join is clipped at
        /// the limit (GDI+'s clipped miter) and its miter-or-bevel join bevels there (GDI+'s miter); GDI+ has no square
        /// dash cap, so square dashes end flat. A miter limit left at zero keeps the pen's.
        /// </summary>
        internal void ApplyShape(SD.Pen pen)
        {
            var p = Properties;
            pen.StartCap = ToLineCap(p.StartCap);
            pen.EndCap = ToLineCap(p.EndCap);
            pen.DashCap = p.DashCap == CapStyle.Round ? SDD.DashCap.Round : p.DashCap == CapStyle.Triangle ? SDD.DashCap.Triangle : SDD.DashCap.Flat;
            switch (p.LineJoin)
            {
                case LineJoin.Bevel: pen.LineJoin = SDD.LineJoin.Bevel; break;
                case LineJoin.Round: pen.LineJoin = SDD.LineJoin.Round; break;
                case LineJoin.MiterOrBevel: pen.LineJoin = SDD.LineJoin.Miter; break;
                default: pen.LineJoin = SDD.LineJoin.MiterClipped; break;
            }
            if (p.MiterLimit > 0)
                pen.MiterLimit = p.MiterLimit;
            if (p.DashStyle != DashStyle.Solid)
                pen.DashOffset = p.DashOffset;
        }

        static SDD.LineCap ToLineCap(CapStyle cap)
        {
            switch (cap)
            {
                case CapStyle.Square: return SDD.LineCap.Square;
                case CapStyle.Round: return SDD.LineCap.Round;
                case CapStyle.Triangle: return SDD.LineCap.Triangle;
                default: return SDD.LineCap.Flat;
            }
        }

        public static StrokeStyle Create(Factory1 factory, ref StrokeStyleProperties properties)
        {
            return factory.CreateStrokeStyle(ref properties, null);
        }
    }

    public partial class PathGeometry
    {
        /// <summary>The bounds of the figures.</summary>
        public RectF GetBounds()
        {
            var b = Outline.GetBounds();
            return new RectF(b.X, b.Y, b.Width, b.Height);
        }

        /// <summary>The bounds of the figures transformed by the matrix.</summary>
        public RectF GetBounds(Matrix3x2 transform)
        {
            using (var m = transform.ToMatrix())
            {
                var b = Outline.GetBounds(m);
                return new RectF(b.X, b.Y, b.Width, b.Height);
            }
        }
    }

    public partial class GeometrySink
    {
        /// <summary>Adds a cubic Bezier from the current point, flattened into lines.</summary>
        public void AddBezier(BezierSegment bezier)
        {
            if (_points.Count == 0)
                return;
            var p0 = _points[_points.Count - 1];
            const int steps = 16;
            for (int i = 1; i <= steps; i++)
            {
                float t = (float)i / steps, u = 1 - t;
                float a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
                _points.Add(new SD.PointF(
                    a * p0.X + b * bezier.Point1.X + c * bezier.Point2.X + d * bezier.Point3.X,
                    a * p0.Y + b * bezier.Point1.Y + c * bezier.Point2.Y + d * bezier.Point3.Y));
            }
        }

        /// <summary>Adds a quadratic Bezier from the current point, flattened into lines.</summary>
        public void AddQuadraticBezier(QuadraticBezierSegment bezier)
        {
            if (_points.Count == 0)
                return;
            var p0 = _points[_points.Count - 1];
            const int steps = 12;
            for (int i = 1; i <= steps; i++)
            {
                float t = (float)i / steps, u = 1 - t;
                float a = u * u, b = 2 * u * t, c = t * t;
                _points.Add(new SD.PointF(
                    a * p0.X + b * bezier.Point1.X + c * bezier.Point2.X,
                    a * p0.Y + b * bezier.Point1.Y + c * bezier.Point2.Y));
            }
        }
    }

    /// <summary>
    /// The geometry sink as the document engine holds it (the native sink interface); it passes the calls to the
    /// sink that <see cref="PathGeometry.Open"/> gives. The figure and fill enums are taken by value (the document
    /// engine's enums of the same values: filled/hollow, open/closed, alternate/winding).
    /// </summary>
    public class GeometrySinkNative : ComObject
    {
        GeometrySink _sink;

        GeometrySinkNative(GeometrySink sink) { _sink = sink; }

        public static implicit operator GeometrySinkNative(GeometrySink sink)
        {
            return sink == null ? null : new GeometrySinkNative(sink);
        }

        public void SetFillMode(Enum fillMode) { _sink.SetFillMode((FillMode)Convert.ToInt32(fillMode)); }
        public void BeginFigure(Point2F startPoint, Enum figureBegin) { _sink.BeginFigure(startPoint, (FigureBegin)Convert.ToInt32(figureBegin)); }
        public void EndFigure(Enum figureEnd) { _sink.EndFigure((FigureEnd)Convert.ToInt32(figureEnd)); }
        public void AddLine(Point2F point) { _sink.AddLine(point); }
        public void AddArc(ArcSegment arc) { _sink.AddArc(arc); }
        public void AddBezier(BezierSegment bezier) { _sink.AddBezier(bezier); }
        public void AddQuadraticBezier(QuadraticBezierSegment bezier) { _sink.AddQuadraticBezier(bezier); }
        public void Close() { _sink.Close(); }

        protected override void Dispose(bool disposing)
        {
            DXUtil.Dispose(ref _sink);
        }
    }

    public partial class Bitmap
    {
        /// <summary>A Direct2D bitmap of the newer interface is a bitmap (it shares its pixels, which the result then holds).</summary>
        public static implicit operator Bitmap(Bitmap1 bitmap)
        {
            return bitmap == null ? null : new Bitmap(bitmap.Image);
        }

        public Size2L GetPixelSize()
        {
            return new Size2L(Image.Width, Image.Height);
        }

        public void GetDpi(ref float dpiX, ref float dpiY)
        {
            dpiX = Image.HorizontalResolution;
            dpiY = Image.VerticalResolution;
        }
    }

    public partial class Bitmap1
    {
        /// <summary>The size in device-independent pixels (96 a inch).</summary>
        public Size2F GetSize()
        {
            return new Size2F(Image.Width * 96f / Properties.DpiX, Image.Height * 96f / Properties.DpiY);
        }

        /// <summary>Copies the pixels of the bitmap (of this bitmap's pixel size) into this bitmap.</summary>
        public void CopyFromBitmap(Bitmap source)
        {
            using (var g = SD.Graphics.FromImage(Image))
            {
                g.CompositingMode = SDD.CompositingMode.SourceCopy;
                g.PageUnit = SD.GraphicsUnit.Pixel;
                g.DrawImage(source.Image, new SD.Rectangle(0, 0, source.Image.Width, source.Image.Height),
                    0, 0, source.Image.Width, source.Image.Height, SD.GraphicsUnit.Pixel);
            }
        }
    }

    /// <summary>The GDI side of a GDI-compatible target: a device context over the target's pixels.</summary>
    public class GdiInteropRenderTarget : ComObject
    {
        readonly SD.Bitmap _target;
        SD.Graphics _graphics;

        internal GdiInteropRenderTarget(SD.Bitmap target) { _target = target; }

        public IntPtr GetDC(DeviceContextInitializeMode mode)
        {
            if (_target == null)
                throw new InvalidOperationException("The context has no target.");
            ReleaseDC();
            _graphics = SD.Graphics.FromImage(_target);
            if (mode == DeviceContextInitializeMode.Clear)
                _graphics.Clear(SD.Color.Transparent);
            return _graphics.GetHdc();
        }

        public void ReleaseDC()
        {
            if (_graphics == null)
                return;
            _graphics.ReleaseHdc();
            _graphics.Dispose();
            _graphics = null;
        }

        protected override void Dispose(bool disposing)
        {
            ReleaseDC();
        }
    }

    /// <summary>The DWRITE_GLYPH_RUN a glyph-run pointer points at.</summary>
    [StructLayout(LayoutKind.Sequential)]
    struct NativeGlyphRun
    {
        public IntPtr FontFace;
        public float FontEmSize;
        public int GlyphCount;
        public IntPtr GlyphIndices;
        public IntPtr GlyphAdvances;
        public IntPtr GlyphOffsets;
        public int IsSideways;
        public int BidiLevel;
    }

    public partial class DeviceContext
    {
        Device _device;

        public static DeviceContext Create(Device device, DeviceContextOptions options)
        {
            var context = Create(device);
            context._device = device;
            return context;
        }

        /// <summary>The current transform.</summary>
        public new Matrix3x2 Transform
        {
            get { return _transform; }
            set { SetTransform(value); }
        }

        public AntialiasMode GetAntialiasMode()
        {
            return _antialiasMode;
        }

        /// <summary>Clears the target to the colour; to transparent black when there is none.</summary>
        public void Clear(ColorF? color)
        {
            Clear(color ?? ColorF.Empty);
        }

        /// <summary>The device the context draws for (a new device when the context was made without one).</summary>
        public Device GetDevice()
        {
            return _device ?? Device.Create((Factory1)null);
        }

        /// <summary>The current target; null when there is none.</summary>
        public Image GetTarget()
        {
            return _target == null ? null : new Image(_target);
        }

        public void SetTarget(Image target)
        {
            EndGraphics();
            _target = target == null ? null : target.Target;
        }

        public GdiInteropRenderTarget QueryGdiInterop()
        {
            // Pending drawing is in the target's pixels already: GDI+ draws immediately.
            return new GdiInteropRenderTarget(_target);
        }

        public GradientStopCollection CreateGradientStopCollection(GradientStop[] stops, int count, Gamma gamma, ExtendMode extendMode)
        {
            var used = new GradientStop[Math.Min(count, stops.Length)];
            Array.Copy(stops, used, used.Length);
            return GradientStopCollection.Create(this, used);
        }

        public RadialGradientBrush CreateRadialGradientBrush(ref RadialGradientBrushProperties properties, BrushProperties? brushProperties, GradientStopCollection stops)
        {
            return new RadialGradientBrush(properties, stops);
        }

        public void DrawBitmap(Bitmap1 bitmap, RectF destinationRectangle, float opacity, BitmapInterpolationMode interpolationMode)
        {
            if (bitmap == null || bitmap.Image == null)
                return;
            using (var copy = new Bitmap(new SD.Bitmap(bitmap.Image)))
                DrawBitmap(copy, destinationRectangle, opacity, interpolationMode);
        }

        /// <summary>Draws the bitmap at the origin at its size in device-independent pixels.</summary>
        public void DrawImage(Bitmap1 image, InterpolationMode interpolationMode, CompositeMode compositeMode)
        {
            if (_g == null || image == null || image.Image == null)
                return;
            var size = image.GetSize();
            var state = _g.Save();
            if (compositeMode == CompositeMode.SourceCopy)
                _g.CompositingMode = SDD.CompositingMode.SourceCopy;
            _g.InterpolationMode = interpolationMode == InterpolationMode.NearestNeighbor ? SDD.InterpolationMode.NearestNeighbor : SDD.InterpolationMode.HighQualityBicubic;
            _g.DrawImage(image.Image, new SD.RectangleF(0, 0, size.Width, size.Height));
            _g.Restore(state);
            _g.CompositingMode = SDD.CompositingMode.SourceOver;
        }

        /// <summary>Plays the metafile back into its bounds under the current transform.</summary>
        public void DrawGdiMetafile(GdiMetafile metafile)
        {
            if (_g == null || metafile == null || metafile.Metafile == null)
                return;
            var b = metafile.GetBounds();
            _g.DrawImage(metafile.Metafile, new SD.RectangleF(b.X, b.Y, b.Width, b.Height));
        }

        /// <summary>Pushes a layer: until <see cref="PopLayer"/> drawing is clipped to its geometric mask and content bounds.</summary>
        public void PushLayer(ref LayerParameters layerParameters, Layer layer)
        {
            if (_g == null)
                return;
            _clips.Push(_g.Clip);
            var bounds = layerParameters.ContentBounds;
            if (bounds.Width > 0 && bounds.Height > 0)
                _g.SetClip(bounds.ToRectangle(), SDD.CombineMode.Intersect);
            if (layerParameters.GeometricMask != null)
            {
                var t = layerParameters.MaskTransform;
                using (var mask = (SDD.GraphicsPath)layerParameters.GeometricMask.Filled.Clone())
                {
                    // A mask transform left unset (all zero) stands for none.
                    if (t.M11 != 0 || t.M12 != 0 || t.M21 != 0 || t.M22 != 0)
                    {
                        using (var m = t.ToMatrix())
                            mask.Transform(m);
                    }
                    _g.SetClip(mask, SDD.CombineMode.Intersect);
                }
            }
        }

        public void PopLayer()
        {
            PopAxisAlignedClip();
        }

        /// <summary>
        /// Draws the glyph run with its baseline origin at origin. The stand-in's glyph of a character is the
        /// character (see FontFace.GetGlyphIndices), so each glyph is the character's outline in the face's GDI+
        /// family, placed by the run's advances and offsets; an odd bidi level runs right to left from the origin.
        /// </summary>
        public void DrawGlyphRun(Point2F baselineOrigin, IntPtr glyphRun, Brush foregroundBrush, DirectWrite.MeasuringMode measuringMode)
        {
            if (_g == null || glyphRun == IntPtr.Zero || foregroundBrush == null)
                return;
            var run = (NativeGlyphRun)Marshal.PtrToStructure(glyphRun, typeof(NativeGlyphRun));
            var face = DirectWrite.FontFace.FromPointer(run.FontFace);
            if (face == null || run.GlyphCount <= 0 || run.GlyphIndices == IntPtr.Zero)
                return;
            var family = face.Family;
            var style = face.GdiStyle;
            if (!family.IsStyleAvailable(style))
                style = SD.FontStyle.Regular;
            // The outlines are made at a fixed size and scaled to the em size, so small (or unit) em sizes keep their shape.
            const float pathEmSize = 100f;
            float scale = run.FontEmSize / pathEmSize;
            float ascent = pathEmSize * family.GetCellAscent(style) / family.GetEmHeight(style);
            bool rtl = (run.BidiLevel & 1) != 0;
            using (var path = new SDD.GraphicsPath())
            using (var format = new SD.StringFormat(SD.StringFormat.GenericTypographic))
            {
                float x = 0;
                for (int i = 0; i < run.GlyphCount; i++)
                {
                    char c = (char)(ushort)Marshal.ReadInt16(run.GlyphIndices, i * 2);
                    float advance = run.GlyphAdvances == IntPtr.Zero ? face.GetAdvance(c, run.FontEmSize)
                        : BitConverter.ToSingle(BitConverter.GetBytes(Marshal.ReadInt32(run.GlyphAdvances, i * 4)), 0);
                    float dx = 0, dy = 0;
                    if (run.GlyphOffsets != IntPtr.Zero)
                    {
                        var offset = (DirectWrite.GlyphOffset)Marshal.PtrToStructure(run.GlyphOffsets + i * Marshal.SizeOf(typeof(DirectWrite.GlyphOffset)), typeof(DirectWrite.GlyphOffset));
                        dx = offset.AdvanceOffset;
                        dy = offset.AscenderOffset;
                    }
                    if (rtl)
                        x -= advance;
                    if (!char.IsControl(c) && !char.IsWhiteSpace(c))
                    {
                        float gx = (rtl ? x - dx : x + dx) / scale;
                        float gy = -dy / scale - ascent;
                        path.AddString(c.ToString(), family, (int)style, pathEmSize, new SD.PointF(gx, gy), format);
                    }
                    if (!rtl)
                        x += advance;
                }
                using (var m = new SDD.Matrix(scale, 0, 0, scale, baselineOrigin.X, baselineOrigin.Y))
                    path.Transform(m);
                using (var b = foregroundBrush.CreateGdiBrush())
                    _g.FillPath(b, path);
            }
        }
    }

    public partial class RenderTarget
    {
        public void GetTransform(ref Matrix3x2 transform)
        {
            transform = Transform;
        }
    }
}

namespace C1.Util.DX.WIC
{
    public partial class BitmapEncoder
    {
        public void Initialize(Storage.WicStream stream)
        {
            Initialize(stream.Stream);
        }

        /// <summary>A new frame; the encoder options of the stand-in are the frame's <see cref="BitmapFrameEncode.Options"/>.</summary>
        public BitmapFrameEncode CreateNewFrame(EncoderOptions options)
        {
            return BitmapFrameEncode.Create(this);
        }
    }

    public partial class BitmapFrameEncode
    {
        public void Initialize(EncoderOptions options)
        {
        }
    }

    /// <summary>Writes Direct2D bitmaps into WIC frames.</summary>
    public partial class ImageEncoder : ComObject
    {
        public static ImageEncoder Create(ImagingFactory factory, Direct2D.Device device)
        {
            return new ImageEncoder();
        }

        /// <summary>Gives the frame a copy of the bitmap's pixels (and resolution) and writes it into the encoder's stream.</summary>
        public void WriteFrame(Direct2D.Bitmap1 image, BitmapFrameEncode frame)
        {
            if (frame.Image != null)
                frame.Image.Dispose();
            frame.Image = new SD.Bitmap(image.Image);
            frame.Image.SetResolution(image.Properties.DpiX, image.Properties.DpiY);
            frame.Write();
        }
    }
}
