/*
 * Identity conversions for System.Drawing.Color: each method returns its argument unchanged,
 * nullable values included, and asks for inlining.
 */
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Drawing
{
  internal static class ColorExt
  {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static System.Drawing.Color FromC1Color(System.Drawing.Color color)
    {
      return color;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static System.Drawing.Color ToC1Color(this System.Drawing.Color color)
    {
      return color;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static System.Drawing.Color? ToC1Color(this System.Drawing.Color? color)
    {
      // A null input comes back as null.
      return color;
    }
  }
}
