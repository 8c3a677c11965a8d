using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.DXGI;
using C1.Win.Chart;
using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using DrawingColor = System.Drawing.Color;
using DrawingImage = System.Drawing.Image;
using DrawingBitmap = System.Drawing.Bitmap;
using DrawingSolidBrush = System.Drawing.SolidBrush;
using DXBitmap = C1.Util.DX.Direct2D.Bitmap;
using DXColorF = C1.Util.DX.ColorF;
using DXPixelFormat = C1.Util.DX.DXGI.Format;
using DXRectF = C1.Util.DX.RectF;
using C1.Chart;
using System.Linq;


namespace C1.Win.Chart
{
    internal partial class DxRenderEngine : IRenderEngine, IDisposable, IValueProvider
    {
        // Direct2D
        private int _vpWidth;
        /// <summary>
        /// Width and height of the current back buffer; both start at zero and are updated only by
        /// ResizeContent.
        /// </summary>
        private int _vpHeight;
        /// <summary>
        /// Averaged desktop DPI, used for the output bitmap properties and for converting font
        /// points to text sizes.
        /// </summary>
        private float _dpi = 96.0f;
        /// <summary>
        /// Width handed to every stroked draw call; kept as a float because Direct2D takes single
        /// precision.
        /// </summary>
        private float _strokeThickness = 1.0f;

        /// <summary>
        /// Root Direct2D factory; its IsSupported check gates every creation and disposal path in
        /// this class.
        /// </summary>
        private C1.Util.DX.Direct2D.Factory1 _d2dFactory;
        private C1.Util.DX.DirectWrite.Factory _dwFactory;
        private C1.Util.DX.DXGI.Factory2 _dxgiFactory;
        /// <summary>
        /// Properties for bitmaps wrapping swap chain back buffers, built once and reused on every
        /// resize.
        /// </summary>
        private BitmapProperties1 _bmpPropsOutput;

        private SwapChain1 _swapChain;
        private C1.Util.DX.Direct2D.Device _d2dDevice;
        private DeviceContext _d2dContext;

        /// <summary>
        /// Current outline brush; null means stroked draws are skipped and text falls back to the
        /// fill brush.
        /// </summary>
        private SolidColorBrush _stroke;
        /// <summary>
        /// Dash style for strokes; null gives solid lines.
        /// </summary>
        private StrokeStyle _strokeStyle;
        /// <summary>
        /// Current fill brush, either a solid color or a two-stop linear gradient; null skips
        /// fills.
        /// </summary>
        private Brush _fill;

        /// <summary>
        /// Font for measuring and drawing text, replaced by SetFont and defaulting to Segoe UI at
        /// 16.
        /// </summary>
        private TextFormat _textFormat;

        /// <summary>
        /// Guards DiscardDeviceResources so repeated discards do nothing, and makes BeginDraw
        /// recreate resources when false.
        /// </summary>
        private bool _deviceResourcesCreated;
        /// <summary>
        /// Set by SizeChanged and consumed by the next BeginDraw, so resizing the buffers waits
        /// until drawing starts.
        /// </summary>
        private bool _contentResized;
        private Control _ctrl;

        /// <summary>
        /// Creates the factory, builds factory-level resources only when Direct2D is supported, and
        /// hooks the control's handle and size events that drive the device resource lifetime.
        /// </summary>
        public DxRenderEngine(Control ctrl)
        {
            _d2dFactory = C1.Util.DX.Direct2D.Factory1.Create(C1.Util.DX.Direct2D.FactoryType.MultiThreaded);
            if (_d2dFactory.IsSupported)
                this.CreateDeviceIndependentResources();

            _ctrl = ctrl;
            _ctrl.HandleCreated += _ctrl_HandleCreated;
            _ctrl.HandleDestroyed += _ctrl_HandleDestroyed;
            _ctrl.SizeChanged += _ctrl_SizeChanged;
        }

        private void _ctrl_SizeChanged(object sender, EventArgs e)
        {
            _contentResized = true;
        }

