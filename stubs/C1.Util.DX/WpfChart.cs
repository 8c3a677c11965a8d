// Stand-in for the maker's C1.Util.DX wrapper (not available): the members that the WPF chart's Direct2D
// render engine (128, BELVIVAN.Chart: Direct2DRenderEngine, ResourceManager, SwapChainPanel) calls beyond
// those of the other parts, done with System.Drawing (GDI+) like the rest of this stand-in. There is no
// Direct3D hardware here: the "textures" and "surfaces" are GDI+ bitmaps shared by the objects that wrap
// them, the Direct3D 9 device and the queries hold nothing, and a texture has no shared handle
// (IntPtr.Zero), so a WPF D3DImage gets no back buffer.
using System;
using System.IO;
using SD = System.Drawing;
using SDD = System.Drawing.Drawing2D;
using SDI = System.Drawing.Imaging;

namespace C1.Util.DX
{
    public abstract partial class ComObject
    {
        /// <summary>The object as another interface: the object itself when it is one, else what <see cref="QueryInterfaceCore"/> gives.</summary>
        public T QueryInterface<T>() where T : ComObject
        {
            var t = this as T;
            if (t != null)
                return t;
            t = QueryInterfaceCore(typeof(T)) as T;
            if (t == null)
                throw new InvalidCastException("The object does not support " + typeof(T).Name + ".");
            return t;
        }

        /// <summary>Another view of the object (for example the DXGI surface of a texture); null when there is none.</summary>
        protected virtual ComObject QueryInterfaceCore(Type type)
        {
            return null;
        }
    }

    public partial struct Size2F
    {
        public Size2F(float width, float height) { Width = width; Height = height; }
        public float Width, Height;
    }

    public static partial class DXUtil
    {
        /// <summary>Frees the native pointers of disposed wrappers; the stand-in holds none.</summary>
        public static void FreeDisposedShadowPointers()
        {
        }
    }
}

namespace C1.Util.DX.DXGI
{
    /// <summary>A DXGI surface: the pixels of the texture it was queried from.</summary>
    public class Surface : ComObject
    {
        internal Surface(SD.Bitmap image) { Image = image; }

        internal SD.Bitmap Image { get; private set; }

        protected override void Dispose(bool disposing)
        {
            // The pixels belong to the texture.
            Image = null;
        }
    }

    /// <summary>A DXGI resource; a GDI+ texture is not shared between devices, so it has no shared handle.</summary>
    public class Resource : ComObject
    {
        public IntPtr GetSharedHandle()
        {
            return IntPtr.Zero;
        }
    }
}

namespace C1.Util.DX.Direct3D11
{
    [Flags]
    public enum BindFlags { None = 0, ShaderResource = 0x8, RenderTarget = 0x20 }

    public enum ResourceUsage { Default, Immutable, Dynamic, Staging }

    [Flags]
    public enum ResourceMiscFlags { None = 0, Shared = 0x2 }

    [Flags]
    public enum CpuAccessFlags { None = 0, Write = 0x10000, Read = 0x20000 }

    public enum QueryType { Event }

    public struct SampleDescription
    {
        public SampleDescription(int count, int quality) { Count = count; Quality = quality; }
        public int Count, Quality;
    }

    public struct Texture2DDescription
    {
        public int Width, Height, MipLevels, ArraySize;
        public DXGI.Format Format;
        public SampleDescription SampleDesc;
        public ResourceUsage Usage;
        public BindFlags BindFlags;
        public CpuAccessFlags CpuAccessFlags;
        public ResourceMiscFlags MiscFlags;
    }

    public struct QueryDescription
    {
        public QueryType Type;
    }

    public partial class Device
    {
        DeviceContext _immediateContext;

        /// <summary>A device that draws on the CPU (there is no Direct3D hardware here).</summary>
        public static Device Create()
        {
            return new Device(IntPtr.Zero);
        }

