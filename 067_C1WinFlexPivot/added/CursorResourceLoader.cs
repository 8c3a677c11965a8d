using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.FlexPivot
{
    /// <summary>
    /// Makes cursors of the assembly's images.
    /// </summary>
    internal static class CursorResourceLoader
    {
        /// <summary>
        /// Makes a cursor of <paramref name="image"/> (the image at <paramref name="index"/> of a set;
        /// a single image is index 0) whose hot spot is at <paramref name="hotX"/>, <paramref name="hotY"/>.
        /// </summary>
        public static Cursor LoadEmbeddedCursor(Bitmap image, int index, short hotX, short hotY)
        {
            if (index != 0)
                throw new ArgumentOutOfRangeException("index");
            try
            {
                return new Cursor(new MemoryStream(ToCursorFile(image, hotX, hotY)));
            }
            catch (Exception)
            {
                // A runtime that cannot read a 32-bit cursor file gets the image as an icon cursor
                // (hot spot at its top-left corner).
                return new Cursor(image.GetHicon());
            }
        }

        // A .cur file of one 32-bit image: the directory, its entry (with the hot spot), and the image
        // as a bottom-up DIB followed by an all-clear AND mask.
        private static byte[] ToCursorFile(Bitmap image, short hotX, short hotY)
        {
            int w = image.Width, h = image.Height;
            int maskStride = ((w + 31) / 32) * 4;
            int dibSize = 40 + w * h * 4 + maskStride * h;
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write((short)0); bw.Write((short)2); bw.Write((short)1);
                bw.Write((byte)w); bw.Write((byte)h); bw.Write((byte)0); bw.Write((byte)0);
                bw.Write(hotX); bw.Write(hotY); bw.Write(dibSize); bw.Write(22);
                bw.Write(40); bw.Write(w); bw.Write(h * 2); bw.Write((short)1); bw.Write((short)32);
                bw.Write(0); bw.Write(w * h * 4); bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(0);
                for (int y = h - 1; y >= 0; y--)
                    for (int x = 0; x < w; x++)
                    {
                        var c = image.GetPixel(x, y);
                        bw.Write(c.B); bw.Write(c.G); bw.Write(c.R); bw.Write(c.A);
                    }
                bw.Write(new byte[maskStride * h]);
                bw.Flush();
                return ms.ToArray();
            }
        }
    }
}
