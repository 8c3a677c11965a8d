/*
 * Ordered list of the figures that make up one path geometry.
 */
namespace C1.Pdf.Reader.Font.Shape
{
    internal sealed class C1PathFigureCollection : System.Collections.Generic.List<C1PathFigure>
    {
    }
}
