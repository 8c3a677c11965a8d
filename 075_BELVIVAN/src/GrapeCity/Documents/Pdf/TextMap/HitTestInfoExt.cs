/*
 * Builds caret coordinates from a hit-test result: a trailing position places the caret on the
 * bounds' C-to-D edge, and any other position on the B-to-A edge.
 */
using BELVIVAN.Document;
using GrapeCity.Documents.Drawing;

namespace GrapeCity.Documents.Pdf.TextMap
{
    internal static class HitTestInfoExt
	{
        public static C1CaretCoords GetCaretCoords(this HitTestInfo hti)
        {
            if (hti.Pos.IsTrailing)
                return new C1CaretCoords(
                    hti.Bounds.C.ToC1Point(), 
                    hti.Bounds.D.ToC1Point());
            else
                return new C1CaretCoords(
                    hti.Bounds.B.ToC1Point(), 
                    hti.Bounds.A.ToC1Point());
        }
    }
}