        /// <summary>
        /// Device resources are bound to the window handle, so they are dropped when that handle
        /// goes away.
        /// </summary>
        private void _ctrl_HandleDestroyed(object sender, EventArgs e)
        {
            if (_d2dFactory.IsSupported)
                this.DiscardDeviceResources();
        }

        private void _ctrl_HandleCreated(object sender, EventArgs e)
        {
            if (_d2dFactory.IsSupported)
                this.CreateDeviceResources(_ctrl.Handle);
        }

        /// <summary>
        /// Releases device resources before the factory-level ones, since the device objects come
        /// from those factories.
        /// </summary>
        public void Dispose()
        {
            if (_d2dFactory.IsSupported)
            {
                this.DiscardDeviceResources();
                this.DiscardDeviceIndependentResource();
            }
        }

        private void CreateDeviceIndependentResources()
        {
            // Averages the two axes; for example 120 and 120 gives 120, and the usual 96 and 96
            // gives 96.
            _d2dFactory.GetDesktopDpi(out float dpiX, out float dpiY);
            _dpi = (dpiX + dpiY) / 2.0f; // 96 usually

            _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);

            _dxgiFactory = C1.Util.DX.DXGI.Factory2.Create();

            // Alpha is ignored for the window output, so the control's surface is treated as
            // opaque.
            var pixelFormat = new C1.Util.DX.Direct2D.PixelFormat(DXPixelFormat.B8G8R8A8Unorm, AlphaMode.Ignore);

            // Shared bitmap properties
            _bmpPropsOutput = new BitmapProperties1(pixelFormat, _dpi, _dpi, BitmapOptions.Target | BitmapOptions.CannotDraw);

            // Text format
            var ci = CultureInfo.CurrentUICulture;
            // Default text format uses the current UI culture name as its locale.
            _textFormat = TextFormat.Create(_dwFactory, "Segoe UI", null, C1.Util.DX.DirectWrite.FontWeight.Normal, C1.Util.DX.DirectWrite.FontStyle.Normal, C1.Util.DX.DirectWrite.FontStretch.Normal, 16.0f, ci.Name);
        }

        private void DiscardDeviceIndependentResource()
        {
            DXUtil.Dispose(ref _dwFactory);
            DXUtil.Dispose(ref _dxgiFactory);
            DXUtil.Dispose(ref _textFormat);
            // The Direct2D factory is disposed last because the other factories and formats are
            // released before it.
            _d2dFactory.Dispose();
        }

        /// <summary>
        /// Releases brushes, stroke style, device, context and swap chain, then clears the flag so
        /// the next BeginDraw takes its recreate branch.
        /// </summary>
        private void DiscardDeviceResources()
        {
            if (_deviceResourcesCreated)
            {
                DXUtil.Dispose(ref _stroke);
                DXUtil.Dispose(ref _strokeStyle);
                DXUtil.Dispose(ref _fill);

                DXUtil.Dispose(ref _d2dDevice);
                DXUtil.Dispose(ref _d2dContext);
                DXUtil.Dispose(ref _swapChain);

                _deviceResourcesCreated = false;
            }
        }

        /// <summary>
        /// Returns false only when both dimensions are unchanged; for example 800x600 to 800x600
        /// returns false, while 800x600 to 800x700 stores the new height and resizes.
        /// </summary>
        private bool ResizeContent(int w, int h)
        {
            if (_vpWidth != w) _vpWidth = w;
            else if (_vpHeight == h) return false;

            _vpHeight = h;

            // Detaching the target releases the context's use of the old back buffer, which DXGI
            // needs before ResizeBuffers can succeed.
            _d2dContext.SetTarget(null); // flush

            // A buffer count of zero keeps the swap chain's existing number of buffers.
            _swapChain.ResizeBuffers(0, w, h, DXPixelFormat.B8G8R8A8Unorm, SwapChainFlags.None);

            // Buffer 0 is wrapped as a DXGI surface and turned into a Direct2D bitmap with the
            // shared output properties.
            var dxgiBmp = new Surface2(_swapChain.GetBuffer(0, DXUtil.GetGuidFromType(typeof(Surface2))));
            var d2dBmp = _d2dContext.CreateBitmap1FromDxgiSurface(dxgiBmp, _bmpPropsOutput);

            dxgiBmp.Dispose();

            // Create a renderer on top of back buffer
            _d2dContext.SetTarget(d2dBmp);
            // The local wrappers are disposed once the bitmap is set as the target.
            d2dBmp.Dispose();

            return true;
        }

