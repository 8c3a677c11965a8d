// Stand-in for the maker's imaging library: a 32-bit BGRA bitmap in memory, the members the document
// engine calls, converting to and from System.Drawing.Bitmap.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GrapeCity.Documents.Imaging
{
    /// <summary>A 32-bit premultiplied-free BGRA bitmap whose pixels live in pinned memory.</summary>
    public partial class GcBitmap : GrapeCity.Documents.Drawing.IImage
    {
        private byte[] _data;
        private GCHandle _handle;

        /// <summary>The imaging library's licence key: kept, never checked here.</summary>
        public static void SetLicenseKey(string key)
        {
        }

        public GcBitmap(int pixelWidth, int pixelHeight, float dpiX = 96f, float dpiY = 96f)
        {
            PixelWidth = pixelWidth;
            PixelHeight = pixelHeight;
            DpiX = dpiX;
            DpiY = dpiY;
            _data = new byte[pixelWidth * pixelHeight * 4];
            _handle = GCHandle.Alloc(_data, GCHandleType.Pinned);
        }

        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }
        public float DpiX { get; private set; }
        public float DpiY { get; private set; }
        public IntPtr RawData { get { return _handle.AddrOfPinnedObject(); } }

        int GrapeCity.Documents.Drawing.IImage.Width { get { return PixelWidth; } }
        int GrapeCity.Documents.Drawing.IImage.Height { get { return PixelHeight; } }
        float GrapeCity.Documents.Drawing.IImage.HorizontalResolution { get { return DpiX; } }
        float GrapeCity.Documents.Drawing.IImage.VerticalResolution { get { return DpiY; } }

        /// <summary>A copy of the pixels (the two flags of the original, sharing and opacity, do not apply here).</summary>
        public GcBitmap Clone(bool shareData, bool opaque)
        {
            var copy = new GcBitmap(PixelWidth, PixelHeight, DpiX, DpiY);
            Buffer.BlockCopy(_data, 0, copy._data, 0, _data.Length);
            return copy;
        }

        /// <summary>The pixels as a GDI+ bitmap.</summary>
        public Bitmap ToGdiBitmap()
        {
            var bmp = new Bitmap(PixelWidth, PixelHeight, PixelFormat.Format32bppArgb);
            bmp.SetResolution(DpiX, DpiY);
            var bd = bmp.LockBits(new Rectangle(0, 0, PixelWidth, PixelHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < PixelHeight; y++)
                    Marshal.Copy(_data, y * PixelWidth * 4, bd.Scan0 + y * bd.Stride, PixelWidth * 4);
            }
            finally
            {
                bmp.UnlockBits(bd);
            }
            return bmp;
        }

        public void Dispose()
        {
            if (_handle.IsAllocated)
                _handle.Free();
            _data = null;
        }
    }
}
