// Stand-in for the maker's imaging library, the members the Word model's pictures call (095's build of 075's
// RtfPicture): an empty bitmap, an image file read into the bitmap and the bitmap written as BMP, GIF, JPEG or PNG,
// through GDI+.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace GrapeCity.Documents.Imaging
{
    public partial class GcBitmap
    {
        /// <summary>An empty bitmap (no pixels) to load an image into.</summary>
        public GcBitmap()
            : this(0, 0)
        {
        }

        /// <summary>Replaces the pixels, size and resolution by those of the image in a stream.</summary>
        public void Load(Stream stream)
        {
            using (var image = Image.FromStream(stream))
            using (var bmp = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.DrawImage(image, 0, 0, image.Width, image.Height);
                if (_handle.IsAllocated)
                    _handle.Free();
                PixelWidth = image.Width;
                PixelHeight = image.Height;
                DpiX = image.HorizontalResolution;
                DpiY = image.VerticalResolution;
                _data = new byte[PixelWidth * PixelHeight * 4];
                _handle = GCHandle.Alloc(_data, GCHandleType.Pinned);
                var bd = bmp.LockBits(new Rectangle(0, 0, PixelWidth, PixelHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    for (int y = 0; y < PixelHeight; y++)
                        Marshal.Copy(bd.Scan0 + y * bd.Stride, _data, y * PixelWidth * 4, PixelWidth * 4);
                }
                finally
                {
                    bmp.UnlockBits(bd);
                }
            }
        }

        public void SaveAsBmp(Stream stream)
        {
            Save(stream, ImageFormat.Bmp);
        }

        public void SaveAsGif(Stream stream)
        {
            Save(stream, ImageFormat.Gif);
        }

        public void SaveAsJpeg(Stream stream)
        {
            Save(stream, ImageFormat.Jpeg);
        }

        public void SaveAsPng(Stream stream)
        {
            Save(stream, ImageFormat.Png);
        }

        public void Save(Stream stream, ImageFormat format)
        {
            using (var bmp = ToGdiBitmap())
                bmp.Save(stream, format);
        }
    }
}
