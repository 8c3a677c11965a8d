/*
 * Builds arrow glyphs, recolored to a requested color, from PNG images embedded in the executing
 * assembly, and caches each result by arrow name and color. GetColoredArrow finds the resource by
 * name suffix. PrepareScan turns it into a pixel buffer whose top byte is the glyph's alpha, and
 * GenerateColoredGlyph fills the low bytes with the color and copies the buffer into a new bitmap.
 * A cache hit returns the same Image instance as earlier calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1.Win.Calendar.UI
{
    internal class ImageWorkerService
    {
        /// <summary>
        /// Cache keyed by "arrow_color", using the color text from ConvertColorToString.
        /// </summary>
        private Dictionary<string, Image> _arrowImages;

        public ImageWorkerService()
        {
            _arrowImages = new Dictionary<string, Image>();
        }

        public Image GetColoredArrow(string arrow, Color color)
        {
            // For the arrow "ArrowDown" and the opaque unnamed color (10, 20, 30), the key is
            // "ArrowDown_10; 20; 30"; a named color uses its name instead.
            string sColor = ConvertColorToString(color, "");
            string key = String.Format("{0}_{1}", arrow, sColor);
            if (_arrowImages.ContainsKey(key))
            {
                return _arrowImages[key];
            }

            var sourceImage = GetImageFromResource(arrow + ".png");
            int[] scan = PrepareScan(sourceImage, sourceImage.Width, sourceImage.Height);

            // Only the RGB bits are kept, because the alpha comes from the glyph mask built by
            // PrepareScan.
            int c = color.ToArgb() & 0xffffff;
            Image image = GenerateColoredGlyph(scan, c, sourceImage.Size);
            _arrowImages.Add(key, image);
            return image;
        }

        private static int[] PrepareScan(Image srcImage, int w, int h)
        {
            int n = w * h;
            int[] scan = new int[n];

            // Redrawing into 32bpp ARGB gives the buffer a known layout whatever the resource's
            // pixel format is.
            Bitmap clone = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics gr = Graphics.FromImage(clone))
            {
                gr.DrawImage(srcImage, 0, 0, w, h);
            }

            BitmapData bitmapData = clone.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            // With 32-bit pixels each row is w * 4 bytes, so n ints cover the whole image.
            Marshal.Copy(bitmapData.Scan0, scan, 0, n);
            clone.UnlockBits(bitmapData);

            clone.Dispose();

            for (int i = 0; i < n; i++)
            {
                // Inverting and shifting moves the inverted red into the top byte, and that byte
                // becomes the alpha. Pixel 0xFF336699 becomes 0xCC996600, so alpha 0xCC is 255 -
                // 0x33.
                scan[i] = ~scan[i] << 8;
            }

            return scan;
        }

        private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
        {
            int n = sz.Width * sz.Height;

            // Keeps the alpha byte and writes the color into the low 24 bits. 0xCC996600 with
            // color 0x0000FF becomes 0xCC0000FF. The scan array is overwritten in place.
            for (int i = 0; i < n; i++)
                scan[i] = scan[i] & unchecked((int)0xFF000000) | c;

            Bitmap bmp = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);

            BitmapData bitmapData = bmp.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(scan, 0, bitmapData.Scan0, n);
            bmp.UnlockBits(bitmapData);

            return bmp;
        }

        private static Image GetImageFromResource(string resourceName)
        {
            string fullResourceName = GetFullResourceName(resourceName);
            Image img;

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fullResourceName))
            using (Image loaded = Image.FromStream(stream))
            {
                // The pixels are copied into a new Bitmap because an image from Image.FromStream
                // needs its stream, and that stream is disposed here.
                img = new Bitmap(loaded);
            }

            return img;
        }

        /// <summary>
        /// Returns the first manifest resource name ending in "." plus the given name, ignoring
        /// case, so "ArrowDown.png" matches under any namespace prefix. Returns an empty string
        /// when nothing matches.
        /// </summary>
        private static string GetFullResourceName(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            resourceName = "." + resourceName;
            string[] resourceNames = asm.GetManifestResourceNames();

            string name = string.Empty;
            for (int i = 0; i < resourceNames.Length; i++)
            {
                name = resourceNames[i];
                if (name.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    return name;
                }
            }
            return string.Empty;
        }

        private void ParseImages(Image batchImage, Image[] images)
        {
            if (batchImage != null)
            {
                Bitmap bitmap = null;

                int imagesCount = images.Length;
                int height = batchImage.Height;
                // Splits a horizontal strip into equal widths using integer division: a 64-pixel
                // strip into 4 images gives 16 pixels each.
                int width = batchImage.Width / imagesCount;

                for (int i = 0; i < imagesCount; i++)
                {
                    bitmap = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                    Graphics graphics = Graphics.FromImage(bitmap);
                    graphics.DrawImage(batchImage, new Rectangle(0, 0, width, height), i * width, 0, width, height,
                        GraphicsUnit.Pixel);
                    graphics.Dispose();
                    images[i] = bitmap;
                }
            }
        }

        private static string ConvertColorToString(Color c, string emptyColorCaption)
        {
            if (String.IsNullOrEmpty(emptyColorCaption))
                emptyColorCaption = String.Empty; // avoid nulls:

            // An opaque color omits alpha from its text, so opaque and translucent colors with the
            // same RGB get different keys.
            if (c.IsEmpty)
                return emptyColorCaption;
            else if (c.IsNamedColor)
                return c.Name;
            else if (c.A == 255)
                return String.Format("{0}; {1}; {2}", c.R, c.G, c.B);
            else
                return String.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
        }
    }
}
