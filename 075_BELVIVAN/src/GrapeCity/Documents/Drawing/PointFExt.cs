/*
 * Converts System.Drawing PointF values, plain or nullable, into WPF Point values, widening float
 * coordinates to double; a null input gives a null result.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace GrapeCity.Documents.Drawing
{
    internal static class PointFExt
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point ToC1Point(this System.Drawing.PointF point)
        {
            return new Point(point.X, point.Y);
        }        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point? ToC1Point(this System.Drawing.PointF? point)
        {
            return point.HasValue ? point.Value.ToC1Point() : null;
        }
    }
}