        public DeviceContext ImmediateContext
        {
            get { return _immediateContext ?? (_immediateContext = new DeviceContext()); }
        }
    }

    public partial class DeviceContext
    {
        /// <summary>Drawing is done when the call returns, so there is nothing to flush.</summary>
        public void Flush()
        {
        }

        /// <summary>Marks the end of the commands the query waits for.</summary>
        public void End(Query query)
        {
            query.Ended = true;
        }

        /// <summary>True once the query has ended: every command before it has run.</summary>
        public bool IsDataAvailable(Query query)
        {
            return query.Ended;
        }
    }

    /// <summary>A query that tells when the commands before it have run.</summary>
    public class Query : ComObject
    {
        internal bool Ended;

        public static Query Create(Device device, QueryDescription description)
        {
            return new Query();
        }
    }

    /// <summary>A 2D texture: a GDI+ bitmap of the description's size.</summary>
    public class Texture2D : ComObject
    {
        SD.Bitmap _image;

        Texture2D(Texture2DDescription description)
        {
            Description = description;
            _image = new SD.Bitmap(Math.Max(1, description.Width), Math.Max(1, description.Height), SDI.PixelFormat.Format32bppPArgb);
        }

        public Texture2DDescription Description { get; private set; }

        public static Texture2D Create(Device device, ref Texture2DDescription description)
        {
            return new Texture2D(description);
        }

        protected override ComObject QueryInterfaceCore(Type type)
        {
            if (type == typeof(DXGI.Surface))
                return new DXGI.Surface(_image);
            if (type == typeof(DXGI.Resource))
                return new DXGI.Resource();
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (_image != null)
                _image.Dispose();
            _image = null;
        }
    }
}

namespace C1.Util.DX.Direct3D9
{
    public enum Format { Unknown = 0, A8R8G8B8 = 21, A2B10G10R10 = 31, A16B16G16R16F = 113 }

    public enum SwapEffect { Discard = 1, Flip = 2, Copy = 3 }

    public enum PresentInterval { Default = 0, One = 1, Immediate = unchecked((int)0x80000000) }

    public enum DeviceType { Hal = 1, Reference = 2, Software = 3 }

    [Flags]
    public enum CreateFlags { None = 0, Fpu = 0x2, Multithreaded = 0x4, HardwareVertexProcessing = 0x40 }

    [Flags]
    public enum Usage { None = 0, RenderTarget = 0x1 }

    public enum Pool { Default = 0, Managed = 1, SystemMemory = 2 }

    public struct PresentParameters
    {
        public bool Windowed;
        public SwapEffect SwapEffect;
        public IntPtr DeviceWindowHandle;
        public PresentInterval PresentationInterval;
    }

    /// <summary>The Direct3D 9 object; it makes the devices.</summary>
    public class Direct3DEx : ComObject
    {
        public static Direct3DEx Create()
        {
            return new Direct3DEx();
        }
    }

    /// <summary>A Direct3D 9 device; WPF's D3DImage would show its surfaces.</summary>
    public class DeviceEx : ComObject
    {
        public static DeviceEx Create(Direct3DEx direct3D, int adapter, DeviceType deviceType, IntPtr focusWindow, CreateFlags behaviorFlags, ref PresentParameters presentParameters)
        {
            return new DeviceEx();
        }
    }

    /// <summary>A texture opened over a shared Direct3D 11 texture; without a shared handle it has no native surface.</summary>
    public class Texture : ComObject
    {
        Texture(int width, int height, Format format)
        {
            Width = width;
            Height = height;
            Format = format;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public Format Format { get; private set; }

        public static Texture Create(DeviceEx device, int width, int height, int levelCount, Usage usage, Format format, Pool pool, ref IntPtr sharedHandle)
        {
            return new Texture(width, height, format);
        }

        public Surface GetSurfaceLevel(int level)
        {
            return new Surface();
        }
    }

