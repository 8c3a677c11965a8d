// Stand-in of the maker's imaging library: what 095's PDF page fragment (RenderPdfFragment) calls of a GcBitmap when
// it draws a page without native graphics: a bitmap made opaque or transparent at a resolution, and its graphics, a
// GcGraphics over a GDI+ bitmap that shares the GcBitmap's pixels (32-bit BGRA), so what is drawn lands in them.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace GrapeCity.Documents.Imaging
{
    public partial class GcBitmap
    {
        /// <summary>
        /// A bitmap of the size and resolution; an opaque one starts white, a transparent one fully transparent.
        /// The pixels are kept straight (not premultiplied) here, whatever premultiplied asks.
        /// </summary>
        public GcBitmap(int pixelWidth, int pixelHeight, bool opaque, float dpiX, float dpiY, bool premultiplied)
            : this(pixelWidth, pixelHeight, dpiX, dpiY)
        {
            Opaque = opaque;
            if (opaque)
            {
                for (int i = 0; i < _data.Length; i++)
                    _data[i] = 0xFF;
            }
        }

        /// <summary>A graphics that draws into the bitmap's pixels.</summary>
        public GcBitmapGraphics CreateGraphics()
        {
            if (_data == null)
                throw new ObjectDisposedException("GcBitmap");
            var gdi = new Bitmap(PixelWidth, PixelHeight, PixelWidth * 4, PixelFormat.Format32bppArgb, RawData);
            gdi.SetResolution(DpiX, DpiY);
            return new GcBitmapGraphics(this, gdi);
        }
    }

    /// <summary>The graphics of a GcBitmap: GDI+ over the bitmap's own pixels.</summary>
    public class GcBitmapGraphics : GrapeCity.Documents.Drawing.GcGraphics, IDisposable
    {
        private Bitmap _gdiBitmap;

        internal GcBitmapGraphics(GcBitmap bitmap, Bitmap gdiBitmap)
            : base(System.Drawing.Graphics.FromImage(gdiBitmap))
        {
            Bitmap = bitmap;
            _gdiBitmap = gdiBitmap;
        }

        public GcBitmap Bitmap { get; }

        public void Dispose()
        {
            if (_gdiBitmap != null)
            {
                Graphics.Dispose();
                _gdiBitmap.Dispose();
                _gdiBitmap = null;
            }
        }
    }
}
