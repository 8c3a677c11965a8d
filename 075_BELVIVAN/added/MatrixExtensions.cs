// The product of two WPF matrices as the shapes' rotation (RotateAndFlip) writes it, a.Multiply(b); in no part.
using System.Windows.Media;

namespace BELVIVAN.Document
{
    internal static class MatrixExtensions
    {
        /// <summary>
        /// Returns matrix * other: this transform first, then other.
        /// </summary>
        public static Matrix Multiply(this Matrix matrix, Matrix other)
        {
            return Matrix.Multiply(matrix, other);
        }
    }
}
