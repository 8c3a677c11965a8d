extern alias C1WinBitmap;
using System.Drawing;
using System.IO;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.Document;
using C1WinBitmap::C1.Win.Bitmap;

namespace C1.Win.FlexViewer
{
    /// <summary>Members the pane calls on the document engine's and the bitmap's types, in no part.</summary>
    internal static class DocumentAndBitmapExtensions
    {
        /// <summary>
        /// True when two hit tests found the same thing: the same area of the page, the same fragment and the same
        /// hyperlink (a link opens when the mouse is released where it was pressed).
        /// </summary>
        public static bool IsSameArea(this HitTestInfo hti, HitTestInfo other)
        {
            if (other == null)
                return false;
            return hti.PageArea == other.PageArea && hti.Fragment == other.Fragment && hti.Hyperlink == other.Hyperlink;
        }

        /// <summary>The value converted from the units <paramref name="from"/> to the units <paramref name="to"/>.</summary>
        public static double Convert(this double value, UnitTypeEnum from, UnitTypeEnum to)
        {
            return Unit.Convert(value, from, to);
        }

        /// <summary>
        /// Loads the rectangle <paramref name="rect"/> of a Direct2D bitmap drawn with <paramref name="context"/>, in the
        /// bitmap's premultiplied format (the one a Direct2D bitmap is made from again).
        /// </summary>
        public static void Import(this C1Bitmap bitmap, Bitmap1 source, DeviceContext context, RectL rect)
        {
            var image = source.Image;
            var area = Rectangle.Intersect(new Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top), new Rectangle(Point.Empty, image.Size));
            using (var part = image.Clone(area, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            using (var stream = new MemoryStream())
            {
                part.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                bitmap.Load(stream, new FormatConverter(C1WinBitmap::C1.Win.Bitmap.PixelFormat.Format32bppPBGRA));
            }
        }
    }
}
