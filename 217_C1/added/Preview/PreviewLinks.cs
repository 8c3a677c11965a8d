using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.FenleVel
{
    // Engine classes the preview (C1.Win.FenleVel, part 026) names for the links, anchors and outlines of the pages
    // it shows, in no part: written from the preview pane's, its document handlers' and outline view's
    // callers. A hyperlink's areas and an anchor's place are in the units of the pane's page image (pixels at the
    // pane's resolution) unless their DocumentLocation says otherwise.

    /// <summary>A point with double-precision co-ordinates.</summary>
    public partial struct PointD
    {
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X;
        public double Y;

        public PointF ToPointF()
        {
            return new PointF((float)X, (float)Y);
        }

        public static explicit operator PointD(PointF point)
        {
            return new PointD(point.X, point.Y);
        }
    }

    /// <summary>A rectangle with double-precision co-ordinates.</summary>
    public partial struct RectangleD
    {
        public RectangleD(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X;
        public double Y;
        public double Width;
        public double Height;

        public PointD Location { get { return new PointD(X, Y); } }

        public double Left { get { return X; } }

        public double Top { get { return Y; } }

        public bool Contains(PointD point)
        {
            return point.X >= X && point.X < X + Width && point.Y >= Y && point.Y < Y + Height;
        }

        public RectangleF ToRectangleF()
        {
            return new RectangleF((float)X, (float)Y, (float)Width, (float)Height);
        }
    }

    /// <summary>A place on a generated page: the page (number and index) and a rectangle on it in some units.</summary>
    public partial class DocumentLocation
    {
        public DocumentLocation(int pageNo, int pageIndex, RectangleD bounds, UnitTypeEnum units, float dpi)
        {
            PageNo = pageNo;
            PageIndex = pageIndex;
            Bounds = bounds;
            Units = units;
            Dpi = dpi;
        }

        /// <summary>The number of the page as printed on it.</summary>
        public int PageNo { get; private set; }

        /// <summary>The index of the page in the document (from 0).</summary>
        public int PageIndex { get; private set; }

        /// <summary>The rectangle on the page, in <see cref="Units"/>.</summary>
        public RectangleD Bounds { get; private set; }

        /// <summary>The units of <see cref="Bounds"/>.</summary>
        public UnitTypeEnum Units { get; private set; }

        /// <summary>The resolution <see cref="Bounds"/> is measured at when the units are pixels.</summary>
        public float Dpi { get; private set; }
    }

    /// <summary>A hyperlink as the preview finds it on its pages: the link, its state and the areas it covers.</summary>
    public partial class C1HyperlinkInfo
    {
        private readonly List<Area> _areas = new List<Area>();

        public C1HyperlinkInfo(C1Hyperlink hyperlink)
        {
            Hyperlink = hyperlink;
        }

        /// <summary>The hyperlink of the document.</summary>
        public C1Hyperlink Hyperlink { get; private set; }

        /// <summary>Where the hyperlink goes.</summary>
        public C1LinkTarget LinkTarget { get { return _linkTarget ?? (Hyperlink == null ? null : Hyperlink.LinkTarget); } }

        /// <summary>The text shown in the status line while the mouse is over the hyperlink.</summary>
        public string StatusText { get { return Hyperlink == null ? string.Empty : Hyperlink.StatusText; } }

        /// <summary>The hyperlink's state in the preview (mouse over, mouse down, visited).</summary>
        public C1HyperlinkStateEnum State { get; set; }

        /// <summary>The areas of the pages the hyperlink covers.</summary>
        public IList<Area> Areas { get { return _areas; } }

        /// <summary>Adds an area on a page the hyperlink covers.</summary>
        public void AddArea(int pageIndex, RectangleD bounds)
        {
            _areas.Add(new Area(pageIndex, bounds));
        }

        /// <summary>Whether an area of the hyperlink on the page contains the point.</summary>
        public bool Contains(int pageIndex, PointD point)
        {
            foreach (Area area in _areas)
                if (area.PageIndex == pageIndex && area.Bounds.Contains(point))
                    return true;
            return false;
        }

        /// <summary>An area of a page a hyperlink covers.</summary>
        public class Area
        {
            public Area(int pageIndex, RectangleD bounds)
            {
                PageIndex = pageIndex;
                Bounds = bounds;
            }

            /// <summary>The index of the page (from 0).</summary>
            public int PageIndex { get; private set; }

            /// <summary>The area on the page.</summary>
            public RectangleD Bounds { get; private set; }
        }
    }

    /// <summary>The hyperlinks of a page (its hyperlinks map).</summary>
    public class C1HyperlinkInfoCollection : List<C1HyperlinkInfo>
    {
        /// <summary>The hyperlink with an area on the page at the point; the last added wins where areas overlap.</summary>
        public C1HyperlinkInfo FindHyperlink(int pageIndex, PointD point)
        {
            for (int i = Count - 1; i >= 0; i--)
                if (this[i].Contains(pageIndex, point))
                    return this[i];
            return null;
        }
    }

    /// <summary>An anchor of the document and where it is.</summary>
    public partial class C1AnchorInfo
    {
        public C1AnchorInfo(C1Anchor anchor, DocumentLocation documentLocation)
        {
            Anchor = anchor;
            DocumentLocation = documentLocation;
        }

        public C1Anchor Anchor { get; private set; }

        public DocumentLocation DocumentLocation { get; private set; }

        /// <summary>The index of the anchor's page (from 0).</summary>
        public int PageIndex { get { return DocumentLocation.PageIndex; } }

        /// <summary>The anchor's top left corner on its page.</summary>
        public PointD Point { get { return DocumentLocation.Bounds.Location; } }
    }

    /// <summary>A list of anchors found on pages.</summary>
    public class C1AnchorInfoCollection : List<C1AnchorInfo>
    {
    }

    /// <summary>An outline entry (heading) of a page as the outline view lists it.</summary>
    public partial class EmfOutlineHeader
    {
        public EmfOutlineHeader(int pageIdx, int level, string text)
        {
            PageIdx = pageIdx;
            Level = level;
            Text = text ?? string.Empty;
        }

        /// <summary>The index of the page the heading is on; a repeated heading keeps its last page.</summary>
        public int PageIdx { get; set; }

        /// <summary>The heading's level (0 at the top).</summary>
        public int Level { get; private set; }

        /// <summary>The heading's text.</summary>
        public string Text { get; private set; }
    }
}
