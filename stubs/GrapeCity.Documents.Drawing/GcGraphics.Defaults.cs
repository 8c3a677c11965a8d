// Plain stand-in of the maker's graphics surface API (GcGraphics): the shorter forms the WPF edition's GcPdf back end
// (075's C1GcGraphics) calls, each the full form with its default (a solid line, a plain pen of the colour, full
// opacity). Drawing throws NotSupportedException, as in GcGraphics.cs.
using System.Drawing;

namespace GrapeCity.Documents.Drawing
{
    public partial class GcGraphics
    {
        public void DrawLine(float x1, float y1, float x2, float y2, Color color, float width)
        {
            DrawLine(x1, y1, x2, y2, color, width, DashStyle.Solid);
        }

        internal void DrawPath(IPath path, Color color)
        {
            DrawPath(path, new Pen(color));
        }

        public void DrawImage(IImage image, RectangleF destination, RectangleF? clip, ImageAlign align)
        {
            DrawImage(image, destination, clip, align, 1f);
        }
    }
}
