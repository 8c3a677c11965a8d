// Stand-in additions for the FlexViewer's DirectX toolkit (065): the rectangle, size and colour members its panels,
// scroll bars and scroll viewer call (a rectangle's edges are settable, each keeping the opposite edge).
using System;

namespace C1.Util.DX
{
    public partial struct RectF
    {
        /// <summary>A rectangle of the given size at the origin.</summary>
        public RectF(float width, float height) : this(0, 0, width, height) { }

        public static readonly RectF Empty = default(RectF);

        public static RectF FromLTRB(float left, float top, float right, float bottom)
        {
            return new RectF(left, top, right - left, bottom - top);
        }

        public static RectF Offset(RectF rect, float dx, float dy)
        {
            rect.Offset(dx, dy);
            return rect;
        }

        public Point2F Location
        {
            get { return new Point2F(X, Y); }
        }

        /// <summary>True when the rectangle has a positive width and height.</summary>
        public bool HasSpace
        {
            get { return Width > 0 && Height > 0; }
        }

        public void Offset(float dx, float dy)
        {
            X += dx;
            Y += dy;
        }

        /// <summary>Grows each edge outwards by dx and dy (shrinks for negative values).</summary>
        public void Inflate(float dx, float dy)
        {
            X -= dx;
            Y -= dy;
            Width += 2 * dx;
            Height += 2 * dy;
        }

        /// <summary>Scales the position and the size by factor.</summary>
        public void Scale(float factor)
        {
            X *= factor;
            Y *= factor;
            Width *= factor;
            Height *= factor;
        }

        /// <summary>Cuts this rectangle to other, with no test for an empty result (HasSpace tells).</summary>
        public void IntersectFast(ref RectF other)
        {
            float left = Math.Max(Left, other.Left), top = Math.Max(Top, other.Top);
            float right = Math.Min(Right, other.Right), bottom = Math.Min(Bottom, other.Bottom);
            X = left;
            Y = top;
            Width = right - left;
            Height = bottom - top;
        }

        /// <summary>The left and top edges are inside, the right and bottom edges outside.</summary>
        public bool Contains(float x, float y)
        {
            return x >= Left && x < Right && y >= Top && y < Bottom;
        }

        public bool Contains(Point2F point)
        {
            return Contains(point.X, point.Y);
        }
    }

    public partial struct RectL
    {
        /// <summary>A rectangle at x, y of the given size.</summary>
        public RectL(int x, int y, int width, int height)
        {
            Left = x;
            Top = y;
            Right = x + width;
            Bottom = y + height;
        }

        /// <summary>A rectangle of the given size at the origin.</summary>
        public RectL(int width, int height) : this(0, 0, width, height) { }

        public static readonly RectL Empty = default(RectL);

        /// <summary>The left edge; setting it moves the rectangle and keeps its width.</summary>
        public int X
        {
            get { return Left; }
            set { Right += value - Left; Left = value; }
        }

        /// <summary>The top edge; setting it moves the rectangle and keeps its height.</summary>
        public int Y
        {
            get { return Top; }
            set { Bottom += value - Top; Top = value; }
        }

        public bool Contains(RectL rect)
        {
            return rect.Left >= Left && rect.Right <= Right && rect.Top >= Top && rect.Bottom <= Bottom;
        }

        public bool IntersectsWith(RectL rect)
        {
            return rect.Left < Right && Left < rect.Right && rect.Top < Bottom && Top < rect.Bottom;
        }
    }

    public partial struct Size2F
    {
        public void Scale(float factor)
        {
            Width *= factor;
            Height *= factor;
        }
    }

    public partial struct ColorF
    {
        public static readonly ColorF Black = new ColorF(0xff000000);

        public static readonly ColorF Magenta = new ColorF(0xffff00ff);

        public static ColorF FromArgb(int r, int g, int b)
        {
            return FromArgb(255, r, g, b);
        }

        /// <summary>True when the colour draws nothing (no alpha).</summary>
        public bool IsTransparent
        {
            get { return A <= 0f; }
        }
    }
}
