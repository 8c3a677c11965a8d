// The GDI+ colour of this edition's (WPF's) model colour, which the GDI+ back end (C1GdiGraphics) fills and strokes
// with: in no part, written from its callers, on the drawing library's conversion (ColorExt).
namespace BELVIVAN.Document
{
    public static partial class Utils
    {
        internal static System.Drawing.Color ToWinColor(System.Windows.Media.Color color)
        {
            return GrapeCity.Documents.Drawing.ColorExt.FromC1Color(color);
        }
    }
}
