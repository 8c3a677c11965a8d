// The maker's shared geometry helpers (namespace C1.Win.Interop), which no part of the tree holds for
// this assembly: device-independent Point/Size/Rect/Thickness in doubles, with the members and
// conversions this assembly's files call.
using System;
using System.Drawing;

namespace C1.Win.Interop
{
    public struct Point
    {
        public double X;
        public double Y;

        public Point(double x, double y) { X = x; Y = y; }

        public static readonly Point Empty = new Point();

        public bool IsEmpty { get { return X == 0 && Y == 0; } }

        public void Offset(double dx, double dy) { X += dx; Y += dy; }

        public PointF ToPointF() { return new PointF((float)X, (float)Y); }

        public static implicit operator Point(PointF p) { return new Point(p.X, p.Y); }
        public static implicit operator Point(System.Drawing.Point p) { return new Point(p.X, p.Y); }
        public static explicit operator PointF(Point p) { return new PointF((float)p.X, (float)p.Y); }
        public static bool operator ==(Point a, Point b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point a, Point b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Point p && p == this; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }
        public override string ToString() { return X + "," + Y; }
    }

    public struct Size
    {
        public double Width;
        public double Height;

        public Size(double width, double height) { Width = width; Height = height; }

        public static readonly Size Empty = new Size();

        public bool IsEmpty { get { return Width == 0 && Height == 0; } }

        public SizeF ToSizeF() { return new SizeF((float)Width, (float)Height); }

        public static implicit operator Size(System.Drawing.Size s) { return new Size(s.Width, s.Height); }
        public static implicit operator Size(SizeF s) { return new Size(s.Width, s.Height); }
        public static explicit operator SizeF(Size s) { return new SizeF((float)s.Width, (float)s.Height); }
        public static bool operator ==(Size a, Size b) { return a.Width == b.Width && a.Height == b.Height; }
        public static bool operator !=(Size a, Size b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Size s && s == this; }
        public override int GetHashCode() { return Width.GetHashCode() ^ Height.GetHashCode(); }
    }

    public struct Rect
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public Rect(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public Rect(Point location, Size size) : this(location.X, location.Y, size.Width, size.Height) { }

        public static readonly Rect Empty = new Rect();

        public static Rect FromLTRB(double left, double top, double right, double bottom) { return new Rect(left, top, right - left, bottom - top); }

        public double Left { get { return X; } }
        public double Top { get { return Y; } }
        public double Right { get { return X + Width; } }
        public double Bottom { get { return Y + Height; } }
        public Point Location { get { return new Point(X, Y); } set { X = value.X; Y = value.Y; } }
        public Size Size { get { return new Size(Width, Height); } set { Width = value.Width; Height = value.Height; } }
        public Point TopLeft { get { return new Point(X, Y); } }
        public Point TopRight { get { return new Point(Right, Y); } }
        public Point BottomLeft { get { return new Point(X, Bottom); } }
        public Point BottomRight { get { return new Point(Right, Bottom); } }
        public bool IsEmpty { get { return Width <= 0 || Height <= 0; } }

        public bool Contains(Point p) { return p.X >= X && p.X <= Right && p.Y >= Y && p.Y <= Bottom; }
        public bool Contains(double x, double y) { return Contains(new Point(x, y)); }
        public bool Contains(Rect r) { return r.X >= X && r.Right <= Right && r.Y >= Y && r.Bottom <= Bottom; }
        public bool IntersectsWith(Rect r) { return r.X <= Right && r.Right >= X && r.Y <= Bottom && r.Bottom >= Y; }

        public void Offset(double dx, double dy) { X += dx; Y += dy; }
        /// <summary>The rectangle moved by the offset's coordinates (the HTML export's fragment images).</summary>
        public static Rect Offset(Rect rect, Point offset) { rect.Offset(offset.X, offset.Y); return rect; }
        public void Inflate(double dx, double dy) { X -= dx; Y -= dy; Width += 2 * dx; Height += 2 * dy; }
        /// <summary>Moves each side outwards by its own amount (inwards when negative).</summary>
        public void Inflate(double left, double top, double right, double bottom) { X -= left; Y -= top; Width += left + right; Height += top + bottom; }

        public static Rect Union(Rect a, Rect b)
        {
            return FromLTRB(Math.Min(a.Left, b.Left), Math.Min(a.Top, b.Top), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
        }

        public static Rect Intersect(Rect a, Rect b)
        {
            if (!a.IntersectsWith(b)) return Empty;
            return FromLTRB(Math.Max(a.Left, b.Left), Math.Max(a.Top, b.Top), Math.Min(a.Right, b.Right), Math.Min(a.Bottom, b.Bottom));
        }

        public void Intersect(Rect r) { this = Intersect(this, r); }

        public RectangleF ToRectangleF() { return new RectangleF((float)X, (float)Y, (float)Width, (float)Height); }

        public static implicit operator Rect(RectangleF r) { return new Rect(r.X, r.Y, r.Width, r.Height); }
        public static implicit operator Rect(Rectangle r) { return new Rect(r.X, r.Y, r.Width, r.Height); }
        public static explicit operator RectangleF(Rect r) { return new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height); }
        public static bool operator ==(Rect a, Rect b) { return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height; }
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Rect r && r == this; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode(); }
    }

    public partial struct Thickness
    {
        public double Left;
        public double Top;
        public double Right;
        public double Bottom;

        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }
}
