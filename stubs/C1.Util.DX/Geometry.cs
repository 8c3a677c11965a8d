// Stand-in for the maker's C1.Util.DX wrapper (not available): the value types of its Direct2D side that
// the chart's Direct2D render engine calls, and the colour and GUID helpers; System.Drawing underneath.
using System;
using SD = System.Drawing;

namespace C1.Util.DX
{
    public partial struct ColorF : IEquatable<ColorF>
    {
        public static ColorF FromArgb(int argb)
        {
            return new ColorF(unchecked((uint)argb));
        }

        public static ColorF FromArgb(int a, int r, int g, int b)
        {
            return new ColorF(unchecked((uint)((a << 24) | (r << 16) | (g << 8) | b)));
        }

        public SD.Color ToColor()
        {
            return SD.Color.FromArgb(ToArgb());
        }

        public bool Equals(ColorF other)
        {
            return R == other.R && G == other.G && B == other.B && A == other.A;
        }

        public override bool Equals(object obj)
        {
            return obj is ColorF && Equals((ColorF)obj);
        }

        public override int GetHashCode()
        {
            return ToArgb();
        }

        public static bool operator ==(ColorF a, ColorF b) { return a.Equals(b); }
        public static bool operator !=(ColorF a, ColorF b) { return !a.Equals(b); }
    }

    public static partial class DXUtil
    {
        /// <summary>The interface identifier of a wrapper type.</summary>
        public static Guid GetGuidFromType(Type type)
        {
            return type.GUID;
        }
    }

    public partial struct Point2F
    {
        public Point2F(float x, float y) { X = x; Y = y; }
        public float X, Y;
    }

    /// <summary>A rectangle given by its left, top, width and height.</summary>
    public partial struct RectF
    {
        public RectF(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }
        public float X, Y, Width, Height;
        public float Left { get { return X; } set { Width += X - value; X = value; } }
        public float Top { get { return Y; } set { Height += Y - value; Y = value; } }
        public float Right { get { return X + Width; } set { Width = value - X; } }
        public float Bottom { get { return Y + Height; } set { Height = value - Y; } }
        internal SD.RectangleF ToRectangle() { return new SD.RectangleF(X, Y, Width, Height); }
    }

    public partial struct RectL
    {
        public int Left, Top, Right, Bottom;
    }

    public struct Size2L
    {
        public Size2L(int width, int height) { Width = width; Height = height; }
        public int Width, Height;
    }

    /// <summary>A 2D affine transform: x' = x*M11 + y*M21 + M31, y' = x*M12 + y*M22 + M32.</summary>
    public partial struct Matrix3x2
    {
        public float M11, M12, M21, M22, M31, M32;

        public static Matrix3x2 Identity
        {
            get { return new Matrix3x2 { M11 = 1, M22 = 1 }; }
        }

        /// <summary>Rotation by angle degrees (clockwise on a y-down surface) about center.</summary>
        public static Matrix3x2 Rotation(float angle, Point2F center)
        {
            double rad = angle * Math.PI / 180;
            float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            return new Matrix3x2
            {
                M11 = cos,
                M12 = sin,
                M21 = -sin,
                M22 = cos,
                M31 = center.X - center.X * cos + center.Y * sin,
                M32 = center.Y - center.X * sin - center.Y * cos
            };
        }

        internal SD.Drawing2D.Matrix ToMatrix()
        {
            return new SD.Drawing2D.Matrix(M11, M12, M21, M22, M31, M32);
        }
    }
}