        #region IDrawEngine Members

        /// <summary>
        /// Forces a full clear whenever device resources were just created or the buffers were
        /// really resized, because the new surface holds no earlier content.
        /// </summary>
        public void BeginDraw(bool redrawAll, DrawingColor color)
        {
            if (!_deviceResourcesCreated)
            {
                CreateDeviceResources(_ctrl.Handle);
                redrawAll = true;
            }
            else if (_contentResized)
            {
                // A resize that returns false, such as a SizeChanged that left the size as it was,
                // keeps the caller's redrawAll value.
                redrawAll = ResizeContent(_ctrl.Width, _ctrl.Height) ? true : redrawAll;
                _contentResized = false;
            }

            var ctx = _d2dContext;
            
            ctx.BeginDraw();

            // Every frame starts aliased, so any SetAAMode call made before BeginDraw is
            // overwritten here.
            ctx.SetAntialiasMode(AntialiasMode.Aliased);
            if (redrawAll)
                ctx.Clear(DXColorF.FromArgb(color.A, color.R, color.G, color.B));
        }

        /// <summary>
        /// Ends the batch and presents with no sync interval; if either step reports failure the
        /// device resources are dropped and rebuilt on the next BeginDraw.
        /// </summary>
        public void EndDraw()
        {
            bool res = _d2dContext.EndDraw(true);
            if (res)
            {
                // A null dirty rectangle list presents the whole buffer.
                RectL[] dirtyRects = null;
                res = _swapChain.Present1(0, PresentFlags.None, dirtyRects);
            }

            if (!res)
                this.DiscardDeviceResources();
        }

        /// <summary>
        /// An ARGB value of 0 (fully transparent black) clears the stroke instead of creating an
        /// invisible brush; the old brush is always released first.
        /// </summary>
        public void SetStroke(int color)
        {
            DXUtil.Dispose(ref _stroke);
            _stroke = color == 0 ? null : SolidColorBrush.Create(_d2dContext, ColorF.FromArgb(color));
        }

        public void SetStrokeThickness(double thickness)
        {
            _strokeThickness = (float)thickness;
        }

        /// <summary>
        /// Converts the dash array to floats and builds a custom dash style; a null pattern leaves
        /// the style null, giving solid lines.
        /// </summary>
        public void SetStrokePattern(double[] pattern)
        {
            DXUtil.Dispose(ref _strokeStyle);

            if (pattern != null)
            {
                int length = pattern.Length;
                float[] _pat = new float[length];
                for (int i = 0; i < length; i++)
                    _pat[i] = (float)pattern[i];

                var ssp = new StrokeStyleProperties()
                {
                    DashStyle = C1.Util.DX.Direct2D.DashStyle.Custom
                };

                _strokeStyle = _d2dFactory.CreateStrokeStyle(ref ssp, _pat);
            }
        }

        /// <summary>
        /// Same rule as the integer SetStroke: 0 clears the fill, any other ARGB value creates a
        /// solid brush.
        /// </summary>
        public void SetFill(int color)
        {
            DXUtil.Dispose(ref _fill);
            _fill = color == 0 ? null : SolidColorBrush.Create(_d2dContext, ColorF.FromArgb(color));
        }

        #endregion

        public object SetOpacity(object brush, double opacity)
        {
            return RenderUtils.SetOpacity(brush, opacity);
        }

