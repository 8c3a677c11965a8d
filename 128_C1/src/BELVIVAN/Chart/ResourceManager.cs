/*
 * Sets up Direct2D and Direct3D11 drawing into an offscreen texture, which the SwapChainPanel
 * shows in WPF. The constructor creates the Direct2D factory and, when it is supported, the DPI,
 * DirectWrite factory and output bitmap properties. ResizeContent builds the size-dependent chain:
 * Direct3D11 texture, DXGI surface, Direct2D device context on that surface, and a target Bitmap1.
 * It then hands the texture to the panel. ResizeContent needs _d3dDevice to be set. Wait blocks
 * until the GPU reaches a query or a timeout passes. Dispose releases the factories, the device
 * objects and the panel.
 */
using C1.Chart;
using C1.Util.DX.Direct2D;
using C1.Util.DX.Direct3D11;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.DXGI;
using System;
using System.Diagnostics;
using System.Globalization;

namespace BELVIVAN.Chart
{
    internal partial class ResourceManager : IDisposable
    {
        private C1.Util.DX.Direct2D.Factory1 _d2dFactory;
        private C1.Util.DX.DirectWrite.Factory _dwFactory;
        private C1.Util.DX.DXGI.Factory2 _dxgiFactory;
        private BitmapProperties1 _bmpPropsOutput;
        private Bitmap1 _bitmap;
        private Texture2D _texture;
        private Surface _surface;
        private Query _query;
        private C1.Util.DX.Direct2D.Device _d2dDevice;
        private C1.Util.DX.Direct2D.DeviceContext _d2dContext;
        private C1.Util.DX.Direct3D11.Device _d3dDevice;
        private C1.Util.DX.Direct3D11.DeviceContext _d3dContext;
        private bool _deviceResourcesCreated;
        private float _dpi = 96;
        private SwapChainPanel _panel;
        public ResourceManager(SwapChainPanel panel)
        {
            if (!_deviceResourcesCreated)
            {
                _panel = panel;
                _d2dFactory = C1.Util.DX.Direct2D.Factory1.Create(C1.Util.DX.Direct2D.FactoryType.MultiThreaded);
                // When the factory reports no support, _dpi stays at 96 and _bmpPropsOutput stays
                // null.
                if (_d2dFactory.IsSupported)
                {
                    CreateDeviceIndependentResources();
                }
                CreateDeviceResources();
            }
        }

        private void CreateDeviceIndependentResources()
        {
            _d2dFactory.GetDesktopDpi(out var dpiX, out var dpiY);
            // The two axes are averaged into one DPI, so 96 and 144 give 120.
            _dpi = (dpiX + dpiY) / 2;
            _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
            var locale = CultureInfo.CurrentUICulture;
            var pixelFormat = new C1.Util.DX.Direct2D.PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, C1.Util.DX.Direct2D.AlphaMode.Premultiplied);
            // Target together with CannotDraw makes bitmaps built from these properties usable
            // only as a drawing target, not as a source. The pixel format matches the texture
            // format used in ResizeContent.
            _bmpPropsOutput = new BitmapProperties1(pixelFormat, _dpi, _dpi, BitmapOptions.CannotDraw | BitmapOptions.Target);
        }

        private void DiscardDeviceIndependentResource()
        {
            C1.Util.DX.DXUtil.Dispose(ref _dwFactory);
            C1.Util.DX.DXUtil.Dispose(ref _d2dFactory);
            _bmpPropsOutput = null;
        }

        /// <summary>
        /// Only runs once ResizeContent has set _deviceResourcesCreated. Clearing the flag
        /// afterwards makes a second call do nothing.
        /// </summary>
        private void DiscardDeviceResources()
        {
            if (_deviceResourcesCreated)
            {
                C1.Util.DX.DXUtil.Dispose(ref _d2dDevice);
                C1.Util.DX.DXUtil.Dispose(ref _d2dContext);
                C1.Util.DX.DXUtil.Dispose(ref _surface);
                C1.Util.DX.DXUtil.Dispose(ref _texture);
                C1.Util.DX.DXUtil.Dispose(ref _query);
                C1.Util.DX.DXUtil.Dispose(ref _dxgiFactory);
                C1.Util.DX.DXUtil.Dispose(ref _d3dDevice);
                C1.Util.DX.DXUtil.Dispose(ref _d3dContext);
                C1.Util.DX.DXUtil.Dispose(ref _bitmap);
                _deviceResourcesCreated = false;
            }
        }

