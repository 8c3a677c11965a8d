// The Direct2D back end's own-device constructor, in no part: written from its callers (C1DXExportGraphics, the
// raster, TIFF and structure export filters: `new C1DXGraphics()`, then BeginGetImage/EndGetImage). It creates and
// owns its factories, device and device context, which Dispose releases (the other constructors take a caller's
// context and device).
using C1.Util.DX.Direct2D;
using C1.Util.DX.WIC;

namespace C1.Win.Document.Util
{
    public partial class C1DXGraphics
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DXGraphics"/> class with its own Direct2D device and context
        /// and its own factories, all disposed upon destruction.
        /// </summary>
        public C1DXGraphics()
        {
            _disposeDeviceContext = true;
            _disposeFactories = true;

            _factory = Factory1.Create(FactoryType.SingleThreaded);
            _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
            _imagingFactory = ImagingFactory2.Create();
            _device = Device.Create(_factory);
            _context = DeviceContext.Create(_device, DeviceContextOptions.None);

            Init();
        }
    }
}