        /// <summary>
        /// Only System.Drawing.Font arguments change the text format; points are scaled by DPI over
        /// 72, so 12 pt at 96 DPI gives 16. Bold and italic map onto DirectWrite weight and style.
        /// </summary>
        public void SetFont(object font)
        {
            if (font is System.Drawing.Font f)
            {
                DXUtil.Dispose(ref _textFormat);
                _textFormat = TextFormat.Create(_dwFactory, f.FontFamily.Name, null,
                    f.Bold ? C1.Util.DX.DirectWrite.FontWeight.Bold : C1.Util.DX.DirectWrite.FontWeight.Normal,
                    f.Italic ? C1.Util.DX.DirectWrite.FontStyle.Italic : C1.Util.DX.DirectWrite.FontStyle.Normal,
                    C1.Util.DX.DirectWrite.FontStretch.Normal,
                    f.SizeInPoints * _dpi / 72.0f, CultureInfo.CurrentUICulture.Name);
            }
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            if (_stroke != null)
                _d2dContext.DrawLine(new Point2F((float)x1, (float)y1), new Point2F((float)x2, (float)y2), _stroke, _strokeThickness, _strokeStyle);
        }

        /// <summary>
        /// The first point starts a hollow open figure and the remaining points are added as
        /// segments; for 3 points len is 2, while a single point gives len 0 and nothing is drawn.
        /// </summary>
        public void DrawLines(double[] xs, double[] ys)
        {
            int len = xs.Length - 1;
            if (len > 0 && _stroke != null)
            {
                var pts = new Point2F[len];
                for (int i = 0; i < len; i++)
                    pts[i] = new Point2F((float)xs[i + 1], (float)ys[i + 1]);

                var path = _d2dFactory.CreatePathGeometry();
                var skn = path.Open();
                skn.BeginFigure(new Point2F((float)xs[0], (float)ys[0]), FigureBegin.Hollow);
                skn.AddLines(pts);
                skn.EndFigure(FigureEnd.Open);
                skn.Close();
                DXUtil.Dispose(ref skn);

                _d2dContext.DrawGeometry(path, _stroke, _strokeThickness, _strokeStyle);
                DXUtil.Dispose(ref path);
            }
        }

        /// <summary>
        /// Builds one filled, closed figure from the points; the fill is painted after the outline,
        /// so it covers the inner half of the stroke width.
        /// </summary>
        public void DrawPolygon(double[] xs, double[] ys)
        {
            int len = xs.Length - 1;
            var pts = new Point2F[len];
            for (int i = 0; i < len; i++)
                pts[i] = new Point2F((float)xs[i + 1], (float)ys[i + 1]);

            var path = _d2dFactory.CreatePathGeometry();
            var skn = path.Open();
            skn.BeginFigure(new Point2F((float)xs[0], (float)ys[0]), FigureBegin.Filled);
            skn.AddLines(pts);
            skn.EndFigure(FigureEnd.Closed);
            skn.Close();
            DXUtil.Dispose(ref skn);

            if (_stroke != null)
                _d2dContext.DrawGeometry(path, _stroke, _strokeThickness, _strokeStyle);
            if (_fill != null)
                _d2dContext.FillGeometry(path, _fill);

            DXUtil.Dispose(ref path);
        }

        /// <summary>
        /// When fill and stroke are both solid with the same color the outline is skipped, since it
        /// would blend into the fill; otherwise the outline is drawn over the fill.
        /// </summary>
        public void DrawRect(double x, double y, double w, double h)
        {
            var rect = new DXRectF((float)x, (float)y, (float)w, (float)h);
            if (_fill != null)
            {
                _d2dContext.FillRectangle(rect, _fill);
                if (_stroke != null && (!(_fill is SolidColorBrush f2) || (_stroke.GetColor() != f2.GetColor())))
                    _d2dContext.DrawRectangle(rect, _stroke, _strokeThickness, _strokeStyle);
            }
            else if (_stroke != null)
                _d2dContext.DrawRectangle(rect, _stroke, _strokeThickness, _strokeStyle);
        }

