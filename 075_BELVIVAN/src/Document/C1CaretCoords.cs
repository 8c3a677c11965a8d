using System;
using System.Windows;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Represents the list of 2d coords representing 
    /// the line. It has a height and an x value.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public struct C1CaretCoords
    {
        /// <summary>Define an empty caret (0,0) - (0,0).</summary>
        public static readonly C1CaretCoords Zero;

        /// <summary>Represents the caret start.</summary>
        public Point Min;
        /// <summary>Represents the caret end.</summary>
        public Point Max;

        /// <summary>Create a new instance of this structure.</summary>
        public C1CaretCoords(Point min, Point max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>Offset the caret with the displacement in the X and Y directions.</summary>
        public void Offset(double dx, double dy)
        {
            // Both points move by the same amount, so the caret keeps its length and direction;
            // the struct is changed in place, so a copy held elsewhere is not updated.
            Min.X += dx;
            Min.Y += dy;
            Max.X += dx;
            Max.Y += dy;
        }

        /// <summary>Returns the caret bounds (top left point, width and height).</summary>
        public Rect GetBounds()
        {
            // Works from Left, Top, Right and Bottom, so the size is never negative even when Max
            // lies above or left of Min; for a vertical caret the width is 0.
            return new Rect
            {
                X = this.Left,
                Y = this.Top,
                Width = this.Right - this.Left,
                Height = this.Bottom - this.Top
            };
        }

        /// <summary>Returns left-most value of the list of points.</summary>
        public double Left
        {
            get { return Math.Min(this.Min.X, this.Max.X); }
        }

        /// <summary>Returns top-most value of the list of points.</summary>
        public double Top
        {
            get { return Math.Min(this.Min.Y, this.Max.Y); }
        }

        /// <summary>Returns right-most value of the list of points.</summary>
        public double Right
        {
            get { return Math.Max(this.Min.X, this.Max.X); }
        }

        /// <summary>Returns bottom-most value of the list of points.</summary>
        public double Bottom
        {
            get { return Math.Max(this.Min.Y, this.Max.Y); }
        }

        /// <summary>Merge multiple carets.</summary>
        public static Rect GetBounds(C1CaretCoords c1, C1CaretCoords c2)
        {
            // Takes the outer edges of both carets, e.g. carets at x=10 and x=40 spanning y 0..12
            // and 5..20 give Rect(10, 0, 30, 20).
            var left = Math.Min(c1.Left, c2.Left);
            var top = Math.Min(c1.Top, c2.Top);
            var right = Math.Max(c1.Right, c2.Right);
            var bottom = Math.Max(c1.Bottom, c2.Bottom);
            return new Rect(left, top, right - left, bottom - top);
        }
    }
}