    /// <summary>A surface of a texture; its native pointer is zero here.</summary>
    public class Surface : ComObject
    {
        public IntPtr NativePointer
        {
            get { return IntPtr.Zero; }
        }
    }
}

namespace C1.Util.DX.WIC
{
    public enum BitmapDitherType { None, DitherTypeNone = None, Ordered4x4, Ordered8x8, Ordered16x16, Spiral4x4, Spiral8x8, DualSpiral4x4, DualSpiral8x8, ErrorDiffusion }

    public enum BitmapPaletteType { Custom, PaletteTypeCustom = Custom, MedianCut, FixedBW, FixedHalftone8, FixedHalftone27, FixedHalftone64, FixedHalftone125, FixedHalftone216, FixedWebPalette, FixedHalftone252, FixedHalftone256, FixedGray4, FixedGray16, FixedGray256 }

    /// <summary>The WIC factory of the newer interface; the same factory here.</summary>
    public class ImagingFactory2 : ImagingFactory
    {
        public static new ImagingFactory2 Create()
        {
            return new ImagingFactory2();
        }
    }

    public partial class Bitmap
    {
        public static Bitmap Create(ImagingFactory factory, int width, int height, Guid pixelFormat, BitmapCreateCacheOption option)
        {
            return factory.CreateBitmap(width, height, pixelFormat, option);
        }
    }

    public partial class BitmapDecoder
    {
        /// <summary>Decoder of the image in a .NET stream; the stream stays owned by the caller.</summary>
        public static BitmapDecoder Create(ImagingFactory factory, Stream stream, DecodeOptions options)
        {
            return Create(factory, Storage.WicStream.Create(factory, stream), options);
        }
    }

    public partial class FormatConverter
    {
        public static FormatConverter Create(ImagingFactory factory)
        {
            return new FormatConverter();
        }
    }

    public partial class BitmapEncoder
    {
        /// <summary>An encoder of the container format; <see cref="Initialize"/> gives it the stream.</summary>
        public static BitmapEncoder Create(ImagingFactory factory, Guid containerFormat)
        {
            return new BitmapEncoder(null, new SDI.ImageFormat(containerFormat));
        }

        /// <summary>Sets the stream the encoder writes to; it stays owned by the caller.</summary>
        public void Initialize(Stream stream)
        {
            _stream = stream;
        }
    }

    public partial class BitmapFrameEncode
    {
        int _width, _height;

        /// <summary>The size of the frame; a source of another size is scaled to it.</summary>
        public void SetSize(int width, int height)
        {
            _width = width;
            _height = height;
        }

        /// <summary>Writes the whole source, scaled to the size set by <see cref="SetSize"/> when there is one.</summary>
        public void WriteSource(BitmapSource source)
        {
            WriteSource(source, IntPtr.Zero);
            if (_width > 0 && _height > 0 && (Image.Width != _width || Image.Height != _height))
            {
                var scaled = new SD.Bitmap(_width, _height, SDI.PixelFormat.Format32bppArgb);
                using (var g = SD.Graphics.FromImage(scaled))
                {
                    g.InterpolationMode = SDD.InterpolationMode.HighQualityBicubic;
                    g.DrawImage(Image, 0, 0, _width, _height);
                }
                Image.Dispose();
                Image = scaled;
            }
        }
    }
}

namespace C1.Util.DX.Direct2D
{
    public enum DebugLevel { None, Error, Warning, Information }

    [Flags]
    public enum DeviceContextOptions { None = 0, EnableMultithreadedOptimizations = 1 }

    public enum ThreadingMode { SingleThreaded, MultiThreaded }

    public enum ArcSize { Small, Large }

    public enum SweepDirection { CounterClockwise, Clockwise }

    public enum FillMode { Alternate, Winding }

    public struct CreationProperties
    {
        public ThreadingMode ThreadingMode;
        public DebugLevel DebugLevel;
        public DeviceContextOptions Options;
    }

