/*
 * Identity conversions for RectangleF and nullable RectangleF; each returns its argument
 * unchanged, null included.
 */
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Drawing
{
  internal static class RectangleFExt
  {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static System.Drawing.RectangleF ToC1Rect(this System.Drawing.RectangleF rect)
    {
      return rect;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static System.Drawing.RectangleF? ToC1Rect(this System.Drawing.RectangleF? rect)
    {
      return rect;
    }
  }
}
