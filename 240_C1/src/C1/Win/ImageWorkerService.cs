/*
 * Recolors images into single-color glyphs and caches the results. GetColoredImage keys each
 * result by the source image's hash code and the color's text form and builds misses through
 * RepaintImage, which reads the pixels into an int array, turns them into alpha values and fills
 * in the requested RGB. The instance cache owns its bitmaps and disposes them in Clear or Dispose,
 * while a separate static cache holds bitmaps loaded from embedded resources.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1.Win
{
    internal class ImageWorkerService : IDisposable
    {
        /// <summary>
        /// Keys have the form "&lt;hash&gt;_&lt;color&gt;", which Clear(Image) relies on when
        /// removing one image's variants.
        /// </summary>
        Dictionary<string, Image> _images;

        public ImageWorkerService()
        {
            _images = new Dictionary<string, Image>();
        }

        public Image GetColoredImage(Image img, Color color)
        {
            if (img == null || color == Color.Transparent)
                return null;

            string colorString = ConvertColorToString(color, "");

            // E.g. an image with hash code 123 and Color.Red gives the key "123_Red"; an opaque
            // unnamed color adds "R; G; B" instead of a name.
            string cachedId = string.Format("{0}_{1}", img.GetHashCode().ToString(), colorString);

            if (_images.ContainsKey(cachedId))
            {
                return _images[cachedId];
            }

            var coloredImage = RepaintImage(img, color);

            _images.Add(cachedId, coloredImage);

            return coloredImage;
        }

        /// <summary>
        /// Unlike GetColoredImage, this static path caches nothing, so the caller owns the new
        /// bitmap.
        /// </summary>
        public static Image RepaintImage(Image img, Color color)
        {
            if (img == null || color == Color.Transparent)
                return null;

            int[] scan = PrepareScan(img, img.Width, img.Height);
            // Masking to the low 24 bits keeps only the color's RGB; each output pixel's alpha
            // comes from the source image instead.
            int c = color.ToArgb() & 0xFFFFFF; // color for image painting

            return GenerateColoredGlyph(scan, c, img.Size);
        }

        private static Dictionary<string, Image> _resources = new Dictionary<string, Image>();
        public static Image GetImageFromResource(string resourceName)
        {
            if (_resources.ContainsKey(resourceName))
                return _resources[resourceName];

            var manifestResource = GetFullResourceName(resourceName);
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestResource)) 
            using (Image loaded = Image.FromStream(stream))
            {
                // The loaded image is copied into a new Bitmap because a GDI+ image from
                // Image.FromStream needs its stream to stay open, and the stream is disposed here.
                _resources[resourceName] = new Bitmap(loaded);
                return _resources[resourceName];
            }
        }

        public void Clear(Image sourceImage)
        {
            // Matching the hash code plus the underscore removes every color variant of that
            // image; ToArray snapshots the keys so the dictionary can be changed inside the loop.
            if (_images != null)
            {
                // remove old cached images
                foreach (var id in _images.Keys.Where(x => x.StartsWith(sourceImage.GetHashCode().ToString() + "_", StringComparison.Ordinal)).ToArray())
                {
                    _images[id].Dispose();
                    _images.Remove(id);
                }
            }
        }

        public void Clear()
        {
            if (_images != null)
            {
                foreach (var item in _images)
                {
                    item.Value.Dispose();
                }
                _images.Clear();
            }
        }

        // PrepareScan
        // ========================
        private static int[] PrepareScan(Image srcImage, int w, int h)
        {
            int area = w * h;

            int[] scan = new int[area];

            // create 32bpp copy and draw on it. 
            // We put pixels into array for optimisation: 
            // array[index] is faster then image.GetPixel(x,y)
            //
            using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.DrawImage(srcImage, 0, 0, w, h);
                }
                var bitmapData = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                // Copying the buffer as one run assumes rows have no padding, which holds at 32bpp
                // because each row is exactly 4·w bytes.
                Marshal.Copy(bitmapData.Scan0, scan, 0, area);
                bmp.UnlockBits(bitmapData);
            }

            // *preinvert*
            for (int i = 0; i < area; i++)
            {
                // Nonzero pixels are inverted and shifted so the inverted red byte becomes the
                // alpha byte; e.g. opaque black 0xFF000000 ends with alpha 0xFF, opaque white with
                // alpha 0, and all-zero pixels stay 0.
                scan[i] = (scan[i] == 0 ? scan[i] : ~scan[i]) << 8; //0xFFFFFF00
            }
            return scan;
        }

        private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
        {
            int area = sz.Width * sz.Height;

            // Keeps the alpha prepared by PrepareScan and swaps in the requested RGB, so darker
            // source pixels come out more opaque.
            for (int i = 0; i < area; i++)
            {
                //-16777216 equals to 0xFF000000
                scan[i] = (scan[i] & -16777216) | c;
            }

            Bitmap bmp = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);

            var dt = bmp.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(scan, 0, dt.Scan0, area);
            bmp.UnlockBits(dt);

            return bmp;
        }

        private static string GetFullResourceName(string resourceName)
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            // The leading dot makes "a.png" match "X.a.png" but not "Xa.png"; the first
            // case-insensitive match wins, and no match gives an empty string.
            resourceName = '.' + resourceName;
            var resNames = asm.GetManifestResourceNames();
            string item = string.Empty;
            for (int i = 0; i < resNames.Length; i++)
            {
                item = resNames[i];
                if (item.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }
            return string.Empty;
        }

        private static void ParseImages(Image batchImage, Image[] images)
        {
            if (batchImage == null)
                return;

            Bitmap bitmap = null;
            int count = images.Length;
            int height = batchImage.Height;
            // Cuts the strip into equal-width frames left to right; e.g. a 64-pixel-wide image and
            // 4 slots give 16-pixel frames, and any leftover columns are dropped.
            int width = batchImage.Width / count;

            for (int i = 0; i < count; i++)
            {
                bitmap = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                Graphics gc = Graphics.FromImage(bitmap);
                gc.DrawImage(batchImage, new Rectangle(0, 0, width, height), i * width, 0, width, height, GraphicsUnit.Pixel, null);
                gc.Dispose();
                images[i] = bitmap;
            }
        }

        private static string ConvertColorToString(Color c, string emptyColorCaption)
        {
            // A null caption becomes an empty string, so an empty color yields "" rather than
            // null.
            if (string.IsNullOrEmpty(emptyColorCaption))
            {
                emptyColorCaption = string.Empty;
            }

            if (c.IsEmpty)
            {
                return emptyColorCaption;
            }

            if (c.IsNamedColor)
            {
                return c.Name;
            }

            // Opaque unnamed colors omit alpha, e.g. "10; 20; 30"; others put it first, e.g. "128;
            // 10; 20; 30".
            if (c.A == 255)
            {
                return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
            }

            return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the cached bitmaps and drops the dictionary, after which the null
                // checks make both Clear overloads do nothing.
                Clear();
                _images = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
