// What the metafile hyperlink reader (MetafileHyperlinksHelper, src/FenleVel/C1DocumentSource.cs) makes of the marks it
// finds on a page metafile and the preview's link classes (added/Preview/PreviewLinks.cs) lacked,
// written from its calls: links, anchors and outline entries placed in the page's pixels at the resolution it is read
// for, the integer rectangles and points of the metafile records taken as double-precision ones.
using System.Drawing;

namespace C1.FenleVel
{
    public partial struct PointD
    {
        public static explicit operator PointD(Point point)
        {
            return new PointD(point.X, point.Y);
        }
    }

    public partial struct SizeD
    {
        public static readonly SizeD Empty = new SizeD(0, 0);
    }

    public partial struct RectangleD
    {
        public RectangleD(PointD location, SizeD size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public static implicit operator RectangleD(Rectangle rectangle)
        {
            return new RectangleD(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }
    }

    public partial class C1HyperlinkInfo
    {
        private C1LinkTarget _linkTarget;

        /// <summary>A hyperlink found going to <paramref name="linkTarget"/> (its own target when null).</summary>
        public C1HyperlinkInfo(C1Hyperlink hyperlink, C1LinkTarget linkTarget)
            : this(hyperlink)
        {
            _linkTarget = linkTarget;
        }
    }

    public partial class C1AnchorInfo
    {
        /// <summary>An anchor found at <paramref name="point"/> (pixels at the screen's resolution) of the page at
        /// <paramref name="pageIndex"/> (numbered from 1 by its index: a page metafile carries no page number).</summary>
        public C1AnchorInfo(C1Anchor anchor, int pageIndex, PointD point)
            : this(anchor, new DocumentLocation(pageIndex + 1, pageIndex, new RectangleD(point, SizeD.Empty), UnitTypeEnum.Pixel, GraphicsUtils.ScreenDpiX))
        {
        }
    }

    public partial class EmfOutlineHeader
    {
        /// <summary>An outline entry marked over <paramref name="bounds"/> of its page (Rectangle.Empty when no area was given).</summary>
        public EmfOutlineHeader(int pageIdx, int level, string text, Rectangle bounds)
            : this(pageIdx, level, text)
        {
            Bounds = bounds;
        }

        /// <summary>The area of the page the entry was marked over, in the page metafile's pixels.</summary>
        public Rectangle Bounds { get; private set; }
    }
}
