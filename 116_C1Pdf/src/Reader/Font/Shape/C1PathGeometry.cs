/*
 * Holds the figures of one glyph shape, the fill rule that decides the inside of overlapping
 * contours, and an accumulated transform matrix that starts as identity.
 */
using System;
using C1.Win.Interop;

namespace C1.Pdf.Reader.Font.Shape
{
    internal class C1PathGeometry
    {
        private static void Compare(Point point, ref double minX, ref double maxX, ref double minY, ref double maxY)
        {
            minX = Math.Min(point.X, minX);
            maxX = Math.Max(point.X, maxX);
            minY = Math.Min(point.Y, minY);
            maxY = Math.Max(point.Y, maxY);
        }

        public C1PathGeometry()
        {
            this.Figures = new C1PathFigureCollection();
            this.TransformMatrix = C1Matrix.Identity;
        }

        public C1PathFigureCollection Figures
        {
            get;
            set;
        }

        public C1FillRule FillRule
        {
            get;
            set;
        }

        public C1Matrix TransformMatrix
        {
            get;
            set;
        }

        public void SetTransforMatrix(C1Matrix matrix)
        {
            // The new matrix is combined with the stored one, and that combined matrix, not just
            // the new one, is applied to the figures' current points in place.
            this.TransformMatrix = C1Matrix.AppendMatrix(this.TransformMatrix, matrix);

            if (this.Figures != null)
            {
                foreach (var item in this.Figures)
                {
                    item.Transform(this.TransformMatrix);
                }
            }
        }
    }
}
