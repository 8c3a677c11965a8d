/*
 * Produces single-color glyph bitmaps from an embedded PNG resource or a given image and caches
 * them per image and color. The source is drawn into a 32-bit ARGB buffer and turned into an alpha
 * mask in which darker pixels become more opaque. Every pixel then gets the requested RGB, with
 * the mask as its alpha. Results stay in a dictionary for the life of the instance, so repeated
 * calls with the same image and color return the same Image object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1.Win.C1FlexGrid
{
    internal class ImageWorkerService
    {
        #region ** fields
        /// <summary>
        /// Each key combines an image identity with the color text from ConvertColorToString;
        /// cached images are never removed.
        /// </summary>
        private Dictionary<string, Image> _images;
        #endregion

        #region ** ctor
        public ImageWorkerService()
        {
            _images = new Dictionary<string, Image>();
        }
        #endregion

        #region ** public
        public Image GetColoredImage(string imageName, Color color)
        {
            // The color text is part of the key, so colors that differ only in alpha get separate
            // entries even though the tint ignores alpha.
            string clrStr = ConvertColorToString(color, "");
            string key = string.Format("{0}_{1}", imageName, clrStr);

            if (_images.ContainsKey(key))
            {
                return _images[key];
            }

            var resImage = GetImageFromResource(imageName + ".png");
            int[] sc = PrepareScan(resImage, resImage.Width, resImage.Height);
            // Only the low 24 bits are kept, so the color's alpha is dropped and the mask alone
            // sets transparency.
            int c = color.ToArgb() & 0xFFFFFF;
            Image resultImage = GenerateColoredGlyph(sc, c, resImage.Size);

            _images.Add(key, resultImage);
            return resultImage;
        }

        public Image GetColoredImage(Image img, Color color)
        {
            string clrStr = ConvertColorToString(color, "");
            // This overload keys on the image's hash code instead of a resource name.
            string key = string.Format("{0}_{1}", img.GetHashCode().ToString(), clrStr);
            if (_images.ContainsKey(key))
            {
                return _images[key];
            }

            int[] sc = PrepareScan(img, img.Width, img.Height);
            int c = color.ToArgb() & 0xFFFFFF;
            Image resultImage = GenerateColoredGlyph(sc, c, img.Size);

            _images.Add(key, resultImage);
            return resultImage;
        }

        /// <summary>
        /// Finds the manifest resource whose name ends in "." plus the given name, ignoring case.
        /// It copies that resource into a new Bitmap so the result outlives the disposed stream.
        /// </summary>
        public static Image GetImageFromResource(string resourceName)
        {
            string fullResourceName = GetFullResourceName(resourceName);
            Image img;
            using (Stream st = Assembly.GetExecutingAssembly().GetManifestResourceStream(fullResourceName))
            using (Image streamImage = Image.FromStream(st))
            {
                img = new Bitmap(streamImage);
            }
            return img;
        }
        #endregion

        #region ** private
        /// <summary>
        /// Draws the source at w by h into a 32-bit ARGB bitmap and reads its pixels as ints. Each
        /// nonzero pixel is inverted and shifted left 8 bits, which moves the inverted red byte
        /// into the alpha position. An opaque black 0xFF000000 becomes 0xFFFFFF00 (fully opaque),
        /// and an opaque white 0xFFFFFFFF becomes 0 (clear). Pixels that are entirely zero stay 0.
        /// </summary>
        private static int[] PrepareScan(Image srcImage, int w, int h)
        {
            int scan_size = w * h;
            int[] scan = new int[scan_size];

            using (Bitmap sourceBitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(sourceBitmap))
                {
                    g.DrawImage(srcImage, 0, 0, w, h);
                }
                BitmapData data = sourceBitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(data.Scan0, scan, 0, scan_size);
                sourceBitmap.UnlockBits(data);
            }

            for (int i = 0; i < scan_size; i++)
            {
                scan[i] = scan[i] == 0 ? scan[i] : (~scan[i]) << 8;
            }

            return scan;
        }

        /// <summary>
        /// Keeps each pixel's alpha byte from the mask and replaces the RGB bits with c, writing
        /// back into the same array, so the scan passed in is modified. Example: a mask alpha of
        /// 0x80 with c = 0x0000FF gives 0x800000FF, a half-opaque blue pixel.
        /// </summary>
        private static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
        {
            int scan_size = sz.Width * sz.Height;
            for (int i = 0; i < scan_size; i++)
            {
                scan[i] = ((scan[i] & unchecked((int)0xFF000000)) | c);
            }

            Bitmap resultBitmap = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);

            BitmapData data = resultBitmap.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            // The array is copied straight into the locked bits; both are 32-bit ARGB with width
            // times height pixels.
            Marshal.Copy(scan, 0, data.Scan0, scan_size);
            resultBitmap.UnlockBits(data);

            return resultBitmap;
        }

        /// <summary>
        /// Returns the first match in the assembly's resource list, or an empty string if no name
        /// ends with the given name.
        /// </summary>
        private static string GetFullResourceName(string resourceName)
        {
            Assembly ass = Assembly.GetExecutingAssembly();
            resourceName = "." + resourceName;
            string[] names = ass.GetManifestResourceNames();

            string fName = string.Empty;
            for (int i = 0; i < names.Length; i++)
            {
                fName = names[i];
                if (fName.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    return fName;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Cuts batchImage into images.Length slices of equal width, from left to right. E.g. a
        /// 48-pixel strip and 3 slots give three 16-pixel bitmaps, and columns left over by the
        /// integer division are dropped. A null batchImage leaves the array as it is; images must
        /// have at least one slot, because its length is the divisor.
        /// </summary>
        private void ParseImages(Image batchImage, Image[] images)
        {
            if (batchImage != null)
            {
                Bitmap b = null;

                int imgCount = images.Length;
                int h = batchImage.Height;
                int w = (batchImage.Width) / imgCount;

                for (int i = 0; i < imgCount; i++)
                {
                    b = new Bitmap(w, h, PixelFormat.Format32bppPArgb);
                    Graphics g = Graphics.FromImage(b);
                    g.DrawImage(batchImage,
                        new Rectangle(0, 0, w, h),
                        i * w,
                        0,
                        w,
                        h,
                        GraphicsUnit.Pixel);
                    g.Dispose();

                    images[i] = b;
                }
            }
        }

        /// <summary>
        /// A null caption becomes an empty string. Empty colors give the caption, named colors give
        /// their name, opaque colors give "R; G; B" and others give "A; R; G; B"; e.g. an unnamed
        /// opaque color 10, 20, 30 gives "10; 20; 30".
        /// </summary>
        private static string ConvertColorToString(Color c, string emptyColorCaption)
        {
            if (string.IsNullOrEmpty(emptyColorCaption))
            {
                emptyColorCaption = string.Empty;
            }

            if(c.IsEmpty)
            {
                return emptyColorCaption;
            }

            if(c.IsNamedColor)
            {
                return c.Name;
            }
            else
            {
                if(c.A == 255)
                {
                    return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
                }
                else
                {
                    return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
                }
            }
        }
        #endregion
    }
}
