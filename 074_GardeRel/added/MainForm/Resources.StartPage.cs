// The start page's expand and collapse glyphs (the images are in no part): drawn for this build, a triangle
// pointing down beside an open group's caption and one pointing right beside a collapsed one.
using System.Drawing;

namespace GardeRel.Properties
{
    internal partial class Resources
    {
        private static Bitmap s_expand16;
        private static Bitmap s_collapse16;

        internal static Bitmap Expand16
        {
            get { return s_expand16 ?? (s_expand16 = DrawTriangle(new[] { new Point(4, 6), new Point(12, 6), new Point(8, 11) })); }
        }

        internal static Bitmap Collapse16
        {
            get { return s_collapse16 ?? (s_collapse16 = DrawTriangle(new[] { new Point(6, 4), new Point(11, 8), new Point(6, 12) })); }
        }

        private static Bitmap DrawTriangle(Point[] points)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(Color.FromArgb(64, 64, 64)))
                g.FillPolygon(brush, points);
            return bitmap;
        }
    }
}
