using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Widths of the four sides of a frame (margins, border, padding) in pixels.
    /// </summary>
    public struct Thickness
    {
        public static readonly Thickness Empty = new Thickness();

        public Thickness(int all) : this(all, all, all, all) { }
        public Thickness(int horizontal, int vertical) : this(horizontal, vertical, horizontal, vertical) { }
        public Thickness(int left, int top, int right, int bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        /// <summary>Left plus right.</summary>
        public int Width => Left + Right;
        /// <summary>Top plus bottom.</summary>
        public int Height => Top + Bottom;
        public bool IsEmpty => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;

        public static implicit operator Thickness(int all) => new Thickness(all);
        public static explicit operator Thickness(Padding p) => new Thickness(p.Left, p.Top, p.Right, p.Bottom);
        public static implicit operator Padding(Thickness t) => new Padding(t.Left, t.Top, t.Right, t.Bottom);

        public static bool operator ==(Thickness a, Thickness b) => a.Left == b.Left && a.Top == b.Top && a.Right == b.Right && a.Bottom == b.Bottom;
        public static bool operator !=(Thickness a, Thickness b) => !(a == b);
        public override bool Equals(object obj) => obj is Thickness t && t == this;
        public override int GetHashCode() => Left ^ (Top << 8) ^ (Right << 16) ^ (Bottom << 24);
        public override string ToString() => $"{Left}, {Top}, {Right}, {Bottom}";

        internal Rectangle Deflate(Rectangle r) => new Rectangle(r.X + Left, r.Y + Top, r.Width - Width, r.Height - Height);
        internal Rectangle Inflate(Rectangle r) => new Rectangle(r.X - Left, r.Y - Top, r.Width + Width, r.Height + Height);

        /// <summary>The thickness grown by the given amount on every side.</summary>
        public Thickness Inflate(int value) => new Thickness(Left + value, Top + value, Right + value, Bottom + value);
    }

    /// <summary>
    /// Radii of the four corners of an element frame.
    /// </summary>
    public struct Corners
    {
        public static readonly Corners Empty = new Corners();
        public static readonly Corners None = new Corners();

        public Corners(int all) : this(all, all, all, all) { }
        public static implicit operator Corners(int all) => new Corners(all);
        public Corners(int leftTop, int rightTop, int rightBottom, int leftBottom)
        {
            LeftTop = leftTop; RightTop = rightTop; RightBottom = rightBottom; LeftBottom = leftBottom;
        }

        public int LeftTop { get; set; }
        public int RightTop { get; set; }
        public int RightBottom { get; set; }
        public int LeftBottom { get; set; }
        public bool IsEmpty => LeftTop == 0 && RightTop == 0 && RightBottom == 0 && LeftBottom == 0;

        public static bool operator ==(Corners a, Corners b) => a.LeftTop == b.LeftTop && a.RightTop == b.RightTop && a.RightBottom == b.RightBottom && a.LeftBottom == b.LeftBottom;
        public static bool operator !=(Corners a, Corners b) => !(a == b);
        public override bool Equals(object obj) => obj is Corners c && c == this;
        public override int GetHashCode() => LeftTop ^ (RightTop << 8) ^ (RightBottom << 16) ^ (LeftBottom << 24);
        public override string ToString() => $"{LeftTop}, {RightTop}, {RightBottom}, {LeftBottom}";
    }

    // Left/Top/Right/Bottom name the sides on one axis (the accordion switches on them beside Near/Far, so they
    // have values of their own); Stretch is Spread.
    public enum Alignment { Near, Center, Far, Spread, FarAway, Left, Right, Bottom, Default, Stretch = Spread,
        // The pickers' (166) corner names, read on the axis they are set on.
        LeftCenter = Left, CenterBottom = Center,
        // The rules manager's (099) name of the top edge.
        Top = Near,
        // The input panel's (173) names of the near and far sides.
        Min = Near, Max = Far,
        // The schedule's (081) name of the day number's corner, read on the horizontal axis.
        TopRight = Far }

    public enum ImageAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight,
        // Horizontal then vertical Near/Center/Far names of the same corners.
        NearNear = TopLeft, CenterNear = TopCenter, FarNear = TopRight, NearCenter = MiddleLeft, CenterCenter = MiddleCenter,
        FarCenter = MiddleRight, NearFar = BottomLeft, CenterFar = BottomCenter, FarFar = BottomRight, Center = MiddleCenter,
        // Vertical-then-horizontal and single-edge names (240).
        LeftTop = TopLeft, Left = MiddleLeft, Stretch = MiddleCenter,
        // The pickers' name (166).
        CenterRight = MiddleRight,
        // The date edit's name (240): the image is not aligned, it keeps the top left.
        Manually = TopLeft,
        // The group panel's compass name (189).
        North = TopCenter,
        // The ribbon's names (202): Middle is the centre; a zoomed back image is centred, a tiled one starts at the top left.
        Middle = MiddleCenter, Zoom = MiddleCenter, Tile = TopLeft }

    // Fit shrinks a larger image (Auto); Clip keeps the image size and clips it (Centered).
    public enum ImageScaling { Auto, Centered, Stretched, Tiled, UniformContained, UniformCovered, UniformHorizontal, UniformVertical, Fit = Auto, Clip = Centered,
        // The image at its own size (240).
        None = Centered, Native = Centered,
        // The data filter's (145) name of the image at its own size.
        Normal = Centered,
        // The input editors' names (144): Hide draws no image; the Tile variants tile the image.
        Hide = 100, Scale = UniformContained, Stretch = Stretched, Tile = Tiled, TileStretch = 101, TileFlipX = 102, TileFlipY = 103,
        // The pickers' names (166): SizeToFit scales the image into the box; ShrinkOnly only shrinks a larger one.
        SizeToFit = UniformContained, ShrinkOnly = Auto,
        // The schedule's (081) names: Proportional scales the image into the box, Shrink only shrinks a larger one, Center keeps its size.
        Proportional = UniformContained, Shrink = Auto, Center = Centered,
        // The group panel's names (069, 189): Uniform fits keeping the proportions, ScaleToFill stretches, Position keeps the size.
        Uniform = UniformContained, ScaleToFill = Stretched, Position = Centered,
        // The input panel's (173) name of Uniform.
        Zoom = UniformContained,
        // The ribbon's theme images (202): HorSides (EdgesLeftRight) keeps the image's left and right edges and stretches
        // its middle; EdgesBoth keeps all four edges (nine parts); NearestMiltiple scales by the whole factor nearest the fit.
        HorSides = 104, EdgesLeftRight = HorSides, EdgesBoth = 105, NearestMiltiple = 106, Unscaled = Centered }

    public enum TextDirection { Normal, Up, Down, Left, Horizontal = Normal, VerticalAscending = Up, VerticalDescending = Down,
        // The schedule's (081) names.
        Horz = Normal, Vertical = Down, VertUp = Up, VertDown = Down }

    public enum ShowAsMonochrome { Default, Auto, Always, Never, /* the rules manager's (099) names */ ShowAsMonochromeOn = Always, ShowAsMonochromeOff = Never, None = Never,
        /* the newer ribbon's (120) names */ True = Always, False = Never, Undefined = Default, BuiltIn = Default }

    public enum Stretch { Default, None, Fill, Uniform, UniformToFill, /* the rules manager's (099) name */ NoStretch = None }
}
