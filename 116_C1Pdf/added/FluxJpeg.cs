// Stand-in for the outside FluxJpeg decoder (not served as a package): only the members PdfDecoder calls.
// System.Drawing decodes the JPEG; the raster is handed back in YCbCr, as the decoder's callers expect.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace FluxJpeg.Core
{
    internal class Image
    {
        public int Width;
        public int Height;
        /// <summary>
        /// [component][x, y]
        /// </summary>
        public byte[][,] Raster;
    }

    internal class DecodedJpeg
    {
        public Image Image;
    }

    internal static class YCbCr
    {
        public static void toRGB(ref byte c1, ref byte c2, ref byte c3)
        {
            double y = c1, cb = c2 - 128, cr = c3 - 128;
            c1 = Clamp(y + 1.402 * cr);
            c2 = Clamp(y - 0.344136 * cb - 0.714136 * cr);
            c3 = Clamp(y + 1.772 * cb);
        }

        public static void fromRGB(ref byte c1, ref byte c2, ref byte c3)
        {
            double r = c1, g = c2, b = c3;
            c1 = Clamp(0.299 * r + 0.587 * g + 0.114 * b);
            c2 = Clamp(128 - 0.168736 * r - 0.331264 * g + 0.5 * b);
            c3 = Clamp(128 + 0.5 * r - 0.418688 * g - 0.081312 * b);
        }

        static byte Clamp(double v)
        {
            return (byte)Math.Max(0, Math.Min(255, Math.Round(v)));
        }
    }
}

namespace FluxJpeg.Core.Decoder
{
    internal class JpegDecoder
    {
        Stream _stream;

        public JpegDecoder(Stream stream)
        {
            _stream = stream;
        }

        /// <summary>
        /// Gray images give one component, others three (YCbCr). The Adobe colour-transform callback is not called.
        /// </summary>
        public DecodedJpeg Decode(Action<byte> colorSpaceCallback)
        {
            using (var bmp = new Bitmap(_stream))
            {
                bool gray = (bmp.Flags & (int)ImageFlags.ColorSpaceGray) != 0;
                var image = new Image { Width = bmp.Width, Height = bmp.Height, Raster = new byte[gray ? 1 : 3][,] };
                for (int c = 0; c < image.Raster.Length; c++)
                    image.Raster[c] = new byte[bmp.Width, bmp.Height];
                for (int y = 0; y < bmp.Height; y++)
                {
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        Color p = bmp.GetPixel(x, y);
                        byte r = p.R, g = p.G, b = p.B;
                        if (gray)
                        {
                            image.Raster[0][x, y] = r;
                            continue;
                        }
                        YCbCr.fromRGB(ref r, ref g, ref b);
                        image.Raster[0][x, y] = r;
                        image.Raster[1][x, y] = g;
                        image.Raster[2][x, y] = b;
                    }
                }
                return new DecodedJpeg { Image = image };
            }
        }
    }
}
