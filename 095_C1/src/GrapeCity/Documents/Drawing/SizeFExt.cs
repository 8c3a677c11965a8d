/*
 * Adds ToC1Size extensions for SizeF and nullable SizeF that return the argument unchanged. A null
 * nullable size stays null.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Drawing
{
  internal static class SizeFExt
  {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeF ToC1Size(this SizeF size)
    {
      return size;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static SizeF? ToC1Size(this SizeF? size)
    {
      return size;
    }
  }
}
