/*
 * Renders the C1Graphics drawing model onto a Direct2D device context: solid and gradient fills,
 * stroked shapes and paths, clip regions, bitmaps, EMF metafiles, RTF and DirectWrite glyph runs.
 * A constructor stores or creates the Direct2D, DirectWrite and WIC factories, and Init then
 * builds the text layout and font cache. Drawing calls convert WPF values (Rect, Color, Matrix)
 * into Direct2D structures and issue them on _context. Solid colours share one lazily created
 * brush whose colour is reset before every use, default strokes reuse cached stroke styles, and
 * gradients and custom pens are built per call and disposed straight after. BeginGetImage
 * redirects drawing into an offscreen bitmap and EndGetImage encodes it as PNG and restores the
 * earlier target, so the two calls must be paired.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using Drawing = System.Drawing;
using System.Windows.Media;
using System.ComponentModel;

using C1.Util.DX;
using Direct2D = C1.Util.DX.Direct2D;
using DirectWrite = C1.Util.DX.DirectWrite;
using WIC = C1.Util.DX.WIC;
using DXGI = C1.Util.DX.DXGI;
using Factory1 = C1.Util.DX.Direct2D.Factory1;
using DeviceContext = C1.Util.DX.Direct2D.DeviceContext;
using SolidColorBrush = C1.Util.DX.Direct2D.SolidColorBrush;
using BELVIVAN.Core;
using C1.Util;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Imaging.Windows;
using GrapeCity.Documents.Text;

namespace BELVIVAN.Document.Util
{
    /// <summary>
    /// Hidden class to be used internally.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class C1DXGraphics : C1Graphics, IC1TextMeasurementContext, IC1DXTextLayoutOwner
    {
        #region fields
        private float _printImagesScaleFactor = 1f;
        /// <summary>
        /// Target of every drawing call. InitContext can replace it and CleanUpContext sets it to
        /// null, after which no drawing call has a context to use.
        /// </summary>
        private Direct2D.DeviceContext _context;
        private Direct2D.Factory1 _factory;
        private DirectWrite.Factory _dwFactory;
        /// <summary>
        /// Used by InternalCreateImage to decode raster image data and by EndGetImage to encode the
        /// offscreen bitmap as PNG.
        /// </summary>
        private WIC.ImagingFactory2 _imagingFactory;
        private Direct2D.Device _device;
        /// <summary>
        /// True only when the second constructor created the Factory1, DirectWrite and WIC
        /// factories itself. DisposeDXResources disposes those factories only in that case and
        /// otherwise just drops the references.
        /// </summary>
        private bool _disposeFactories;
        /// <summary>
        /// Both constructors set this to false, so DisposeDXResources leaves the context and device
        /// to whoever supplied them. While it is false, the display target is saved in
        /// BeginGetImage and restored afterwards.
        /// </summary>
        private bool _disposeDeviceContext;
        /// <summary>
        /// Offscreen bitmap that is the context's target between BeginGetImage and EndGetImage. A
        /// non-null value means a capture is in progress, which Dispose and CleanUpContext check so
        /// they can end the pending draw.
        /// </summary>
        private Direct2D.Bitmap1 _targetImage;
        /// <summary>
        /// Target the context had before BeginGetImage. It is set back as the target when the
        /// capture ends and is disposed afterwards. It stays null when the context is owned by this
        /// instance.
        /// </summary>
        private Direct2D.Image _displayTarget;
        /// <summary>
        /// Cache of default stroke styles used by GetPen. It is sized one less than the number of
        /// DashStyle members and indexed by the style's numeric value minus one, and each slot is
        /// filled on first use.
        /// </summary>
        private Direct2D.StrokeStyle[] _pens = new Direct2D.StrokeStyle[Enum.GetValues(typeof(DashStyle)).Length - 1];
        /// <summary>
        /// Created by the SolidBrush getter and shared by every solid-colour call. Each caller sets
        /// the colour immediately before drawing, so no colour carries over between calls.
        /// </summary>
        private Direct2D.SolidColorBrush _solidBrush;
        /// <summary>
        /// When true, Win7-style metafiles are drawn straight through the context's GDI interop DC
        /// instead of through a temporary Direct2D bitmap.
        /// </summary>
        private bool _gdiCompatibleContext;
        /// <summary>
        /// Empty means no fill colour is set. DrawMetafileWin7 uses it as the background only when
        /// the caller's back colour is not visible.
        /// </summary>
        private ColorF _fillColor = ColorF.Empty;

        /// <summary>
        /// Maps fonts to DirectWrite font faces for DrawGlyphs and DrawVertGlyphs. Init creates it
        /// and Dispose releases it.
        /// </summary>
        internal FontCache FontCache;

        /// <summary>
        /// Smallest capacity, in glyphs, of the glyph buffers when they are first allocated. This
        /// lets short runs share one allocation.
        /// </summary>
        private const int DefaultRunLength = 120;
        /// <summary>
        /// Native buffers handed to DirectWrite by pointer in the glyph run. They are reused and
        /// grown across calls, and the offsets buffer holds two floats per glyph.
        /// </summary>
        private UshortMemBlock _glyphIndices;
        private FloatMemBlock _glyphAdvances;
        private FloatMemBlock _glyphOffsets;
        #endregion

        #region directx version check
        /// <summary>
        /// Computed once in the static constructor. They choose between the GdiMetafile path and
        /// the GDI+ resampling path for EMF images and RTF.
        /// </summary>
        public static readonly bool IsWindows8_0OrHigher;
        public static readonly bool IsWindows8_1OrHigher;

        static C1DXGraphics()
        {
            // Both formats are 32-bit BGRA. The opaque one ignores alpha, and the premultiplied
            // one is used for decoded images and offscreen targets so that transparency survives.
            OpaquePixelFormat = new Direct2D.PixelFormat(DXGI.Format.B8G8R8A8UNorm, Direct2D.AlphaMode.Ignore);
            PremultipliedPixelFormat = new Direct2D.PixelFormat(DXGI.Format.B8G8R8A8UNorm, Direct2D.AlphaMode.Premultiplied);

            IsWindows8_0OrHigher = Utils.IsWindows8_0OrHigher();
            IsWindows8_1OrHigher = Utils.IsWindows8_1OrHigher();
        }

        internal static Direct2D.PixelFormat OpaquePixelFormat;
        internal static Direct2D.PixelFormat PremultipliedPixelFormat;
        #endregion

        #region ctors
        /// <summary>
        /// Creates a new instance of the C1DXGraphics class that uses the specified Direct2D render target, Direct2D factory,
        /// WIC imaging factory, and DirectWrite factory.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="device"></param>
        /// <param name="factory"></param>
        /// <param name="imagingFactory"></param>
        /// <param name="dwFactory"></param>
        public C1DXGraphics(Direct2D.DeviceContext context, Direct2D.Device device, Direct2D.Factory1 factory, WIC.ImagingFactory2 imagingFactory, DirectWrite.Factory dwFactory)
        {
            // This constructor borrows every object it is given. Both ownership flags are false,
            // so disposal never releases the caller's factories, context or device.
            _context = context;
            _device = device;
            _disposeDeviceContext = false;
            _disposeFactories = false;
            _factory = factory;
            _dwFactory = dwFactory;
            _imagingFactory = imagingFactory;

            Init();
        }

        /// <summary>
        /// Creates a new instance of the C1DXGraphics class that uses the specified Direct2D render target.
        /// </summary>
        public C1DXGraphics(Direct2D.DeviceContext context, Direct2D.Device device)
        {
            _context = context;
            _device = device;
            _disposeDeviceContext = false;
            _disposeFactories = true;
            // Gets the context's own factory and queries it for Factory1. The using block releases
            // the base interface reference, and the queried reference is kept and later owned by
            // this instance.
            using (var factory = _context.GetFactory())
                _factory = factory.QueryInterface<Direct2D.Factory1>();
            // A shared DirectWrite factory and a new WIC factory are created here. They are
            // disposed together with _factory because _disposeFactories is true.
            _dwFactory = DirectWrite.Factory.Create(DirectWrite.FactoryType.Shared);
            _imagingFactory = WIC.ImagingFactory2.Create();

            Init();
        }

        /// <summary>
        /// Runs after the fields are assigned because CreateTextLayout passes this instance to the
        /// new layout.
        /// </summary>
        private void Init()
        {
            this.m_TextLayout = (C1DXTextLayout)CreateTextLayout();
            this.FontCache = new GrapeCity.Documents.Imaging.Windows.FontCache();
        }
        #endregion

        /// <summary>
        /// Builds a new stroke style from a non-default PenStyle, and the caller must dispose it. A
        /// non-null DashPattern overrides DashStyle and produces a Custom dash using that pattern.
        /// </summary>
        private Direct2D.StrokeStyle CreatePen(PenStyle penStyle)
        {
            var properties = new Direct2D.StrokeStyleProperties();
            properties.StartCap = penStyle.StartCap;
            properties.EndCap = penStyle.EndCap;
            properties.DashCap = penStyle.DashCap;

            // Only Bevel, Round and Miter are mapped. Any other value leaves LineJoin at the
            // default of the new properties struct.
            switch (penStyle.LineJoin)
            {
                case LineJoin.Bevel:
                    properties.LineJoin = Direct2D.LineJoin.Bevel;
                    break;

                case LineJoin.Round:
                    properties.LineJoin = Direct2D.LineJoin.Round;
                    break;

                case LineJoin.Miter:
                    properties.LineJoin = Direct2D.LineJoin.Miter;
                    break;
            }

            properties.MiterLimit = penStyle.MiterLimit;
            properties.DashOffset = penStyle.DashOffset;

            // A custom pattern needs DashStyle.Custom together with the pattern array. Otherwise
            // the named dash style below is used, and unrecognised values fall back to Solid.
            if (penStyle.DashPattern != null)
            {
                properties.DashStyle = Direct2D.DashStyle.Custom;
                return Direct2D.StrokeStyle.Create(_factory, ref properties, penStyle.DashPattern);
            }
            else
            {
                switch (penStyle.DashStyle)
                {
                    case DashStyle.Dash:
                        properties.DashStyle = Direct2D.DashStyle.Dash;
                        break;
                    case DashStyle.DashDot:
                        properties.DashStyle = Direct2D.DashStyle.DashDot;
                        break;
                    case DashStyle.DashDotDot:
                        properties.DashStyle = Direct2D.DashStyle.DashDotDot;
                        break;
                    case DashStyle.Dot:
                        properties.DashStyle = Direct2D.DashStyle.Dot;
                        break;
                    default:
                        properties.DashStyle = Direct2D.DashStyle.Solid;
                        break;
                }

                return Direct2D.StrokeStyle.Create(_factory, ref properties);
            }
        }

        /// <summary>
        /// Returns a cached stroke style with miter join, miter limit 10 and square dash caps,
        /// which matches what IsPenStyleDefault accepts. For example, the first Dash request
        /// creates the style and stores it at index (int)Dash - 1, and later requests reuse it.
        /// </summary>
        private Direct2D.StrokeStyle GetPen(DashStyle lineStyle)
        {
            var pen = _pens[(int)lineStyle - 1];

            if (pen == null)
            {
                var properties = new Direct2D.StrokeStyleProperties();
                properties.LineJoin = Direct2D.LineJoin.Miter;
                properties.MiterLimit = 10;
                properties.DashCap = Direct2D.CapStyle.Square;

                switch (lineStyle)
                {
                    case DashStyle.Dash: properties.DashStyle = Direct2D.DashStyle.Dash; break;
                    case DashStyle.DashDot: properties.DashStyle = Direct2D.DashStyle.DashDot; break;
                    case DashStyle.DashDotDot: properties.DashStyle = Direct2D.DashStyle.DashDotDot; break;
                    case DashStyle.Dot: properties.DashStyle = Direct2D.DashStyle.Dot; break;
                    case DashStyle.Solid: properties.DashStyle = Direct2D.DashStyle.Solid; break;
                    // Any style not listed, including one outside the enum, throws here before
                    // anything is cached.
                    default: throw new ArgumentOutOfRangeException("lineStyle");
                }

                pen = Direct2D.StrokeStyle.Create(_factory, ref properties);
                _pens[(int)lineStyle - 1] = pen;
            }

            return pen;
        }

        /// <summary>
        /// Converts each stop's position and colour into a native stop array. The returned
        /// collection belongs to the caller, who must dispose it after the brush that uses it.
        /// </summary>
        private Direct2D.GradientStopCollection CreateGradientStops(GradientStopCollection gradientStops)
        {
            var gst = new Direct2D.GradientStop[gradientStops.Count];

            for (int i = 0; i < gst.Length; i++)
            {
                gst[i] = new Direct2D.GradientStop()
                {
                    Position = (float)(gradientStops[i].Position),
                    Color = new ColorF(gradientStops[i].Color)
                };
            }

            return this._context.CreateGradientStopCollection(gst, gst.Length);
        }

        /// <summary>
        /// StartPoint and EndPoint are relative to the bounds. With bounds (10,20,100,50), a start
        /// of (0,0) and an end of (1,1) give a gradient from (10,20) to (110,70). The brush and its
        /// stops are returned for the caller to dispose.
        /// </summary>
        private void GetLinearBrush(C1LinearBrush brush, Rect bounds,
            out Direct2D.LinearGradientBrush d2dBrush, out Direct2D.GradientStopCollection d2dGradientStops)
        {
            Direct2D.LinearGradientBrushProperties brushProps = new Direct2D.LinearGradientBrushProperties();

            brushProps.StartPoint = new Point2F((float)(bounds.X + (brush.StartPoint.X * bounds.Width)),
                (float)(bounds.Y + (brush.StartPoint.Y * bounds.Height)));

            brushProps.EndPoint = new Point2F((float)(bounds.X + (brush.EndPoint.X * bounds.Width)),
                (float)(bounds.Y + (brush.EndPoint.Y * bounds.Height)));

            d2dGradientStops = CreateGradientStops(brush.GradientStops);
            d2dBrush = this._context.CreateLinearGradientBrush(brushProps, null, d2dGradientStops);
        }

        /// <summary>
        /// The gradient is centred on the bounds, and its origin is moved to brush.Center, which is
        /// relative to the bounds. Each radius is three quarters of the size. For bounds
        /// (0,0,100,40) and Center (0.25,0.5), the center is (50,20), the origin offset is (-25,0)
        /// and the radii are 75 and 30.
        /// </summary>
        private void GetRadialBrush(C1RadialBrush brush, Rect bounds,
            out Direct2D.RadialGradientBrush d2dBrush, out Direct2D.GradientStopCollection d2dGradientStops)
        {
            Direct2D.RadialGradientBrushProperties brushProps = new Direct2D.RadialGradientBrushProperties();

            brushProps.Center = new Point2F((float)(bounds.X + bounds.Width / 2d),
                (float)(bounds.Y + bounds.Height / 2d));

            brushProps.GradientOriginOffset = new Point2F((float)(bounds.X + brush.Center.X * bounds.Width - brushProps.Center.X),
                (float)(bounds.Y + brush.Center.Y * bounds.Height - brushProps.Center.Y));

            brushProps.RadiusX = (float)(bounds.Width / 2d + bounds.Width / 4d);
            brushProps.RadiusY = (float)(bounds.Height / 2d + bounds.Height / 4d);

            d2dGradientStops = CreateGradientStops(brush.GradientStops);
            d2dBrush = this._context.CreateRadialGradientBrush(ref brushProps, null, d2dGradientStops);
        }

        #region Metafile
        /// <summary>
        /// Draws a GDI+ metafile for systems below Windows 8. It goes through the GDI interop DC on
        /// a GDI-compatible context, or otherwise through a temporary bitmap that is either filled
        /// with a back colour or resampled with transparency.
        /// </summary>
        private void DrawMetafileWin7(Drawing.Imaging.Metafile metafile, Rect dstRect, System.Windows.Media.Color backColor)
        {
            if (_gdiCompatibleContext)
            {
                DrawMetafileWin7OnGdiCompatibleContext(metafile, dstRect);
                return;
            }

            // 0. Get current model transformation matrix (not the render target's one)
            //    DrawMetafileWin7 is not used when printing, so we don't need
            //    to handle this specially.
            var transformMatrix = _context.Transform;

            // 1. Calculate the required number of pixels considering the error of transform matrix
            var widthPx = (int)Math.Ceiling(dstRect.Width * transformMatrix.M11);
            // Pixel counts use only the scale terms M11 and M22, so rotation and skew are not
            // included. A 100-wide rect under M11 = 1.5 needs 150 pixels, and a width of 100.2 at
            // scale 1 rounds up to 101.
            var heightPx = (int)Math.Ceiling(dstRect.Height * transformMatrix.M22);

            // 2.1 The simplest method to fill background is to clear the background color.
            //     However, since Surface.Layer can be empty, use background color of Row or Col instead.
            if (!backColor.IsVisible() && !_fillColor.IsEmpty)
                backColor = _fillColor.ToColor();

            // A visible colour, taken either from the caller or from FillColor, selects the opaque
            // fill path. Otherwise the transparent resampling path is used.
            if (backColor.IsVisible())
            {
                //    Metafile must be first drawing to GDI based bitmap and use it as helper.
                //    Because DrawImage method which accepts vector-type image(Metafile) does not support background color.
                DrawMetafileWin7WithFillColor(metafile, dstRect, widthPx, heightPx, backColor);
            }
            else
            {
                DrawMetafileWin7WithResampling(metafile, dstRect, widthPx, heightPx);
            }
        }

        /// <summary>
        /// Draws through GDI+ onto the context's own interop DC, which is in device pixels. The
        /// transform's scale and translation are therefore applied by hand.
        /// </summary>
        private void DrawMetafileWin7OnGdiCompatibleContext(Drawing.Imaging.Metafile metafile, Rect dstRect)
        {
            Direct2D.GdiInteropRenderTarget rt = _context.QueryGdiInterop();

            // 0. Get current model transformation matrix (not the render target's one)
            //    DrawMetafileWin7 is not used when printing, so we don't need
            //    to handle this specially.
            var transformMatrix = _context.Transform;

            // Converts position and size to pixels with the scale and offset terms. X = 10 with
            // M11 = 2 and M31 = 5 gives round(25) = 25. The Graphics is disposed before ReleaseDC
            // so that GDI+ finishes with the DC first.
            using (var dc = Drawing.Graphics.FromHdc(rt.GetDC(Direct2D.DeviceContextInitializeMode.Copy)))
            {
                dc.PageUnit = Drawing.GraphicsUnit.Pixel;
                dc.DrawImage(
                    metafile,
                    (int)Math.Round(dstRect.X * transformMatrix.M11 + transformMatrix.M31),
                    (int)Math.Round(dstRect.Y * transformMatrix.M22 + transformMatrix.M32),
                    (int)Math.Ceiling(dstRect.Width * transformMatrix.M11),
                    (int)Math.Ceiling(dstRect.Height * transformMatrix.M22)
                    );
            }
            rt.ReleaseDC(null);
            rt.Dispose();
        }

        /// <summary>
        /// Renders the metafile onto an opaque bitmap cleared to fillColor on a temporary context,
        /// then draws that bitmap into dstRect on the main context.
        /// </summary>
        private void DrawMetafileWin7WithFillColor(Drawing.Imaging.Metafile metafile, Rect dstRect, int width, int height, System.Windows.Media.Color fillColor)
        {
            // 2.2 Create a temporary device context and bitmap to make device based space resource dynamically
            // 2.2.1 Create DeviceContext
            var device = _context.GetDevice();

            // A separate context on the same device lets the bitmap be drawn without disturbing
            // the main context's target or its pending draw. Disposing the device afterwards
            // releases only the local reference obtained by GetDevice.
            var tempForm = DeviceContext.Create(device);

            device.Dispose();

            // 2.2.2 Create bitmap
            // Note: From TrueType font, some characters can't be drawn on enough resolution
            //       (e.g. Meiryo :-@). I think this issue is occurred because of the CLR's
            //       implementation not Direct2D. In device specification, Read only bitmap
            //       dpi is limited only 96.0f 
            float printImageDpiForMetafile = Printing ? 384f : 96f;
            // When printing, the bitmap has four times as many pixels at 384 DPI, so its size in
            // DIPs stays the same. For example, 150 by 80 pixels become 600 by 320 pixels.
            if (Printing)
            {
                width *= 4;
                height *= 4;
            }
            // GdiCompatible is needed for QueryGdiInterop below, and Target lets the bitmap be set
            // as the temporary context's target.
            var bitmapProperties = new Direct2D.BitmapProperties1(
                new Direct2D.PixelFormat(DXGI.Format.B8G8R8A8UNorm, Direct2D.AlphaMode.Ignore), printImageDpiForMetafile, printImageDpiForMetafile, Direct2D.BitmapOptions.Target | Direct2D.BitmapOptions.GdiCompatible);
            var d2dBitmap = Direct2D.Bitmap1.Create(tempForm, new Size2L(width, height), bitmapProperties);

            // 2.2.3 Replace render target
            tempForm.SetTarget(d2dBitmap);

            // 2.3.4 Draw to replaced render target with BeginDraw and EndDraw
            tempForm.BeginDraw();

            // 2.3.4.1 Fill back color
            tempForm.Clear(new ColorF(fillColor));

            // 2.3.4.2 Draw image (Metafile)
            Direct2D.GdiInteropRenderTarget rt = tempForm.QueryGdiInterop();

            using (var dc = Drawing.Graphics.FromHdc(rt.GetDC(Direct2D.DeviceContextInitializeMode.Copy)))
            {
                dc.PageUnit = Drawing.GraphicsUnit.Pixel;
                dc.DrawImage(metafile, 0, 0, width, height);
            }

            rt.ReleaseDC(null);
            rt.Dispose();

            tempForm.EndDraw(false);

            // The bitmap is stretched into dstRect in DIPs with linear interpolation, whatever its
            // pixel count, so the extra print pixels give more detail and do not change the size.
            _context.DrawBitmap(d2dBitmap, new RectF(dstRect), 1.0f, Direct2D.BitmapInterpolationMode.Linear);

            d2dBitmap.Dispose();
            tempForm.Dispose();
        }

        /// <summary>
        /// Renders the metafile with GDI+ onto a transparent bitmap at a higher resolution, scales
        /// that down onto a premultiplied Direct2D bitmap, and then draws the result into dstRect.
        /// The background stays transparent throughout.
        /// </summary>
        private void DrawMetafileWin7WithResampling(Drawing.Imaging.Metafile metafile, Rect dstRect, int width, int height)
        {
            // use higher resolution as temporal area
            int resampleRatio = Printing ? 16 : 4;
            // The ratio is 16 when printing and 4 otherwise. A 150 by 80 pixel area becomes 2400
            // by 1280 when printing and 600 by 320 on screen.
            width *= resampleRatio;
            height *= resampleRatio;

            // over "Maximum texture dimension" of Direct2D (= 8192 * 8192 = 67,108,864) pixels?
            const int maxTextureSize = 64000000;

            // The size is halved once only, and the ratio is halved with it so that the DPI
            // computed below still matches. For example, 10000 by 8000 pixels is over the limit
            // and becomes 5000 by 4000 with the ratio going from 16 to 8.
            if (width * height > maxTextureSize)
            {
                // limit to lower resolution
                resampleRatio /= 2;
                width /= 2;
                height /= 2;
            }

            // Note: Metafile does not support transparency, and does not support different DPI(96.0f vs 300.0f)
            //       versions of global high-quality transformation. Hence, we use the below method.
            // 1. Draw Metafile to transparent bitmap with resolution expand.
            //    This sample's way is a little complex.
            //    So You can put more straightforward flow, expanding dstRect instead.
            using (var resampledBitmap = new Drawing.Bitmap(width, height))
            {
                // The GDI+ bitmap is cleared to transparent before the metafile is drawn, so areas
                // the metafile leaves empty remain transparent.
                using (var resampledGraphics = Drawing.Graphics.FromImage(resampledBitmap))
                {
                    resampledGraphics.PageUnit = Drawing.GraphicsUnit.Pixel;
                    resampledGraphics.Clear(Drawing.Color.Transparent);
                    resampledGraphics.DrawImage(metafile, 0, 0, width, height);
                }

                // 2. Resample transparent bitmap to original resolution preserving transparency.
                float resampledDpi = resampleRatio * 96 / 4;
                // The Direct2D bitmap gets a quarter of the resampled pixels at ratio × 24 DPI,
                // which keeps its DIP size constant. With ratio 16, 2400 pixels become 600 pixels
                // at 384 DPI. With ratio 4, they become 150 pixels at 96 DPI.
                width /= 4;
                height /= 4;

                // 2.1 Create a temporary device context and bitmap to resample device base space resource dynamically
                var tempDevice = _context.GetDevice();

                var tempForm = DeviceContext.Create(tempDevice);

                tempDevice.Dispose();

                // The premultiplied format keeps the transparency from the GDI+ bitmap when it is
                // copied in through the interop DC.
                var resampledBitmapProperties = new Direct2D.BitmapProperties1(
                    PremultipliedPixelFormat, resampledDpi, resampledDpi, Direct2D.BitmapOptions.Target | Direct2D.BitmapOptions.GdiCompatible);

                var resampledD2DBitmap = Direct2D.Bitmap1.Create(tempForm, new Size2L(width, height), resampledBitmapProperties);

                // 2.2 Replace render target
                tempForm.SetTarget(resampledD2DBitmap);

                // 2.3 Draw to replaced render target with BeginDraw and EndDraw
                tempForm.BeginDraw();

                tempForm.Clear(null);

                Direct2D.GdiInteropRenderTarget rt = tempForm.QueryGdiInterop();

                using (var dc = Drawing.Graphics.FromHdc(rt.GetDC(Direct2D.DeviceContextInitializeMode.Copy)))
                {
                    dc.PageUnit = Drawing.GraphicsUnit.Pixel;
                    // GDI+ scales the large bitmap down to the target's pixel size here, and this
                    // is where the resampling happens.
                    dc.DrawImage(resampledBitmap, 0, 0, width, height);
                }

                rt.ReleaseDC(null);
                rt.Dispose();

                tempForm.EndDraw(false);

                // 3. Draw to original render target
                _context.DrawBitmap(resampledD2DBitmap, new RectF(dstRect), 1.0f, Direct2D.BitmapInterpolationMode.Linear);

                // 4. Release used graphics resource explicitly.
                resampledD2DBitmap.Dispose();
                tempForm.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Releases the Direct2D objects in dependency order: the saved display target and
        /// offscreen bitmap first, then the context, device, brush, cached pens and factories. The
        /// context, device and factories are disposed only if this instance owns them, and every
        /// reference is nulled either way.
        /// </summary>
        private void DisposeDXResources()
        {
            if (_targetImage != null)
            {
                if (_displayTarget != null)
                {
                    _displayTarget.Dispose();
                    _displayTarget = null;
                }

                _targetImage.Dispose();
                _targetImage = null;
            }

            if (_context != null)
            {
                if (_disposeDeviceContext)
                    _context.Dispose();

                _context = null;
            }

            if (_device != null)
            {
                if (_disposeDeviceContext)
                    _device.Dispose();

                _device = null;
            }

            if (_solidBrush != null)
            {
                _solidBrush.Dispose();
                _solidBrush = null;
            }

            if (_pens != null)
            {
                foreach (var pen in _pens)
                {
                    if (pen != null)
                        pen.Dispose();
                }

                _pens = null;
            }

            if (_dwFactory != null)
            {
                if (_disposeFactories)
                    _dwFactory.Dispose();

                _dwFactory = null;
            }

            if (_factory != null)
            {
                if (_disposeFactories)
                    _factory.Dispose();

                _factory = null;
            }

            if (_imagingFactory != null)
            {
                if (_disposeFactories)
                    _imagingFactory.Dispose();

                _imagingFactory = null;
            }
        }

        /// <summary>
        /// True when the pen matches the fixed style that GetPen caches, meaning flat end caps,
        /// square dash caps, miter join with limit 10, zero offset and no custom pattern. Only then
        /// can the cached stroke style for the DashStyle be reused.
        /// </summary>
        private static bool IsPenStyleDefault(PenStyle penStyle)
        {
            return penStyle.StartCap == Direct2D.CapStyle.Flat
                && penStyle.EndCap == Direct2D.CapStyle.Flat
                && penStyle.DashCap == Direct2D.CapStyle.Square
                && penStyle.LineJoin == LineJoin.Miter
                && penStyle.MiterLimit == 10f
                && penStyle.DashOffset == 0f
                && penStyle.DashPattern == null;
        }

        /// <summary>
        /// Scales the current transform so the bitmap's DIP size becomes rect's width and height,
        /// draws the bitmap and then restores the transform. Only the rect's size is used, so the
        /// bitmap appears at the current transform's origin.
        /// </summary>
        private static void DrawD2DBitmap(Direct2D.Bitmap1 bmp, Direct2D.DeviceContext dc, Rect rect)
        {
            var size = bmp.GetSize();
            var focusMatrix = Matrix3x2.Scale((float)rect.Width / size.Width, (float)rect.Height / size.Height);
            Matrix3x2 currentMatrix = default(Matrix3x2);

            dc.GetTransform(ref currentMatrix);
            focusMatrix *= currentMatrix;
            dc.SetTransform(ref focusMatrix);

            dc.DrawImage(bmp, Direct2D.InterpolationMode.Linear, Direct2D.CompositeMode.SourceOver);

            dc.SetTransform(ref currentMatrix);
        }

        #region InternalDraw
        /// <summary>
        /// An unfinished capture is ended first. The display target is restored only when EndDraw
        /// succeeds and the context is borrowed. After that come the DX resources, then the glyph
        /// buffers and the font cache.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (_targetImage != null)
                {
                    if (_context.EndDraw(true) && !this._disposeDeviceContext)
                        _context.SetTarget(_displayTarget);
                }

                DisposeDXResources();

                if (this._glyphIndices != null)
                {
                    this._glyphIndices.Dispose();
                    this._glyphIndices = null;
                }
                if (this._glyphAdvances != null)
                {
                    this._glyphAdvances.Dispose();
                    this._glyphAdvances = null;
                }
                if (this._glyphOffsets != null)
                {
                    this._glyphOffsets.Dispose();
                    this._glyphOffsets = null;
                }

                if (FontCache != null)
                {
                    FontCache.Dispose();
                    FontCache = null;
                }
            }
        }

        /// <summary>
        /// Handles only linear and radial gradient brushes, which are built for the ellipse's
        /// bounds and disposed after the fill. Solid colours are drawn through the public
        /// FillEllipse overload.
        /// </summary>
        protected override void InternalFillEllipse(C1Brush brush, Rect bounds)
        {
            float radiusX = (float)bounds.Width / 2f;
            float radiusY = (float)bounds.Height / 2f;

            Direct2D.Ellipse d2dEllipse = new Direct2D.Ellipse(new Point2F((float)bounds.X + radiusX, (float)bounds.Y + radiusY),
                radiusX, radiusY);

            {
                var linearBrush = brush as C1LinearBrush;

                if (linearBrush != null)
                {
                    Direct2D.LinearGradientBrush d2dBrush;
                    Direct2D.GradientStopCollection d2dGradientStops;
                    GetLinearBrush(linearBrush, bounds, out d2dBrush, out d2dGradientStops);

                    _context.FillEllipse(d2dEllipse, d2dBrush);
                    d2dBrush.Dispose();
                    d2dGradientStops.Dispose();
                    return;
                }
            }

            {
                var radialBrush = brush as C1RadialBrush;

                if (radialBrush != null)
                {
                    Direct2D.RadialGradientBrush d2dBrush;
                    Direct2D.GradientStopCollection d2dGradientStops;
                    GetRadialBrush(radialBrush, bounds, out d2dBrush, out d2dGradientStops);

                    _context.FillEllipse(d2dEllipse, d2dBrush);
                    d2dBrush.Dispose();
                    d2dGradientStops.Dispose();
                    return;
                }
            }

            // Any brush that is neither linear nor radial, including null, reaches this line.
            throw new ArgumentException("brush");
        }

        /// <summary>
        /// Same brush dispatch as InternalFillEllipse. The gradient is positioned relative to the
        /// rectangle being filled.
        /// </summary>
        protected override void InternalFillRectangle(C1Brush brush, Rect bounds)
        {
            {
                var linearBrush = brush as C1LinearBrush;

                if (linearBrush != null)
                {
                    Direct2D.LinearGradientBrush d2dBrush;
                    Direct2D.GradientStopCollection d2dGradientStops;
                    GetLinearBrush(linearBrush, bounds, out d2dBrush, out d2dGradientStops);

                    _context.FillRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), d2dBrush);
                    d2dBrush.Dispose();
                    d2dGradientStops.Dispose();
                    return;
                }
            }

            {
                var radialBrush = brush as C1RadialBrush;

                if (radialBrush != null)
                {
                    Direct2D.RadialGradientBrush d2dBrush;
                    Direct2D.GradientStopCollection d2dGradientStops;
                    GetRadialBrush(radialBrush, bounds, out d2dBrush, out d2dGradientStops);

                    _context.FillRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), d2dBrush);
                    d2dBrush.Dispose();
                    d2dGradientStops.Dispose();
                    return;
                }
            }

            throw new ArgumentException("brush");
        }

        /// <summary>
        /// The gradient is laid out over the path geometry's own bounds. The path must come from
        /// CreatePath, because the cast to Path fails for any other IPath.
        /// </summary>
        protected override void InternalFillPath(C1Brush brush, IPath path)
        {
            {
                var linearBrush = brush as C1LinearBrush;

                if (linearBrush != null)
                {
                    Direct2D.LinearGradientBrush d2dBrush;
                    Direct2D.GradientStopCollection d2dGradientStops;
                    var geom = ((Path)path).PathGeometry;
                    var bounds = geom.GetBounds();
                    GetLinearBrush(linearBrush, new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height), out d2dBrush, out d2dGradientStops);

                    _context.FillGeometry(geom, d2dBrush);
                    d2dBrush.Dispose();
                    d2dGradientStops.Dispose();
                    return;
                }
            }

            {
                var radialBrush = brush as C1RadialBrush;

                if (radialBrush != null)
                {
                    Direct2D.RadialGradientBrush d2dBrush;
                    Direct2D.GradientStopCollection d2dGradientStops;
                    var bounds = ((Path)path).PathGeometry.GetBounds();
                    GetRadialBrush(radialBrush, new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height), out d2dBrush, out d2dGradientStops);

                    _context.FillGeometry(((Path)path).PathGeometry, d2dBrush);
                    d2dBrush.Dispose();
                    d2dGradientStops.Dispose();
                    return;
                }
            }

            throw new ArgumentException("brush");
        }

        /// <summary>
        /// Sets the shared brush colour and then strokes with the cached pen for default styles.
        /// Any other style gets a temporary stroke style that is disposed after the single draw.
        /// </summary>
        protected override void InternalDrawLine(double x1, double y1, double x2, double y2, System.Windows.Media.Color lineColor,
                                                 double lineWidth, PenStyle penStyle)
        {
            SolidBrush.SetColor(new ColorF(lineColor));

            if (IsPenStyleDefault(penStyle))
            {
                _context.DrawLine(new Point2F((float)x1, (float)y1), new Point2F((float)x2, (float)y2), SolidBrush,
                    (float)lineWidth, GetPen(penStyle.DashStyle));
            }
            else
            {
                using (var strokeStyle = CreatePen(penStyle))
                {
                    _context.DrawLine(new Point2F((float)x1, (float)y1), new Point2F((float)x2, (float)y2), SolidBrush,
                        (float)lineWidth, strokeStyle);
                }
            }
        }

        /// <summary>
        /// The ellipse is centred in bounds with half the width and height as radii. For bounds
        /// (0,0,80,40), the center is (40,20) and the radii are 40 and 20.
        /// </summary>
        protected override void InternalDrawEllipse(Rect bounds, System.Windows.Media.Color color,
                                                    double lineWidth, PenStyle penStyle)
        {
            SolidBrush.SetColor(new ColorF(color));

            float radiusX = (float)bounds.Width / 2f;
            float radiusY = (float)bounds.Height / 2f;

            if (IsPenStyleDefault(penStyle))
            {
                _context.DrawEllipse(new Direct2D.Ellipse(new Point2F((float)bounds.X + radiusX, (float)bounds.Y + radiusY),
                    radiusX, radiusY), SolidBrush, (float)lineWidth, GetPen(penStyle.DashStyle));
            }
            else
            {
                using (var strokeStyle = CreatePen(penStyle))
                    _context.DrawEllipse(new Direct2D.Ellipse(new Point2F((float)bounds.X + radiusX, (float)bounds.Y + radiusY),
                        radiusX, radiusY), SolidBrush, (float)lineWidth, strokeStyle);
            }
        }

        protected override void InternalDrawRectangle(Rect bounds, System.Windows.Media.Color color,
                                                      double lineWidth, PenStyle penStyle)
        {
            SolidBrush.SetColor(new ColorF(color));

            if (IsPenStyleDefault(penStyle))
                _context.DrawRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height),
                    SolidBrush, (float)lineWidth, GetPen(penStyle.DashStyle));
            else
            {
                using (var strokeStyle = CreatePen(penStyle))
                    _context.DrawRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height),
                        SolidBrush, (float)lineWidth, strokeStyle);
            }
        }

        protected override void InternalDrawPath(IPath path, System.Windows.Media.Color color,
                                                 double lineWidth, PenStyle penStyle)
        {
            SolidBrush.SetColor(new ColorF(color));

            if (IsPenStyleDefault(penStyle))
            {
                _context.DrawGeometry(((Path)path).PathGeometry,
                    SolidBrush, (float)lineWidth, GetPen(penStyle.DashStyle));
            }
            else
            {
                using (var strokeStyle = CreatePen(penStyle))
                    _context.DrawGeometry(((Path)path).PathGeometry,
                        SolidBrush, (float)lineWidth, strokeStyle);
            }
        }

        /// <summary>
        /// The region must come from CreateClipRegion. Direct2D requires clips and layers to be
        /// removed in reverse order of setting.
        /// </summary>
        protected override void InternalSetClip(IClipRegion clipRegion)
        {
            ((ClipRegion)clipRegion).Set(this);
        }

        protected internal override void InternalRemoveClip(IClipRegion clipRegion)
        {
            ((ClipRegion)clipRegion).Remove(this);
        }

        /// <summary>
        /// EMF data becomes a GdiMetafile image on Windows 8 or later and a GDI+ metafile
        /// otherwise. Other formats are decoded with WIC into a premultiplied Direct2D bitmap that
        /// keeps the source DPI.
        /// </summary>
        internal override INativeImage InternalCreateImage(C1Image image)
        {
            if (image.Format == C1ImageFormat.Emf) // metafile
            {
                if (IsWindows8_0OrHigher)
                {
                    return new DXMetafile(_factory, image.GetData(), image.MetafileDpiX, image.MetafileDpiY);
                }
                else
                {
                    return new DXMetafileWin7(image.GetData());
                }
            }
            else
            {
                double dpiX, dpiY;

                // Only the first frame is decoded. It is converted to 32bpp premultiplied BGRA
                // because the bitmap properties below use that format.
                using (var decoder = WIC.BitmapDecoder.Create(_imagingFactory, image.GetData(), C1.Util.DX.WIC.DecodeOptions.CacheOnDemand))
                using (var frameDecode = decoder.GetFrame(0))
                using (var form = C1.Util.DX.WIC.FormatConverter.Create(_imagingFactory))
                {
                    form.Initialize(frameDecode, C1.Util.DX.WIC.PixelFormat.Format32bppPBGRA, C1.Util.DX.WIC.BitmapDitherType.None, null, 0.0, C1.Util.DX.WIC.BitmapPaletteType.Custom);
                    form.GetResolution(out dpiX, out dpiY);

                    var bitmapProperties = new Direct2D.BitmapProperties(PremultipliedPixelFormat, (float)dpiX, (float)dpiY);
                    var d2dbitmap = _context.CreateBitmapFromWicBitmap(form, bitmapProperties);

                    // For screen output the bitmap created from the WIC source is used directly.
                    if (!Printing)
                        return new DXBitmap(d2dbitmap);

                    // When printing, the pixels are copied into a new Bitmap1 with no options, and
                    // the bitmap created from WIC is released.
                    var bitmapProperties1 = new Direct2D.BitmapProperties1(
                        PremultipliedPixelFormat, (float)dpiX, (float)dpiY, Direct2D.BitmapOptions.None);
                    var resampleBitmap = Direct2D.Bitmap1.Create(_context, d2dbitmap.GetPixelSize(), bitmapProperties1);
                    resampleBitmap.CopyFromBitmap(d2dbitmap);
                    d2dbitmap.Dispose();
                    return new DXBitmap(resampleBitmap);
                }
            }
        }

        internal override void InternalDrawImage(INativeImage image, Rect dstRect)
        {
            ((NativeImage)image).Draw(this, dstRect);
        }
        #endregion

        #region Public API
        /// <summary>
        /// Initializes a new Context with the specified context.
        /// </summary>
        /// <param name="context"></param>
        public void InitContext(Direct2D.DeviceContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Ends the current Context.
        /// </summary>
        public void CleanUpContext()
        {
            if (_targetImage != null)
            {
                if (_context.EndDraw(true) && !this._disposeDeviceContext)
                {
                    _context.SetTarget(_displayTarget);
                }

                if (_displayTarget != null)
                {
                    _displayTarget.Dispose();
                    _displayTarget = null;
                }

                _targetImage.Dispose();
                _targetImage = null;
            }

            _context = null;
        }

        /// <summary>
        /// Initializes a new target for the current Context.
        /// </summary>
        /// <param name="pixelSize"></param>
        /// <param name="dpi"></param>
        public void BeginGetImage(Size pixelSize, Point dpi)
        {
            if (_targetImage != null)
                throw new InvalidOperationException();

            var properties = new Direct2D.BitmapProperties1(
                PremultipliedPixelFormat, (float)dpi.X, (float)dpi.Y, Direct2D.BitmapOptions.Target);

            // Each dimension is rounded to the nearest pixel with a minimum of 1. For example,
            // 10.4 becomes 10, 10.5 becomes 11 and 0.2 becomes 1.
            var s = new Size2L(Math.Max((int)(pixelSize.Width + 0.5), 1), Math.Max((int)(pixelSize.Height + 0.5), 1));

            _targetImage = Direct2D.Bitmap1.Create(_context, s, properties);
            // The current target is saved only for a borrowed context, so it can be restored when
            // the capture ends.
            _displayTarget = _disposeDeviceContext ? null : _context.GetTarget();
            _context.SetTarget(_targetImage);

            // BeginDraw is called here, so the matching EndDraw comes in EndGetImage,
            // CleanUpContext or Dispose. The bitmap is cleared before any drawing.
            _context.BeginDraw();
            _context.Clear(null);
        }

        /// <summary>
        /// Ends drawing operations on the target set.
        /// </summary>
        /// <param name="beginNextGetImage"></param>
        /// <returns></returns>
        public C1Image EndGetImage(bool beginNextGetImage)
        {
            if (_targetImage == null)
                throw new InvalidOperationException();

            // If EndDraw reports failure, all DX resources are released and null is returned,
            // which leaves the instance without a context.
            if (!_context.EndDraw(true))
            {
                DisposeDXResources();
                return null;
            }

            // The PNG is written into memStream through a WIC stream, and that memory stream
            // becomes the returned image's data.
            var pngId = WIC.ContainerFormatGuids.Png;
            var memStream = new MemoryStream();
            var wicStream = WIC.WicStream.Create(_imagingFactory, memStream);
            var encoder = WIC.BitmapEncoder.Create(_imagingFactory, pngId);
            encoder.Initialize(wicStream);
            var frameEncode = encoder.CreateNewFrame();
            frameEncode.Initialize();

            // Write the Direct2D image as PNG to the stream through the encoder.
            var imageEncoder = WIC.ImageEncoder.Create(_imagingFactory, _device);
            // Frame and encoder are committed in that order after the frame is written. This
            // completes the PNG before the WIC objects are disposed.
            imageEncoder.WriteFrame(_targetImage, frameEncode);
            frameEncode.Commit();
            encoder.Commit();
            imageEncoder.Dispose();

            frameEncode.Dispose();
            encoder.Dispose();
            wicStream.Dispose();

            // No Clear is issued when drawing resumes, unlike in BeginGetImage, so the next image
            // starts from the pixels already in the bitmap.
            if (beginNextGetImage)
            {
                _context.BeginDraw();
            }
            else
            {
                _context.SetTarget(_displayTarget);

                if (_displayTarget != null)
                {
                    _displayTarget.Dispose();
                    _displayTarget = null;
                }

                _targetImage.Dispose();
                _targetImage = null;
            }

            return new C1Image(memStream, C1ImageFormat.Png);
        }

        /// <summary>
        /// Creates a new rectangle clip region.
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public override IClipRegion CreateClipRegion(Rect bounds)
        {
            return new RectClipRegion(bounds);
        }

        /// <summary>
        /// Creates a new complex clip region.
        /// </summary>
        /// <param name="graphicsPath"></param>
        /// <returns></returns>
        public override IClipRegion CreateClipRegion(IPath graphicsPath)
        {
            return new PathClipRegion(graphicsPath);
        }

        /// <summary>
        /// Creates a new path.
        /// </summary>
        /// <returns></returns>
        public override IPath CreatePath()
        {
            // The returned Path owns a new PathGeometry from _factory. Its figures are added
            // through Open and the sink's Close.
            return new Path(Direct2D.PathGeometry.Create(_factory));
        }

        /// <summary>
        /// Fills a complex region specified by a path.
        /// </summary>
        /// <param name="color"></param>
        /// <param name="path"></param>
        public override void FillPath(System.Windows.Media.Color color, IPath path)
        {
            // Solid-colour fill through the shared brush. The path must come from CreatePath.
            SolidBrush.SetColor(new ColorF(color));
            _context.FillGeometry(((Path)path).PathGeometry, SolidBrush);
        }

        /// <summary>
        /// Fills a rectangle specified.
        /// </summary>
        /// <param name="color"></param>
        /// <param name="bounds"></param>
        public override void FillRectangle(System.Windows.Media.Color color, Rect bounds)
        {
            SolidBrush.SetColor(new ColorF(color));
            _context.FillRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height),
                SolidBrush);
        }

        /// <summary>
        /// Fills an ellipse specified.
        /// </summary>
        /// <param name="color"></param>
        /// <param name="bounds"></param>
        public override void FillEllipse(System.Windows.Media.Color color, Rect bounds)
        {
            SolidBrush.SetColor(new ColorF(color));
            float radiusX = (float)bounds.Width / 2f;
            float radiusY = (float)bounds.Height / 2f;
            _context.FillEllipse(new Direct2D.Ellipse(new Point2F((float)bounds.X + radiusX, (float)bounds.Y + radiusY),
                radiusX, radiusY), SolidBrush);
        }

        /// <summary>
        /// Creates an instance of the C1DXTextLayout for the text layout.
        /// </summary>
        /// <returns></returns>
        public override C1TextLayout CreateTextLayout()
        {
            return new C1DXTextLayout(this);
        }

        /// <summary>
        /// Draws a RTF string.
        /// </summary>
        public override void DrawRtf(Drawing.Graphics measurementGraphics,
                                     string rtf, int firstCharIndex, int length, Rect bounds, bool detectUrls, System.Windows.Media.Color backColor)
        {
            // On Windows 8 or later the RTF is turned into EMF bytes and drawn as a GdiMetafile,
            // and null bytes draw nothing. On older systems a GDI+ metafile is drawn through
            // DrawMetafileWin7 with backColor.
            if (IsWindows8_0OrHigher)
            {
                byte[] bytes = C1RichText.GetRtfMetafileBytes(measurementGraphics,
                    rtf, firstCharIndex, length, bounds, detectUrls);

                if (bytes != null)
                {
                    using (var mstrm = new MemoryStream(bytes))
                    using (var metafile = new DXMetafile(_factory, mstrm, measurementGraphics.DpiX, measurementGraphics.DpiY))
                        metafile.Draw(this, bounds);
                }
            }
            else
            {
                using (var metafile = C1RichText.GetRtfMetafile(measurementGraphics,
                        rtf, firstCharIndex, length, bounds, detectUrls))
                {
                    DrawMetafileWin7(metafile, bounds, backColor);
                }
            }
        }

        /// <summary>
        /// Sets the rendering mode for lines and curves.
        /// </summary>
        public override void SetSmoothingMode(SmoothingMode mode)
        {
            // AntiAlias and HighQuality become per-primitive antialiasing, while Default,
            // HighSpeed and None become aliased. Any other value leaves the mode unchanged.
            switch (mode)
            {
                case SmoothingMode.AntiAlias:
                case SmoothingMode.HighQuality:
                    _context.SetAntialiasMode(Direct2D.AntialiasMode.PerPrimitive);
                    break;

                case SmoothingMode.Default:
                case SmoothingMode.HighSpeed:
                case SmoothingMode.None:
                    _context.SetAntialiasMode(Direct2D.AntialiasMode.Aliased);
                    break;
            }
        }

        /// <summary>
        /// Gets the rendering mode for lines and curves.
        /// </summary>
        /// <returns></returns>
        public override SmoothingMode GetSmoothingMode()
        {
            // Only two values come back. For example, setting HighQuality reads back as AntiAlias
            // and setting Default reads back as None.
            var mode = _context.GetAntialiasMode();

            if (mode != Direct2D.AntialiasMode.PerPrimitive)
                return SmoothingMode.None;

            return SmoothingMode.AntiAlias;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the Direct2D factory for a graphics context.
        /// </summary>
        public Direct2D.Factory1 Factory
        {
            get { return _factory; }
        }

        /// <summary>
        /// Gets the Direct2D device for a graphics context.
        /// </summary>
        public Direct2D.Device Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Gets the WIC imaging factory for a graphics context.
        /// </summary>
        public WIC.ImagingFactory2 ImagingFactory
        {
            get { return _imagingFactory; }
        }

        /// <summary>
        /// Gets the Direct2D device context for a graphics context.
        /// </summary>
        public Direct2D.DeviceContext Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Gets the DirectWrite factory for a graphics context.
        /// </summary>
        public DirectWrite.Factory DWFactory
        {
            get { return _dwFactory; }
        }

        /// <summary>
        /// Gets the Direct2D ID2D1SolidColorBrush object for a graphics context.
        /// </summary>
        public SolidColorBrush SolidBrush
        {
            // Created on first access against the current context with white as its initial
            // colour, then reused until DisposeDXResources.
            get
            {
                if (_solidBrush == null)
                    _solidBrush = SolidColorBrush.Create(_context, ColorF.White);

                return _solidBrush;
            }
        }

        /// <summary>
        /// Same cached object as GetPen(DashStyle.Solid).
        /// </summary>
        public Direct2D.StrokeStyle SolidPen
        {
            get
            {
                return GetPen(DashStyle.Solid);
            }
        }

        /// <summary>
        /// Gets or sets the transformation matrix of a graphics context.
        /// </summary>
        public override System.Windows.Media.Matrix Transform
        {
            // Maps between the WPF matrix and the Direct2D matrix, with OffsetX and OffsetY
            // matching M31 and M32. Values are narrowed to float on set.
            get
            {
                var currentTransformation = _context.Transform;
                return new System.Windows.Media.Matrix(currentTransformation.M11, currentTransformation.M12,
                    currentTransformation.M21, currentTransformation.M22,
                    currentTransformation.M31, currentTransformation.M32);
            }
            set
            {
                var m = new Matrix3x2(
                    (float)value.M11, (float)value.M12,
                    (float)value.M21, (float)value.M22,
                    (float)value.OffsetX, (float)value.OffsetY);

                _context.Transform = m;
            }
        }

        /// <summary>
        /// Gets the horizontal resolution, in dots per inch, of the display device associated with a graphics context.
        /// </summary>
        public override double DpiX
        {
            // Fixed at 96 whatever the target bitmap's DPI.
            get { return 96; }
        }

        /// <summary>
        /// Gets the vertical resolution, in dots per inch, of the display device associated with a graphics context.
        /// </summary>
        public override double DpiY
        {
            get { return 96; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gdi compatible context.
        /// </summary>
        public bool GdiCompatibleContext
        {
            // Read by DrawMetafileWin7 to choose direct GDI interop drawing.
            get { return _gdiCompatibleContext; }
            set { _gdiCompatibleContext = value; }
        }

        /// <summary>
        /// Gets or sets the collor with which this context will need to
        /// first be cleared before drawing an a 32bpp transparent surface.
        /// </summary>
        public ColorF FillColor
        {
            // Used by DrawMetafileWin7 as the background when the caller's back colour is not
            // visible.
            get { return _fillColor; }
            set { _fillColor = value; }
        }

        /// <summary>
        /// Gets or sets the scale factor of print images.
        /// </summary>
        public float PrintImagesScaleFactor
        {
            get
            {
                return _printImagesScaleFactor;
            }
            set
            {
                _printImagesScaleFactor = value;
            }
        }

        #endregion

        #region IC1DXTextLayoutOwner
        /// <summary>
        /// Text layouts created by CreateTextLayout obtain the DirectWrite factory, default font
        /// name and fallback font list through these members.
        /// </summary>
        DirectWrite.Factory IC1DXTextLayoutOwner.Factory
        {
            get { return _dwFactory; }
        }

        string IC1DXTextLayoutOwner.DefaultFont
        {
            get { return "Arial"; }
        }

        string[] IC1DXTextLayoutOwner.FallbackFonts
        {
            get { return C1DXTextMeasurementContext.FallbackFonts; }
        }
        #endregion

        #region platform specific
        /// <summary>
        /// Image created by InternalCreateImage. InternalDrawImage calls Draw with the graphics it
        /// belongs to, and GetSize reports the size in 96-DPI units.
        /// </summary>
        private abstract class NativeImage : INativeImage
        {
            public abstract Size GetSize();

            public abstract void Dispose();

            public abstract void Draw(C1DXGraphics graphics, Rect dstRect);
        }

        private class DXBitmap : NativeImage
        {
            private Direct2D.Bitmap _bitmap;

            public DXBitmap(Direct2D.Bitmap bitmap)
            {
                _bitmap = bitmap;
            }

            /// <summary>
            /// Converts pixels to 96-DPI units with the bitmap's DPI. A 300-pixel-wide bitmap at
            /// 300 DPI reports 96.
            /// </summary>
            public override Size GetSize()
            {
                float dpiX, dpiY;
                _bitmap.GetDpi(out dpiX, out dpiY);
                var pxSize = _bitmap.GetPixelSize();
                return new Size(96f * pxSize.Width / dpiX, 96f * pxSize.Height / dpiY);
            }

            public override void Dispose()
            {
                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
            }

            /// <summary>
            /// Stretched into dstRect at full opacity with linear interpolation.
            /// </summary>
            public override void Draw(C1DXGraphics graphics, Rect dstRect)
            {
                graphics.Context.DrawBitmap(_bitmap, new RectF((float)dstRect.X, (float)dstRect.Y, (float)dstRect.Width, (float)dstRect.Height), 1f, Direct2D.BitmapInterpolationMode.Linear);
            }
        }

        private class DXMetafileWin7 : NativeImage
        {
            private Drawing.Imaging.Metafile _metafile;

            /// <summary>
            /// Loads the stream with GDI+. The cast fails if the data is not a metafile.
            /// </summary>
            public DXMetafileWin7(MemoryStream metafileStream)
            {
                _metafile = (Drawing.Imaging.Metafile)Drawing.Image.FromStream(metafileStream);
            }

            public override Size GetSize()
            {
                // When both resolutions are under 200, the size is treated as screen pixels and
                // scaled to 96 DPI with the logical screen DPI. A width of 192 at a screen DPI of
                // 192 reports 96. Otherwise the raw size is used.
                if (_metafile.HorizontalResolution < 200f && _metafile.VerticalResolution < 200f)
                {
                    float systemDpiX, systemDpiY;
                    Utils.GetScreenLogicalDpi(out systemDpiX, out systemDpiY);
                    return new Size(_metafile.Width / systemDpiX * 96f, _metafile.Height / systemDpiY * 96f);
                }
                else
                {
                    return new Size(_metafile.Width, _metafile.Height);
                }
            }

            public override void Dispose()
            {
                if (_metafile != null)
                {
                    _metafile.Dispose();
                    _metafile = null;
                }
            }

            public override void Draw(C1DXGraphics graphics, Rect dstRect)
            {
                graphics.DrawMetafileWin7(_metafile, dstRect, ColorEx.Transparent);
            }
        }

        private class DXMetafile : NativeImage
        {
            private Direct2D.GdiMetafile _metafile;
            private float _metafileDpiX;
            private float _metafileDpiY;

            /// <summary>
            /// The GdiMetafile is created from the stream by the Direct2D factory. The given DPI
            /// values are kept for GetSize.
            /// </summary>
            public DXMetafile(Direct2D.Factory1 factory, MemoryStream metafileStream, float metafileDpiX, float metafileDpiY)
            {
                _metafile = factory.CreateGdiMetafile(metafileStream);
                _metafileDpiX = metafileDpiX;
                _metafileDpiY = metafileDpiY;
            }

            public override Size GetSize()
            {
                var bounds = _metafile.GetBounds();

                // Below 200 DPI on both axes, the bounds are converted by screen DPI, metafile DPI
                // and system resolution scale. Bounds 100 wide with screen DPI 96, metafile DPI 96
                // and scale 1 give 100.
                if (_metafileDpiX < 200f && _metafileDpiY < 200f)
                {
                    float systemDpiX, systemDpiY;
                    Utils.GetScreenLogicalDpi(out systemDpiX, out systemDpiY);
                    float systemResolutionDpiX, systemResolutionDpiY;
                    Utils.GetSystemResolutionScaleFactors(out systemResolutionDpiX, out systemResolutionDpiY);
                    return new Size(bounds.Width / systemDpiX * _metafileDpiX * systemResolutionDpiX, 
                        bounds.Height / systemDpiY * _metafileDpiY * systemResolutionDpiY);
                }
                else
                {
                    return new Size(bounds.Width, bounds.Height);
                }
            }

            public override void Dispose()
            {
                if (_metafile != null)
                {
                    _metafile.Dispose();
                    _metafile = null;
                }
            }

            public override void Draw(C1DXGraphics graphics, Rect dstRect)
            {
                // Scales the metafile bounds to dstRect's size and moves the result to dstRect's
                // position. The context transform is changed only for this draw and restored
                // afterwards.
                var bounds = _metafile.GetBounds();
                var matrix = graphics._context.Transform;
                var localMatrix = new Matrix3x2((float)(dstRect.Width / bounds.Width), 0,
                    0, (float)(dstRect.Height / bounds.Height), (float)dstRect.X, (float)dstRect.Y);
                // The local matrix is applied first and the current transform after it, so dstRect
                // is interpreted in the caller's coordinates.
                localMatrix = Matrix3x2.Multiply(localMatrix, matrix);
                graphics._context.Transform = localMatrix;

                graphics._context.DrawGdiMetafile(_metafile);

                graphics._context.Transform = matrix;
            }
        }

        /// <summary>
        /// Base for clip regions applied by InternalSetClip and removed by InternalRemoveClip. Each
        /// Set must be matched by a Remove on the same graphics.
        /// </summary>
        private abstract class ClipRegion : IClipRegion
        {
            public abstract void Set(C1DXGraphics graphics);

            public abstract void Remove(C1DXGraphics graphics);

            #region IDispose
            /// <summary>
            /// The finalizer calls Dispose(false) for regions that were never disposed explicitly.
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
            #endregion
        }

        private class RectClipRegion : ClipRegion
        {
            private Rect _bounds;

            public RectClipRegion(Rect bounds)
            {
                _bounds = bounds;
            }

            /// <summary>
            /// Pushes an axis-aligned clip, which PopAxisAlignedClip in Remove undoes. The clip
            /// follows the current transform in force when it is pushed.
            /// </summary>
            public override void Set(C1DXGraphics graphics)
            {
                graphics._context.PushAxisAlignedClip(new RectF((float)_bounds.X, (float)_bounds.Y, (float)_bounds.Width, (float)_bounds.Height), Direct2D.AntialiasMode.PerPrimitive);
            }

            public override void Remove(C1DXGraphics graphics)
            {
                graphics._context.PopAxisAlignedClip();
            }
        }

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

            /// <summary>
            /// Clips with a layer whose geometric mask is the path and whose content bounds are the
            /// path bounds. The path must come from CreatePath and stay alive until Remove pops the
            /// layer.
            /// </summary>
            public override void Set(C1DXGraphics graphics)
            {
                var path = ((Path)_path);
                var bounds = path.PathGeometry.GetBounds();

                Direct2D.LayerParameters parametersStructure = new Direct2D.LayerParameters();
                parametersStructure.ContentBounds = bounds;
                parametersStructure.SetGeometricMask(path.PathGeometry);
                parametersStructure.Opacity = 1.0f;
                parametersStructure.MaskTransform = Matrix3x2.Identity;
                graphics._context.PushLayer(ref parametersStructure, null);
            }

            public override void Remove(C1DXGraphics graphics)
            {
                graphics._context.PopLayer();
            }
        }

        /// <summary>
        /// Wraps a Direct2D path geometry and owns it. This cast target is required by the fill,
        /// stroke and clip methods of this class.
        /// </summary>
        internal class Path : IPath
        {
            private Direct2D.PathGeometry _pathGeometry;

            public Path(Direct2D.PathGeometry pathGeometry)
            {
                _pathGeometry = pathGeometry;
            }

            #region IPath Members

            /// <summary>
            /// Figures are written through the returned sink. The geometry can be drawn only after
            /// the sink is closed.
            /// </summary>
            public IPathSink Open()
            {
                return new PathSink(_pathGeometry.Open());
            }

            /// <summary>
            /// Bounds after the given matrix is applied, converted from the WPF matrix to Direct2D
            /// with OffsetX and OffsetY as the translation.
            /// </summary>
            public Rect GetBounds(Matrix matrix)
            {
                return _pathGeometry.GetBounds(new Matrix3x2((float)matrix.M11, (float)matrix.M12,
                    (float)matrix.M21, (float)matrix.M22, (float)matrix.OffsetX, (float)matrix.OffsetY)).ToRect();
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
                if (_pathGeometry != null)
                {
                    _pathGeometry.Dispose();
                    _pathGeometry = null;
                }
            }

            #endregion

            public Direct2D.PathGeometry PathGeometry
            {
                get
                {
                    return _pathGeometry;
                }
            }
        }

        /// <summary>
        /// Forwards figure commands to a Direct2D geometry sink, converting points to
        /// single-precision floats. Close must be called before the geometry is drawn.
        /// </summary>
        internal class PathSink : IPathSink
        {

            private Direct2D.GeometrySinkNative _geometrySink;

            public PathSink(Direct2D.GeometrySinkNative geometrySink)
            {
                _geometrySink = geometrySink;
            }

            #region IPathSink Members

            public void SetFillMode(FillMode fillMode)
            {
                _geometrySink.SetFillMode(fillMode);
            }

            public void BeginFigure(Point point, FigureBegin figureBegin)
            {
                _geometrySink.BeginFigure(new Point2F((float)point.X, (float)point.Y), figureBegin);
            }

            public void EndFigure(FigureEnd figureEnd)
            {
                _geometrySink.EndFigure(figureEnd);
            }

            public void AddArc(ArcSegment arcSegment)
            {
                Direct2D.ArcSegment d2dArcSegment = new Direct2D.ArcSegment();
                d2dArcSegment.ArcSize = arcSegment.ArcSize;
                d2dArcSegment.Point.X = (float)arcSegment.Point.X;
                d2dArcSegment.Point.Y = (float)arcSegment.Point.Y;
                d2dArcSegment.RotationAngle = arcSegment.RotationAngle;
                d2dArcSegment.Size.Width = (float)arcSegment.Size.Width;
                d2dArcSegment.Size.Height = (float)arcSegment.Size.Height;
                d2dArcSegment.SweepDirection = arcSegment.SweepDirection;

                _geometrySink.AddArc(d2dArcSegment);
            }

            public void AddLine(Point pointTo)
            {
                _geometrySink.AddLine(new Point2F((float)pointTo.X, (float)pointTo.Y));
            }

            public void AddBeizer(Point p1, Point p2, Point endPoint)
            {
                Direct2D.BezierSegment bezier = new Direct2D.BezierSegment();
                bezier.Point1 = new Point2F(p1);
                bezier.Point2 = new Point2F(p2);
                bezier.Point3 = new Point2F(endPoint);

                _geometrySink.AddBezier(bezier);
            }

            /// <summary>
            /// p1 is the control point and p2 is the end point of the curve.
            /// </summary>
            public void AddQuadraticBeizer(Point p1, Point p2)
            {
                Direct2D.QuadraticBezierSegment quadBezier = new Direct2D.QuadraticBezierSegment();
                quadBezier.Point1 = new Point2F(p1);
                quadBezier.Point2 = new Point2F(p2);

                _geometrySink.AddQuadraticBezier(quadBezier);
            }

            public void Close()
            {
                _geometrySink.Close();
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
                if (_geometrySink != null)
                {
                    _geometrySink.Dispose();
                    _geometrySink = null;
                }
            }

            #endregion
        }
        #endregion

        #region Internal API
        /// <summary>
        /// Converts the bitmap against the current context and wraps the result for drawing.
        /// </summary>
        internal override INativeImage InternalCreateImage(GcBitmap image)
        {
            var d2dBitmap = image.ToD2DBitmap(_context);
            return new DXBitmap(d2dBitmap);
        }

        /// <summary>
        /// Draws a horizontal glyph run in the given colour. Glyph indices and advances are copied
        /// into reusable native buffers, the glyph matrix is used as the context transform, and the
        /// original transform is restored at the end.
        /// </summary>
        internal unsafe override void DrawGlyphs(
            GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] glyphAdvances, string[] glyphUtf16, int length,
            Drawing.Color color, System.Numerics.Matrix3x2 matrix)
        {
            // The first call allocates at least DefaultRunLength glyphs, and later calls only grow
            // the buffers. A 30-glyph run therefore allocates 120 glyphs and 240 offset floats.
            if (this._glyphIndices == null)
            {
                int len = Math.Max(length, DefaultRunLength);
                this._glyphIndices = new UshortMemBlock(len);
                this._glyphAdvances = new FloatMemBlock(len);
                this._glyphOffsets = new FloatMemBlock(len << 1);
            }
            else
            {
                this._glyphIndices.EnsureHasLength(length);
                this._glyphAdvances.EnsureHasLength(length);
                this._glyphOffsets.EnsureHasLength(length << 1);
            }

            // Offsets are written as x,y pairs, so glyph i uses slots 2i and 2i+1, and all of them
            // are zero.
            for (int i = 0; i < length; i++)
            {
                this._glyphIndices[i] = glyphs[i];
                this._glyphAdvances[i] = glyphAdvances[i];
                this._glyphOffsets[(i << 1)] = 0f;
                this._glyphOffsets[(i << 1) + 1] = 0f;
            }

            Matrix3x2 currentMatrix = default(Matrix3x2);
            _context.GetTransform(ref currentMatrix);

            // Negating M21 and M22 flips the y axis of the incoming matrix. Because the em size is
            // 1, this matrix also carries the font size.
            var glyphMatrix = new Matrix3x2(matrix.M11, matrix.M12, -matrix.M21, -matrix.M22, matrix.M31, matrix.M32);

            _context.SetTransform(ref glyphMatrix);

            // The struct is a stack local, and its address is passed to DrawGlyphRun, which uses
            // it during the call.
            var glyphRun = new DWRITE_GLYPH_RUN()
            {
                GlyphCount = length,
                GlyphIndices = this._glyphIndices.Ptr,
                GlyphAdvances = this._glyphAdvances.Ptr,
                GlyphOffsets = this._glyphOffsets.Ptr,
                FontFace = FontCache.GetFontFace(font).NativePointer,
                FontEmSize = 1f,
                IsSideways = Bool.False,
                BidiLevel = 0
            };
            // The colour is passed as its ARGB value to the shared brush.
            SolidBrush.SetColor(new ColorF((uint)color.ToArgb()));
            _context.DrawGlyphRun(Point2F.Empty, new IntPtr((void*)&glyphRun), SolidBrush, DirectWrite.MeasuringMode.Natural);
            _context.SetTransform(ref currentMatrix);
        }

        /// <summary>
        /// Same as DrawGlyphs, except the run is drawn sideways and a 90° rotation is applied
        /// before the flipped glyph matrix.
        /// </summary>
        internal unsafe override void DrawVertGlyphs(
            GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[] glyphUtf16, int length,
            Drawing.Color color, System.Numerics.Matrix3x2 matrix)
        {
            if (this._glyphIndices == null)
            {
                int len = Math.Max(length, DefaultRunLength);
                this._glyphIndices = new UshortMemBlock(len);
                this._glyphAdvances = new FloatMemBlock(len);
                this._glyphOffsets = new FloatMemBlock(len << 1);
            }
            else
            {
                this._glyphIndices.EnsureHasLength(length);
                this._glyphAdvances.EnsureHasLength(length);
                this._glyphOffsets.EnsureHasLength(length << 1);
            }

            for (int i = 0; i < length; i++)
            {
                this._glyphIndices[i] = glyphs[i];
                this._glyphAdvances[i] = glyphAdvances[i];
                this._glyphOffsets[(i << 1)] = 0f;
                this._glyphOffsets[(i << 1) + 1] = 0f;
            }

            Matrix3x2 currentMatrix = default(Matrix3x2);
            _context.GetTransform(ref currentMatrix);

            var m1 = new Matrix3x2(matrix.M11, matrix.M12, -matrix.M21, -matrix.M22, matrix.M31, matrix.M32);
            var m2 = Matrix3x2.Rotation(90f);
            // The rotation comes first and the flipped glyph matrix second, so glyphs are turned
            // in their own space before being placed.
            var glyphMatrix = Matrix3x2.Multiply(m2, m1);

            _context.SetTransform(ref glyphMatrix);

            var glyphRun = new DWRITE_GLYPH_RUN()
            {
                GlyphCount = length,
                GlyphIndices = this._glyphIndices.Ptr,
                GlyphAdvances = this._glyphAdvances.Ptr,
                GlyphOffsets = this._glyphOffsets.Ptr,
                FontFace = FontCache.GetFontFace(font).NativePointer,
                FontEmSize = 1f,
                IsSideways = Bool.True,
                BidiLevel = 0
            };
            SolidBrush.SetColor(new ColorF((uint)color.ToArgb()));
            _context.DrawGlyphRun(Point2F.Empty, new IntPtr((void*)&glyphRun), SolidBrush, DirectWrite.MeasuringMode.Natural);
            _context.SetTransform(ref currentMatrix);
        }

        /// <summary>
        /// Field order and types follow the native DWRITE_GLYPH_RUN layout, because a pointer to
        /// this struct is passed to DrawGlyphRun.
        /// </summary>
        private struct DWRITE_GLYPH_RUN
        {
            public IntPtr FontFace;
            public float FontEmSize;
            public int GlyphCount;
            public IntPtr GlyphIndices;
            public IntPtr GlyphAdvances;
            public IntPtr GlyphOffsets;
            public Bool IsSideways;
            public int BidiLevel;
        }
        #endregion
    }
}
