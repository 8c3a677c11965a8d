using System;
using System.IO;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.WIC;
using C1.Win.DxToolkit;
using Xunit;
using SD = System.Drawing;
using SDI = System.Drawing.Imaging;
using D2DBitmap = C1.Util.DX.Direct2D.Bitmap;
using D2DPixelFormat = C1.Util.DX.Direct2D.PixelFormat;

namespace FlexViewer.Tests
{
    /// <summary>
    /// The DirectX toolkit lays out and draws its elements through the Direct2D stand-in (GDI+) on a bitmap: what the
    /// toolkit's host control (DxControl) does each frame on its device, done here by a host over a bitmap.
    /// </summary>
    public class DxToolkitTests
    {
        [Fact]
        public void HorizontalScrollBarDrawsTrackThumbAndTintedArrows()
        {
            using (var host = new BitmapHost(200, 17))
            {
                var root = new DxRootElement(host);
                var bar = new DxScrollBar(false);
                bar.Minimum = 0;
                bar.Maximum = 100;
                bar.LargeChange = 25;
                root.Content = bar;
                host.Root = root;

                var pixels = host.Draw();

                // Track (background 240,240,240) well right of the thumb, which starts at the left button.
                Assert.Equal(SD.Color.FromArgb(240, 240, 240).ToArgb(), pixels.GetPixel(150, 8).ToArgb());
                // The thumb (a quarter of the track, at value 0) right after the left button.
                Assert.Equal(SD.Color.FromArgb(205, 205, 205).ToArgb(), pixels.GetPixel(30, 8).ToArgb());
                // The left arrow glyph (black in the glyph strip) is drawn in the normal arrow colour 96,96,96.
                Assert.True(CountColor(pixels, new SD.Rectangle(0, 0, 16, 17), SD.Color.FromArgb(96, 96, 96)) > 0, "no arrow pixels in the left button");
                Assert.Equal(0, CountColor(pixels, new SD.Rectangle(0, 0, 16, 17), SD.Color.Black));
            }
        }

        [Fact]
        public void VerticalStackKeepsItsFixedWidth()
        {
            var panel = new DxStackPanel { Orientation = DxOrientation.Vertical, HorizontalAlignment = DxAlignment.Center };
            var child = new DxElement { TargetWidth = 40, TargetHeight = 20 };
            panel.Elements.Add(child);
            float w = 100, h = 0;
            panel.Layout(ref w, ref h, 1f);
            Assert.Equal(100f, w);
            Assert.Equal(30f, child.PixelLeft);
        }

        [Fact]
        public void ClearedColumnsAndRowsAreLaidOutAgain()
        {
            using (var host = new BitmapHost(100, 50))
            {
                var root = new DxRootElement(host);
                var panel = new DxGridPanel();
                var child = new DxElement { TargetWidth = 20, TargetHeight = 10 };
                panel.AddElement(child, 0, 0);
                panel.SetColumnWidth(0, 60);
                panel.SetRowHeight(0, 30);
                root.Content = panel;
                host.Root = root;
                host.Draw();
                float width = child.PixelWidth, height = child.PixelHeight;

                panel.ClearColumns();
                panel.ClearRows();
                // The host lays out again the elements marked dirty.
                panel.Layout(1f);

                Assert.NotEqual(width, child.PixelWidth);
                Assert.NotEqual(height, child.PixelHeight);
            }
        }

        [Fact]
        public void SharedResourceRemovedByBothHoldersIsNotHandedOutTwice()
        {
            var resources = new DxResources(null);
            int a = 0, b = 0, c = 0, d = 0;
            resources.GetShared(ref a, "pen", host => new MemoryStream());
            resources.GetShared(ref b, "pen", host => new MemoryStream());
            resources.Remove(ref a);
            resources.Remove(ref b);
            resources.Get(ref c, host => new MemoryStream());
            resources.Get(ref d, host => new MemoryStream());
            Assert.NotEqual(c, d);
        }

        static int CountColor(SD.Bitmap bitmap, SD.Rectangle area, SD.Color color)
        {
            int n = 0;
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                        n++;
            return n;
        }
    }

    /// <summary>
    /// A host for the toolkit's elements drawing on a bitmap: the root's layout and scene as DxControl does them, the
    /// style set, one solid brush, and a glyph strip for LoadBitmap (four black triangles: left, right, up, down).
    /// </summary>
    sealed class BitmapHost : IDxHostControl, IDisposable
    {
        readonly int _width, _height;
        readonly Factory1 _factory = Factory1.Create(FactoryType.SingleThreaded);
        readonly ImagingFactory2 _wic = ImagingFactory2.Create();
        readonly DeviceContext _context;
        readonly DxStyleSet _styleSet;
        SolidColorBrush _brush;

