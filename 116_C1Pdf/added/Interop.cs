// The maker's shared geometry types (no part of the tree holds them): only the members the reader calls.
using System;
using System.Drawing;

namespace C1.Win.Interop
{
    internal struct Point
    {
        public double X;
        public double Y;

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static explicit operator Point(System.Drawing.Point p)
        {
            return new Point(p.X, p.Y);
        }
    }

    internal struct Rect
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double Right { get { return X + Width; } }
        public double Bottom { get { return Y + Height; } }

        public bool Contains(Point p)
        {
            return p.X >= X && p.X <= Right && p.Y >= Y && p.Y <= Bottom;
        }
    }

    /// <summary>
    /// Affine matrix in row-vector form: (x, y, 1) * M.
    /// </summary>
    internal struct Matrix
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

        /// <summary>
        /// Returns this * m: this transform first, then m.
        /// </summary>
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
    }

    internal static class C1Colors
    {
        public static readonly Color Black = Color.Black;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }
    }
}
