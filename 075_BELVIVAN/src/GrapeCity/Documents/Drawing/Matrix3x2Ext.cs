/*
 * Converts System.Numerics 3x2 matrices, plain or nullable, into WPF Matrix values.
 */
using System.Runtime.CompilerServices;

namespace GrapeCity.Documents.Drawing
{
    internal static class Matrix3x2Ext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static System.Windows.Media.Matrix ToC1Matrix(this System.Numerics.Matrix3x2 matrix)
        {
            // M31 and M32 hold the translation and map to the WPF offset arguments; the float
            // elements widen to double.
            return new System.Windows.Media.Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
        }        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static System.Windows.Media.Matrix? ToC1Matrix(this System.Numerics.Matrix3x2? matrix)
        {
            return matrix.HasValue ? matrix.Value.ToC1Matrix() : null;
        }
    }
}