        public BitmapHost(int width, int height)
        {
            _width = width;
            _height = height;
            _context = DeviceContext.Create(Device.Create(_factory));
            _styleSet = new DxStyleSet(this);
        }

        public DxRootElement Root { get; set; }

        public SD.Bitmap Draw()
        {
            float w = _width, h = _height;
            Root.Layout(ref w, ref h, 1f);
            Root.Bounds = new RectF(w, h);
            var props = new BitmapProperties1(new D2DPixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied), 96, 96, BitmapOptions.Target);
            var target = Bitmap1.Create(_context, new Size2L(_width, _height), null, 0, props);
            _context.SetTarget(target);
            _context.BeginDraw();
            _context.Clear(ColorF.White);
            Root.Render(0f, 0f, Root.Bounds);
            _context.EndDraw(true);
            return target.Image;
        }

        public Factory1 D2DFactory => _factory;
        public DxResources IndependentResources => null;
        public ImagingFactory2 WICFactory => _wic;
        public C1.Util.DX.DirectWrite.Factory1 DWFactory => null;
        public C1.Util.DX.DirectWrite.RenderingParams RenderingParams => null;
        public Device D2DDevice => null;
        public DeviceContext DeviceContext { get => _context; set { } }
        public DxResources DeviceResources => null;
        public Device D2DExtraDevice => null;
        public DeviceContext D2DExtraContext => null;
        public Factory1 D2DExtraFactory => null;
        public long LastTick => 0;
        public DxAnimation PullOutAnimation(DxElement element, int animationID) => null;
        public void AddAnimation(DxAnimation animation) { }
        public SolidColorBrush SolidBrush => _brush ?? (_brush = SolidColorBrush.Create(_context, ColorF.Black));
        public bool HitTestFromTouch => false;
        public DxElement HotElement { get; set; }
        public DxElement CaptureElement { get; set; }
        public DxElement PressedElement { get; set; }
        public DxElement FocusedElement { get; set; }
        public DxStyleSet StyleSet => _styleSet;
        public void OnStyleSetChanged(DxStyleChangeAction action) { }
        public bool RightToLeft => false;
        public bool Enabled => true;
        public bool Visible => true;
        public void UpdateLayout(bool hostResized) { }
        public bool DeviceLost { get; set; }
        public void Invalidate() { }
        public DxScrollViewer ManipulatedScrollViewer => null;
        public bool InActiveZoomMode => false;
        public bool SVDoubleBuffered { get; set; }
        public void SetPanViewer(DxScrollViewer sv, DxPanCursor panCursor) { }

        public bool GetElementBounds(DxElement element, bool cropped, out RectF bounds)
        {
            bounds = element.Bounds;
            for (var p = element.Parent; p != null; p = p.Parent)
                bounds.Offset(p.Bounds.Left, p.Bounds.Top);
            return true;
        }

        public D2DBitmap LoadBitmap(string resourceName, Guid formatGuid)
        {
            using (var strip = new SD.Bitmap(64, 16, SDI.PixelFormat.Format32bppArgb))
            using (var stream = new MemoryStream())
            {
                using (var g = SD.Graphics.FromImage(strip))
                {
                    g.FillPolygon(SD.Brushes.Black, new[] { new SD.Point(11, 3), new SD.Point(11, 13), new SD.Point(5, 8) });
                    g.FillPolygon(SD.Brushes.Black, new[] { new SD.Point(21, 3), new SD.Point(21, 13), new SD.Point(27, 8) });
                    g.FillPolygon(SD.Brushes.Black, new[] { new SD.Point(35, 11), new SD.Point(45, 11), new SD.Point(40, 5) });
                    g.FillPolygon(SD.Brushes.Black, new[] { new SD.Point(51, 5), new SD.Point(61, 5), new SD.Point(56, 11) });
                }
                strip.Save(stream, SDI.ImageFormat.Png);
                stream.Position = 0;
                return LoadBitmap(BitmapDecoder.Create(_wic, stream, DecodeOptions.CacheOnLoad));
            }
        }

        public D2DBitmap LoadBitmap(BitmapDecoder decoder)
        {
            var frame = decoder.GetFrame(0);
            return _context.CreateBitmapFromWicBitmap(frame, new BitmapProperties(new D2DPixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied), 96, 96));
        }

        public void Dispose()
        {
            Root?.Dispose();
            _context.Dispose();
        }
    }
}
