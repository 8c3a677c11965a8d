// The affine matrix of the maker's shared geometry (C1.Win.Interop), which the path interfaces take; 197's
// Interop.cs (compiled here too) has the points, sizes and rectangles but no matrix.
namespace C1.Win.Interop
{
    /// <summary>
    /// An affine matrix of the maker's shared geometry, in row-vector form: (x, y, 1) * M (the WPF Matrix of
    /// the WPF edition).
    /// </summary>
    public struct Matrix
    {
        public double M11, M12, M21, M22, OffsetX, OffsetY;

        public Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            M11 = m11; M12 = m12; M21 = m21; M22 = m22; OffsetX = offsetX; OffsetY = offsetY;
        }

        public static Matrix Identity
        {
            get { return new Matrix(1, 0, 0, 1, 0, 0); }
        }

        /// <summary>Returns this * m: this transform first, then m.</summary>
        public Matrix Multiply(Matrix m)
        {
            return new Matrix(
                M11 * m.M11 + M12 * m.M21, M11 * m.M12 + M12 * m.M22,
                M21 * m.M11 + M22 * m.M21, M21 * m.M12 + M22 * m.M22,
                OffsetX * m.M11 + OffsetY * m.M21 + m.OffsetX, OffsetX * m.M12 + OffsetY * m.M22 + m.OffsetY);
        }

        public Point Transform(Point p)
        {
            return new Point(p.X * M11 + p.Y * M21 + OffsetX, p.X * M12 + p.Y * M22 + OffsetY);
        }

        public Point Transform(double x, double y)
        {
            return Transform(new Point(x, y));
        }
    }
}
