/*
 * Builds small glyph bitmaps on demand and caches them in a list keyed by glyph and three colors.
 * GetImage searches the cache first. On a miss it draws a boxed minus or plus at a scaled 9-pixel
 * square, or a spin triangle, or loads an embedded PNG named after the glyph and recolors it. It
 * then appends the new entry. Returned images stay owned by the cache, and Dispose disposes every
 * one of them, so callers must not keep using them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;

namespace C1.Win.Accordion
{
    internal class ImageWorkerService : IDisposable
    {
        /// <summary>
        /// A cache entry. Glyph plus the three colors form the lookup key, and the entry owns
        /// Image.
        /// </summary>
        private class ColoredGlyph : IDisposable
        {
            public Glyphs Glyph { get; set; }
            public Image Image { get; set; }
            public Color BackColor { get; set; }
            public Color BorderColor { get; set; }
            public Color InternalColor { get; set; }

            public void Dispose()
            {
                this.Dispose(true);
                System.GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Nulling Image after disposing makes a second Dispose do nothing more.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    Image?.Dispose();

                    Image = null;
                }
            }

        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Clearing after disposing means a later GetImage renders again instead of handing out
            // a disposed bitmap.
            if (disposing && _glyphs != null)
            {
                foreach (ColoredGlyph coloredGlyph in _glyphs)
                    coloredGlyph.Dispose();
                _glyphs.Clear();
            }
        }

        /// <summary>
        /// Searched linearly. It grows by one entry per new glyph and color combination and drops
        /// entries only in Dispose.
        /// </summary>
        private readonly List<ColoredGlyph> _glyphs = new List<ColoredGlyph>();

        public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color internalColor)
        {
            // Color equality also compares whether a color is named, so a named color and the same
            // ARGB value built with FromArgb give two separate entries.
            var coloredGlyph = _glyphs.FirstOrDefault(x =>
                x.Glyph == glyph && x.BackColor == backColor && x.BorderColor == borderColor && x.InternalColor == internalColor);
            if (coloredGlyph != null)
                return coloredGlyph.Image;

            coloredGlyph = new ColoredGlyph
            {
                Glyph = glyph,
                BackColor = backColor,
                BorderColor = borderColor,
                InternalColor = internalColor
            };

            // A glyph not listed here leaves Image null. That entry is still cached below, so
            // later calls with the same key also return null.
            switch (glyph)
            {
                case Glyphs.Collapsed:
                case Glyphs.CollapsedHot:
                case Glyphs.CollapsedPressed:
                    RenderCollapsed(coloredGlyph);
                    break;
                case Glyphs.Expanded:
                case Glyphs.ExpandedHot:
                case Glyphs.ExpandedPressed:
                    RenderExpanded(coloredGlyph);
                    break;
                case Glyphs.SpinArrowUp:
                    RenderSpinArrowUp(coloredGlyph);
                    break;
                case Glyphs.SpinArrowDown:
                    RenderSpinArrowDown(coloredGlyph);
                    break;
                case Glyphs.Equal:
                case Glyphs.NotEqual:
                case Glyphs.GreaterThan:
                case Glyphs.GreaterThanOrEqual:
                case Glyphs.LessThan:
                case Glyphs.LessThanOrEqual:
                case Glyphs.EqualText:
                case Glyphs.NotEqualText:
                case Glyphs.Contains:
                case Glyphs.StartsWith:
                case Glyphs.EndsWith:
                case Glyphs.IsOneOf:
                    // The enum member name is the resource base name, so GreaterThan looks for a
                    // resource ending in ".GreaterThan.png".
                    GetImageFromFile(glyph.ToString(), coloredGlyph);
                    break;
            }


            if (coloredGlyph != null)
            {
                _glyphs.Add(coloredGlyph);
            }

            return coloredGlyph?.Image;
        }

        private static void RenderExpanded(ColoredGlyph coloredGlyph)
        {
            // Scaled square side. At a factor of 1.5, 9 becomes 13 pixels.
            var imageSize = HDPIService.Scale(9);
            var width = imageSize;
            var height = imageSize;
            var img = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
            using (var g2 = Graphics.FromImage(img))
            {
                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g2.FillRectangle(brush, 0, 0, img.Width, img.Height);
                }

                var penWidth = HDPIService.Scale(1);

                using (Pen myPen = new Pen(coloredGlyph.BorderColor, penWidth))
                {
                    // Subtracting the pen width keeps the right and bottom border lines inside the
                    // bitmap. At side 13 with pen 1 the rectangle spans 0 to 12.
                    g2.DrawRectangle(myPen
                        , 0
                        , 0
                        , img.Width - penWidth
                        , img.Height - penWidth
                    );
                }

                using (Pen myPen = new Pen(coloredGlyph.InternalColor, penWidth))
                {
                    // A horizontal bar on the middle row. At a factor of 1 it runs from x=2 to x=6
                    // at y=4, centred in the 0 to 8 range.
                    g2.DrawLine(myPen, HDPIService.Scale(2), HDPIService.Scale(4), HDPIService.Scale(6), HDPIService.Scale(4));
                }
            }

            coloredGlyph.Image = img;
        }

        private static void RenderCollapsed(ColoredGlyph coloredGlyph)
        {
            var imageSize = HDPIService.Scale(9);
            var width = imageSize;
            var height = imageSize;
            var img = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
            using (var g2 = Graphics.FromImage(img))
            {
                using (SolidBrush brush = new SolidBrush(coloredGlyph.BackColor))
                {
                    g2.FillRectangle(brush, 0, 0, img.Width, img.Height);
                }

                var penWidth = HDPIService.Scale(1);
                using (Pen myPen = new Pen(coloredGlyph.BorderColor, penWidth))
                {
                    g2.DrawRectangle(myPen
                        , 0
                        , 0
                        , img.Width - penWidth
                        , img.Height - penWidth
                    );
                }

                using (Pen myPen = new Pen(coloredGlyph.InternalColor, penWidth))
                {
                    var start1 = HDPIService.Scale(2);
                    var mid = HDPIService.Scale(4);
                    var end = HDPIService.Scale(6);
                    // Draws the same horizontal bar as the expanded glyph, then a vertical bar
                    // through the same centre, forming a plus.
                    g2.DrawLine(myPen, start1, mid, end, mid);
                    g2.DrawLine(myPen, mid, start1, mid, end);
                }
            }
            coloredGlyph.Image = img;
        }

        private static void RenderSpinArrowDown(ColoredGlyph coloredGlyph)
        {
            RenderSpinArrowUp(coloredGlyph);
            // Rotating 180 degrees and then flipping on X equals a vertical flip, so the apex of
            // the up triangle ends at the bottom.
            coloredGlyph.Image.RotateFlip(RotateFlipType.Rotate180FlipX);
        }

        private static void RenderSpinArrowUp(ColoredGlyph coloredGlyph)
        {
            // At a factor of 1.5 this gives 12 by 6, and the apex sits at x=6.
            var size = HDPIService.ScaleSize(new Size(8, 4));
            Bitmap bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                using (SolidBrush b = new SolidBrush(coloredGlyph.InternalColor))
                {
                    Point bottomLeft = new Point(0, bitmap.Height);
                    Point bottomRight = new Point(bitmap.Width, bitmap.Height);
                    Point top = new Point(bitmap.Width / 2, 0);

                    g.FillPolygon(b, new[] { bottomLeft, bottomRight, top });
                }
            }

            coloredGlyph.Image = bitmap;
        }

        private void GetImageFromFile(string resourceName, ColoredGlyph coloredGlyph)
        {
            // Any cached entry of the same glyph serves as the source, whatever its colors.
            // Recoloring keeps alpha and overwrites only RGB, so an already recolored image works
            // as well as the PNG, and the resource is read only the first time.
            var image = _glyphs.FirstOrDefault(x =>
                x.Glyph == coloredGlyph.Glyph);
            if (image != null)
            {
                coloredGlyph.Image = GetColoredImage(image.Image, coloredGlyph.InternalColor);
            }
            else
            {
                // The loaded image is disposed here because GetColoredImage draws it into its own
                // bitmap.
                using (var img = GetImageFromResource(resourceName + ".png"))
                    coloredGlyph.Image = GetColoredImage(img, coloredGlyph.InternalColor);
            }
        }

        private static Image GetColoredImage(Image srcImage, Color newColor)
        {
            var width = srcImage.Width;
            var height = srcImage.Height;
            // This is the byte count of the whole image, not of one row. At 32 bits per pixel, 16
            // by 16 gives 1024 bytes. 32bpp rows have no padding, so one copy covers every pixel.
            var stride = width * height * Image.GetPixelFormatSize(srcImage.PixelFormat) / 8;
            var pixels = new byte[stride];

            // Drawing into a 32bpp ARGB bitmap puts the bytes in B, G, R, A order whatever the
            // source format was.
            var bm = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bm))
            {
                g.DrawImage(srcImage, 0, 0, width, height);
            }
            var data = bm.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(data.Scan0, pixels, 0, stride);
            bm.UnlockBits(data);
            bm.Dispose();
            // Every pixel takes the new B, G and R while its alpha at i+3 is kept. The shape and
            // its soft edges survive in one color: BGRA (10,20,30,128) recolored to red becomes
            // (0,0,255,128).
            for (int i = 0; i < stride; i += 4)
            {
                pixels[i] = newColor.B;
                pixels[i + 1] = newColor.G;
                pixels[i + 2] = newColor.R;
            }
            // A fresh bitmap receives the edited bytes. It belongs to the caller, here the cache
            // entry.
            bm = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            data = bm.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(pixels, 0, data.Scan0, stride);
            bm.UnlockBits(data);
            return bm;
        }

        /// <summary>
        /// The resource stream is closed on return, so the returned image is a copy that keeps no
        /// reference to it.
        /// </summary>
        private static Image GetImageFromResource(string resourceName)
        {
            var fullResourceName = GetFullResourceName(resourceName);
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fullResourceName))
            using (var loaded = Image.FromStream(stream))
            {
                return new Bitmap(loaded);
            }
        }

        private static string GetFullResourceName(string resourceName)
        {
            var execAssembly = Assembly.GetExecutingAssembly();
            // The leading dot keeps similar names apart. Without it, a search for "Equal.png"
            // would also match a resource ending in "NotEqual.png".
            resourceName = "." + resourceName;

            var res = execAssembly.GetManifestResourceNames();
            var name = string.Empty;
            // Matching ignores case, and the first match in manifest order wins. If no resource
            // matches, an empty string is returned.
            for (int i = 0; i < res.Length; i++)
            {
                name = res[i];
                if (name.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                    return name;
            }

            return string.Empty;
        }
    }
}
