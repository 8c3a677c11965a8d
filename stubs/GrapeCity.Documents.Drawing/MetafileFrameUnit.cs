// Stand-in for the maker's drawing library: the metafile frame unit that 095's Word model writer (OpenXmlWriter)
// names, with GDI+'s values.
namespace GrapeCity.Documents.Drawing
{
    /// <summary>The unit of a metafile's frame rectangle.</summary>
    public enum MetafileFrameUnit { Pixel = 2, Point = 3, Inch = 4, Document = 5, Millimeter = 6, GdiCompatible = 7 }
}
