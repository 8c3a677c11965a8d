/*
 * Ordered list of a figure's segments, drawn in list order.
 */
namespace C1.Pdf.Reader.Font.Shape
{
    internal sealed class PathSegmentCollection : System.Collections.Generic.List<C1PathSegment>
    {
    }
}
