// The drawing library's (GDI+'s) colour and geometry of this edition's (WPF's), as the GcPdf back end C1GcGraphics
// (075's file) converts them, written from its calls, on the drawing library's colour conversion (ColorExt).
namespace BELVIVAN.Document.Util
{
    internal static class GcConversions
    {
        public static System.Drawing.Color ToDrawingColor(this System.Windows.Media.Color color)
        {
            return GrapeCity.Documents.Drawing.ColorExt.FromC1Color(color);
        }

        public static System.Drawing.RectangleF ToRectangleF(this System.Windows.Rect rect)
        {
            return new System.Drawing.RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }

        public static System.Drawing.PointF ToPointF(this System.Windows.Point point)
        {
            return new System.Drawing.PointF((float)point.X, (float)point.Y);
        }
    }
}
