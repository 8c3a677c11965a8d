// Plain stand-in of the maker's PDF library (GcPdf): drawing a page (Page.Draw, with the page's transparency features
// and a cache of rendered content) as 095's page fragment (RenderPdfFragment) calls it, and the GcDX names (the
// maker's Direct2D wrapper: device context, factory, brush, bitmap properties, GcDXGraphics and the Direct2D bitmap it
// draws through) on its Direct2D path. Rendering a page's content needs the whole engine, and Direct2D is not on this
// host: those calls throw NotSupportedException; the wrappers keep the native pointers and values they are given.
using System;
using System.Drawing;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Renderer;

namespace GrapeCity.Documents.Pdf.Renderer
{
    /// <summary>What of transparency a page's content uses (drawing it straight is right only with None).</summary>
    [Flags]
    public enum TransparencyFeatures
    {
        None = 0,
        Transparency = 1,
        TransparencyGroups = 2,
        BlendModes = 4,
        SoftMasks = 8,
    }

    /// <summary>The content of pages already rendered, kept between draws of the same document.</summary>
    public class RenderingCache
    {
    }
}

namespace GrapeCity.Documents.Pdf
{
    public partial class Page
    {
        /// <summary>Which transparency features the page's content uses (reading the content needs the whole engine).</summary>
        public TransparencyFeatures GetTransparencyFeatures(bool checkAnnotations, bool checkTransparencyGroups)
        {
            throw new NotSupportedException("Reading a page's content needs the GcPdf engine; this is a plain stand-in.");
        }

        /// <summary>Draws the page into the bounds on the graphics: that needs the whole engine.</summary>
        public void Draw(GcGraphics graphics, RectangleF bounds, bool cachePageContent = false, bool allowTransparencyGroup = false, RenderingCache renderingCache = null)
        {
            if (graphics == null)
                throw new ArgumentNullException(nameof(graphics));
            throw new NotSupportedException("Drawing a PDF page needs the GcPdf engine; this is a plain stand-in.");
        }
    }
}

namespace GrapeCity.Documents.DX
{
    /// <summary>A colour with float components from 0 to 1.</summary>
    public struct ColorF
    {
        public ColorF(float r, float g, float b, float a = 1f)
        {
            R = r; G = g; B = b; A = a;
        }

        public float R;
        public float G;
        public float B;
        public float A;

        public static readonly ColorF Black = new ColorF(0f, 0f, 0f, 1f);
    }

    /// <summary>Direct2D's affine matrix (row vectors: M31 and M32 are the translation).</summary>
    public struct Matrix3x2
    {
        public float M11;
        public float M12;
        public float M21;
        public float M22;
        public float M31;
        public float M32;

        public static readonly Matrix3x2 Identity = new Matrix3x2 { M11 = 1f, M22 = 1f };
    }
}

namespace GrapeCity.Documents.DX.Direct2D
{
    /// <summary>How an image is sampled when it is scaled.</summary>
    public enum InterpolationMode { NearestNeighbor, Linear, Cubic, MultiSampleLinear, Anisotropic, HighQualityCubic }

    /// <summary>What a Direct2D bitmap can be used for.</summary>
    [Flags]
    public enum BitmapOptions { None = 0, Target = 1, CannotDraw = 2, CpuRead = 4, GdiCompatible = 8 }

    /// <summary>A pixel format: its DXGI format number and alpha mode.</summary>
    public struct PixelFormat
    {
        public int Format;
        public int AlphaMode;
    }

    /// <summary>The pixel format, resolution and use of a bitmap to create.</summary>
    public class BitmapProperties1
    {
        public BitmapProperties1(PixelFormat pixelFormat, float dpiX, float dpiY, BitmapOptions bitmapOptions)
        {
            PixelFormat = pixelFormat;
            DpiX = dpiX;
            DpiY = dpiY;
            BitmapOptions = bitmapOptions;
        }

        public PixelFormat PixelFormat { get; }
        public float DpiX { get; }
        public float DpiY { get; }
        public BitmapOptions BitmapOptions { get; }
    }

    /// <summary>A wrapper of a native Direct2D object; NativePointer is the object it wraps.</summary>
    public abstract class DXObject : IDisposable
    {
        protected DXObject(IntPtr nativePointer)
        {
            NativePointer = nativePointer;
        }

        /// <summary>The wrapped object; set to zero to detach the wrapper from it.</summary>
        public IntPtr NativePointer { get; set; }

        /// <summary>Detaches the wrapper (nothing native is held by the stand-in).</summary>
        public void Dispose()
        {
            NativePointer = IntPtr.Zero;
        }

        internal static NotSupportedException NoDirect2D()
        {
            return new NotSupportedException("Direct2D is not available on this host; this is a plain stand-in.");
        }
    }

    /// <summary>A Direct2D factory.</summary>
    public class Factory1 : DXObject
    {
        public Factory1(IntPtr nativePointer) : base(nativePointer)
        {
        }
    }

