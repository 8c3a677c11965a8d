/*
 * Copies a GrapeCity arc segment into the C1 utility ArcSegment field by field. The point and size
 * go through the ToC1Point and ToC1Size extensions.
 */
using C1.Win.Document.Util;

namespace GrapeCity.Documents.Drawing
{
  internal static class ArcSegmentExt
  {
    public static C1.Win.Document.Util.ArcSegment ToC1ArcSegment(this GrapeCity.Documents.Drawing.ArcSegment arc)
    {
      return new C1.Win.Document.Util.ArcSegment
      {
        ArcSize = arc.ArcSize,
        Point = arc.Point.ToC1Point(),
        RotationAngle = arc.RotationAngle,
        Size = arc.Size.ToC1Size(),
        SweepDirection = arc.SweepDirection
      };
    }
  }
}
