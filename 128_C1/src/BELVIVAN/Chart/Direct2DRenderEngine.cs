/*
 * Draws chart primitives (lines, polygons, rectangles, ellipses, pie and donut segments, bitmaps
 * and text) with Direct2D and DirectWrite. It draws either onto a SwapChainPanel hosted in a WPF
 * canvas or, in export mode, onto an offscreen WIC bitmap that SaveImage can encode to PNG, BMP or
 * JPEG. A frame runs SetCanvas, then BeginDraw (sizes the panel, creates the resource manager and
 * device resources, opens the draw session and optionally clears), then any drawing calls, then
 * EndDraw (closes the session, flushes, waits and presents). Drawing calls share the fill, stroke,
 * stroke style, thickness and text format last set by the Set methods. Dispose releases
 * everything; it runs when the main window closes or the front buffer is lost, and the next
 * SetCanvas swaps in a fresh panel.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using C1.Chart;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;

namespace BELVIVAN.Chart
{
    internal class Direct2DRenderEngine : RenderHelper, IRenderEngine, IRenderEngine2
    {
        /// <summary>
        /// Font settings kept between SetFont calls, so a font that leaves out family or size still
        /// inherits the earlier value.
        /// </summary>
        float _fontSize = 15;
        float _strokeThickness = 1;
        C1.Util.DX.DirectWrite.FontStyle _fontStyle;
        string _fontName = "Segoe UI";
        C1.Util.DX.DirectWrite.FontWeight _fontWeight = C1.Util.DX.DirectWrite.FontWeight.Normal;
        C1.Util.DX.DirectWrite.FontStretch _fontStretch = C1.Util.DX.DirectWrite.FontStretch.Normal;
        TextFormat _textFormat;
        /// <summary>
        /// Current brushes for outlines and interiors; a null brush makes the drawing methods skip
        /// that part of the shape.
        /// </summary>
        C1.Util.DX.Direct2D.Brush _stroke, _fill;
        /// <summary>
        /// Dash style for lines and outlines; null means a solid line.
        /// </summary>
        StrokeStyle _strokeStyle;

        C1.Util.DX.Direct2D.WicRenderTarget _wicRenderTarget;
        C1.Util.DX.WIC.Bitmap _wicBitmap;
        C1.Util.DX.WIC.ImagingFactory2 _wicFactory;
        SwapChainPanel _panel;
        ResourceManager _resourceManager;
        Window _mainWindow;
        RenderCanvas _canvas;
        /// <summary>
        /// Set by Dispose when the panel is dropped, so the next SetCanvas removes the stale
        /// SwapChainPanel from the canvas before adding a new one.
        /// </summary>
        bool _isPanelDisposed;

        /// <summary>
        /// Chooses the render target: true draws into the offscreen WIC bitmap, false draws into
        /// the resource manager's Direct2D context.
        /// </summary>
        bool _export;

        bool _isResize; //resize swapChain bitmapSource

        public Direct2DRenderEngine(bool export = false)
        {
            _export = export;
            // Only on-screen engines tie their lifetime to the main window; export engines never
            // subscribe and must be disposed by their owner.
            if (!_export && Application.Current?.MainWindow != null)
            {
                _mainWindow = Application.Current.MainWindow;
                _mainWindow.Closed += HandleWindowClosed;
            }
        }

        void HandleWindowClosed(object sender, EventArgs e)
        {
            if (_mainWindow != null)
            {
                // Unsubscribes before disposing so the window no longer holds a reference to this
                // engine.
                _mainWindow.Closed -= HandleWindowClosed;
                _mainWindow = null;
            }
            Dispose();
        }

        internal bool IsExport
        {
            get { return _export; }
        }

        internal RenderTarget RenderTarget
        {
            // Requires _resourceManager to exist in on-screen mode and _wicRenderTarget to exist
            // in export mode, so it is only usable after BeginDraw has run.
            get { return _export ? (RenderTarget)_wicRenderTarget : _resourceManager.D2dContext; }
        }

        #region device resources

        void CreateDeviceResources(int w, int h)
        {
            // The WIC factory is needed in both modes, for decoding images in DrawImage and for
            // encoding in SaveImage, so it is created before the export check.
            if (_wicFactory == null)
                _wicFactory = C1.Util.DX.WIC.ImagingFactory2.Create();
            if (!_export)
                return;

            // In export mode, each call creates a new premultiplied BGRA bitmap of the requested
            // size and a render target over it, built from the resource manager's Direct2D
            // factory.
            _wicBitmap = C1.Util.DX.WIC.Bitmap.Create(_wicFactory, w, h, C1.Util.DX.WIC.PixelFormat.Format32bppPBGRA, C1.Util.DX.WIC.BitmapCreateCacheOption.CacheOnLoad);
            var rpt = new RenderTargetProperties() { PixelFormat = new C1.Util.DX.Direct2D.PixelFormat(C1.Util.DX.DXGI.Format.FormatB8G8R8A8Unorm, C1.Util.DX.Direct2D.AlphaMode.Premultiplied) };
            _wicRenderTarget = WicRenderTarget.Create(_resourceManager.D2dFactory, _wicBitmap, rpt);

        }

        void DiscardDeviceResource()
        {
            DXUtil.Dispose(ref _wicRenderTarget);
            DXUtil.Dispose(ref _wicBitmap);
            // Disposing the factory as well means the next CreateDeviceResources creates a new
            // one.
            DXUtil.Dispose(ref _wicFactory);
        }

        #endregion

        /// <summary>
        /// Builds one figure from parallel coordinate arrays: point 0 starts the figure and each
        /// later point adds a line. For xs = {0, 10, 20} it begins at (0, ys[0]) and adds lines to
        /// (10, ys[1]) and (20, ys[2]). ys must be at least as long as xs. When close is true the
        /// figure is filled and closed back to the first point.
        /// </summary>
        PathGeometry GetPathGeometry(double[] xs, double[] ys, bool close)
        {
            var pathGeometry = PathGeometry.Create(_resourceManager.D2dFactory);
            var sink = pathGeometry.Open();

            int nPoints = xs.Length - 1;
            var points = new Point2F[nPoints];
            for (int i = 0; i < nPoints; i++)
                points[i] = new Point2F((float)xs[i + 1], (float)ys[i + 1]);

            sink.BeginFigure(new Point2F((float)xs[0], (float)ys[0]), close ? FigureBegin.Filled : FigureBegin.Hollow);
            sink.AddLines(points);
            sink.EndFigure(close ? FigureEnd.Closed : FigureEnd.Open);

            sink.Close();
            // The sink is only needed while the figure is built; the geometry itself is returned
            // and the caller must dispose it.
            DXUtil.Dispose(ref sink);
            return pathGeometry;
        }

        /// <summary>
        /// Decodes frame 0 of the stream through WIC, converts it to premultiplied 32-bit BGRA at
        /// the resource manager's DPI, wraps it as a Direct2D bitmap and draws it into the target
        /// rectangle. The source rectangle starts at the origin and has the same w and h. The
        /// stream is owned by this method and disposed at the end.
        /// </summary>
        void DrawImageWithStream(Stream stream, double x, double y, double w, double h)
        {
            if (stream == null) return;
            var rtt = RenderTarget;
            var decoder = C1.Util.DX.WIC.BitmapDecoder.Create(_wicFactory, stream, C1.Util.DX.WIC.DecodeOptions.CacheOnDemand);
            var frame = decoder.GetFrame(0);
            var converter = C1.Util.DX.WIC.FormatConverter.Create(_wicFactory);
            var dpi = _resourceManager.DPI;
            converter.Initialize(frame, C1.Util.DX.WIC.PixelFormat.Format32bppPBGRA,
                C1.Util.DX.WIC.BitmapDitherType.None, null, 0.0, C1.Util.DX.WIC.BitmapPaletteType.Custom);
            var bitmap = rtt.CreateBitmapFromWicBitmap(converter, new BitmapProperties(default(C1.Util.DX.Direct2D.PixelFormat), dpi, dpi));
            rtt.DrawBitmap(bitmap, new C1.Util.DX.RectF((float)x, (float)y, (float)w, (float)h), 1.0f, BitmapInterpolationMode.Linear, new C1.Util.DX.RectF(0f, 0f, (float)w, (float)h));
            DXUtil.Dispose(ref bitmap);
            DXUtil.Dispose(ref converter);
            DXUtil.Dispose(ref frame);
            DXUtil.Dispose(ref decoder);
            stream.Dispose();
        }

        #region gp
        Guid GetEncoderGuid(ImageFormat fmt)
        {
            // Only Png and Bmp map to their own containers; every other ImageFormat value falls
            // through to JPEG.
            switch (fmt)
            {
                case ImageFormat.Png:
                    return C1.Util.DX.WIC.ContainerFormatGuids.Png;
                case ImageFormat.Bmp:
                    return C1.Util.DX.WIC.ContainerFormatGuids.Bmp;
                default:
                    break;
            }
            return C1.Util.DX.WIC.ContainerFormatGuids.Jpeg;
        }

        LinearGradientBrush Convert(System.Windows.Media.LinearGradientBrush lb)
        {
            // Only gradients with exactly two stops are converted; anything else returns null,
            // which leaves the fill or stroke empty so shapes skip that part.
            if (lb.GradientStops != null && lb.GradientStops.Count == 2)
            {
                // The original stop offsets are not used: the first color is placed at 0 and the
                // second at 1.
                var collection = C1.Util.DX.Direct2D.GradientStopCollection.Create(RenderTarget, new[] {
                    new C1.Util.DX.Direct2D.GradientStop(){Color = ColorF.FromArgb(lb.GradientStops[0].Color.ToArgb()), Position = 0f},
                    new C1.Util.DX.Direct2D.GradientStop(){Color = ColorF.FromArgb(lb.GradientStops[1].Color.ToArgb()), Position = 1f},
                });
                try
                {
                    return RenderTarget.CreateLinearGradientBrush(new LinearGradientBrushProperties()
                    {
                        StartPoint = new Point2F((float)lb.StartPoint.X, (float)lb.StartPoint.Y),
                        EndPoint = new Point2F((float)lb.EndPoint.X, (float)lb.EndPoint.Y),
                    }, null, collection);
                }
                finally
                {
                    // The stop collection is released in the finally block whether or not brush
                    // creation succeeds.
                    collection?.Dispose();
                }
            }
            return null;
        }
        #endregion

        #region IRenderEngine

        public override void SetCanvas(Canvas canvas)
        {
            // After a Dispose, the first SwapChainPanel found among the canvas children is taken
            // off before the new panel is added. The loop breaks right after Remove, so the
            // collection is not enumerated again once it has changed.
            if (_isPanelDisposed)
            {
                foreach (var child in canvas.Children)
                {
                    SwapChainPanel swapChain = child as SwapChainPanel;
                    if (swapChain != null)
                    {
                        canvas.Children.Remove(swapChain);
                        break;
                    }
                }
                _isPanelDisposed = false;
            }

            if (_panel == null)
            {
                _panel = new SwapChainPanel();
                _panel.IsFrontBufferAvailableChanged += HandleIsFrontBufferAvailableChanged;
            }
            // The Contains check lets SetCanvas be called on every layout pass without adding the
            // panel twice.
            if (!canvas.Children.Contains(_panel))
            {
                canvas.Children.Add(_panel);
            }
            // Stays null when the canvas is not a RenderCanvas, in which case front-buffer loss
            // cannot mark it dirty.
            _canvas = canvas as RenderCanvas;
        }

        void HandleIsFrontBufferAvailableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the front buffer becomes unavailable, the canvas is marked dirty and all device
            // resources are released. Dispose keeps _canvas in this case because
            // IsFrontBufferAvailable is already false, so the arrange request below can still
            // reach the canvas and trigger a full redraw.
            if (!(bool)e.NewValue && _canvas != null)
            {
                _canvas.Dirty = true;
                this.Dispose();
                _canvas.InvalidateArrange();
            }
        }

        /// <summary>
        /// Needs SetCanvas to have run first, since _panel is read without a null check.
        /// </summary>
        public override void BeginDraw(bool redrawAll, System.Windows.Media.Brush brush, Size arrangeSize)
        {
            _isResize = _panel.Width != arrangeSize.Width || _panel.Height != arrangeSize.Height;

            if (_isResize)
            {
                // Each panel dimension is clamped to at least 1, so a zero-sized arrange still
                // gives a valid surface. An arrange of 0 by 0 stores 1 by 1, so the next 0 by 0
                // arrange compares unequal and counts as a resize again.
                _panel.Width = Math.Max(1, arrangeSize.Width);
                _panel.Height = Math.Max(1, arrangeSize.Height);
            }

            if (_resourceManager == null)
            {
                _resourceManager = new ResourceManager(_panel);
            }
            else if (_isResize)
            {
                // Before resizing, the dash style is released and the context's target is
                // detached, so the context holds no reference to the old target while the content
                // is resized.
                SetStrokePattern(null);
                _resourceManager.D2dContext.SetTarget(null);
                _resourceManager.ResizeContent(Math.Max(1, arrangeSize.Width), Math.Max(1, arrangeSize.Height), false);
            }

            // The unclamped arrange size is passed here, so in export mode the WIC bitmap gets
            // exactly the requested pixel size.
            CreateDeviceResources((int)arrangeSize.Width, (int)arrangeSize.Height);
            RenderTarget.BeginDraw();
            RenderTarget.SetAntialiasMode(AntialiasMode.PerPrimitive);
            // Only a SolidColorBrush background is honoured; any other brush type, or null, clears
            // to transparent.
            if (redrawAll)
            {
                System.Windows.Media.Color bkg = System.Windows.Media.Colors.Transparent;
                var scb = brush as System.Windows.Media.SolidColorBrush;
                if (scb != null)
                {
                    bkg = scb.Color;
                }
                RenderTarget.Clear(ColorF.FromArgb(bkg.A, bkg.R, bkg.G, bkg.B));
            }
            //init fill brush
            SetFill(System.Windows.Media.Colors.Black.ToArgb());
        }

        public override void EndDraw()
        {
            RenderTarget.EndDraw(true);
            // Runs after EndDraw, so the wrapper can release native objects disposed during the
            // frame.
            DXUtil.FreeDisposedShadowPointers();

            // The Direct3D context is flushed and then waited on (limit 5000) before Present, so
            // the panel shows the finished frame.
            _resourceManager.D3dContext.Flush();
            _resourceManager.Wait(5000);
            _panel.Present();
        }

        public override void Dispose()
        {
            // When the front buffer is still available, this is an ordinary teardown and the
            // canvas reference is dropped. On front-buffer loss it is kept for the handler that
            // called Dispose.
            if (_panel != null && _panel.IsFrontBufferAvailable)
            {
                _canvas = null;
            }

            if (_resourceManager != null)
            {
                _resourceManager.Dispose();
                _resourceManager = null;
            }
            if (_panel != null)
            {
                _panel.IsFrontBufferAvailableChanged -= HandleIsFrontBufferAvailableChanged;
                _panel = null;

                // Tells the next SetCanvas to remove the old panel from the canvas.
                _isPanelDisposed = true;
            }
            DXUtil.Dispose(ref _stroke);
            DXUtil.Dispose(ref _strokeStyle);
            DXUtil.Dispose(ref _fill);
            DXUtil.Dispose(ref _textFormat);
            DiscardDeviceResource();
        }

        #region public IRenderEngine2 implementation

        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            var ellipse = new Ellipse(new Point2F((float)cx, (float)cy), (float)rx, (float)ry);
            if (_fill != null)
            {
                RenderTarget.FillEllipse(ellipse, _fill);
            }
            if (_stroke != null)
            {
                // Ellipse outlines always use a solid line: the current stroke pattern is not
                // passed.
                RenderTarget.DrawEllipse(ellipse, _stroke, _strokeThickness, null);
            }
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            if (_stroke == null)
                return;
            var p1 = new Point2F((float)x1, (float)y1);
            var p2 = new Point2F((float)x2, (float)y2);
            RenderTarget.DrawLine(p1, p2, _stroke, _strokeThickness, _strokeStyle);
        }

        public void DrawLines(double[] xs, double[] ys)
        {
            // Needs at least two points in each array to form a segment; with fewer the call draws
            // nothing.
            if (_stroke == null || xs.Length < 2 || ys.Length < 2) return;
            var pathGeometry = GetPathGeometry(xs, ys, false);
            RenderTarget.DrawGeometry(pathGeometry, _stroke, _strokeThickness, _strokeStyle);
            DXUtil.Dispose(ref pathGeometry);
        }

        /// <summary>
        /// Unlike DrawLines, there is no guard on array length; GetPathGeometry reads xs[0] and
        /// ys[0], so the arrays must not be empty.
        /// </summary>
        public void DrawPolygon(double[] xs, double[] ys)
        {
            var pathGeometry = GetPathGeometry(xs, ys, true);
            if (_stroke != null)
            {
                RenderTarget.DrawGeometry(pathGeometry, _stroke, _strokeThickness, _strokeStyle);
            }
            if (_fill != null)
            {
                RenderTarget.FillGeometry(pathGeometry, _fill);
            }
            DXUtil.Dispose(ref pathGeometry);
        }

        public void DrawImage(object source, double x, double y, double w, double h)
        {
            if (source == null)
                return;
            Stream stream = null;
            // Only BitmapSource is supported. It is re-encoded to an in-memory PNG and rewound to
            // the start for the WIC decoder. Any other source type leaves the stream null and
            // DrawImageWithStream returns without drawing.
            var bis = source as BitmapSource;
            if (bis != null)
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bis));
                stream = new MemoryStream();
                encoder.Save(stream);
                stream.Seek(0, SeekOrigin.Begin);
            }
            DrawImageWithStream(stream, x, y, w, h);
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            var rect = new RectF((float)x, (float)y, (float)w, (float)h);
            // The check runs after conversion to float, so rectangles with zero width or zero
            // height are skipped. Fill is drawn before stroke, so the outline stays on top.
            if (rect.Width == 0 || rect.Height == 0)
                return;
            if (_fill != null)
            {
                RenderTarget.FillRectangle(rect, _fill);
            }
            if (_stroke != null)
            {
                RenderTarget.DrawRectangle(rect, _stroke, _strokeThickness, _strokeStyle);
            }
        }

        public void DrawString(string s, _Point pos)
        {
            // The layout box is 1000 by 1000 DIPs, and the position is the top-left corner of the
            // layout. Text is painted with the fill brush, not the stroke.
            var textLayout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, 1000f, 1000f);
            RenderTarget.DrawTextLayout(new Point2F((float)pos.X, (float)pos.Y), textLayout, _fill);
            DXUtil.Dispose(ref textLayout);
        }

        public void DrawString(string s, _Rect area, C1.Chart.TextWrapping textWrapping = C1.Chart.TextWrapping.None)
        {
            var textLayout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, (float)area.Width, (float)area.Height);
            // Truncate clips drawing to the layout box of the area; every other wrapping mode
            // draws with the same area-sized layout but without clipping.
            if (textWrapping == C1.Chart.TextWrapping.Truncate) //ClipSubtext
                RenderTarget.DrawTextLayout(new Point2F((float)area.Left, (float)area.Top), textLayout, _fill, DrawTextOptions.Clip);
            else
                RenderTarget.DrawTextLayout(new Point2F((float)area.Left, (float)area.Top), textLayout, _fill);
            DXUtil.Dispose(ref textLayout);
        }

        public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            // The current transform is saved so that it is restored after the rotated text,
            // leaving later drawing unaffected.
            var matrix = RenderTarget.Transform;
            var sz = MeasureString(s);
            if (angle != 0)
            {
                // Rotates by the negated angle around center, so a positive input turns the text
                // the other way from the matrix's own positive direction.
                var newMatrix = Matrix3x2.Rotation((float)(-angle), new Point2F((float)center.X, (float)center.Y));
                RenderTarget.SetTransform(ref newMatrix);
            }
            var textLayout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, 1000f, 1000f);
            if (_fill != null)
            {
                // The layout is moved up by the measured text height, so pos marks the bottom-left
                // of the text rather than its top-left. Nothing is drawn without a fill brush.
                RenderTarget.DrawTextLayout(new Point2F((float)pos.X, (float)(pos.Y - sz.Height)), textLayout, _fill);
            }
            if (angle != 0)
            {
                RenderTarget.SetTransform(ref matrix);
            }
            DXUtil.Dispose(ref textLayout);
        }

        /// <summary>
        /// Measures the text laid out in the same 1000 by 1000 box that DrawString(string, _Point)
        /// uses, so the results match what that overload draws.
        /// </summary>
        public _Size MeasureString(string s)
        {
            var textLayout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, 1000f, 1000f);
            textLayout.GetMetrics(out var metrics);
            var size = new _Size(metrics.Width, metrics.Height);
            DXUtil.Dispose(ref textLayout);
            return size;
        }

        /// <summary>
        /// Measures the text within the caller's layout size, matching the layout that
        /// DrawString(string, _Rect) builds.
        /// </summary>
        public _Size MeasureString(string s, _Size layoutSize)
        {
            var textLayout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, (float)layoutSize.Width, (float)layoutSize.Height);
            textLayout.GetMetrics(out var metrics);
            var size = new _Size(metrics.Width, metrics.Height);
            DXUtil.Dispose(ref textLayout);
            return size;
        }

        /// <summary>
        /// Records the last pushed clip, so a null call only pops when a clip has actually been
        /// pushed.
        /// </summary>
        _Rect? clipRect;

        public void SetClipRect(_Rect? clipRect)
        {
            if (clipRect != null)
            {
                this.clipRect = clipRect;
                var rc = clipRect.Value;
                // The clip is pushed aliased, so its edges fall on whole pixels and are not
                // blended with the content outside.
                RenderTarget.PushAxisAlignedClip(new C1.Util.DX.RectF((float)rc.Left, (float)rc.Top, (float)rc.Width, (float)rc.Height), AntialiasMode.Aliased);
            }
            else if (this.clipRect != null)
            {
                RenderTarget.PopAxisAlignedClip();
                this.clipRect = null;
            }
        }

        public void SetFill(object brush)
        {
            DXUtil.Dispose(ref _fill);
            // An int is read as a packed ARGB color. A WPF SolidColorBrush has its alpha scaled by
            // the brush opacity: A = 255 at opacity 0.5 gives (int)127.5 = 127. Any other type
            // leaves _fill null after the dispose above, so fills and text are skipped.
            if (brush is int)
            {
                _fill = C1.Util.DX.Direct2D.SolidColorBrush.Create(RenderTarget, ColorF.FromArgb((int)brush));
            }
            else if (brush is System.Windows.Media.SolidColorBrush)
            {
                var scb = brush as System.Windows.Media.SolidColorBrush;
                var color = scb.Color;
                var opacity = scb.Opacity; // handles the opacity
                _fill = C1.Util.DX.Direct2D.SolidColorBrush.Create(RenderTarget, ColorF.FromArgb((int)(color.A * opacity), (int)color.R, (int)color.G, (int)color.B));
            }
            else if (brush is System.Windows.Media.LinearGradientBrush)
            {
                _fill = Convert(brush as System.Windows.Media.LinearGradientBrush);
            }
        }

        public void SetFont(object font)
        {
            var fnt = font as XamlFont;
            if (fnt != null)
            {
                // An empty family name or a size of 0 keeps the previous value, while stretch,
                // style and weight are always taken from the font. The TextFormat is rebuilt each
                // time using the current UI culture name as its locale.
                if (fnt.FontFamily != null && !string.IsNullOrEmpty(fnt.FontFamily.Source))
                    _fontName = fnt.FontFamily.Source;
                if (fnt.FontSize != 0)
                    _fontSize = (float)fnt.FontSize;
                _fontStretch = fnt.DXFontStretch;
                _fontStyle = fnt.DXFontStyle;
                _fontWeight = fnt.DXFontWeight;
                var culture = CultureInfo.CurrentUICulture;
                DXUtil.Dispose(ref _textFormat);
                _textFormat = TextFormat.Create(_resourceManager.DwFactory, _fontName, null, _fontWeight, _fontStyle, _fontStretch, _fontSize, culture.Name);
            }
        }

        /// <summary>
        /// Returns a new value and does not change the input. A SolidColorBrush gets the given
        /// opacity in place of its own. An int color has its alpha multiplied: alpha 128 at opacity
        /// 0.5 becomes 64. Other types are returned unchanged.
        /// </summary>
        public object SetOpacity(object brush, double opacity)
        {
            var scb = brush as System.Windows.Media.SolidColorBrush;
            if (scb != null)
            {
                brush = new System.Windows.Media.SolidColorBrush()
                {
                    Color = scb.Color,
                    Opacity = opacity,
                };
            }
            else if (brush is int)
            {
                var color = ((int)brush).FromArgb();
                color.A = (byte)(color.A * opacity);
                brush = color.ToArgb();
            }
            return brush;
        }

        public void SetStroke(object brush)
        {
            // Same conversions as SetFill: int as ARGB, solid brush alpha scaled by its opacity,
            // two-stop gradients converted. Any other type leaves the stroke null, so lines and
            // outlines are skipped.
            DXUtil.Dispose(ref _stroke);
            if (brush is int)
            {
                var color = ((int)brush).FromArgb();
                _stroke = C1.Util.DX.Direct2D.SolidColorBrush.Create(RenderTarget, ColorF.FromArgb(color.A, color.R, color.G, color.B));
            }
            else if (brush is System.Windows.Media.SolidColorBrush)
            {
                var scb = brush as System.Windows.Media.SolidColorBrush;
                var color = scb.Color;
                var opacity = scb.Opacity; // handles the opacity
                _stroke = C1.Util.DX.Direct2D.SolidColorBrush.Create(RenderTarget, ColorF.FromArgb((int)(color.A * opacity), (int)color.R, (int)color.G, (int)color.B));
            }
            else if (brush is System.Windows.Media.LinearGradientBrush)
            {
                _stroke = Convert(brush as System.Windows.Media.LinearGradientBrush);
            }
        }

        /// <summary>
        /// Null releases the dash style and returns to solid lines. Otherwise every entry is
        /// converted to float and used as a custom dash array, built from the resource manager's
        /// factory, so it must not be called before BeginDraw creates the manager.
        /// </summary>
        public void SetStrokePattern(double[] pattern)
        {
            DXUtil.Dispose(ref _strokeStyle);
            if (pattern != null)
            {
                var l = pattern.Length;
                var pt = new float[l];
                for (int i = 0; i < l; i++)
                {
                    pt[i] = (float)pattern[i];
                }
                var strokeStyleProperties = new StrokeStyleProperties
                {
                    DashStyle = DashStyle.Custom
                };
                _strokeStyle = StrokeStyle.Create(_resourceManager.D2dFactory, ref strokeStyleProperties, pt);
            }
        }

        public void SetStrokeThickness(double thickness)
        {
            // Stored as float and used by every outline drawn after this call.
            this._strokeThickness = (float)thickness;
        }

        /// <summary>
        /// Angles are in radians, measured from the positive x axis. Because y grows downward, a
        /// clockwise arc turns toward larger y. With center (100, 100), radius 50, angle 0 and
        /// sweep π/2, the segment goes from (150, 100) to (100, 150).
        /// </summary>
        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            if (radius <= 0)
                return;
            var rx = radius;
            var ry = radius;
            var center = new Point2F((float)cx, (float)cy);

            // A full circle would end at its own start point, which defines no arc. The sweep is
            // therefore cut to 2π minus 0.001 so the two end points differ.
            if (sweep == Math.PI * 2)
                sweep = 6.282185307179586;
            var start = angle;
            var stop = angle + sweep;
            var cos0 = Math.Cos(start);
            var sin0 = Math.Sin(start);
            var cos1 = Math.Cos(stop);
            var sin1 = Math.Sin(stop);
            var start2 = new Point2F((float)(center.X + rx * cos0), (float)(center.Y + ry * sin0));
            var end2 = new Point2F((float)(center.X + rx * cos1), (float)(center.Y + ry * sin1));

            var geometry = PathGeometry.Create(_resourceManager.D2dFactory);
            var sink = geometry.Open();
            // The figure runs center, then the outer edge at the start angle, then along the arc,
            // then back to the center. The Large flag is needed once the sweep passes π, since two
            // points alone do not pick which way round the arc goes.
            sink.BeginFigure(center, FigureBegin.Filled);
            sink.AddLine(start2);
            sink.AddArc(new ArcSegment()
            {
                Size = new C1.Util.DX.Size2F((float)rx, (float)ry),
                ArcSize = sweep > Math.PI ? ArcSize.Large : ArcSize.Small,
                Point = end2,
                SweepDirection = SweepDirection.Clockwise,
            });
            sink.AddLine(center);
            sink.EndFigure(FigureEnd.Closed);
            sink.Close();
            DXUtil.Dispose(ref sink);

            if (_stroke != null)
            {
                RenderTarget.DrawGeometry(geometry, _stroke, _strokeThickness, _strokeStyle);
            }
            if (_fill != null)
            {
                RenderTarget.FillGeometry(geometry, _fill);
            }
            DXUtil.Dispose(ref geometry);
        }

        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            // A non-positive outer radius draws nothing, and a negative inner radius is clamped to
            // 0. With an inner radius of 0 the inner arc collapses to the center, giving a pie
            // shape.
            if (radius <= 0)
                return;
            if (innerRadius < 0)
                innerRadius = 0;
            var center = new Point(cx, cy);
            var rx = radius;
            var ry = radius;
            var irx = innerRadius;
            var iry = innerRadius;
            if (sweep == Math.PI * 2)
                sweep = 6.282185307179586;
            var start = angle;
            var stop = angle + sweep;
            var cos0 = Math.Cos(start);
            var sin0 = Math.Sin(start);
            var cos1 = Math.Cos(stop);
            var sin1 = Math.Sin(stop);
            // With center (100, 100), radius 50, inner radius 20, angle 0 and sweep π/2: start2
            // (150, 100), end2 (100, 150), end3 (100, 120), start3 (120, 100).
            var start2 = new Point2F((float)(center.X + rx * cos0), (float)(center.Y + ry * sin0));
            var end2 = new Point2F((float)(center.X + rx * cos1), (float)(center.Y + ry * sin1));
            var end3 = new Point2F((float)(center.X + irx * cos1), (float)(center.Y + iry * sin1));
            var start3 = new Point2F((float)(center.X + irx * cos0), (float)(center.Y + iry * sin0));

            var geometry = PathGeometry.Create(_resourceManager.D2dFactory);
            var sink = geometry.Open();
            sink.SetFillMode(FillMode.Alternate);
            // The ring is traced as one closed outline: inner start, out to the outer start,
            // clockwise along the outer arc, in to the inner end, then counterclockwise along the
            // inner arc back to the start.
            sink.BeginFigure(start3, FigureBegin.Filled);
            sink.AddLine(start2);
            sink.AddArc(new ArcSegment()
            {
                Point = end2,
                Size = new C1.Util.DX.Size2F((float)rx, (float)ry),
                SweepDirection = SweepDirection.Clockwise,
                ArcSize = sweep > Math.PI ? ArcSize.Large : ArcSize.Small,
            });
            sink.AddLine(end3);
            sink.AddArc(new ArcSegment()
            {
                Point = start3,
                Size = new C1.Util.DX.Size2F((float)irx, (float)iry),
                SweepDirection = SweepDirection.CounterClockwise,
                ArcSize = sweep > Math.PI ? ArcSize.Large : ArcSize.Small,
            });
            sink.EndFigure(FigureEnd.Closed);
            sink.Close();
            DXUtil.Dispose(ref sink);

            if (_stroke != null)
            {
                RenderTarget.DrawGeometry(geometry, _stroke, _strokeThickness, _strokeStyle);
            }
            if (_fill != null)
            {
                RenderTarget.FillGeometry(geometry, _fill);
            }
            DXUtil.Dispose(ref geometry);
        }

        public void SaveImage(Stream stream, ImageFormat fmt, int w, int h)
        {
            // First draws the resource manager's bitmap onto the current render target. It then
            // encodes _wicBitmap, which exists only in export mode, where CreateDeviceResources
            // made it the backing surface of the WIC render target.
            RenderTarget.DrawBitmap(_resourceManager.Bitmap, 1.0f, BitmapInterpolationMode.Linear);

            var encoderGuid = GetEncoderGuid(fmt);
            // The encoder is bound to the caller's stream before the frame is created. The frame
            // is committed before the encoder, as WIC requires, so one frame of w by h pixels is
            // written.
            var encoder = C1.Util.DX.WIC.BitmapEncoder.Create(_wicFactory, encoderGuid);
            encoder.Initialize(stream);
            var frameEncode = C1.Util.DX.WIC.BitmapFrameEncode.Create(encoder);
            frameEncode.Initialize();
            frameEncode.SetSize(w, h);
            frameEncode.WriteSource(_wicBitmap);
            frameEncode.Commit();
            encoder.Commit();
        }

        #endregion

        #endregion
    }
}
