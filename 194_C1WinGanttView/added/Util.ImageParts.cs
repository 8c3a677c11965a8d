// Drawing a part of a bar image stretched to a wider place, as the bar drawing does with the
// columns between a bar's ends. libgdiplus (Mono's GDI+) draws the part given by a source
// rectangle no wider than the image has pixels right of the part's left edge, unscaled, so there a
// stretched part came out cut short and a bar as pieces with gaps. On Mono the part is stretched
// here and drawn unscaled; elsewhere GDI+ draws it as before.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace C1.Win.GanttView
{
    internal static partial class Util
    {
        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// Draws the part src of image into dest, stretched to dest's size.
        /// </summary>
        internal static void DrawImagePart(Graphics g, Bitmap image, Rectangle dest, Rectangle src)
        {
            if (!IsMono || dest.Size == src.Size || dest.Width <= 0 || dest.Height <= 0 || src.Width <= 0 || src.Height <= 0)
            {
                g.DrawImage(image, dest, src, GraphicsUnit.Pixel);
                return;
            }
            using (Bitmap stretched = StretchPart(image, src, dest.Size))
                g.DrawImageUnscaled(stretched, dest.X, dest.Y);
        }

        // Each pixel of the result takes the pixel of src at the same relative place.
        private static Bitmap StretchPart(Bitmap image, Rectangle src, Size size)
        {
            src.Intersect(new Rectangle(Point.Empty, image.Size));
            Bitmap result = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            if (src.Width <= 0 || src.Height <= 0)
                return result;
            BitmapData from = image.LockBits(src, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int[] part = new int[src.Width * src.Height];
            for (int y = 0; y < src.Height; y++)
                Marshal.Copy(from.Scan0 + y * from.Stride, part, y * src.Width, src.Width);
            image.UnlockBits(from);

            int[] pixels = new int[size.Width * size.Height];
            for (int y = 0; y < size.Height; y++)
            {
                int sy = y * src.Height / size.Height;
                for (int x = 0; x < size.Width; x++)
                    pixels[y * size.Width + x] = part[sy * src.Width + x * src.Width / size.Width];
            }
            BitmapData to = result.LockBits(new Rectangle(Point.Empty, size), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < size.Height; y++)
                Marshal.Copy(pixels, y * size.Width, to.Scan0 + y * to.Stride, size.Width);
            result.UnlockBits(to);
            return result;
        }
    }
}
