using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace C1.Win
{
    /// <summary>
    /// Contains images which are already created for using with colored icons.
    /// </summary>
    internal class ImageWorkerService : IDisposable
    {
        #region ** fields

        private Dictionary<string, Image> _images;

        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageWorkerService"/> class.
        /// </summary>
        public ImageWorkerService()
        {
            _images = new Dictionary<string, Image>();
        }

        #endregion

        #region ** public methods

        /// <summary>
        /// Gets a colored bitmap image from cache, if this color was used before, otherwise creates and adds it to cache.
        /// The image must be monochrome (1bit color depth).
        /// </summary>
        /// <param name="img">The original monochrome image.</param>
        /// <param name="color">The color to repainting to.</param>
        public Image GetColoredImage(Image img, Color color)
        {
            // Only the known Transparent color compares equal here; FromArgb(0, 255, 255, 255)
            // does not and is recolored.
            if (img == null || color == Color.Transparent)
            {
                return null;
            }
            string colorName = ConvertColorToString(color, "");
            // The key is the image hash code plus the color text, e.g. "12345_Red" or "12345_10;
            // 20; 30".
            string name = String.Format("{0}_{1}", img.GetHashCode().ToString(), colorName);
            if (_images.ContainsKey(name))
            {
                // The cached instance is shared and disposed by Clear, so callers must not dispose
                // it.
                return _images[name];
            }
            Image newImg = RepaintImage(img, color);
            _images.Add(name, newImg);
            return newImg;
        }

        /// <summary>
        /// Repaints a monochrome image into another color.
        /// </summary>
        /// <param name="img">The image.</param>
        /// <param name="color">The color.</param>
        public static Image RepaintImage(Image img, Color color)
        {
            if (img == null || color == Color.Transparent)
            {
                return null;
            }
            Size sz = img.Size;
            int w = img.Width;
            int h = img.Height;
            int[] scan = PrepareScan(img, w, h);
            // The color's alpha is dropped; each pixel's alpha comes from the glyph itself.
            int cval = color.ToArgb() & 0xffffff; // unpack color value (0x00RRGGBB)
            return GenerateColoredGlyph(scan, cval, sz);
        }

        /// <summary>
        /// Gets an image from an embedded resource, caching it.
        /// </summary>
        /// <param name="resourceName"></param>
        public static Image GetImageFromResource(string resourceName)
        {
            if (_resources.ContainsKey(resourceName))
            {
                return _resources[resourceName];
            }
            // look for the resource name
            string fullname = GetFullResourceName(resourceName);

            // get resource stream
            // The stream stays open for the life of the cached image, as GDI+ requires.
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fullname);
            {
                // The static cache lives for the process; these images are never disposed.
                return _resources[resourceName] = (Image.FromStream(stream));
            }
        }

        /// <summary>
        /// Clears the specified source image.
        /// </summary>
        /// <param name="sourceImage">The source image.</param>
        public void Clear(Image sourceImage)
        {
            if (_images != null)
            {
                // sourceImage must not be null. After Dispose, _images is null and this does
                // nothing.
                string itemName = string.Format("{0}_", sourceImage.GetHashCode().ToString());
                // ToArray snapshots the keys, because removing during enumeration of the
                // dictionary throws InvalidOperationException.
                foreach (string key in _images.Keys.Where(x => x.StartsWith(itemName, StringComparison.Ordinal)).ToArray())
                {
                    _images[key].Dispose();
                    _images.Remove(key);
                }
            }
        }

        /// <summary>
        /// Clears all cached images
        /// </summary>
        public void Clear()
        {
            if (_images != null)
            {
                foreach (var kvp in _images)
                {
                    kvp.Value.Dispose();
                }
                _images.Clear();
            }
        }

        #endregion

        #region ** private methods

        // represent monochrome glyph as a set of pixels in array of int
        // each pixel is represented with RGB int value (0x00RRGGBB)
        private static int[] PrepareScan(Image srcImage, int w, int h)
        {
            int count = w * h;
            int[] scan = new int[count];
            Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics grf = Graphics.FromImage(bmp))
            {
                // Drawing into a 32bpp ARGB bitmap turns any source format, including 1bpp, into
                // one int per pixel.
                grf.DrawImage(srcImage, 0, 0, w, h);
            }
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            // 32bpp rows need no padding, so the stride is w*4 and one contiguous copy of w*h ints
            // fits.
            Marshal.Copy(data.Scan0, scan, 0, count);
            bmp.UnlockBits(data);
            bmp.Dispose();
            // negative + shift
            for (int i = 0; i < count; i++)
            {
                // The new alpha is 255 minus red. Opaque black 0xFF000000 becomes 0xFFFFFF00
                // (opaque), opaque white becomes 0 (transparent), and 0 stays 0.
                scan[i] = scan[i] == 0 ? 0 : (~(scan[i])) << 8;
            }
            return scan;
        }

        private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
        {
            int w = sz.Width;
            int h = sz.Height;
            int count = w * h;
            for (int i = 0; i < count; i++)
            {
                // Keeps only the alpha byte and adds the RGB. c must fit in 0x00FFFFFF or it
                // spills into alpha. Overwrites scan in place.
                scan[i] = (scan[i] & unchecked((int)0xff000000)) | c;
            }
            Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(scan, 0, data.Scan0, count);
            bmp.UnlockBits(data);
            return bmp;
        }

        private static string GetFullResourceName(string resourceName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // The leading dot makes "Arrow.png" match "X.Resources.Arrow.png" but not
            // "BigArrow.png". The first match wins, ignoring case.
            resourceName = "." + resourceName;
            var resources = assembly.GetManifestResourceNames();
            var value = string.Empty;
            for (var i = 0; i < resources.Length; i++)
            {
                value = resources[i];
                if (value.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    return value;
                }
            }
            return string.Empty;
        }

        private static void ParseImages(Image batchImage, Image[] images)
        {
            if (batchImage != null)
            {
                Bitmap img = null;
                int imgCount = images.Length;
                int imgHeight = batchImage.Height;
                int imgWidth = batchImage.Width / imgCount;
                for (int i = 0; i < imgCount; i++)
                {
                    img = new Bitmap(imgWidth, imgHeight, PixelFormat.Format32bppPArgb);
                    Graphics g = Graphics.FromImage(img);
                    g.DrawImage(batchImage, new Rectangle(0, 0, imgWidth, imgHeight), i * imgWidth, 0, imgWidth, imgHeight, GraphicsUnit.Pixel);
                    g.Dispose();
                    images[i] = img;
                }
            }
        }

        private static string ConvertColorToString(Color c, string emptyColorCaption)
        {
            // Null and empty captions both become the empty string.
            if (string.IsNullOrEmpty(emptyColorCaption))
            {
                emptyColorCaption = string.Empty;
            }
            if (c.IsEmpty)
            {
                return emptyColorCaption;
            }
            else if (c.IsNamedColor)
            {
                return c.Name;
            }
            else if (c.A == 255)
            {
                // Opaque unnamed colors omit alpha; e.g. FromArgb(128, 10, 20, 30) instead yields
                // "128; 10; 20; 30".
                return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
            }
            else
            {
                return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
            }
        }
        #endregion

        #region Disposing

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Clear();
                // Once this runs, GetColoredImage throws NullReferenceException, since _images is
                // used without a null check.
                _images = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        /// <summary>
        /// This cache is shared by all instances and unaffected by Clear or Dispose.
        /// </summary>
        private static Dictionary<string, Image> _resources = new Dictionary<string, Image>();
    }
}
