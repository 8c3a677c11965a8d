/*
 * Builds a C1 caret line from a hit-test result. A trailing position uses bounds corners C and D;
 * otherwise the corners used are B and A.
 */
using GrapeCity.Documents.Drawing;

namespace GrapeCity.Documents.Pdf.TextMap
{
  internal static class HitTestInfoExt
  {
    public static C1.Win.Document.C1CaretCoords GetCaretCoords(this HitTestInfo hti)
    {
      bool trailing = hti.Pos.IsTrailing;
      if (trailing)
      {
        return new C1.Win.Document.C1CaretCoords(hti.Bounds.C.ToC1Point(), hti.Bounds.D.ToC1Point());
      }
      return new C1.Win.Document.C1CaretCoords(hti.Bounds.B.ToC1Point(), hti.Bounds.A.ToC1Point());
    }
  }
}
