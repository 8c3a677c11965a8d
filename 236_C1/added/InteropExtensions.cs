using System.Drawing;
using C1.Win.Interop;

namespace C1.Win.FlexReport.FlexDesigner
{
    // A rectangle of the document geometry as a GDI+ rectangle in whole pixels (the designer's tool tip and clipboard
    // image bounds): its edges rounded to the nearest pixel.
    internal static class InteropExtensions
    {
        public static Rectangle ToRectangle(this Rect rect)
        {
            return Rectangle.Round(new RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height));
        }
    }
}
