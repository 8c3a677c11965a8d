/*
 * Abstract base for path segments, each moving its own points through a matrix.
 */
using C1.Win.Interop;

namespace C1.Pdf.Reader.Font.Shape
{
    internal abstract class C1PathSegment
    {
        public abstract void Transform(C1Matrix transformMatrix);
    }
}