    /// <summary>A Direct2D device.</summary>
    public class Device : DXObject
    {
        public Device(IntPtr nativePointer) : base(nativePointer)
        {
        }
    }

    /// <summary>A Direct2D bitmap.</summary>
    public class Bitmap1 : DXObject
    {
        public Bitmap1(IntPtr nativePointer) : base(nativePointer)
        {
        }
    }

    /// <summary>A Direct2D brush of one colour.</summary>
    public class SolidColorBrush : DXObject
    {
        public SolidColorBrush(IntPtr nativePointer) : base(nativePointer)
        {
        }
    }

    /// <summary>A Direct2D device context: every call goes to the native context, which this host has not.</summary>
    public class DeviceContext : DXObject
    {
        public DeviceContext(IntPtr nativePointer) : base(nativePointer)
        {
        }

        public SolidColorBrush CreateSolidColorBrush(ColorF color)
        {
            throw NoDirect2D();
        }

        public Matrix3x2 GetTransform()
        {
            throw NoDirect2D();
        }

        public void SetTransform(Matrix3x2 transform)
        {
            throw NoDirect2D();
        }

        public PixelFormat GetPixelFormat()
        {
            throw NoDirect2D();
        }

        public void GetDpi(out float dpiX, out float dpiY)
        {
            throw NoDirect2D();
        }

        public Device GetDevice()
        {
            throw NoDirect2D();
        }

        public void DrawImage(Bitmap1 image, InterpolationMode interpolationMode)
        {
            throw NoDirect2D();
        }
    }
}

namespace GrapeCity.Documents.Imaging.Windows
{
    using GrapeCity.Documents.DX.Direct2D;

    /// <summary>
    /// A GcGraphics that draws onto a Direct2D device context, with a font cache for its glyphs (the Direct2D back end's
    /// FontCache, 095's, which this stand-in cannot name: kept as IDisposable) and a default brush. Drawing needs
    /// Direct2D, which this host has not (the drawing calls of the GcGraphics stand-in throw).
    /// </summary>
    public class GcDXGraphics : GcGraphics, IDisposable
    {
        public GcDXGraphics(DeviceContext context, Factory1 factory, Bitmap1 target, IDisposable fontCache, SolidColorBrush brush, GlyphPathCache glyphPathCache)
            : base(null)
        {
            Context = context;
            Factory = factory;
            Target = target;
            FontCache = fontCache;
            Brush = brush;
            GlyphPathCache = glyphPathCache;
        }

        public DeviceContext Context { get; }
        public Factory1 Factory { get; }
        /// <summary>The bitmap drawn into; null for the context's own target.</summary>
        public Bitmap1 Target { get; }
        public IDisposable FontCache { get; }
        public SolidColorBrush Brush { get; }
        public GlyphPathCache GlyphPathCache { get; }

        /// <summary>The graphics owns nothing it was given.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>The graphics of a Direct2D bitmap; EndDraw ends its drawing.</summary>
    public class GcD2DBitmapGraphics : GcGraphics
    {
        internal GcD2DBitmapGraphics(GcD2DBitmap bitmap, Color background) : base(null)
        {
            Bitmap = bitmap;
            Background = background;
        }

        public GcD2DBitmap Bitmap { get; }

        /// <summary>The colour the bitmap was cleared to.</summary>
        public Color Background { get; }

        public void EndDraw()
        {
            throw DXObject.NoDirect2D();
        }
    }

    /// <summary>A bitmap on a Direct2D device, drawn into through GcD2DBitmapGraphics.</summary>
    public class GcD2DBitmap : IDisposable
    {
        private IDisposable _fontCache;

        public GcD2DBitmap(Device device, Factory1 factory)
        {
            Device = device;
            Factory = factory;
        }

        public Device Device { get; }
        public Factory1 Factory { get; }

        /// <summary>The Direct2D bitmap, once CreateImage made it.</summary>
        public Bitmap1 Bitmap { get; private set; }

        public GlyphPathCache GlyphPathCache { get; set; }

        /// <summary>The font cache the bitmap's graphics draw glyphs with (095's FontCache, kept as IDisposable).</summary>
        public void SetFontCache(IDisposable fontCache)
        {
            _fontCache = fontCache;
        }

        /// <summary>Makes the Direct2D bitmap on the device: that needs Direct2D.</summary>
        public void CreateImage(int pixelWidth, int pixelHeight, BitmapProperties1 properties)
        {
            throw DXObject.NoDirect2D();
        }

        /// <summary>The graphics of the bitmap, cleared to the colour.</summary>
        public GcD2DBitmapGraphics CreateGraphics(Color background)
        {
            if (Bitmap == null)
                throw new InvalidOperationException("CreateImage was not called.");
            return new GcD2DBitmapGraphics(this, background);
        }

        public void Dispose()
        {
            Bitmap = null;
            _fontCache = null;
        }
    }
}
