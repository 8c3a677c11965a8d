/*
 * Produces tinted copies of glyph images stored as embedded resources, and caches them per image
 * name and color. GetColoredImage finds the PNG by a suffix match on the manifest resource names.
 * PrepareScan then turns each pixel into an alpha mask, and GenerateColoredGlyph fills that mask
 * with the requested RGB.
 */
using C1.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1.Win.ExpressionEditor.UI
{
    class ImageWorkerService
    {
        /// <summary>
        /// Keyed by image name plus color caption; entries are never removed, so each name and
        /// color pair is built once per instance.
        /// </summary>
        private Dictionary<string, Image> _arrowImages;

        public ImageWorkerService()
        {
            _arrowImages = new Dictionary<string, Image>();
        }

        public Image GetColoredImage(string imageName, Color color)
        {
            var colorCaption = ConvertColorToString(color, "");
            // Example: a glyph name with Color.FromArgb(0, 128, 255), which is not a named color,
            // gives the key "name_0; 128; 255". A named color such as Color.Red gives "name_Red".
            var cachedImageName = string.Format("{0}_{1}", imageName, colorCaption);
            if (_arrowImages.ContainsKey(cachedImageName))
            {
                return _arrowImages[cachedImageName];
            }
            //not there, need to add new image
            var arrowImg = GetImageFromResource(imageName + ".png");
            int[] scan = PrepareScan(arrowImg, arrowImg.Width, arrowImg.Height);
            // The requested color's alpha is dropped, so opacity comes only from the mask.
            int c = color.ToArgb() & 0xffffff;
            var newImage = GenerateColoredGlyph(scan, c, arrowImg.Size);
            _arrowImages.Add(cachedImageName, newImage);
            return newImage;
        }

        public static Image GetImageFromResource(string resourceName)
        {
            var fullResourceName = GetFullResourceName(resourceName);
            var assembly = Assembly.GetExecutingAssembly();
            using (Stream fileStream = assembly.GetManifestResourceStream(fullResourceName))
            using (Image loaded = Image.FromStream(fileStream))
            {
                // Copies into a new Bitmap because GDI+ needs the source stream for the whole life
                // of an image loaded from it, and the stream closes when the using blocks end.
                return new Bitmap(loaded);
            }
        }
        static int[] PrepareScan(Image srcImage, int w, int h)
        {
            int len = w * h;
            int[] scan = new int[len];
            // Redrawing into a 32bpp ARGB bitmap gives a known pixel layout for the raw copy
            // below, whatever the source format.
            Bitmap bmp32 = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp32))
            {
                g.DrawImage(srcImage, 0, 0, w, h);
            }
            BitmapData bd32 = bmp32.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(bd32.Scan0, scan, 0, len);
            bmp32.UnlockBits(bd32);
            bmp32.Dispose();
            for (int i = 0; i < len; i++)
            {
                // Each nonzero pixel becomes a mask whose top byte is 255 minus its red value: ~
                // inverts every byte, and << 8 moves the inverted red into the alpha byte.
                // Example: opaque black 0xFF000000 gives 0xFFFFFF00 (alpha 255), opaque white
                // gives 0 (alpha 0), and grey 0xFF808080 gives 0x7F7F7F00 (alpha 127). A pixel
                // that is exactly 0 stays 0; any other source alpha is ignored.
                scan[i] = scan[i] == 0 ? 0 : (~scan[i]) << 8;
            }
            return scan;
        }

        static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
        {
            int len = sz.Width * sz.Height;
            for (int i = 0; i < len; i++)
            {
                // Keeps only the mask's alpha byte and puts the color's RGB under it. The scan
                // array is overwritten in place.
                scan[i] = (scan[i] & unchecked((int)0xff000000)) | c;
            }
            var newImage = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
            var bd = newImage.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(scan, 0, bd.Scan0, len);
            newImage.UnlockBits(bd);
            return newImage;
        }
        private static string GetFullResourceName(string resourceName)
        {
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The leading dot makes the match end on a whole name segment: "a.png" becomes
            // ".a.png", which does not match a resource ending in "data.png".
            resourceName = "." + resourceName;
            string[] availableResources = assembly.GetManifestResourceNames();
            string rsrcName = string.Empty;
            for (int i = 0; i < availableResources.Length; i++)
            {
                rsrcName = availableResources[i];
                if (rsrcName.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    return rsrcName;
                }
            }
            // The first match in manifest order wins; with no match, an empty string is returned.
            return string.Empty;
        }

        private void ParseImages(Image batchImage, Image[] images)
        {
            if (batchImage != null)
            {
                //every image has self width from separed batchImage
                Bitmap b = null;
                int numOfImages = images.Length;
                int h = batchImage.Height;
                int w = batchImage.Width / numOfImages;
                for (int i = 0; i < numOfImages; i++)
                {
                    b = new Bitmap(w, h, PixelFormat.Format32bppPArgb);
                    Graphics g = Graphics.FromImage(b);
                    g.DrawImage(batchImage,                       //image
                        new Rectangle(0, 0, w, h),  //destination rectangle
                        i * w,              //source rectangle
                        0,
                        w,
                        h,
                        GraphicsUnit.Pixel);
                    g.Dispose();

                    images[i] = b;
                }
            }
        }
        private static string ConvertColorToString(Color c, string emptyColorCaption)
        {
            if (string.IsNullOrEmpty(emptyColorCaption))
            {
                emptyColorCaption = string.Empty;
            }

            if (c == Color.Empty)
            {
                return emptyColorCaption;
            }

            // Named colors use their name. Other colors use decimal components, with alpha listed
            // first only when it is below 255.
            if (c.IsNamedColor)
            {
                return c.Name;
            }
            else
            {
                // Handling alpha colors...
                if (c.A == 255)
                {
                    return string.Format("{0}; {1}; {2}", c.R, c.G, c.B);
                }
                else
                {
                    return string.Format("{0}; {1}; {2}; {3}", c.A, c.R, c.G, c.B);
                }
            }
        }
    }
}