    public struct RenderTargetProperties
    {
        public PixelFormat PixelFormat;
        public float DpiX, DpiY;
    }

    public struct BrushProperties
    {
        public float Opacity;
        public Matrix3x2 Transform;
    }

    public struct ArcSegment
    {
        public Point2F Point;
        public Size2F Size;
        public float RotationAngle;
        public SweepDirection SweepDirection;
        public ArcSize ArcSize;
    }

    /// <summary>
    /// What Direct2D draws on: a device context (drawing on its target bitmap) or a render target over a WIC
    /// bitmap. The drawing calls go to the device context that draws the pixels.
    /// </summary>
    public abstract partial class RenderTarget : ComObject
    {
        internal abstract DeviceContext DrawingContext { get; }

        public Matrix3x2 Transform
        {
            get
            {
                Matrix3x2 m;
                DrawingContext.GetTransform(out m);
                return m;
            }
        }

        public void SetTransform(ref Matrix3x2 transform) { DrawingContext.SetTransform(transform); }
        public void BeginDraw() { DrawingContext.BeginDraw(); }
        public bool EndDraw(bool noThrow) { return DrawingContext.EndDraw(noThrow); }
        public void Clear(ColorF color) { DrawingContext.Clear(color); }
        public void SetAntialiasMode(AntialiasMode mode) { DrawingContext.SetAntialiasMode(mode); }
        public void PushAxisAlignedClip(RectF clipRect, AntialiasMode mode) { DrawingContext.PushAxisAlignedClip(clipRect, mode); }
        public void PopAxisAlignedClip() { DrawingContext.PopAxisAlignedClip(); }
        public void DrawLine(Point2F point0, Point2F point1, Brush brush, float strokeWidth, StrokeStyle strokeStyle) { DrawingContext.DrawLine(point0, point1, brush, strokeWidth, strokeStyle); }
        public void DrawGeometry(PathGeometry geometry, Brush brush, float strokeWidth, StrokeStyle strokeStyle) { DrawingContext.DrawGeometry(geometry, brush, strokeWidth, strokeStyle); }
        public void FillGeometry(PathGeometry geometry, Brush brush) { DrawingContext.FillGeometry(geometry, brush); }
        public void DrawRectangle(RectF rect, Brush brush, float strokeWidth, StrokeStyle strokeStyle) { DrawingContext.DrawRectangle(rect, brush, strokeWidth, strokeStyle); }
        public void FillRectangle(RectF rect, Brush brush) { DrawingContext.FillRectangle(rect, brush); }
        public void DrawEllipse(Ellipse ellipse, Brush brush, float strokeWidth, StrokeStyle strokeStyle) { DrawingContext.DrawEllipse(ellipse, brush, strokeWidth, strokeStyle); }
        public void FillEllipse(Ellipse ellipse, Brush brush) { DrawingContext.FillEllipse(ellipse, brush); }
        public void DrawTextLayout(Point2F origin, DirectWrite.TextLayout textLayout, Brush defaultForegroundBrush) { DrawingContext.DrawTextLayout(origin, textLayout, defaultForegroundBrush); }
        public void DrawTextLayout(Point2F origin, DirectWrite.TextLayout textLayout, Brush defaultForegroundBrush, DrawTextOptions options) { DrawingContext.DrawTextLayout(origin, textLayout, defaultForegroundBrush, options); }

        public LinearGradientBrush CreateLinearGradientBrush(LinearGradientBrushProperties properties, BrushProperties? brushProperties, GradientStopCollection stops)
        {
            return LinearGradientBrush.Create(DrawingContext, properties, stops);
        }

        /// <summary>A bitmap with a copy of the WIC bitmap's pixels, at the properties' resolution (a copy made by System.Drawing has none on Mono).</summary>
        public Bitmap CreateBitmapFromWicBitmap(WIC.BitmapSource source, BitmapProperties properties)
        {
            var bmp = new SD.Bitmap(source.Image);
            if (properties.DpiX > 0 && properties.DpiY > 0)
                bmp.SetResolution(properties.DpiX, properties.DpiY);
            return new Bitmap(bmp);
        }

