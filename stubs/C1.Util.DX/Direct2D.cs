// Stand-in for the Direct2D part of the maker's C1.Util.DX wrapper (no Direct2D renderer here):
// a device context that makes Bitmap1 objects holding a copy of the WIC source's pixels.
using C1.Util.DX.DXGI;
using SD = System.Drawing;

namespace C1.Util.DX.Direct2D
{
    public enum AlphaMode { Unknown, Premultiplied, Straight, Ignore }

    [System.Flags]
    public enum BitmapOptions { None = 0, Target = 1, CannotDraw = 2, CpuRead = 4, GdiCompatible = 8 }

    public struct PixelFormat
    {
        public PixelFormat(Format format, AlphaMode alphaMode) { Format = format; AlphaMode = alphaMode; }
        public Format Format;
        public AlphaMode AlphaMode;
    }

    public class BitmapProperties1
    {
        public BitmapProperties1(PixelFormat pixelFormat, float dpiX, float dpiY, BitmapOptions bitmapOptions)
        {
            PixelFormat = pixelFormat; DpiX = dpiX; DpiY = dpiY; BitmapOptions = bitmapOptions;
        }
        public PixelFormat PixelFormat;
        public float DpiX, DpiY;
        public BitmapOptions BitmapOptions;
    }

    public partial class Bitmap1 : ComObject
    {
        // A bitmap made on a DXGI surface shares the surface's pixels and does not dispose them.
        readonly bool _ownsImage = true;
        internal Bitmap1(SD.Bitmap image, BitmapProperties1 props) { Image = image; Properties = props; }
        internal Bitmap1(SD.Bitmap image, BitmapProperties1 props, bool ownsImage) : this(image, props) { _ownsImage = ownsImage; }
        public SD.Bitmap Image { get; private set; }
        public BitmapProperties1 Properties { get; }
        protected override void Dispose(bool disposing)
        {
            if (Image != null && _ownsImage) Image.Dispose();
            Image = null;
        }
    }

    public partial class DeviceContext : RenderTarget
    {
        public Bitmap1 CreateBitmap1FromWicBitmap(WIC.BitmapSource source, BitmapProperties1 props)
        {
            return new Bitmap1((SD.Bitmap)source.Image.Clone(), props);
        }
    }
}