        /// <summary>
        /// Releases the previous size-dependent objects before building new ones. The size is
        /// converted from 96-DPI units to pixels, so a width of 400 at 144 DPI gives a 600-pixel
        /// texture.
        /// </summary>
        public void ResizeContent(double renderWidth, double renderHeight, bool initial)
        {
            C1.Util.DX.DXUtil.Dispose(ref _d2dContext);
            C1.Util.DX.DXUtil.Dispose(ref _surface);
            C1.Util.DX.DXUtil.Dispose(ref _texture);
            C1.Util.DX.DXUtil.Dispose(ref _bitmap);
            // ResourceMiscFlags.Shared lets SwapChainPanel open this texture in Direct3D9 through
            // its shared handle. B8G8R8A8_UNorm is a format that the panel's TranslateFormat maps
            // to A8R8G8B8.
            var textureDesc = new Texture2DDescription
            {
                BindFlags = BindFlags.ShaderResource | BindFlags.RenderTarget,
                Format = C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm,
                Width = (int)(renderWidth * DPI / 96),
                Height = (int)(renderHeight * DPI / 96),
                MipLevels = 1,
                SampleDesc = new SampleDescription(1, 0),
                Usage = ResourceUsage.Default,
                MiscFlags = ResourceMiscFlags.Shared,
                CpuAccessFlags = CpuAccessFlags.None,
                ArraySize = 1
            };

            _texture = Texture2D.Create(_d3dDevice, ref textureDesc);
            _surface = _texture.QueryInterface<Surface>();
            var cp = new CreationProperties
            {
                DebugLevel = DebugLevel.None,
                Options = DeviceContextOptions.EnableMultithreadedOptimizations,
                ThreadingMode = ThreadingMode.MultiThreaded
            };

            // The context draws straight onto the texture's surface. SetDpi lets drawing code keep
            // working in 96-DPI units while the output is in pixels.
            _d2dContext = C1.Util.DX.Direct2D.DeviceContext.Create(_surface, cp);
            _d2dContext.SetDpi(DPI, DPI);
            // Swaps the stored factory for the one that owns the new context. The extra reference
            // from GetFactory is released after QueryInterface.
            C1.Util.DX.DXUtil.Dispose(ref _d2dFactory);
            var fa = _d2dContext.GetFactory();
            _d2dFactory = fa.QueryInterface<C1.Util.DX.Direct2D.Factory1>();
            C1.Util.DX.DXUtil.Dispose(ref fa);
            // Wraps the same surface as a Bitmap1, using the properties prepared at construction.
            _bitmap = _d2dContext.CreateBitmap1FromDxgiSurface(_surface, _bmpPropsOutput);
            _panel.SetRenderTarget(_texture);
            _deviceResourcesCreated = true;
        }

        /// <summary>
        /// Also disposes the panel, so this object owns the SwapChainPanel passed to its
        /// constructor.
        /// </summary>
        public void Dispose()
        {
            DiscardDeviceIndependentResource();
            DiscardDeviceResources();
            _panel.Dispose();
        }

        public C1.Util.DX.Direct2D.DeviceContext D2dContext => _d2dContext;
        public C1.Util.DX.Direct2D.Factory1 D2dFactory => _d2dFactory;
        public C1.Util.DX.DirectWrite.Factory DwFactory => _dwFactory;
        public C1.Util.DX.Direct3D11.Device D3dDevice => _d3dDevice;
        public C1.Util.DX.Direct3D11.DeviceContext D3dContext => _d3dContext;
        /// <summary>
        /// End marks a point in the GPU command stream. The loop polls IsDataAvailable without
        /// sleeping until that point is reached or timeOut milliseconds pass. A timeout just
        /// returns, with no error.
        /// </summary>
        public void Wait(int timeOut = 5000)
        {
            D3dDevice.ImmediateContext.End(_query);
            Stopwatch sw = new Stopwatch();
            sw.Start();
            while (!(D3dDevice.ImmediateContext.IsDataAvailable(_query)))
            {
                if (sw.ElapsedMilliseconds > timeOut)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Stays at 96 unless the Direct2D factory was supported at construction.
        /// </summary>
        public float DPI => _dpi;
        public Bitmap1 Bitmap => _bitmap;
    }
}