        /// <summary>Draws the source rectangle of the bitmap into the destination rectangle.</summary>
        public void DrawBitmap(Bitmap bitmap, RectF destinationRectangle, float opacity, BitmapInterpolationMode interpolationMode, RectF sourceRectangle)
        {
            var img = bitmap.Image;
            var whole = sourceRectangle.X == 0 && sourceRectangle.Y == 0 && sourceRectangle.Width >= img.Width && sourceRectangle.Height >= img.Height;
            if (whole)
            {
                DrawingContext.DrawBitmap(bitmap, destinationRectangle, opacity, interpolationMode);
                return;
            }
            var r = SD.Rectangle.Intersect(new SD.Rectangle(0, 0, img.Width, img.Height),
                SD.Rectangle.Round(new SD.RectangleF(sourceRectangle.X, sourceRectangle.Y, sourceRectangle.Width, sourceRectangle.Height)));
            if (r.Width <= 0 || r.Height <= 0)
                return;
            using (var part = new Bitmap(img.Clone(r, img.PixelFormat)))
                DrawingContext.DrawBitmap(part, destinationRectangle, opacity, interpolationMode);
        }

        /// <summary>Draws the whole bitmap at the origin, at its own size.</summary>
        public void DrawBitmap(Bitmap1 bitmap, float opacity, BitmapInterpolationMode interpolationMode)
        {
            if (bitmap == null || bitmap.Image == null)
                return;
            using (var copy = new Bitmap(new SD.Bitmap(bitmap.Image)))
                DrawingContext.DrawBitmap(copy, new RectF(0, 0, bitmap.Image.Width, bitmap.Image.Height), opacity, interpolationMode);
        }
    }

    /// <summary>A render target drawing on a WIC bitmap.</summary>
    public class WicRenderTarget : RenderTarget
    {
        DeviceContext _context;

        internal override DeviceContext DrawingContext
        {
            get { return _context; }
        }

        public static WicRenderTarget Create(Factory1 factory, WIC.Bitmap target, RenderTargetProperties properties)
        {
            var rt = new WicRenderTarget { _context = DeviceContext.Create((Device)null) };
            using (var bitmap = new Bitmap1(target.Image, new BitmapProperties1(properties.PixelFormat, 96, 96, BitmapOptions.Target), false))
                rt._context.SetTarget(bitmap);
            return rt;
        }

        protected override void Dispose(bool disposing)
        {
            DXUtil.Dispose(ref _context);
        }
    }

    public partial class DeviceContext
    {
        float _dpiX = 96, _dpiY = 96;

        internal override DeviceContext DrawingContext
        {
            get { return this; }
        }

        /// <summary>A context drawing on the surface's pixels.</summary>
        public static DeviceContext Create(DXGI.Surface surface, CreationProperties properties)
        {
            var context = Create((Device)null);
            using (var bitmap = new Bitmap1(surface.Image, new BitmapProperties1(new PixelFormat(DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied), 96, 96, BitmapOptions.Target), false))
                context.SetTarget(bitmap);
            return context;
        }

        public void SetDpi(float dpiX, float dpiY)
        {
            _dpiX = dpiX;
            _dpiY = dpiY;
        }

        /// <summary>The factory of the context's resources.</summary>
        public Factory1 GetFactory()
        {
            return Factory1.Create(FactoryType.MultiThreaded);
        }

        /// <summary>A bitmap sharing the pixels of the surface.</summary>
        public Bitmap1 CreateBitmap1FromDxgiSurface(DXGI.Surface surface, BitmapProperties1 props)
        {
            return new Bitmap1(surface.Image, props, false);
        }
    }

