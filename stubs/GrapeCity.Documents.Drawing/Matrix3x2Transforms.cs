// Stand-in of the maker's drawing library: the matrix and quadrilateral helpers 095's PDF page fragment
// (RenderPdfFragment) calls to find the device pixels a page covers: a rectangle transformed by a matrix is the
// quadrilateral of its four transformed corners, and ToRect gives the bounds of a quadrilateral.
using System;
using System.Drawing;
using System.Numerics;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Drawing
{
    /// <summary>Transforms of rectangles by a matrix.</summary>
    public static class Matrix3x2Transforms
    {
        /// <summary>The rectangle's corners transformed by the matrix: A top left, B top right, C bottom right, D bottom left.</summary>
        public static Quadrilateral Transform(this Matrix3x2 matrix, RectangleF rect)
        {
            return new Quadrilateral(
                TransformPoint(matrix, rect.Left, rect.Top),
                TransformPoint(matrix, rect.Right, rect.Top),
                TransformPoint(matrix, rect.Right, rect.Bottom),
                TransformPoint(matrix, rect.Left, rect.Bottom));
        }

        private static PointF TransformPoint(Matrix3x2 m, float x, float y)
        {
            Vector2 v = Vector2.Transform(new Vector2(x, y), m);
            return new PointF(v.X, v.Y);
        }

        /// <summary>The smallest rectangle that holds the four corners.</summary>
        public static RectangleF ToRect(this Quadrilateral q)
        {
            float left = Math.Min(Math.Min(q.A.X, q.B.X), Math.Min(q.C.X, q.D.X));
            float top = Math.Min(Math.Min(q.A.Y, q.B.Y), Math.Min(q.C.Y, q.D.Y));
            float right = Math.Max(Math.Max(q.A.X, q.B.X), Math.Max(q.C.X, q.D.X));
            float bottom = Math.Max(Math.Max(q.A.Y, q.B.Y), Math.Max(q.C.Y, q.D.Y));
            return RectangleF.FromLTRB(left, top, right, bottom);
        }
    }
}
