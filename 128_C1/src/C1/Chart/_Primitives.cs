/*
 * Value types for geometry used by the chart renderers, plus a reference type for drawing styles.
 * _Rect stores left, top, width and height and derives Right, Bottom and Center from them. _Margin
 * shrinks a rectangle by its four sides. _Style carries stroke, fill and font settings, can take
 * missing values from a parent style, and can push its stroke settings to an IRenderEngine. The
 * structs are copied on assignment, so changing a copy leaves the original unchanged.
 */
using System;
using System.ComponentModel;

namespace C1.Chart
{
    /// <summary>
    /// Represents the coordinates of the upper-left corner, width, and height of a rectangle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct _Rect
    {
        /// <summary>
        /// The X coordinate of the left edge of this rectangle.
        /// </summary>
        public double Left;
        /// <summary>
        /// The Y coordinate of the top edge of this rectangle.
        /// </summary>
        public double Top;
        /// <summary>
        /// The X coordinate of the right edge of this rectangle.
        /// </summary>
        public double Right
        {
            get { return this.Left + this.Width; }
        }
        /// <summary>
        /// The Y coordinate of the bottom edge of this rectangle.
        /// </summary>
        public double Bottom
        {
            get { return this.Top + this.Height; }
        }
        public double Width;
        public double Height;
        /// <summary>
        /// All fields are zero; the static Intersect returns this when two rectangles do not
        /// overlap.
        /// </summary>
        public static _Rect Empty;

        public _Rect(double l, double t, double w, double h)
        {
            Left = l;
            Top = t;
            Width = w;
            Height = h;
        }

        /// <summary>
        /// All edges count as inside, so a point on an edge shared by two neighbouring rectangles
        /// is contained in both.
        /// </summary>
        public bool Contains(double x, double y)
        {
            return x >= Left && x <= Right && y >= Top && y <= Bottom;
        }

        /// <summary>
        /// Compares the four fields by exact floating-point equality.
        /// </summary>
        public static bool operator ==(_Rect rect1, _Rect rect2)
        {
            return rect1.Left == rect2.Left && rect1.Top == rect2.Top && rect1.Width == rect2.Width && rect1.Height == rect2.Height;
        }

        public static bool operator !=(_Rect rect1, _Rect rect2)
        {
            return !(rect1 == rect2);
        }

        public override bool Equals(object obj)
        {
            if (obj is _Rect)
            {
                _Rect r = (_Rect)obj;
                return this == r;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Uses strict comparisons, so rectangles that only touch do not intersect. For example,
        /// (0,0,10,10) and (10,0,5,10) give false here, while the static Intersect returns
        /// (10,0,0,10) for them.
        /// </summary>
        public bool Intersect(_Rect rect)
        {
            return rect.Left < Left + Width && Left < rect.Left + rect.Width && rect.Top < Top + Height && Top < rect.Top + rect.Height;
        }

        public override string ToString()
        {
            return String.Format("{0},{1},{2},{3}", Left, Top, Width, Height);
        }

        /// <summary>
        /// Grows each side by the given amount, and negative amounts shrink it; (0,0,10,10)
        /// inflated by (2,1) becomes (-2,-1,14,12).
        /// </summary>
        public void Inflate(double dx, double dy)
        {
            Left -= dx;
            Width += 2 * dx;

            Top -= dy;
            Height += 2 * dy;
        }

        /// <summary>
        /// Returns the overlap of two rectangles. Touching rectangles give a zero-width or
        /// zero-height overlap, and separate ones give Empty.
        /// </summary>
        public static _Rect Intersect(_Rect a, _Rect b)
        {
            double max_x = Math.Max(a.Left, b.Left);
            double min_x = Math.Min(a.Right, b.Right);
            double max_y = Math.Max(a.Top, b.Top);
            double min_y = Math.Min(a.Bottom, b.Bottom);
            return
                min_x >= max_x && min_y >= max_y ?
                new _Rect(max_x, max_y, min_x - max_x, min_y - max_y) :
                Empty;
        }

        public _Point Center
        {
            get { return new _Point(Left + 0.5 * Width, Top + 0.5 * Height); }
        }

        /// <summary>
        /// Rounds each field on its own with Math.Round's default to-even midpoint rule, so 2.5
        /// becomes 2, and Right may differ from the rounded original right edge.
        /// </summary>
        public void Round(int decimals = 0)
        {
            Left = Math.Round(Left, decimals);
            Top = Math.Round(Top, decimals);
            Width = Math.Round(Width, decimals);
            Height = Math.Round(Height, decimals);
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct _Size
    {
        public double Width;
        public double Height;

        public _Size(double w, double h)
        {
            Width = w;
            Height = h;
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct _Margin
    {
        public double Left;
        public double Right;
        public double Top;
        public double Bottom;

        /// <summary>
        /// Returns a shrunken copy. Margins larger than the rectangle give a negative width or
        /// height.
        /// </summary>
        public _Rect Apply(_Rect rect)
        {
            rect.Left += this.Left;
            rect.Top += this.Top;
            rect.Width -= this.Left + this.Right;
            rect.Height -= this.Top + this.Bottom;
            return rect;
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct _Point
    {
        public double X;
        public double Y;

        public _Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public _Point Clone()
        {
            return new _Point(this.X, this.Y);
        }
    }

    /// <summary>
    /// Defines a drawing style used to render a data series.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class _Style
    {
        public object Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public double[] StrokePattern { get; set; } = null;
        public object Fill { get; set; }
        public object Font { get; set; }
        public int HAlign { get; set; }

        /// <summary>
        /// Fills only a null Stroke, Fill or Font from the parent; thickness, pattern and alignment
        /// are not inherited. The style is changed in place and returned.
        /// </summary>
        public _Style Combine(_Style parentStyle)
        {
            if (this.Stroke == null)
            {
                this.Stroke = parentStyle.Stroke;
            }

            if (this.Fill == null)
            {
                this.Fill = parentStyle.Fill;
            }

            if (this.Font == null)
            {
                this.Font = parentStyle.Font;
            }

            return this;
        }

        /// <summary>
        /// Sets the stroke color, thickness and pattern on the engine, leaving its fill and font as
        /// they were.
        /// </summary>
        public void SetStroke(IRenderEngine engine)
        {
            engine.SetStroke(this.Stroke);
            engine.SetStrokeThickness(this.StrokeThickness);
            engine.SetStrokePattern(this.StrokePattern);
        }
    }
}
