// Written for the build from GcPdf's graphics back end in 095 (C1GcGraphics.Angle), in no part: a point mapped through
// a matrix, and a two-component vector with the signed angle between two vectors.
using System;

namespace C1.Util.DX
{
    public partial struct Matrix3x2
    {
        /// <summary>The point mapped through the matrix (its offset included).</summary>
        public static Point2F TransformPoint(ref Matrix3x2 matrix, Point2F point)
        {
            return new Point2F(
                point.X * matrix.M11 + point.Y * matrix.M21 + matrix.M31,
                point.X * matrix.M12 + point.Y * matrix.M22 + matrix.M32);
        }
    }

    /// <summary>A vector of two components.</summary>
    public struct Vector2
    {
        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X;
        public float Y;

        /// <summary>The angle, in degrees, that turns vector1 onto vector2: positive clockwise in y-down space, from -180 to 180.</summary>
        public static double AngleBetween(Vector2 vector1, Vector2 vector2)
        {
            double sin = vector1.X * vector2.Y - vector2.X * vector1.Y;
            double cos = vector1.X * vector2.X + vector1.Y * vector2.Y;
            return Math.Atan2(sin, cos) * (180.0 / Math.PI);
        }
    }
}
