/*
 * Adds ToC1Point extensions for PointF and nullable PointF that return the argument unchanged. A
 * null nullable point stays null.
 */
using System.Runtime.CompilerServices;
using System.Drawing;

namespace GrapeCity.Documents.Drawing
{
  internal static class PointFExt
  {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PointF ToC1Point(this PointF point)
    {
      return point;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static PointF? ToC1Point(this PointF? point)
    {
      return point;
    }
  }
}
