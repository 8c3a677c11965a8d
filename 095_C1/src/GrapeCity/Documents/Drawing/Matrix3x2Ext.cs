/*
 * Converts a System.Numerics Matrix3x2 to the interop Matrix type, with a nullable overload that
 * passes null through.
 */
using System.Numerics;
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Drawing
{
  internal static class Matrix3x2Ext
  {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static C1.Win.Interop.Matrix ToC1Matrix(this Matrix3x2 matrix)
    {
      // Elements go in row order M11, M12, M21, M22, M31, M32; the last pair is the translation.
      return new C1.Win.Interop.Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static C1.Win.Interop.Matrix? ToC1Matrix(this Matrix3x2? matrix)
    {
      // Null in, null out; otherwise the non-nullable overload converts the value.
      if (matrix == null)
        return null;

      return matrix.Value.ToC1Matrix();
    }
  }
}