        /// <summary>
        /// Fill first and outline second, so the stroke stays fully visible on top.
        /// </summary>
        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            var el = new C1.Util.DX.Direct2D.Ellipse(new Point2F((float)cx, (float)cy), (float)rx, (float)ry);
            if (_fill != null)
                _d2dContext.FillEllipse(el, _fill);
            if (_stroke != null)
                _d2dContext.DrawEllipse(el, _stroke, _strokeThickness, _strokeStyle);
        }

        /// <summary>
        /// Only System.Drawing.Bitmap sources are drawn; the Direct2D copy is made on every call
        /// and disposed right after drawing.
        /// </summary>
        public void DrawImage(object source, double x, double y, double w, double h)
        {
            if (source is DrawingBitmap bmpIn)
            {
                using (var bmp = this.CreateBitmap(bmpIn))
                {
                    _d2dContext.DrawBitmap(bmp, new DXRectF((float)x, (float)y, (float)w, (float)h), 1.0f, BitmapInterpolationMode.Linear);
                }
            }
        }

        public void DrawTiledImage(object source, double x, double y, double w, double h)
        {
            if (source is DrawingBitmap bmpIn)
            {
                using (var bmp = this.CreateBitmap(bmpIn))
                using (var tileEffect = _d2dContext.CreateEffect(Effect.Tile))
                {
                    // The tile rectangle is the whole source bitmap, so the full image is repeated
                    // from the current origin.
                    tileEffect.SetInput(0, bmp, true);
                    tileEffect.SetValue(0, new DXRectF(0, 0, bmpIn.Width, bmpIn.Height));
                    _d2dContext.DrawImage(tileEffect, InterpolationMode.Linear, CompositeMode.SourceOver);
                }
            }
        }

        /// <summary>
        /// Places the image inside a w by h area. Zoom example: w 200, h 100, a 50x50 image gives f
        /// = min(4, 2) = 2, a 100x100 image at dx 50, dy 0. Center on the same area puts it at 75,
        /// 25. Max with 0 pins larger images to the top-left.
        /// </summary>
        public void DrawImage(DrawingImage image, double w, double h, ImageLayout layout)
        {
            switch (layout)
            {
                case ImageLayout.None:
                    DrawImage(image, 0.0, 0.0, image.Width, image.Height);
                    break;
                case ImageLayout.Center:
                    double cx = Math.Max(0, 0.5 * (w - image.Width));
                    double cy = Math.Max(0, 0.5 * (h - image.Height));
                    DrawImage(image, cx, cy, image.Width, image.Height);
                    break;
                case ImageLayout.Tile:
                    DrawTiledImage(image, 0.0, 0.0, w, h);
                    break;
                case ImageLayout.Stretch:
                    DrawImage(image, 0.0, 0.0, w, h);
                    break;
                case ImageLayout.Zoom:
                    double f = Math.Min(w / image.Width, h / image.Height);
                    double dx = Math.Max(0, 0.5 * (w - f * image.Width));
                    double dy = Math.Max(0, 0.5 * (h - f * image.Height));
                    DrawImage(image, dx, dy, f * image.Width, f * image.Height);
                    break;
            }
        }

        /// <summary>
        /// Locks pixels as premultiplied 32-bit ARGB, which matches the premultiplied B8G8R8A8
        /// layout, so the stride is 4 bytes times width. The caller owns and must dispose the
        /// returned bitmap.
        /// </summary>
        private DXBitmap CreateBitmap(DrawingBitmap bmp)
        {
            var bmpProps = new C1.Util.DX.Direct2D.BitmapProperties(new C1.Util.DX.Direct2D.PixelFormat(DXPixelFormat.B8G8R8A8Unorm, AlphaMode.Premultiplied));
            var bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            var bitmap = _d2dContext.CreateBitmap(new Size2L(bmp.Width, bmp.Height), bd.Scan0, 4 * bmp.Width, bmpProps);
            bmp.UnlockBits(bd);

            return bitmap;
        }

        /// <summary>
        /// Measures within a 1000 by 1000 box, the same box the point-based DrawString uses, so
        /// measured and drawn text lay out alike.
        /// </summary>
        public C1.Chart._Size MeasureString(string s)
        {
            const float maxDim = 1000f;
            var layout = TextLayout.Create(_dwFactory, s, _textFormat, maxDim, maxDim);
            var sz = new C1.Chart._Size(layout.Metrics.Width, layout.Metrics.Height);
            DXUtil.Dispose(ref layout);
            return sz;
        }

        /// <summary>
        /// Measures inside the caller's box, so the result follows the same wrapping as the
        /// area-based DrawString.
        /// </summary>
        public C1.Chart._Size MeasureString(string s, C1.Chart._Size layoutSize)
        {
            var layout = TextLayout.Create(_dwFactory, s, _textFormat, (float)layoutSize.Width, (float)layoutSize.Height);
            var sz = new C1.Chart._Size(layout.Metrics.Width, layout.Metrics.Height);
            DXUtil.Dispose(ref layout);
            return sz;
        }

        /// <summary>
        /// Text takes the fill brush, or the stroke brush when no fill is set; with neither,
        /// nothing is drawn.
        /// </summary>
        public void DrawString(string s, C1.Chart._Point pos)
        {
            Brush brush = _fill ?? _stroke;
            if (brush != null)
            {
                const float maxDim = 1000f;
                var layout = TextLayout.Create(_dwFactory, s, _textFormat, maxDim, maxDim);
                var sz = new C1.Chart._Size(layout.Metrics.Width, layout.Metrics.Height);

                _d2dContext.DrawTextLayout(new Point2F((float)pos.X, (float)pos.Y), layout, brush);

                DXUtil.Dispose(ref layout);
            }
        }

        public void DrawString(string s, C1.Chart._Rect area, C1.Chart.TextWrapping textWrapping = C1.Chart.TextWrapping.None)
        {
            Brush brush = _fill ?? _stroke;
            if (brush != null)
            {
                var layout = TextLayout.Create(_dwFactory, s, _textFormat, (float)area.Width, (float)area.Height);
                var sz = new C1.Chart._Size(layout.Metrics.Width, layout.Metrics.Height);

                // Truncate clips glyphs to the layout box; every other wrapping value draws
                // without clipping.
                if (textWrapping == C1.Chart.TextWrapping.Truncate)
                    _d2dContext.DrawTextLayout(new Point2F((float)area.Left, (float)area.Top), layout, brush, DrawTextOptions.Clip);
                else
                    _d2dContext.DrawTextLayout(new Point2F((float)area.Left, (float)area.Top), layout, brush);

                layout.Dispose();
            }
        }

        /// <summary>
        /// Saves the transform, replaces it with a rotation by the negated angle around center, and
        /// restores it afterwards. The text is placed at pos.Y minus its height, so pos marks the
        /// bottom-left of the unrotated text.
        /// </summary>
        public void DrawStringRotated(string s, C1.Chart._Point pos, C1.Chart._Point center, double angle)
        {
            _d2dContext.GetTransform(out Matrix3x2 oldOne);

            const float maxDim = 1000f;
            var layout = TextLayout.Create(_dwFactory, s, _textFormat, maxDim, maxDim);
            var baseSize = new C1.Chart._Size(layout.Metrics.Width, layout.Metrics.Height);

            Matrix3x2 rotation = Matrix3x2.Rotation((float)-angle, new Point2F((float)center.X, (float)center.Y));
            _d2dContext.SetTransform(rotation);

            _d2dContext.DrawTextLayout(new Point2F((float)pos.X, (float)(pos.Y - baseSize.Height)), layout, _fill ?? _stroke);

            _d2dContext.SetTransform(oldOne);

            DXUtil.Dispose(ref layout);
        }

        /// <summary>
        /// Accepts a packed ARGB int, a System.Drawing.SolidBrush, or null; any other type leaves
        /// the current stroke unchanged.
        /// </summary>
        public void SetStroke(object brush)
        {
            if (brush is int)
                SetStroke((int)brush);
            else if (brush is DrawingSolidBrush)
                SetStroke(((DrawingSolidBrush)brush).Color.ToArgb());
            else if (brush == null)
            {
                DXUtil.Dispose(ref _stroke);
                _stroke = null;
            }
        }

        /// <summary>
        /// Also accepts a LinearGradientBrush; one not made of exactly two colors converts to null,
        /// leaving no fill.
        /// </summary>
        public void SetFill(object brush)
        {
            if (brush is int)
                SetFill((int)brush);
            else if (brush is DrawingSolidBrush)
                SetFill(((DrawingSolidBrush)brush).Color.ToArgb());
            else if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
            {
                DXUtil.Dispose(ref _fill);
                _fill = this.Convert((System.Drawing.Drawing2D.LinearGradientBrush)brush);
            }
            else if (brush == null)
            {
                DXUtil.Dispose(ref _fill);
                _fill = null;
            }
        }

        /// <summary>
        /// Last rect passed to SetClipRect, kept so a later null knows a clip was pushed.
        /// </summary>
        private _Rect? clipRect;

        /// <summary>
        /// A non-null rect pushes an aliased axis-aligned clip; null pops the latest pushed clip
        /// only when a rect is recorded, then forgets it.
        /// </summary>
        public void SetClipRect(_Rect? clipRect)
        {
            if (clipRect != null)
            {
                this.clipRect = clipRect;
                var rc = clipRect.Value;
                _d2dContext.PushAxisAlignedClip(new DXRectF((float)rc.Left, (float)rc.Top, (float)rc.Width, (float)rc.Height), AntialiasMode.Aliased);
            }
            else if (this.clipRect != null)
            {
                _d2dContext.PopAxisAlignedClip();
                this.clipRect = null;
            }
        }

        /// <summary>
        /// Maps a two-color GDI+ gradient onto a Direct2D one running from the brush rectangle's
        /// top-left to bottom-right corner. For example a 0,0 to 100,50 rectangle with red and blue
        /// puts red at 0,0 and blue at 100,50.
        /// </summary>
        private LinearGradientBrush Convert(System.Drawing.Drawing2D.LinearGradientBrush lb)
        {
            if (lb.LinearColors != null && lb.LinearColors.Length == 2)
            {
                var props = new LinearGradientBrushProperties()
                {
                    StartPoint = new Point2F(lb.Rectangle.Left, lb.Rectangle.Top),
                    EndPoint = new Point2F(lb.Rectangle.Right, lb.Rectangle.Bottom)
                };

                return LinearGradientBrush.Create(_d2dContext, props, GradientStopCollection.Create(_d2dContext,
                    new GradientStop[]
                    {
                        new GradientStop() { Color = ColorF.FromArgb(lb.LinearColors[0].ToArgb()), Position = 0.0f },
                        new GradientStop() { Color = ColorF.FromArgb(lb.LinearColors[1].ToArgb()), Position = 1.0f }
                    }));
            }
            return null;
        }

        #region IValueProvider

        /// <summary>
        /// Answers 1000 for "DrawPolygonBufferLength" and null for every other name.
        /// </summary>
        public object GetValue(string name)
        {
            if (name == "DrawPolygonBufferLength")
                return 1000;
            else
                return null;
        }

        #endregion

        /// <summary>
        /// Null check allows calls before device resources exist; the chosen mode lasts until the
        /// next BeginDraw resets it to aliased.
        /// </summary>
        public void SetAAMode(bool enable)
        {
            if (_d2dContext != null)
                _d2dContext.SetAntialiasMode(enable ? AntialiasMode.PerPrimitive : AntialiasMode.Aliased);
        }
    }
}