    public partial class PathGeometry
    {
        public static PathGeometry Create(Factory1 factory)
        {
            return factory.CreatePathGeometry();
        }
    }

    public partial class StrokeStyle
    {
        public static StrokeStyle Create(Factory1 factory, ref StrokeStyleProperties properties, float[] dashes)
        {
            return factory.CreateStrokeStyle(ref properties, dashes);
        }
    }

    public partial class GeometrySink
    {
        /// <summary>The fill mode of the figures; GDI+ paths fill alternately, as Direct2D's default does.</summary>
        public void SetFillMode(FillMode fillMode)
        {
            var mode = fillMode == FillMode.Winding ? SDD.FillMode.Winding : SDD.FillMode.Alternate;
            _geometry.Outline.FillMode = mode;
            _geometry.Filled.FillMode = mode;
        }

        public void AddLine(Point2F point)
        {
            _points.Add(new SD.PointF(point.X, point.Y));
        }

        /// <summary>
        /// Adds an elliptical arc (no rotation) from the current point to the arc's point, flattened into lines.
        /// The centre is worked out from the radii, the size flag and the sweep direction.
        /// </summary>
        public void AddArc(ArcSegment arc)
        {
            if (_points.Count == 0)
                return;
            var p0 = _points[_points.Count - 1];
            double rx = Math.Abs(arc.Size.Width), ry = Math.Abs(arc.Size.Height);
            double x1 = p0.X, y1 = p0.Y, x2 = arc.Point.X, y2 = arc.Point.Y;
            if (rx == 0 || ry == 0 || (x1 == x2 && y1 == y2))
            {
                AddLine(arc.Point);
                return;
            }
            // Centre parameterization of the SVG/Direct2D arc (no axis rotation), in the unit-circle space.
            double dx = (x1 - x2) / 2, dy = (y1 - y2) / 2;
            double xp = dx / rx, yp = dy / ry;
            double lambda = xp * xp + yp * yp;
            if (lambda > 1)
            {
                rx *= Math.Sqrt(lambda);
                ry *= Math.Sqrt(lambda);
                xp = dx / rx;
                yp = dy / ry;
            }
            bool large = arc.ArcSize == ArcSize.Large, clockwise = arc.SweepDirection == SweepDirection.Clockwise;
            double d = xp * xp + yp * yp;
            double coef = Math.Sqrt(Math.Max(0, (1 - d) / d)) * (large == clockwise ? -1 : 1);
            double cxp = coef * -yp, cyp = coef * xp;
            double cx = rx * cxp + (x1 + x2) / 2, cy = ry * cyp + (y1 + y2) / 2;
            double a1 = Math.Atan2((y1 - cy) / ry, (x1 - cx) / rx);
            double a2 = Math.Atan2((y2 - cy) / ry, (x2 - cx) / rx);
            double sweep = a2 - a1;
            // On a y-down surface a clockwise sweep has growing angles.
            if (clockwise && sweep < 0)
                sweep += 2 * Math.PI;
            else if (!clockwise && sweep > 0)
                sweep -= 2 * Math.PI;
            int steps = Math.Max(2, (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 36)));
            for (int i = 1; i <= steps; i++)
            {
                double a = a1 + sweep * i / steps;
                _points.Add(new SD.PointF((float)(cx + rx * Math.Cos(a)), (float)(cy + ry * Math.Sin(a))));
            }
        }
    }
}

namespace C1.Util.DX.DirectWrite
{
    public partial class TextLayout
    {
        public void GetMetrics(out TextMetrics metrics)
        {
            metrics = Metrics;
        }
    }
}

namespace C1.Util.DX.Direct2D
{
    public partial struct BitmapProperties
    {
        public BitmapProperties(PixelFormat pixelFormat, float dpiX, float dpiY) : this(pixelFormat)
        {
            DpiX = dpiX;
            DpiY = dpiY;
        }

        public float DpiX, DpiY;
    }
}
