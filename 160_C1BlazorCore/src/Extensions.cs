using System.Numerics;

namespace C1.Blazor.Core
{
	/// <summary>
	/// Class provides useful extension methods.
	/// </summary>
	public static class Extensions
	{
        /// <summary>
        /// Multiplies the two <see cref="Matrix3x2"/> instances.
		/// The order in which you perform this operation is importants. 
		/// Multiplying matrix A by matrix B does not produce the same result as multiplying matrix B by matrix A.
		/// </summary>
        /// <param name="left">The first <see cref="Matrix3x2"/> to multiply.</param>
        /// <param name="right">The second <see cref="Matrix3x2"/> to multiply.</param>
        /// <param name="result">An output parameter to put the <see cref="Matrix3x2.Multiply(Matrix3x2, Matrix3x2)">Multiply</see> method did.</param>
        public static void Multiply(this Matrix3x2 left, ref Matrix3x2 right, out Matrix3x2 result)
        {
            // The out parameter must be assigned before its fields can be set individually.
            result = default;
            result.M11 = (left.M11 * right.M11) + (left.M12 * right.M21);
            result.M12 = (left.M11 * right.M12) + (left.M12 * right.M22);
            result.M21 = (left.M21 * right.M11) + (left.M22 * right.M21);
            result.M22 = (left.M21 * right.M12) + (left.M22 * right.M22);
            // The translation row is the left translation passed through the right's linear part,
            // plus the right translation. The implicit third column (0, 0, 1) is why only
            // right.M31/M32 are added.
            result.M31 = (left.M31 * right.M11) + (left.M32 * right.M21) + right.M31;
            result.M32 = (left.M31 * right.M12) + (left.M32 * right.M22) + right.M32;
        }

        /// <summary>
        /// Multiplies the two <see cref="Matrix3x2"/> instances.
        /// The order in which you perform this operation is importants. 
        /// Multiplying matrix A by matrix B does not produce the same result as multiplying matrix B by matrix A.
        /// </summary>
        /// <param name="left">The left <see cref="Matrix3x2"/> to multiply.</param>
        /// <param name="right">The right <see cref="Matrix3x2"/> to multiply.</param>
        /// <returns>The result of multiplying left by right.</returns>
		public static Matrix3x2 Multiply(this Matrix3x2 left, Matrix3x2 right)
        {
            Matrix3x2 result;
            // Both overloads give the same result: left is applied first, then right.
            Multiply(left, ref right, out result);
            return result;
        }

        /// <summary>
        /// Transforms the specified point by the specified matrix.
        /// </summary>
        /// <param name="matrix">The matrix to use to transform the point.</param>
        /// <param name="x">The X coordinate of the point.</param>
        /// <param name="y">The Y coordinate of the point.</param>
        /// <returns>
        /// A <see cref="C1Point"/> structure that contains the specified point, transformed by the <see cref="Matrix3x2"/>.
        /// </returns>
        public static C1Point Transform(this Matrix3x2 matrix, double x, double y)
        {
            var point = new C1Point(x, y);
            // Uses the row-vector convention (x, y, 1) × matrix, matching Multiply. For example,
            // with an identity linear part and M31=10, M32=5, the point (2, 3) becomes (12, 8).
            var result = new C1Point(
                point.X * matrix.M11 + point.Y * matrix.M21 + matrix.M31,
                point.X * matrix.M12 + point.Y * matrix.M22 + matrix.M32);
            return result;
        }
    }
}
