/*
 * Implements the library's drawing surface on a Direct2D device context, turning brush, pen, path,
 * clip, image, metafile, RTF and glyph calls into Direct2D, DirectWrite and WIC calls. Nested
 * wrappers adapt native bitmaps, metafiles, path geometries and clip regions to the interfaces the
 * base graphics class works with, and each calls back into the owning instance's context when
 * drawn or applied. Solid drawing shares one lazily created brush whose color is reset before each
 * use, and default-style pens are cached per dash style. BeginGetImage redirects the context to an
 * offscreen bitmap, and EndGetImage encodes it to PNG and then either restarts drawing or restores
 * the saved display target. Constructor flags record whether the factories, device and context
 * belong to this object, and disposal follows them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using C1.Util.Win;
using C1.Win;
using C1.Win.Interop;
using C1.Util.DX;
using C1.Util.DX.WIC;
using C1.Util.DX.Direct2D;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Imaging.Windows;
using Color = System.Drawing.Color;
using Matrix = C1.Win.Interop.Matrix;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;

namespace C1.Win.Document.Util
{
    /// <summary>
    /// Enables drawing onto a Direct2D device context.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public partial class C1DXGraphics : C1Graphics, IC1TextMeasurementContext, IC1DXTextLayoutOwner
    {
        #region DWRITE_GLYPH_RUN
        /// <summary>
        /// Managed mirror of the DirectWrite glyph run structure; DrawGlyphs and DrawVertGlyphs
        /// fill it on the stack and pass its address to DrawGlyphRun, so field order and types must
        /// stay in line with the native layout.
        /// </summary>
        struct DWRITE_GLYPH_RUN
        {
            public IntPtr FontFace;
            /// <summary>
            /// The glyph methods set this to 1, so the text matrix they receive carries the real
            /// font size.
            /// </summary>
            public float FontEmSize;
            public int GlyphCount;
            /// <summary>
            /// These three pointers point into unmanaged buffers owned by the graphics object; the
            /// offsets buffer holds two floats per glyph.
            /// </summary>
            public IntPtr GlyphIndices;
            public IntPtr GlyphAdvances;
            public IntPtr GlyphOffsets;
            public Bool IsSideways;
            public int BidiLevel;
        }
        #endregion

        #region NativeImage
        /// <summary>
        /// Base for the image wrappers returned by InternalCreateImage; InternalDrawImage casts
        /// back to this type, so only images created by this graphics class can be drawn with it.
        /// </summary>
        private abstract class NativeImage : INativeImage
        {
            #region ctor
            protected NativeImage()
            {
            }
            #endregion

            #region INativeImage members
            /// <summary>
            /// GetSize reports device-independent units at 96 per inch, whatever the source's own
            /// resolution.
            /// </summary>
            public abstract Size GetSize();
            public abstract void Dispose();
            public abstract void Draw(C1DXGraphics graphics, Rect dstRect);
            #endregion
        }
        #endregion

        #region DXBitmap
        /// <summary>
        /// Wraps a Direct2D bitmap created on this object's device context; the wrapper owns it and
        /// releases it in Dispose.
        /// </summary>
        private class DXBitmap : NativeImage
        {
            private C1.Util.DX.Direct2D.Bitmap _bitmap;

            #region ctor
            public DXBitmap(C1.Util.DX.Direct2D.Bitmap bitmap)
            {
                _bitmap = bitmap;
            }
            #endregion

            #region Public
            public override Size GetSize()
            {
                // Converts the pixel size to 96-per-inch units using the bitmap's own DPI: a 400
                // by 200 pixel bitmap at 192 DPI reports 200 by 100.
                float dpiX = 0, dpiY = 0;
                _bitmap.GetDpi(ref dpiX, ref dpiY);
                Size2L pixelSize = _bitmap.GetPixelSize();
                return new Size(96f * pixelSize.Width / dpiX, 96f * pixelSize.Height / dpiY);
            }
            public override void Dispose()
            {
                // Clearing the reference makes a second Dispose call do nothing.
                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
            }
            public override void Draw(C1DXGraphics graphics, Rect dstRect)
            {
                // Drawn at full opacity with linear interpolation, stretched to fill dstRect under
                // the context's current transform.
                graphics.Context.DrawBitmap(_bitmap, new RectF(dstRect), 1, C1.Util.DX.Direct2D.BitmapInterpolationMode.Linear);
            }
            #endregion
        }
        #endregion

        #region DXMetafileWin7
        /// <summary>
        /// Holds a GDI+ metafile for systems where the Direct2D GDI metafile path is not taken;
        /// drawing goes through DrawMetafileWin7, which rasterizes it.
        /// </summary>
        private class DXMetafileWin7 : NativeImage
        {
            private Metafile _metafile;

            #region ctor
            public DXMetafileWin7(MemoryStream metafileStream)
            {
                // GDI+ needs the stream kept open for the lifetime of an image loaded with
                // Image.FromStream, so the stream passed in must outlive this wrapper.
                _metafile = (Metafile)System.Drawing.Image.FromStream(metafileStream);
            }
            #endregion

            #region Public

            public override Size GetSize()
            {
                // Below 200 DPI on both axes the metafile's pixel size is taken as screen pixels
                // and rescaled by the screen's logical DPI: 960 pixels wide at 120 logical DPI
                // gives 960 / 120 * 96 = 768. At 200 DPI or more on either axis the pixel size is
                // returned unchanged.
                if (_metafile.HorizontalResolution < 200 && _metafile.VerticalResolution < 200)
                {
                    float dpiX, dpiY;
                    Utils.GetScreenLogicalDpi(out dpiX, out dpiY);
                    return new Size(
                        _metafile.Width / dpiX * 96,
                        _metafile.Height / dpiY * 96);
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
            /// <summary>
            /// Drawn with a transparent background, which lets DrawMetafileWin7 fall back to
            /// FillColor when one is set.
            /// </summary>
            public override void Draw(C1DXGraphics graphics, Rect dstRect)
            {
                graphics.DrawMetafileWin7(_metafile, dstRect, C1Colors.Transparent);
            }
            #endregion
        }
        #endregion

        #region DXMetafile
        /// <summary>
        /// Holds a Direct2D GDI metafile that the device context draws natively; used on systems
        /// reporting Windows 8 or later.
        /// </summary>
        private class DXMetafile : NativeImage
        {
            private GdiMetafile _metafile;
            /// <summary>
            /// Recording resolution supplied by the creator rather than read from the stream;
            /// GetSize uses it to scale the bounds.
            /// </summary>
            private float _metafileDpiX;
            private float _metafileDpiY;

            #region ctor
            public DXMetafile(Factory1 factory, MemoryStream metafileStream, float metafileDpiX, float metafileDpiY)
            {
                _metafile = factory.CreateGdiMetafile(metafileStream);
                _metafileDpiX = metafileDpiX;
                _metafileDpiY = metafileDpiY;
            }
            #endregion

            #region Public
            public override Size GetSize()
            {
                // For low-resolution recordings the bounds are divided by the screen logical DPI
                // and multiplied by the recording DPI and the system scale: 800 wide with 144
                // screen DPI, 96 recording DPI and scale 1.5 gives 800 / 144 * 96 * 1.5 = 800.
                // Otherwise the bounds are returned as they are.
                RectF rect = _metafile.GetBounds();
                if (_metafileDpiX < 200 && _metafileDpiY < 200)
                {
                    float screenLogicalDpiX, screenLogicalDpiY;
                    Utils.GetScreenLogicalDpi(out screenLogicalDpiX, out screenLogicalDpiY);

                    float systemScaleX, systemScaleY;
                    Utils.GetSystemResolutionScaleFactors(out systemScaleX, out systemScaleY);

                    return new Size(
                        rect.Width / screenLogicalDpiX * _metafileDpiX * systemScaleX,
                        rect.Height / screenLogicalDpiY * _metafileDpiY * systemScaleY);
                }
                else
                {
                    return new Size(rect.Width, rect.Height);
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
                // Builds a transform that scales the metafile bounds to dstRect and moves them to
                // its corner: bounds of 200 by 100 drawn into a 100 by 50 rectangle at (10, 20)
                // are scaled by 0.5 and offset by (10, 20).
                RectF srcRect = _metafile.GetBounds();

                Matrix3x2 transform = graphics._context.Transform;
                Matrix3x2 transform2 = new Matrix3x2((float)(dstRect.Width / srcRect.Width), 0.0f, 0.0f, (float)(dstRect.Height / srcRect.Height), (float)dstRect.X, (float)(dstRect.Y));
                // The fit is combined with the existing transform so page scaling still applies,
                // and the saved transform is put back after drawing so later calls are unaffected.
                transform2 = Matrix3x2.Multiply(ref transform2, ref transform);
                graphics._context.Transform = transform2;
                graphics._context.DrawGdiMetafile(_metafile);
                graphics._context.Transform = transform;
            }
            #endregion
        }
        #endregion

        #region ClipRegion
        /// <summary>
        /// Base for the regions made by CreateClipRegion. Set pushes a clip onto the Direct2D
        /// context and Remove pops it, so calls must be paired and nested in reverse order, as
        /// Direct2D requires for clips and layers.
        /// </summary>
        abstract class ClipRegion : IClipRegion
        {
            #region ctor
            protected ClipRegion()
            {
            }
            #endregion

            #region IClipRegion members
            /// <summary>
            /// The finalizer only runs Dispose(false); neither subclass here holds a native handle
            /// of its own, so finalization has nothing to free.
            /// </summary>
            ~ClipRegion()
            {
                Dispose(false);
            }
            public void Dispose()
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
            protected virtual void Dispose(bool disposing)
            {
            }
            #endregion

            #region Public
            public abstract void Set(C1DXGraphics graphics);
            public abstract void Remove(C1DXGraphics graphics);
            #endregion
        }
        #endregion

        #region RectClipRegion
        private class RectClipRegion : ClipRegion
        {
            private Rect _bounds;

            #region ctor
            public RectClipRegion(Rect bounds)
            {
                _bounds = bounds;
            }
            #endregion

            #region Overrides
            public override void Set(C1DXGraphics graphics)
            {
                // The rectangle is mapped through the current transform when pushed, and its edges
                // use per-primitive antialiasing.
                graphics._context.PushAxisAlignedClip(new RectF(_bounds), AntialiasMode.PerPrimitive);
            }
            public override void Remove(C1DXGraphics graphics)
            {
                // Pops the most recent axis-aligned clip, whichever region pushed it, so the
                // caller must keep push and pop order matched.
                graphics._context.PopAxisAlignedClip();
            }
            #endregion
        }
        #endregion

        #region PathClipRegion
        /// <summary>
        /// Clips to any path by pushing a layer whose geometric mask is the path geometry; Set
        /// casts to Path, so the path must come from CreatePath.
        /// </summary>
        private class PathClipRegion : ClipRegion
        {
            private IPath _path;

            #region ctor
            public PathClipRegion(IPath path)
            {
                _path = path;
            }
            #endregion

            #region Overrides
            /// <summary>
            /// Only drops the reference; the path stays owned by whoever created it and is not
            /// disposed here.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                _path = null;
            }
            public override void Set(C1DXGraphics graphics)
            {
                Path path = (Path)_path;
                // Content bounds limit the layer to the path's extent, and passing a null layer
                // leaves the device context to supply one.
                RectF contentBounds = path.PathGeometry.GetBounds();
                LayerParameters layerParam = new LayerParameters
                {
                    ContentBounds = contentBounds,
                    Opacity = 1.0f,
                    MaskTransform = Matrix3x2.Identity
                };
                layerParam.SetGeometricMask(path.PathGeometry);
                graphics._context.PushLayer(ref layerParam, null);
            }
            public override void Remove(C1DXGraphics graphics)
            {
                graphics._context.PopLayer();
            }
            #endregion
        }
        #endregion

        #region Path
        /// <summary>
        /// Adapter from IPath to a Direct2D path geometry made with this object's factory; fill,
        /// draw and clip code reach the geometry through the PathGeometry property.
        /// </summary>
        internal class Path : IPath
        {
            private PathGeometry _pathGeometry;

            #region ctor
            public Path(PathGeometry pathGeometry)
            {
                _pathGeometry = pathGeometry;
            }
            #endregion

            #region Public
            public IPathSink Open()
            {
                // Each call opens the geometry's sink. Direct2D allows one open per path geometry,
                // and the sink must be closed before the geometry is drawn or measured.
                return new PathSink(_pathGeometry.Open());
            }

            public Rect GetBounds(Matrix matrix)
            {
                // Copies the double matrix into a float Matrix3x2 in M11, M12, M21, M22, offset
                // order and returns the bounds of the transformed geometry.
                return _pathGeometry.GetBounds(
                    new Matrix3x2((float)matrix.M11, (float)matrix.M12, (float)matrix.M21, (float)matrix.M22,
                        (float)matrix.OffsetX, (float)matrix.OffsetY)).ToRect();
            }

            public void Dispose()
            {
                if (_pathGeometry != null)
                {
                    _pathGeometry.Dispose();
                    _pathGeometry = null;
                }
            }
            public PathGeometry PathGeometry
            {
                get { return _pathGeometry; }
            }
            #endregion
        }
        #endregion

        #region PathSink
        /// <summary>
        /// Forwards figure-building calls to a Direct2D geometry sink, narrowing double coordinates
        /// to float.
        /// </summary>
        internal class PathSink : IPathSink
        {
            private GeometrySinkNative _geometrySink;

            #region ctor
            public PathSink(GeometrySinkNative geometrySink)
            {
                _geometrySink = geometrySink;
            }
            #endregion

            #region Public
            public void SetFillMode(FillMode fillMode)
            {
                _geometrySink.SetFillMode(fillMode);
            }
            /// <summary>
            /// FigureBegin, FigureEnd, ArcSize and SweepDirection are passed or cast by numeric
            /// value, so the interop enums must keep the Direct2D numbering.
            /// </summary>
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
                // Each arc field is copied separately because the interop segment holds doubles
                // and the Direct2D segment floats; the rotation angle passes through unchanged.
                C1.Util.DX.Direct2D.ArcSegment s = default(C1.Util.DX.Direct2D.ArcSegment);
                s.ArcSize = (C1.Util.DX.Direct2D.ArcSize)arcSegment.ArcSize;
                s.Point.X = (float)arcSegment.Point.X;
                s.Point.Y = (float)arcSegment.Point.Y;
                s.RotationAngle = arcSegment.RotationAngle;
                s.Size.Width = (float)arcSegment.Size.Width;
                s.Size.Height = (float)arcSegment.Size.Height;
                s.SweepDirection = (C1.Util.DX.Direct2D.SweepDirection)arcSegment.SweepDirection;
                _geometrySink.AddArc(s);
            }
            public void AddLine(Point pointTo)
            {
                _geometrySink.AddLine(new Point2F((float)pointTo.X, (float)pointTo.Y));
            }
            /// <summary>
            /// Cubic segment: p1 and p2 are the control points and endPoint ends the curve.
            /// </summary>
            public void AddBeizer(Point p1, Point p2, Point endPoint)
            {
                BezierSegment s = default(BezierSegment);
                s.Point1 = new Point2F(p1);
                s.Point2 = new Point2F(p2);
                s.Point3 = new Point2F(endPoint);
                _geometrySink.AddBezier(s);
            }
            /// <summary>
            /// Quadratic segment: p1 is the control point and p2 the end point.
            /// </summary>
            public void AddQuadraticBeizer(Point p1, Point p2)
            {
                QuadraticBezierSegment s = default(QuadraticBezierSegment);
                s.Point1 = new Point2F(p1);
                s.Point2 = new Point2F(p2);
                _geometrySink.AddQuadraticBezier(s);
            }
            public void Close()
            {
                // Close completes the geometry; Dispose only releases the sink wrapper, and the
                // geometry stays with its Path.
                _geometrySink.Close();
            }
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

        #region DirectX2D context objects
        /// <summary>
        /// Context that every drawing call targets; DisposeDXResources and CleanUpContext set it to
        /// null, and InitContext supplies a new one.
        /// </summary>
        private DeviceContext _context;
        private Factory1 _factory;
        private C1.Util.DX.DirectWrite.Factory _dwFactory;
        private ImagingFactory2 _imagingFactory;
        private Device _device;
        /// <summary>
        /// Offscreen bitmap set by BeginGetImage; while it is non-null a capture is in progress.
        /// </summary>
        private Bitmap1 _targetImage;
        /// <summary>
        /// Target the context had before BeginGetImage, restored when the capture ends.
        /// </summary>
        private C1.Util.DX.Direct2D.Image _displayTarget;
        private float _printImagesScaleFactor = 1.0f;

        /// <summary>
        /// The factory used to create Direct2D resources.
        /// </summary>
        public Factory1 Factory
        {
            get { return _factory; }
        }
        /// <summary>
        /// Gets the device.
        /// </summary>
        public Device Device
        {
            get { return _device; }
        }
        /// <summary>
        /// The factory used to create WIC resources.
        /// </summary>
        public ImagingFactory2 ImagingFactory
        {
            get { return _imagingFactory; }
        }
        /// <summary>
        /// Gets the DX device context.
        /// </summary>
        public DeviceContext Context
        {
            get { return _context; }
        }
        /// <summary>
        /// The factory used to create DirectWrite resources.
        /// </summary>
        public C1.Util.DX.DirectWrite.Factory DWFactory
        {
            get { return _dwFactory; }
        }
        /// <summary>
        /// Gets <see cref="SolidColorBrush"/> with string color.
        /// </summary>
        public SolidColorBrush SolidBrush
        {
            get
            {
                // Created in white on first use against the current context; every caller sets its
                // color before drawing, so the color left by an earlier call never carries over.
                if (_solidBrush == null)
                {
                    _solidBrush = SolidColorBrush.Create(_context, ColorF.White);
                }
                return _solidBrush;
            }
        }
        /// <summary>
        /// Gets <see cref="StrokeStyle"/> for the <see cref="DashStyle.Solid"/> line style.
        /// </summary>
        public StrokeStyle SolidPen
        {
            get
            {
                // Comes from the per-dash-style cache, so callers must not dispose it.
                return GetPen(DashStyle.Solid);
            }
        }
        #endregion

        #region IC1RendererServices overrides

        /// <summary>
        /// Gets the current <see cref="C1.Win.Interop.Matrix"/> of this C1DXGraphics object
        /// or sets a new <see cref="C1.Win.Interop.Matrix"/> object for this C1DXGraphics object to use.
        /// </summary>
        public override Matrix Transform
        {
            get
            {
                // Maps between Direct2D's float 3x2 matrix and the double Matrix, with M31 and M32
                // as the offsets; the setter narrows each value to float.
                Matrix3x2 t = _context.Transform;
                return new Matrix(t.M11, t.M12, t.M21, t.M22, t.M31, t.M32);
            }
            set
            {
                Matrix3x2 t = new Matrix3x2((float)value.M11, (float)value.M12, (float)value.M21, (float)value.M22,
                        (float)value.OffsetX, (float)value.OffsetY);
                _context.Transform = t;
            }
        }
        /// <summary>
        /// Gets the horizontal resolution of the current <see cref="C1DXGraphics"/> object.
        /// </summary>
        public override double DpiX
        {
            // Coordinates are device-independent units at 96 per inch, so both resolutions are
            // fixed; device DPI lives in the context and its bitmaps.
            get { return 96; }
        }
        /// <summary>
        /// Gets the vertical resolution of the current <see cref="C1DXGraphics"/> object.
        /// </summary>
        public override double DpiY
        {
            get { return 96; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the context is GDI-compatible.
        /// </summary>
        public bool GdiCompatibleContext
        {
            get
            {
                // When set, DrawMetafileWin7 draws GDI+ metafiles straight to the context's DC
                // instead of through offscreen bitmaps, so the context must support GDI interop.
                return _gdiCompatibleContext;
            }
            set
            {
                _gdiCompatibleContext = value;
            }
        }
        /// <summary>
        /// Gets or sets the color used as the background of metafiles that have no background color.
        /// </summary>
        public ColorF FillColor
        {
            get
            {
                // Empty means none; DrawMetafileWin7 uses this color only when the background it
                // is given is not visible.
                return _fillColor;
            }
            set
            {
                _fillColor = value;
            }
        }
        /// <summary>
        /// Gets or sets the scale factor for images when printing.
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

        #region Protected
        /// <summary>
        /// Releases all unmanaged resources used by the current <see cref="C1DXGraphics"/> object and, optionally,
        /// releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first. Then any capture in progress is ended with EndDraw and, if
            // that succeeds and the context is not owned here, the saved display target is put
            // back before the Direct2D resources are released.
            base.Dispose(disposing);
            if (disposing)
            {
                // make sure the image is encoded
                if (_targetImage != null)
                {
                    if (_context.EndDraw(true))
                    {
                        // restore target bitmap to print onto the screen
                        if (!_disposeDeviceContext)
                        {
                            _context.SetTarget(_displayTarget);
                        }
                    }
                }
                DisposeDXResources();

                // The unmanaged glyph buffers filled by DrawGlyphs and DrawVertGlyphs are freed
                // here.
                if (_glyphIndices != null)
                {
                    _glyphIndices.Dispose();
                    _glyphIndices = null;
                }

                if (_glyphAdvances != null)
                {
                    _glyphAdvances.Dispose();
                    _glyphAdvances = null;
                }

                if (_glyphOffsets != null)
                {
                    _glyphOffsets.Dispose();
                    _glyphOffsets = null;
                }

                // The font cache supplies the DirectWrite font faces used for glyph runs.
                if (FontCache != null)
                {
                    FontCache.Dispose();
                    FontCache = null;
                }
            }
        }
        /// <summary>
        /// Fills the interior of an ellipse with a <see cref="C1Brush"/>.
        /// </summary>
        /// <param name="brush">
        /// Specifies the <see cref="C1Brush"/> object that determines the color, texture, or pattern to paste to the ellipse.
        /// </param>
        /// <param name="bounds">Specifies a rectangle structure indicating the bounds of the ellipse to fill.</param>
        protected override void InternalFillEllipse(C1Brush brush, Rect bounds)
        {
            // Direct2D ellipses are a center plus radii: bounds (10, 10, 40, 20) give center (30,
            // 20) with radii 20 and 10.
            float rx = (float)bounds.Width / 2;
            float ry = (float)bounds.Height / 2;
            var circle = new C1.Util.DX.Direct2D.Ellipse(new Point2F((float)bounds.X + rx, (float)bounds.Y + ry), rx, ry);
            // Only linear and radial gradient brushes are handled. Each builds a temporary
            // Direct2D brush and stop collection for these bounds, fills, and disposes both; any
            // other brush type throws ArgumentException.
            C1LinearBrush linearBrush = brush as C1LinearBrush;
            if (linearBrush != null)
            {
                C1.Util.DX.Direct2D.LinearGradientBrush d2dBrush;
                C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops;
                GetLinearBrush(linearBrush, bounds, out d2dBrush, out d2dGradientStops);
                _context.FillEllipse(circle, d2dBrush);
                d2dBrush.Dispose();
                d2dGradientStops.Dispose();
                return;
            }
            C1RadialBrush radialBrush = brush as C1RadialBrush;
            if (radialBrush != null)
            {
                RadialGradientBrush d2dBrush;
                C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops;
                GetRadialBrush(radialBrush, bounds, out d2dBrush, out d2dGradientStops);
                _context.FillEllipse(circle, d2dBrush);
                d2dBrush.Dispose();
                d2dGradientStops.Dispose();
                return;
            }
            throw new ArgumentException("brush");
        }
        /// <summary>
        /// Fills the interior of a rectangle with a specified <see cref="C1Brush"/>.
        /// </summary>
        /// <param name="brush">Specifies the <see cref="C1Brush"/> object that determines the color, texture, or pattern to paste to the ellipse.</param>
        /// <param name="bounds">Specifies a rectangle structure indicating the bounds of the rectangle to fill.</param>
        protected override void InternalFillRectangle(C1Brush brush, Rect bounds)
        {
            // The gradient is laid out relative to the rectangle being filled, so one brush
            // stretches to whatever size is filled.
            C1LinearBrush linearBrush = brush as C1LinearBrush;
            if (linearBrush != null)
            {
                C1.Util.DX.Direct2D.LinearGradientBrush d2dBrush;
                C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops;
                GetLinearBrush(linearBrush, bounds, out d2dBrush, out d2dGradientStops);
                _context.FillRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), d2dBrush);
                d2dBrush.Dispose();
                d2dGradientStops.Dispose();
                return;
            }
            C1RadialBrush radialBrush = brush as C1RadialBrush;
            if (radialBrush != null)
            {
                RadialGradientBrush d2dBrush;
                C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops;
                GetRadialBrush(radialBrush, bounds, out d2dBrush, out d2dGradientStops);
                _context.FillRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), d2dBrush);
                d2dBrush.Dispose();
                d2dGradientStops.Dispose();
                return;
            }
            throw new ArgumentException("brush");
        }
        /// <summary>
        /// Fills a closed path with the specified brush.
        /// </summary>
        /// <param name="brush">Specifies the <see cref="C1Brush"/> object that determines the color, pattern, or texture to paste to the path.</param>
        /// <param name="path">Specifies the <see cref="Path"/> object to fill.</param>
        protected override void InternalFillPath(C1Brush brush, IPath path)
        {
            C1LinearBrush linearBrush = brush as C1LinearBrush;
            if (linearBrush != null)
            {
                C1.Util.DX.Direct2D.LinearGradientBrush d2dBrush;
                C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops;
                // The gradient is sized from the path's untransformed bounds, so it spans the
                // path's own extent.
                C1.Util.DX.Direct2D.PathGeometry pathGeometry = (path as Path).PathGeometry;
                RectF pathBounds = pathGeometry.GetBounds();
                GetLinearBrush(linearBrush, new Rect(pathBounds.X, pathBounds.Y, pathBounds.Width, pathBounds.Height), out d2dBrush, out d2dGradientStops);
                _context.FillGeometry(pathGeometry, d2dBrush);
                d2dBrush.Dispose();
                d2dGradientStops.Dispose();
                return;
            }
            C1RadialBrush radialBrush = brush as C1RadialBrush;
            if (radialBrush != null)
            {
                RadialGradientBrush d2dBrush;
                C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops;
                RectF pathBounds = (path as Path).PathGeometry.GetBounds();
                GetRadialBrush(radialBrush, new Rect(pathBounds.X, pathBounds.Y, pathBounds.Width, pathBounds.Height), out d2dBrush, out d2dGradientStops);
                _context.FillGeometry((path as Path).PathGeometry, d2dBrush);
                d2dBrush.Dispose();
                d2dGradientStops.Dispose();
                return;
            }
            throw new ArgumentException("brush");
        }
        /// <summary>
        /// Draws a line connecting two sets of coordinates.
        /// </summary>
        /// <param name="x1">The x-coordinate of the first point for the line.</param>
        /// <param name="y1">The y-coordinate of the first point for the line.</param>
        /// <param name="x2">The x-coordinate of the second point for the line.</param>
        /// <param name="y2">The y-coordinate of the second point for the line.</param>
        /// <param name="lineColor">Specifies the color that will be used on drawing.</param>
        /// <param name="lineWidth">The width of the line.</param>
        /// <param name="penStyle">Specifies a pen style value to apply while drawing the line.</param>
        protected override void InternalDrawLine(double x1, double y1, double x2, double y2,
            Color lineColor, double lineWidth, PenStyle penStyle)
        {
            // Default-style pens come from the per-dash-style cache and are kept; any other style
            // gets a fresh stroke style that is disposed right after the draw.
            SolidBrush.SetColor(new ColorF(lineColor));
            if (IsPenStyleDefault(penStyle))
            {
                _context.DrawLine(new Point2F((float)x1, (float)y1), new Point2F((float)x2, (float)y2), SolidBrush, (float)lineWidth, GetPen(penStyle.DashStyle));
            }
            else
            {
                StrokeStyle pen = CreatePen(penStyle);
                _context.DrawLine(new Point2F((float)x1, (float)y1), new Point2F((float)x2, (float)y2), SolidBrush, (float)lineWidth, pen);
                pen.Dispose();
            }
        }
        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        protected override void InternalDrawEllipse(Rect bounds, Color color, double lineWidth, PenStyle penStyle)
        {
            SolidBrush.SetColor(new ColorF(color));
            // Center and radii are derived as in InternalFillEllipse, and Direct2D centers the
            // stroke on that outline.
            float rx = (float)bounds.Width / 2;
            float ry = (float)bounds.Height / 2;
            if (IsPenStyleDefault(penStyle))
            {
                _context.DrawEllipse(new C1.Util.DX.Direct2D.Ellipse(new Point2F((float)bounds.X + rx, (float)bounds.Y + ry), rx, ry), SolidBrush, (float)lineWidth, GetPen(penStyle.DashStyle));
            }
            else
            {
                StrokeStyle pen = CreatePen(penStyle);
                _context.DrawEllipse(new C1.Util.DX.Direct2D.Ellipse(new Point2F((float)bounds.X + rx, (float)bounds.Y + ry), rx, ry), SolidBrush, (float)lineWidth, pen);
                pen.Dispose();
            }
        }
        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="bounds">Specifies a Rectangle structure that represents the rectangle to draw.</param>
        /// <param name="color">Specifies the color that will be used to draw.</param>
        /// <param name="lineWidth">The width of the line used to draw the rectangle.</param>
        /// <param name="penStyle">Specifies a pen style value to apply while drawing the rectangle.</param>
        protected override void InternalDrawRectangle(Rect bounds, Color color, double lineWidth, PenStyle penStyle)
        {
            SolidBrush.SetColor(new ColorF(color));
            if (IsPenStyleDefault(penStyle))
            {
                _context.DrawRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), SolidBrush, (float)lineWidth, GetPen(penStyle.DashStyle));
            }
            else
            {
                StrokeStyle pen = CreatePen(penStyle);
                _context.DrawRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), SolidBrush, (float)lineWidth, pen);
                pen.Dispose();
            }
        }

        /// <summary>
        /// Draws a path.
        /// </summary>
        /// <param name="path">Specifies the <see cref="IPath"/> to draw.</param>
        /// <param name="color">Specifies a color that will be used on drawing.</param>
        /// <param name="lineWidth">The thickness of the stroke.</param>
        /// <param name="penStyle">Specifies a pen style value to apply while drawing the path.</param>
        protected override void InternalDrawPath(IPath path, Color color, double lineWidth, PenStyle penStyle)
        {
            SolidBrush.SetColor(new ColorF(color));
            if (IsPenStyleDefault(penStyle))
            {
                // Needs a Path from CreatePath, whose geometry is stroked with the shared brush.
                _context.DrawGeometry((path as Path).PathGeometry, SolidBrush, (float)lineWidth, GetPen(penStyle.DashStyle));
            }
            else
            {
                StrokeStyle pen = CreatePen(penStyle);
                _context.DrawGeometry((path as Path).PathGeometry, SolidBrush, (float)lineWidth, pen);
                pen.Dispose();
            }
        }
        /// <summary>
        /// Sets the clipping region of this C1DXGraphics to the current clipping region.
        /// </summary>
        /// <param name="clipRegion">Specifies the <see cref="IClipRegion"/> to add to the current clip region.</param>
        /// <remarks>
        /// To remove this clip, the InternalRemoveClip method should be called.
        /// </remarks>
        protected override void InternalSetClip(IClipRegion clipRegion)
        {
            (clipRegion as ClipRegion).Set(this);
        }
        /// <summary>
        /// Removes the last clip region from the stack.
        /// </summary>
        /// <param name="clipRegion">Specifies the <see cref="IClipRegion"/> to remove to the current clip region.</param>
        protected internal override void InternalRemoveClip(IClipRegion clipRegion)
        {
            (clipRegion as ClipRegion).Remove(this);
        }
        /// <summary>
        /// Create a native image from the specified bitmap.
        /// </summary>
        internal override INativeImage InternalCreateImage(GrapeCity.Documents.Imaging.GcBitmap image)
        {
            // The bitmap is converted to a Direct2D bitmap on this context, and the wrapper owns
            // the result.
            return new DXBitmap(GrapeCity.Documents.Imaging.GcBitmapExt.ToD2DBitmap(image, _context));
        }
        /// <summary>
        /// Create a native image from the specified image.
        /// </summary>
        internal override INativeImage InternalCreateImage(C1Image image)
        {
            // EMF images become Direct2D GDI metafiles on systems reporting Windows 8 or later,
            // using the DPI stored with the image; older systems keep a GDI+ metafile and
            // rasterize it when drawn.
            if (image.Format == C1ImageFormat.Emf)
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

            // Other formats are decoded with WIC from the first frame only and converted to 32-bit
            // premultiplied BGRA, the layout the Direct2D bitmap is created with. The decoder,
            // frame and converter are disposed when the block ends, after the Direct2D bitmap has
            // copied the pixels.
            using (BitmapDecoder bitmapDecoder = BitmapDecoder.Create(_imagingFactory, image.GetData(), DecodeOptions.CacheOnDemand))
            using (BitmapFrameDecode bitmapSource = bitmapDecoder.GetFrame(0))
            using (FormatConverter d2dFormatConv = FormatConverter.Create(_imagingFactory))
            {
                d2dFormatConv.Initialize(bitmapSource, C1.Util.DX.WIC.PixelFormat.Format32bppPBGRA,
                    BitmapDitherType.DitherTypeNone, null, 0, BitmapPaletteType.PaletteTypeCustom);
                // read resolution
                double imgDpiX = 0;
                double imgDpiY = 0;
                // The source DPI is carried into the Direct2D bitmap, so DXBitmap.GetSize reports
                // the image's physical size rather than its pixel count.
                d2dFormatConv.GetResolution(ref imgDpiX, ref imgDpiY);
                BitmapProperties d2dBitmapProps = new BitmapProperties(PremultipliedPixelFormat, (float)imgDpiX, (float)imgDpiY);
                C1.Util.DX.Direct2D.Bitmap bmp = _context.CreateBitmapFromWicBitmap(d2dFormatConv, d2dBitmapProps);
                // While printing, the pixels are copied into a Bitmap1 created with the Target
                // option, and the first bitmap is released.
                if (Printing)
                {
                    var printingBitmapProps = new BitmapProperties1(PremultipliedPixelFormat, (float)imgDpiX, (float)imgDpiY, BitmapOptions.Target);
                    var printingBmp = Bitmap1.Create(_context, bmp.GetPixelSize(), printingBitmapProps);
                    printingBmp.CopyFromBitmap(bmp);
                    bmp.Dispose();
                    return new DXBitmap(printingBmp);
                }
                return new DXBitmap(bmp);
            }
        }

        /// <summary>
        /// Draws a native image to the specified rectangle.
        /// </summary>
        /// <param name="image">Specifies the <see cref="INativeImage"/> to draw.</param>
        /// <param name="dstRect">Specifies the destination rectangle</param>
        internal override void InternalDrawImage(INativeImage image, Rect dstRect)
        {
            (image as NativeImage).Draw(this, dstRect);
        }
        #endregion

        #region IC1DXGraphicsServices implementation
        /// <summary>
        /// Sets the rendering context.
        /// </summary>
        /// <param name="context">Direct2D context.</param>
        public void InitContext(DeviceContext context)
        {
            // Only swaps the reference; the previous context is neither ended nor disposed.
            _context = context;
        }
        /// <summary>
        /// Releases Direct2D resources used by this object.
        /// </summary>
        public void CleanUpContext()
        {
            // make sure the image is encoded
            if (_targetImage != null)
            {
                // If a capture is still open, drawing is ended and the display target restored as
                // in Dispose, then the saved target and capture bitmap are released. The context
                // reference is dropped in every case.
                if (_context.EndDraw(true))
                {
                    // restore target bitmap to print onto the screen
                    if (!_disposeDeviceContext)
                    {
                        _context.SetTarget(_displayTarget);
                    }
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
        /// Initializes drawing a bitmap of the specified size and begins drawing.
        /// </summary>
        /// <param name="pixelSize">The size of the bitmap in pixels.</param>
        /// <param name="dpi">The horizontal and vertical resolution of the bitmap.</param>
        public void BeginGetImage(Size pixelSize, Point dpi)
        {
            // One capture at a time: a second BeginGetImage before EndGetImage throws.
            if (_targetImage != null)
            {
                throw new InvalidOperationException();
            }
            var bitmapProperties = new BitmapProperties1(PremultipliedPixelFormat, (float)dpi.X, (float)dpi.Y, BitmapOptions.Target);
            // Pixel size rounds half up and never drops below one: 99.6 becomes 100 and 0.2
            // becomes 1.
            Size2L targetSize = new Size2L(Math.Max((int)(pixelSize.Width + 0.5), 1), Math.Max((int)(pixelSize.Height + 0.5), 1));
            _targetImage = Bitmap1.Create(_context, targetSize, bitmapProperties);

            // save the current display device context
            _displayTarget = _disposeDeviceContext ? null : _context.GetTarget();

            // redirect current drawing to the bitmap
            _context.SetTarget(_targetImage);

            // Drawing starts on the new target, which is cleared to transparent, so everything
            // until EndGetImage lands in the bitmap.
            _context.BeginDraw();
            _context.Clear(null);
        }
        /// <summary>
        /// Ends drawing and returns the current bitmap as a PNG image.
        /// </summary>
        /// <param name="beginNextGetImage">Specifies whether to call the BeginDraw method again for future rendering.</param>
        /// <returns>Returns a <see cref="C1Image"/> object specifying the bitmap.</returns>
        public C1Image EndGetImage(bool beginNextGetImage)
        {
            // EndGetImage without a matching BeginGetImage throws.
            if (_targetImage == null)
            {
                throw new InvalidOperationException();
            }
            // If EndDraw fails, all Direct2D resources are released, including the factories when
            // owned, and null is returned; the object cannot draw afterwards.
            if (!_context.EndDraw(true))
            {
                // most likely the device was lost
                DisposeDXResources();
                return null;
            }

            // Encodes the target bitmap to PNG in memory: a WIC stream wraps the MemoryStream, the
            // encoder gets one frame, and a Direct2D image encoder writes the bitmap into it.
            // Frame and encoder are committed before being disposed so that the stream holds the
            // complete image.
            Guid containerFormat = ContainerFormatGuids.Png;
            MemoryStream stream = new MemoryStream();
            C1.Util.DX.Storage.WicStream d=C1.Util.DX.Storage.WicStream.Create(_imagingFactory, stream);
            var encoder = BitmapEncoder.Create(_imagingFactory, containerFormat);

            encoder.Initialize(d);

            BitmapFrameEncode frame = encoder.CreateNewFrame(null);
            frame.Initialize(null);

            ImageEncoder ie = ImageEncoder.Create(_imagingFactory, _device);

            ie.WriteFrame(_targetImage, frame);

            frame.Commit();
            encoder.Commit();

            ie.Dispose();
            frame.Dispose();
            encoder.Dispose();
            d.Dispose();

            // With beginNextGetImage the same target stays active and drawing restarts for another
            // capture of the same size; otherwise the display target is restored and the capture
            // bitmap released.
            if (beginNextGetImage)
            {
                _context.BeginDraw();
            }
            else
            {
                // restore target bitmap to print onto the screen
                _context.SetTarget(_displayTarget);

                if (_displayTarget != null)
                {
                    _displayTarget.Dispose();
                    _displayTarget = null;
                }

                _targetImage.Dispose();
                _targetImage = null;
            }

            // The returned image wraps the memory stream holding the encoded PNG.
            return new C1Image(stream, C1ImageFormat.Png);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Creates and returns a rectangular clipping region object.
        /// </summary>
        /// <param name="bounds">The rectangle bounds for the clipping area.</param>
        /// <returns>Newly created clipping region object which can be used to clip the any geometry.</returns>
        public override IClipRegion CreateClipRegion(Rect bounds)
        {
            // The region stores only the rectangle; nothing is pushed until InternalSetClip calls
            // Set.
            return new RectClipRegion(bounds);
        }

        /// <summary>
        /// Creates and returns a clipping region object defined by a path.
        /// </summary>
        /// <param name="graphicsPath"><see cref="IPath"/> object which should be used as the clipping path.</param>
        /// <returns>Clipping region object which could clip any geometry.</returns>
        public override IClipRegion CreateClipRegion(IPath graphicsPath)
        {
            // The path is stored by reference, so it must stay alive and unchanged while the
            // region is in use.
            return new PathClipRegion(graphicsPath);
        }
        /// <summary>
        /// Creates and returns a new <see cref="IPath"/>.
        /// </summary>
        /// <returns>Newly created path object.</returns>
        public override IPath CreatePath()
        {
            // New geometries come from this object's factory and are filled through Open before
            // use.
            var geometry = PathGeometry.Create(_factory);
            return new Path(geometry);
        }
        /// <summary>
        /// Fills the interior of a path with a specified color.
        /// </summary>
        /// <param name="color">
        /// Specifies the color to paste to the path.
        /// </param>
        /// <param name="path">Specifies the <see cref="Path"/> object to fill.</param>
        public override void FillPath(Color color, IPath path)
        {
            // Solid fills reuse the shared brush after setting its color.
            SolidBrush.SetColor(new ColorF(color));
            _context.FillGeometry((path as Path).PathGeometry, SolidBrush);
        }
        /// <summary>
        /// Fills the interior of a rectangle with a specified color.
        /// </summary>
        /// <param name="color">Specifies the color to paste to the rectangle.</param>
        /// <param name="bounds">Specifies a Rectangle structure that represents the rectangle to fill.</param>
        public override void FillRectangle(Color color, Rect bounds)
        {
            SolidBrush.SetColor(new ColorF(color));
            _context.FillRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), SolidBrush);
        }
        /// <summary>
        /// Fills the interior of an ellipse with specified color.
        /// </summary>
        /// <param name="color">Specifies the color to paste to the ellipse.</param>
        /// <param name="bounds">Specifies the bounds of the ellipse to fill.</param>
        public override void FillEllipse(Color color, Rect bounds)
        {
            SolidBrush.SetColor(new ColorF(color));
            float rx = (float)bounds.Width / 2;
            float ry = (float)bounds.Height / 2;
            _context.FillEllipse(new C1.Util.DX.Direct2D.Ellipse(new Point2F((float)bounds.X + rx, (float)bounds.Y + ry), rx, ry), SolidBrush);
        }
        /// <summary>
        /// Creates a <see cref="C1TextLayout"/> used to measure and draw text.
        /// </summary>
        /// <returns>A <see cref="C1TextLayout"/> object. </returns>
        public override C1TextLayout CreateTextLayout()
        {
            // Each call creates a new layout bound to this graphics object.
            return new C1DXTextLayout(this);
        }
        /// <summary>
        /// Outputs a RTF string within the given font and bounding rectangle.
        /// </summary>
        /// <remarks>
        /// The RTF string is converted into a metafile which is then drawn into the bounding rectangle.
        /// </remarks>
        public override void DrawRtf(Graphics measurementGraphics, string rtf, int firstCharIndex, int length, Rect bounds, bool detectUrls, Color backColor)
        {
            // On systems reporting Windows 8 or later the RTF is rendered to metafile bytes and
            // drawn as a Direct2D GDI metafile scaled to bounds, and null bytes draw nothing.
            // Otherwise a GDI+ metafile is drawn through DrawMetafileWin7, the only path that uses
            // backColor.
            if (IsWindows8_0OrHigher)
            {
                byte[] bytes = C1RichText.GetRtfMetafileBytes(measurementGraphics, rtf, firstCharIndex, length, bounds, detectUrls);
                if (bytes != null)
                {
                    // The measurement graphics' DPI becomes the recording resolution, which only
                    // GetSize reads; Draw scales the metafile bounds to the given rectangle.
                    using (MemoryStream metafileStream = new MemoryStream(bytes))
                    using (DXMetafile metafile = new DXMetafile(_factory, metafileStream, measurementGraphics.DpiX, measurementGraphics.DpiY))
                    {
                        metafile.Draw(this, bounds);
                    }
                }
            }
            else
            {
                using (Metafile metafile = C1RichText.GetRtfMetafile(measurementGraphics, rtf, firstCharIndex, length, bounds, detectUrls))
                {
                    DrawMetafileWin7(metafile, bounds, backColor);
                }
            }
        }
        public override void SetSmoothingMode(SmoothingMode mode)
        {
            // AntiAlias and HighQuality map to per-primitive antialiasing; Default, HighSpeed and
            // None map to aliased. Any other value leaves the mode unchanged.
            switch (mode)
            {
                case SmoothingMode.AntiAlias:
                case SmoothingMode.HighQuality:
                    _context.SetAntialiasMode(AntialiasMode.PerPrimitive);
                    break;
                case SmoothingMode.Default:
                case SmoothingMode.HighSpeed:
                case SmoothingMode.None:
                    _context.SetAntialiasMode(AntialiasMode.Aliased);
                    break;
            }
        }

        public override SmoothingMode GetSmoothingMode()
        {
            // Only two values come back, so HighQuality reads back as AntiAlias and HighSpeed as
            // None.
            AntialiasMode mode = _context.GetAntialiasMode();
            switch (mode)
            {
                case AntialiasMode.PerPrimitive:
                    return SmoothingMode.AntiAlias;
                default:
                    return SmoothingMode.None;
            }
        }
        #endregion

        static C1DXGraphics()
        {
            // The OS version checks run once for the type and are kept in static read-only fields.
            C1DXGraphics.IsWindows8_0OrHigher = Utils.IsWindows8_0OrHigher();
            C1DXGraphics.IsWindows8_1OrHigher = Utils.IsWindows8_1OrHigher();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DXGraphics"/> class using direct2d context, D2D device and
        /// D2D, DirectWrite, and WIC factories. The resources are not disposed upon destruction.
        /// </summary>
        /// <param name="context">Direct2D context.</param>
        /// <param name="device">Direct2D device.</param>
        /// <param name="factory">Direct2D factory.</param>
        /// <param name="imagingFactory">WIC factory.</param>
        /// <param name="dwFactory">DirectWrite factory.</param>
        public C1DXGraphics(DeviceContext context, Device device, Factory1 factory, ImagingFactory2 imagingFactory, C1.Util.DX.DirectWrite.Factory dwFactory)
        {
            // Context, device and factories come from the caller and are not owned;
            // DisposeDXResources only clears these references.
            _context = context;
            _device = device;
            // Both constructors leave this false, so the caller keeps ownership of the context and
            // device.
            _disposeDeviceContext = false;

            _disposeFactories = false;
            _factory = factory;
            _dwFactory = dwFactory;
            _imagingFactory = imagingFactory;

            Init();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DXGraphics"/> class using direct2d context and device.
        /// The factories are created by this object and disposed upon destruction.
        /// </summary>
        /// <param name="context">Direct2D context.</param>
        /// <param name="device">Direct2D device.</param>
        public C1DXGraphics(DeviceContext context, Device device)
        {
            _context = context;
            _device = device;
            _disposeDeviceContext = false;

            // The factories are created here and owned, so DisposeDXResources disposes them; the
            // context and device stay the caller's.
            _disposeFactories = true;

            // The Factory1 interface is taken from the context's own factory, so paths and stroke
            // styles come from the same factory as the context; the temporary wrapper is released
            // when the block ends.
            using (C1.Util.DX.Direct2D.Factory factory = _context.GetFactory())
            {
                _factory = factory.QueryInterface<Factory1>();
            }
            _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
            _imagingFactory = ImagingFactory2.Create();

            Init();
        }

        private void Init()
        {
            // Both constructors call this after the context, device and factories are assigned.
            m_TextLayout = (C1DXTextLayout)this.CreateTextLayout();
            FontCache = new FontCache();
        }

        /// <summary>
        /// Builds a one-off stroke style from a PenStyle, which the caller disposes after the draw.
        /// Caps are cast by numeric value, a Miter join maps to Direct2D MiterOrBevel, and join
        /// values outside the three cases keep the property's default.
        /// </summary>
        private StrokeStyle CreatePen(PenStyle penStyle)
        {
            StrokeStyleProperties strokeStyleProps = new StrokeStyleProperties
            {
                StartCap = (C1.Util.DX.Direct2D.CapStyle)penStyle.StartCap,
                EndCap = (C1.Util.DX.Direct2D.CapStyle)penStyle.EndCap,
                DashCap = (C1.Util.DX.Direct2D.CapStyle)penStyle.DashCap
            };
            switch (penStyle.LineJoin)
            {
                case LineJoin.Bevel:
                    strokeStyleProps.LineJoin = C1.Util.DX.Direct2D.LineJoin.Bevel;
                    break;
                case LineJoin.Miter:
                    strokeStyleProps.LineJoin = C1.Util.DX.Direct2D.LineJoin.MiterOrBevel;
                    break;
                case LineJoin.Round:
                    strokeStyleProps.LineJoin = C1.Util.DX.Direct2D.LineJoin.Round;
                    break;
            }
            strokeStyleProps.MiterLimit = penStyle.MiterLimit;
            strokeStyleProps.DashOffset = penStyle.DashOffset;
            // A custom dash pattern takes precedence over DashStyle and is passed as the dash
            // array with the Custom style; otherwise the named style is used, and any unlisted
            // style draws solid.
            if (penStyle.DashPattern != null)
            {
                strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.Custom;
                return StrokeStyle.Create(_factory, ref strokeStyleProps, penStyle.DashPattern);
            }
            switch (penStyle.DashStyle)
            {
                case DashStyle.Dash:
                    strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.Dash;
                    break;
                case DashStyle.DashDot:
                    strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.DashDot;
                    break;
                case DashStyle.DashDotDot:
                    strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.DashDotDot;
                    break;
                case DashStyle.Dot:
                    strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.Dot;
                    break;
                default:
                    strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.Solid;
                    break;
            }
            return StrokeStyle.Create(_factory, ref strokeStyleProps);
        }

        private StrokeStyle GetPen(DashStyle lineStyle)
        {
            // The cache slot is the dash style's integer value minus one, in an array one shorter
            // than the enum. Each slot is created once and reused until DisposeDXResources; a
            // style not matched by the switch throws NotImplementedException when its slot is
            // empty.
            StrokeStyle pen = _pens[(int)lineStyle - 1];
            if (pen == null)
            {
                // Join, miter limit and dash cap here are the values IsPenStyleDefault checks for.
                StrokeStyleProperties strokeStyleProps = new StrokeStyleProperties
                {
                    LineJoin = C1.Util.DX.Direct2D.LineJoin.Miter,
                    MiterLimit = 10,
                    DashCap = C1.Util.DX.Direct2D.CapStyle.Square
                };
                switch (lineStyle)
                {
                    case DashStyle.Dash:
                        strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.Dash;
                        break;
                    case DashStyle.DashDot:
                        strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.DashDot;
                        break;
                    case DashStyle.DashDotDot:
                        strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.DashDotDot;
                        break;
                    case DashStyle.Dot:
                        strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.Dot;
                        break;
                    case DashStyle.Solid:
                        strokeStyleProps.DashStyle = C1.Util.DX.Direct2D.DashStyle.Solid;
                        break;
                    default:
                        throw new NotImplementedException();
                }
                pen = StrokeStyle.Create(_factory, ref strokeStyleProps);
                _pens[(int)lineStyle - 1] = pen;
            }
            return pen;
        }

        private C1.Util.DX.Direct2D.GradientStopCollection CreateGradientStops(GradientStopCollection gradientStops)
        {
            // Each stop's position and color are copied in order; the collection interpolates with
            // gamma 2.2 and clamps outside the stop range.
            var stops = new C1.Util.DX.Direct2D.GradientStop[gradientStops.Count];
            for (int i = 0; i < stops.Length; i++)
            {
                stops[i] = new C1.Util.DX.Direct2D.GradientStop { Position = (float)gradientStops[i].Position, Color = new ColorF(gradientStops[i].Color) };
            }
            return _context.CreateGradientStopCollection(stops, stops.Length, Gamma.Gamma2_2, ExtendMode.Clamp);
        }
        private void GetLinearBrush(C1LinearBrush brush, Rect bounds, out C1.Util.DX.Direct2D.LinearGradientBrush d2dBrush, out C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops)
        {

            // Start and end points are fractions of bounds: bounds (10, 20, 200, 100) with start
            // (0, 0) and end (1, 0) give a horizontal gradient from (10, 20) to (210, 20).
            LinearGradientBrushProperties props = new LinearGradientBrushProperties
            {

                StartPoint = new Point2F((float)(bounds.X + brush.StartPoint.X * bounds.Width), (float)(bounds.Y + brush.StartPoint.Y * bounds.Height)),
                EndPoint = new Point2F((float)(bounds.X + brush.EndPoint.X * bounds.Width), (float)(bounds.Y + brush.EndPoint.Y * bounds.Height))
            };
            // Both outputs belong to the caller, who disposes the brush and then the stops.
            d2dGradientStops = CreateGradientStops(brush.GradientStops);
            d2dBrush = _context.CreateLinearGradientBrush(props, null, d2dGradientStops);
        }
        private void GetRadialBrush(C1RadialBrush brush, Rect bounds, out RadialGradientBrush d2dBrush, out C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops)
        {
            // The gradient ellipse is centered on bounds with radii of 0.75 times width and
            // height, and the brush center, as a fraction, becomes the origin offset from that
            // center. Bounds (0, 0, 200, 100) with center (0.25, 0.5) give center (100, 50),
            // offset (-50, 0) and radii 150 and 75.
            RadialGradientBrushProperties props = new RadialGradientBrushProperties
            {

                Center = new Point2F((float)(bounds.X + bounds.Width / 2), (float)(bounds.Y + bounds.Height / 2)),
                GradientOriginOffset = new Point2F((float)(brush.Center.X * bounds.Width - bounds.Width / 2), (float)(brush.Center.Y * bounds.Height - bounds.Height / 2)),
                RadiusX = (float)(bounds.Width / 2 + bounds.Width / 4),
                RadiusY = (float)(bounds.Height / 2 + bounds.Height / 4),
            };
            d2dGradientStops = CreateGradientStops(brush.GradientStops);
            d2dBrush = _context.CreateRadialGradientBrush(ref props, null, d2dGradientStops);
        }

        /// <summary>
        /// Rasterizes a GDI+ metafile for the Direct2D context. The pixel size is dstRect scaled by
        /// the transform's diagonal and rounded up: 100.2 wide at scale 1.5 gives 151 pixels.
        /// </summary>
        private void DrawMetafileWin7(Metafile metafile, Rect dstRect, Color backColor)
        {
            if (_gdiCompatibleContext)
            {
                DrawMetafileWin7OnGdiCompatibleContext(metafile, dstRect);
                return;
            }
            Matrix3x2 transform = _context.Transform;
            int width = (int)Math.Ceiling(dstRect.Width * transform.M11);
            int height = (int)Math.Ceiling(dstRect.Height * transform.M22);

            // A missing background falls back to FillColor. A visible background goes through an
            // opaque bitmap; without one, resampling keeps transparency.
            if (!C1Colors.IsVisible(backColor) && !_fillColor.IsEmpty)
            {
                backColor = _fillColor.ToColor();
            }

            if (C1Colors.IsVisible(backColor))
            {
                DrawMetafileWin7WithFillColor(metafile, dstRect, width, height, backColor);
            }
            else
            {
                DrawMetafileWin7WithResampling(metafile, dstRect, width, height);
            }
        }
        private void DrawMetafileWin7OnGdiCompatibleContext(Metafile metafile, Rect dstRect)
        {
            // GDI cannot see the Direct2D transform, so the rectangle is mapped to device pixels
            // by hand using scale and offset only: x = X * M11 + M31, rounded, with sizes rounded
            // up. Rotation or skew in the transform is not applied.
            Matrix3x2 transform = _context.Transform;
            // GetDC in Copy mode hands GDI the current target contents; ReleaseDC follows once the
            // Graphics is disposed, before any further Direct2D drawing.
            GdiInteropRenderTarget gdiTarget = _context.QueryGdiInterop();
            using (Graphics graphics = Graphics.FromHdc(gdiTarget.GetDC(DeviceContextInitializeMode.Copy)))
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                graphics.DrawImage(metafile,
                    (int)Math.Round(dstRect.X * transform.M11 + transform.M31),
                    (int)Math.Round(dstRect.Y * transform.M22 + transform.M32),
                    (int)Math.Ceiling(dstRect.Width * transform.M11),
                    (int)Math.Ceiling(dstRect.Height * transform.M22));
            }
            gdiTarget.ReleaseDC();
            gdiTarget.Dispose();
        }
        private void DrawMetafileWin7WithFillColor(Metafile metafile, Rect dstRect, int width, int height, Color fillColor)
        {
            // An offscreen context on the same device renders the metafile into a bitmap that the
            // main context then draws; the device reference is needed only to create it.
            Device device = _context.GetDevice();
            var offscreenRenderTarget = DeviceContext.Create(device, DeviceContextOptions.None);
            device.Dispose();

            float dpi = 96;
            // Printing renders four times as many pixels per side at 384 DPI and keeps the same
            // size in device-independent units: 151 pixels become 604 at 384 DPI, still 151 units
            // wide.
            if (Printing)
            {
                dpi = 384;
                width *= 4;
                height *= 4;
            }
            // An opaque format fits because the bitmap is cleared to the fill color, and
            // GdiCompatible lets QueryGdiInterop hand out a DC.
            BitmapProperties1 bitmapProperties = new BitmapProperties1(OpaquePixelFormat, dpi, dpi, BitmapOptions.Target | BitmapOptions.GdiCompatible);
            Bitmap1 bmp = Bitmap1.Create(offscreenRenderTarget, new Size2L(width, height), bitmapProperties);
            offscreenRenderTarget.SetTarget(bmp);
            offscreenRenderTarget.BeginDraw();
            offscreenRenderTarget.Clear(new ColorF(fillColor));
            GdiInteropRenderTarget gdiTarget = offscreenRenderTarget.QueryGdiInterop();
            using (Graphics graphics = Graphics.FromHdc(gdiTarget.GetDC(DeviceContextInitializeMode.Copy)))
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                graphics.DrawImage(metafile, 0, 0, width, height);
            }
            gdiTarget.ReleaseDC();
            gdiTarget.Dispose();
            // Offscreen drawing is ended before the main context reads the bitmap.
            offscreenRenderTarget.EndDraw(false);

            // Drawn with linear filtering into dstRect under the main context's transform, then
            // both offscreen objects are released.
            _context.DrawBitmap(bmp, new RectF(dstRect), 1, C1.Util.DX.Direct2D.BitmapInterpolationMode.Linear);
            bmp.Dispose();
            offscreenRenderTarget.Dispose();
        }
        private void DrawMetafileWin7WithResampling(Metafile metafile, Rect dstRect, int width, int height)
        {
            // Supersamples into a GDI+ bitmap, then shrinks it by four into a Direct2D bitmap. On
            // screen 151 pixels become 604 in GDI+ and 151 at 96 DPI; printing uses factor 16,
            // giving 2416 and then 604 at 384 DPI. Past 64,000,000 oversampled pixels the factor
            // and size are halved.
            int resampleFactor = Printing ? 16 : 4;
            width *= resampleFactor;
            height *= resampleFactor;
            if (width * height > 64000000)
            {
                resampleFactor /= 2;
                width /= 2;
                height /= 2;
            }
            using (System.Drawing.Bitmap gdiBitmap = new System.Drawing.Bitmap(width, height))
            {
                using (Graphics gg = Graphics.FromImage(gdiBitmap))
                {
                    gg.PageUnit = GraphicsUnit.Pixel;
                    // Cleared to transparent so areas the metafile leaves uncovered keep zero
                    // alpha.
                    gg.Clear(Color.Transparent);
                    gg.DrawImage(metafile, 0, 0, width, height);
                }
                // DPI is resampleFactor * 24, so the shrunk bitmap keeps the original size in
                // device-independent units: 604 pixels at 384 DPI is still 151 units.
                float dpi = resampleFactor * 96 / 4;
                width /= 4;
                height /= 4;
                Device device = _context.GetDevice();
                var offscreenRenderTarget = DeviceContext.Create(device, DeviceContextOptions.None);
                device.Dispose();
                // The premultiplied format keeps the GDI+ bitmap's transparency, and Clear(null)
                // starts from transparent.
                BitmapProperties1 bitmapProperties = new BitmapProperties1(PremultipliedPixelFormat, dpi, dpi, BitmapOptions.Target | BitmapOptions.GdiCompatible);
                Bitmap1 bmp = Bitmap1.Create(offscreenRenderTarget, new Size2L(width, height), bitmapProperties);
                offscreenRenderTarget.SetTarget(bmp);
                offscreenRenderTarget.BeginDraw();
                offscreenRenderTarget.Clear(null);
                GdiInteropRenderTarget gdiTarget = offscreenRenderTarget.QueryGdiInterop();
                using (Graphics graphics = Graphics.FromHdc(gdiTarget.GetDC(DeviceContextInitializeMode.Copy)))
                {
                    graphics.PageUnit = GraphicsUnit.Pixel;
                    // GDI+ draws the large bitmap down to a quarter of its size, which smooths the
                    // metafile's edges.
                    graphics.DrawImage(gdiBitmap, 0, 0, width, height);
                }
                gdiTarget.ReleaseDC();
                gdiTarget.Dispose();
                offscreenRenderTarget.EndDraw(false);

                _context.DrawBitmap(bmp, new RectF(dstRect), 1, C1.Util.DX.Direct2D.BitmapInterpolationMode.Linear);
                bmp.Dispose();
                offscreenRenderTarget.Dispose();
            }
        }

        private void DisposeDXResources()
        {
            // Releases the capture bitmaps, then the context, device and factories, disposing each
            // only when its ownership flag is set and clearing every reference. The brush and
            // cached pens always belong to this object and are disposed.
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
                {
                    _context.Dispose();
                }
                _context = null;
            }
            if (_device != null)
            {
                if (_disposeDeviceContext)
                {
                    _device.Dispose();
                }
                _device = null;
            }
            if (_solidBrush != null)
            {
                _solidBrush.Dispose();
                _solidBrush = null;
            }
            if (_pens != null)
            {
                foreach (StrokeStyle pen in _pens)
                {
                    if (pen != null)
                    {
                        pen.Dispose();
                    }
                }
                _pens = null;
            }
            if (_dwFactory != null)
            {
                if (_disposeFactories)
                {
                    _dwFactory.Dispose();
                }
                _dwFactory = null;
            }
            if (_factory != null)
            {
                if (_disposeFactories)
                {
                    _factory.Dispose();
                }
                _factory = null;
            }
            if (_imagingFactory != null)
            {
                if (_disposeFactories)
                {
                    _imagingFactory.Dispose();
                }
                _imagingFactory = null;
            }
        }

        private static bool IsPenStyleDefault(PenStyle penStyle)
        {
            // True only when every pen property matches the cached stroke styles from GetPen; any
            // dash pattern or nonzero dash offset forces a new stroke style.
            return penStyle.StartCap == CapStyle.Flat && penStyle.EndCap == CapStyle.Flat && penStyle.DashCap == CapStyle.Square &&
                    penStyle.LineJoin == LineJoin.Miter && penStyle.MiterLimit == 10 && penStyle.DashOffset == 0 && penStyle.DashPattern == null;
        }

        private static void DrawD2DBitmap(Bitmap1 bmp, DeviceContext dc, Rect rect)
        {
            // Stretches the bitmap to rect by scaling its device-independent size, applies that
            // scale before the existing transform, draws with high-quality cubic interpolation,
            // and then restores the old transform.
            Size2F size = bmp.GetSize();
            Matrix3x2 scaleMatrix = Matrix3x2.Scale((float)rect.Width / size.Width, (float)rect.Height / size.Height);
            Matrix3x2 oldTransform = default(Matrix3x2);
            dc.GetTransform(ref oldTransform);
            scaleMatrix = scaleMatrix * oldTransform;
            dc.SetTransform(ref scaleMatrix);
            dc.DrawImage(bmp, C1.Util.DX.Direct2D.InterpolationMode.HighQualityCubic, CompositeMode.SourceOver);
            dc.SetTransform(ref oldTransform);
        }
        /// <summary>
        /// The first glyph-buffer allocation holds at least this many glyphs.
        /// </summary>
        private const int DefaultRunLength = 120;
        internal FontCache FontCache;
        private C1.Util.DX.Direct2D.SolidColorBrush _solidBrush;
        /// <summary>
        /// One cached stroke style per dash style, indexed by GetPen.
        /// </summary>
        private StrokeStyle[] _pens = new StrokeStyle[Enum.GetValues(typeof(DashStyle)).Length - 1];
        private bool _disposeFactories;
        /// <summary>
        /// When set, DisposeDXResources disposes the context and device, and BeginGetImage skips
        /// saving the display target.
        /// </summary>
        private bool _disposeDeviceContext;
        private bool _gdiCompatibleContext;
        private ColorF _fillColor = ColorF.Empty;

        private UshortMemBlock _glyphIndices;
        private FloatMemBlock _glyphAdvances;
        private FloatMemBlock _glyphOffsets;

        public static readonly bool IsWindows8_0OrHigher;
        public static readonly bool IsWindows8_1OrHigher;
        /// <summary>
        /// Opaque BGRA format for bitmaps cleared to a solid color; the premultiplied form is used
        /// wherever transparency must be kept.
        /// </summary>
        internal static C1.Util.DX.Direct2D.PixelFormat OpaquePixelFormat = new C1.Util.DX.Direct2D.PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, C1.Util.DX.Direct2D.AlphaMode.Ignore);
        internal static C1.Util.DX.Direct2D.PixelFormat PremultipliedPixelFormat = new C1.Util.DX.Direct2D.PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, C1.Util.DX.Direct2D.AlphaMode.Premultiplied);

        internal override unsafe void DrawGlyphs(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] glyphAdvances, string[] glyphUtf16, int length, Color color, System.Numerics.Matrix3x2 matrix)
        {
            // Buffers are allocated once and reused across runs, and on later calls
            // EnsureHasLength grows them to the run length. Offsets take two floats per glyph and
            // are all zeroed.
            if (_glyphIndices == null)
            {
                int runCapacity = Math.Max(length, DefaultRunLength);
                _glyphIndices = new UshortMemBlock(runCapacity);
                _glyphAdvances = new FloatMemBlock(runCapacity);
                _glyphOffsets = new FloatMemBlock(runCapacity * 2);
            }
            else
            {
                _glyphIndices.EnsureHasLength(length);
                _glyphAdvances.EnsureHasLength(length);
                _glyphOffsets.EnsureHasLength(length * 2);
            }
            for (int i = 0; i < length; i++)
            {
                _glyphIndices[i] = glyphs[i];
                _glyphAdvances[i] = glyphAdvances[i];
                _glyphOffsets[i * 2] = 0;
                _glyphOffsets[i * 2 + 1] = 0;
            }

            // swap Y axis
            Matrix3x2 oldTransform = default(Matrix3x2);
            // The context transform is saved, and the text matrix with its second row negated is
            // set, flipping the glyph Y axis; the old transform is put back after drawing.
            _context.GetTransform(ref oldTransform);
            var transform = new Matrix3x2(matrix.M11, matrix.M12, -matrix.M21, -matrix.M22, matrix.M31, matrix.M32);
            _context.SetTransform(ref transform);
            // An em size of 1 lets the matrix carry the font size. The struct lives on the stack,
            // so its address is only used during DrawGlyphRun, and the run is drawn at the origin
            // of the transformed space.
            DWRITE_GLYPH_RUN glyphRun = new DWRITE_GLYPH_RUN
            {
                GlyphCount = length,
                GlyphIndices = _glyphIndices.Ptr,
                GlyphAdvances = _glyphAdvances.Ptr,
                GlyphOffsets = _glyphOffsets.Ptr,
                FontFace = FontCache.GetFontFace(font).NativePointer,
                IsSideways = Bool.False,
                FontEmSize = 1.0f,
                BidiLevel = 0
            };
            // ToArgb packs alpha, red, green and blue into one unsigned value for ColorF.
            SolidBrush.SetColor(new ColorF((uint)color.ToArgb()));
            _context.DrawGlyphRun(Point2F.Empty, new IntPtr(&glyphRun), SolidBrush, C1.Util.DX.DirectWrite.MeasuringMode.Natural);
            _context.SetTransform(ref oldTransform);
        }
        internal override unsafe void DrawVertGlyphs(GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[] glyphUtf16, int length, Color color, System.Numerics.Matrix3x2 matrix)
        {
            if (_glyphIndices == null)
            {
                int runCapacity = Math.Max(length, DefaultRunLength);
                _glyphIndices = new UshortMemBlock(runCapacity);
                _glyphAdvances = new FloatMemBlock(runCapacity);
                _glyphOffsets = new FloatMemBlock(runCapacity * 2);
            }
            else
            {
                _glyphIndices.EnsureHasLength(length);
                _glyphAdvances.EnsureHasLength(length);
                _glyphOffsets.EnsureHasLength(length * 2);
            }
            for (int i = 0; i < length; i++)
            {
                _glyphIndices[i] = glyphs[i];
                _glyphAdvances[i] = glyphAdvances[i];
                _glyphOffsets[i * 2] = 0;
                _glyphOffsets[i * 2 + 1] = 0;
            }

            Matrix3x2 oldTransform = default(Matrix3x2);
            _context.GetTransform(ref oldTransform);
            // swap Y axis
            var transform = new Matrix3x2(matrix.M11, matrix.M12, -matrix.M21, -matrix.M22, matrix.M31, matrix.M32);
            // turn 90 degree
            var rotate90 = Matrix3x2.Rotation(90f);
            // A 90-degree rotation is applied ahead of the flipped text matrix, and the run is
            // marked sideways for vertical text.
            transform = Matrix3x2.Multiply(ref rotate90, ref transform);

            _context.SetTransform(ref transform);

            DWRITE_GLYPH_RUN glyphRun = new DWRITE_GLYPH_RUN
            {
                GlyphCount = length,
                GlyphIndices = _glyphIndices.Ptr,
                GlyphAdvances = _glyphAdvances.Ptr,
                GlyphOffsets = _glyphOffsets.Ptr,
                FontFace = FontCache.GetFontFace(font).NativePointer,
                IsSideways = Bool.True,
                FontEmSize = 1.0f,
                BidiLevel = 0
            };
            SolidBrush.SetColor(new ColorF((uint)color.ToArgb()));
            _context.DrawGlyphRun(Point2F.Empty, new IntPtr(&glyphRun), SolidBrush, C1.Util.DX.DirectWrite.MeasuringMode.Natural);
            _context.SetTransform(ref oldTransform);
        }

        #region IC1DXTextLayoutOwner Members

        C1.Util.DX.DirectWrite.Factory IC1DXTextLayoutOwner.Factory
        {
            // The DirectWrite factory that text layouts created by this object measure and draw
            // with.
            get { return _dwFactory; }
        }

        string IC1DXTextLayoutOwner.DefaultFont
        {
            // Fixed default family name for text layouts; fallback families come from the shared
            // measurement context list.
            get { return "Arial";}
        }

        string[] IC1DXTextLayoutOwner.FallbackFonts
        {
            get { return C1DXTextMeasurementContext.FallbackFonts;}
        }
        #endregion
    }
}
