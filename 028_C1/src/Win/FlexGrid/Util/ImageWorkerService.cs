/*
 * Produces tinted copies of glyph images and caches them by name and color. GetColoredImage takes
 * the given image, or a PNG from the assembly's manifest resources when none is given. PrepareScan
 * turns its pixels into an alpha mask, and GenerateColoredGlyph paints that mask with one RGB
 * color. The result is stored in _images, so later calls with the same name and color return the
 * same Image object.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Collections.Generic;

#nullable disable

namespace C1.Win.FlexGrid.Util
{
    /// <summary>
    /// Image tools.
    /// </summary>
    internal class ImageWorkerService
    {
        #region ctor and fields

        public ImageWorkerService()
        {
            _images = new Dictionary<string, Image>();
        }

        // the faster way to create colored images (3 times faster)
        public Image GetColoredImage(string imageName, Image image, Color color)
        {
            // The key is the name plus the color text, e.g. "close" with Color.FromArgb(255, 10,
            // 20, 30) gives "close_10; 20; 30". The image argument is not part of the key, so a
            // different image passed under a cached name and color is ignored.
            var strColor = ConvertColorToString(color, "");
            var resName = string.Format("{0}_{1}", imageName, strColor);
            if (this._images.ContainsKey(resName))
            {
                return this._images[resName];
            }

            Image img = null;
            if (image != null)
            {
                img = image;
            }
            else
            { // load from resources
                img = GetImageFromResource(imageName+".png");
            }

            var scan = PrepareScan(img, img.Width, img.Height);
            // Only the color's RGB bits are kept; transparency comes from the mask built from the
            // source pixels.
            int c = color.ToArgb() & 0xFFFFFF;
            var coloredImg = GenerateColoredGlyph(scan, c, img.Size);
            _images.Add(resName, coloredImg);

            return coloredImg;
        }

        /// <summary>
        /// Converts source image to 32bit-alpha-pixel-format bitmap.
        /// </summary>
        /// <param name="srcImage">Source image.</param>
        /// <param name="w">Cropped bitmap width.</param>
        /// <param name="h">Cropped bitmap height.</param>
        /// <returns>32bit-alpha bitmap.</returns>
        static int[] PrepareScan(Image srcImage, int w, int h)
        {
            int bytes = w * h;
            var scan = new int[bytes]; // 32-bit

            // intermediate bitmap
            var bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            using (Graphics gr = Graphics.FromImage(bmp))
                gr.DrawImage(srcImage, 0, 0, w, h);

            // direct access to image bits
            var bits = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(bits.Scan0, scan, 0, bytes);
            bmp.UnlockBits(bits);
            bmp.Dispose();

            // Each non-zero pixel becomes its bitwise complement shifted left one byte, which puts
            // the inverted red channel into the alpha byte. Opaque black 0xFF000000 becomes
            // 0xFFFFFF00 (fully opaque), and opaque white 0xFFFFFFFF becomes 0 (fully
            // transparent). Pixels that are exactly zero stay zero.
            for (int i = 0; i < bytes; i++)
                scan[i] = (scan[i] == 0 ? scan[i] : ~scan[i] << 8); // invert alpha

            return scan;
        }

        static Image GenerateColoredGlyph(int[] scan, int c, Size sz)
        {
            int bytes = sz.Width * sz.Height;
            // Overwrites scan in place: each pixel keeps the mask alpha from PrepareScan and takes
            // the RGB value c.
            for (int i = 0; i < bytes; i++)
                scan[i] = (scan[i] & unchecked((int)0xFF000000)) | c; // apply new color

            var bmp = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
            var bits = bmp.LockBits(new Rectangle(0, 0, sz.Width, sz.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(scan, 0, bits.Scan0, bytes);
            bmp.UnlockBits(bits);

            return bmp;
        }

        static Image GetImageFromResource(string resourceName)
        {
            var fullResourceName = GetFullResourceName(resourceName);
            Image image;
            using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fullResourceName))
            using (Image streamImage = Image.FromStream(resourceStream))
            {
                // Copying into a new Bitmap detaches the result from the stream, which GDI+
                // otherwise needs open for the life of an image from Image.FromStream.
                image = new Bitmap(streamImage);
            }

            return image;
        }

        static string GetFullResourceName(string resourceName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The leading dot anchors the match at a name segment: "x.png" matches "Ns.Res.x.png"
            // but not "Ns.Resx.png". The first match in manifest order wins, and string.Empty is
            // returned when none matches.
            resourceName = "." + resourceName;
            string[] varManifestResourseNames = assembly.GetManifestResourceNames();
            string strResourceName = string.Empty;
            for (int i = 0; i < varManifestResourseNames.Length; i++)
            {
                strResourceName = varManifestResourseNames[i];
                if (strResourceName.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                {
                    return strResourceName;
                }
            }
            return string.Empty;
        }

        private readonly Dictionary<string, Image> _images;

        #endregion //ctor and fields

        /// <summary>
        /// Fills array of images with parsed parts of image specified.
        /// Number of filling items defined by array length of images parameter.
        /// </summary>
        /// <param name="batchImage">Image with set of images.</param>
        /// <param name="images">Array of images. Sets of which defined by image parameter.</param>
        private void ParseImages(Image batchImage, Image[] images)
        {
            if (batchImage != null)
            {
                Bitmap bitmap = null;
                var count = images.Length;
                var height = batchImage.Height;
                // Cuts a horizontal strip into images.Length equal tiles. Integer division drops
                // spare columns, e.g. a 50-pixel strip split 3 ways gives 16-pixel tiles and
                // leaves the last 2 columns unread. An empty array would divide by zero.
                var width = batchImage.Width / count;

                for (var i = 0; i < count; i++)
                {
                    bitmap = new Bitmap(width, height, PixelFormat.Format32bppPArgb);

                    Graphics graph = Graphics.FromImage(bitmap);
                    graph.DrawImage(batchImage, new Rectangle(0, 0, width, height), i * width, 0, width, height, GraphicsUnit.Pixel);
                    graph.Dispose();
                    images[i] = bitmap;
                }
            }
        }

        private static string ConvertColorToString(Color c, string emptyColorCaption)
        {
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
            // Opaque colors omit alpha, so opaque and translucent versions of one RGB value get
            // different texts.
            if (c.A == 255)
            {
                return $"{c.R}; {c.G}; {c.B}";
            }
            return $"{c.A}; {c.R}; {c.G}; {c.B}";
        }
    }

}
