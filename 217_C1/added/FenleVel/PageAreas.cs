using System;
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
    // The page areas of a generated page, which 217's PageAreaBase, PageArea, ChildPageArea and
    // PageResolvedInfo (src/FenleVel/C1PrintDocument.PageAreas.cs) are written over, and which no part held: the resolved page
    // as the root area of a page, its header, body (with its columns) and footer, the double-precision size and
    // offsets the page's resolved info answers with, and the rectangle members they read. This engine lays every page
    // out in points, in one column, with the page header at the top and the page footer at the bottom of the page
    // settings' content area (204's LayoutEngine), so the areas are those rectangles, in points.

    /// <summary>A size with double-precision width and height.</summary>
    public partial struct SizeD
    {
        public SizeD(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width;
        public double Height;
    }

    /// <summary>Four distances (margins, indents) with double precision.</summary>
    public struct OffsetsD
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public partial struct RectangleD
    {
        public double Right { get { return X + Width; } }

        public double Bottom { get { return Y + Height; } }

        public bool IsEmpty { get { return X == 0 && Y == 0 && Width == 0 && Height == 0; } }
    }

    /// <summary>A column of a page's body, where the body's content flows.</summary>
    public partial class PageColumn : ChildPageArea
    {
        internal PageColumn(PageArea parent)
            : base(parent)
        {
        }
    }

    /// <summary>The body of a resolved page: the content area between the page header and footer, with its columns.</summary>
    public partial class PageAreaBody : ChildPageArea
    {
        private readonly List<PageColumn> _columns = new List<PageColumn>();

        internal PageAreaBody(PageArea parent)
            : base(parent)
        {
        }

        internal List<PageColumn> Columns
        {
            get { return _columns; }
        }

        public override int ColumnCount
        {
            get { return _columns.Count; }
        }

        public override PageColumn this[int index]
        {
            get
            {
                if (index < 0 || index >= _columns.Count)
                    throw new ArgumentException("index");
                return _columns[index];
            }
        }
    }

    public partial class ResolvedPage : PageArea
    {
        private Page _page;
        private ChildPageArea _header;
        private PageAreaBody _body;
        private ChildPageArea _footer;

        /// <summary>The resolved view of <paramref name="page"/>: its areas, from the page settings it was laid out with.</summary>
        internal ResolvedPage(Page page, C1PageSettings pageSettings)
            : this(page.Document, pageSettings)
        {
            _page = page;
            SizeF size = pageSettings.GetPageSize();
            RectangleF content = pageSettings.GetContentBounds();
            FullWidth = size.Width;
            FullHeight = size.Height;
            SetBounds(content.X, content.Y, content.Width, content.Height);
            float headerHeight = page.HeaderHeight;
            float footerHeight = page.FooterHeight;
            _header = new ChildPageArea(this);
            _header.SetBounds(content.X, content.Y, content.Width, headerHeight);
            _footer = new ChildPageArea(this);
            _footer.SetBounds(content.X, content.Bottom - footerHeight, content.Width, footerHeight);
            _body = new PageAreaBody(this);
            _body.SetBounds(content.X, content.Y + headerHeight, content.Width, content.Height - headerHeight - footerHeight);
            PageColumn column = new PageColumn(_body);
            column.SetBounds(_body.Bounds.X, _body.Bounds.Y, _body.Bounds.Width, _body.Bounds.Height);
            _body.Columns.Add(column);
        }

        /// <summary>The page's engine page as the public page.</summary>
        public override C1Page Page
        {
            get { return _page; }
        }

        /// <summary>The width of the paper (points).</summary>
        public double FullWidth { get; private set; }

        /// <summary>The height of the paper (points).</summary>
        public double FullHeight { get; private set; }

        /// <summary>The area of the page header.</summary>
        public ChildPageArea Header
        {
            get { return _header; }
        }

        /// <summary>The area of the body, with its columns.</summary>
        public PageAreaBody Body
        {
            get { return _body; }
        }

        /// <summary>The area of the page footer.</summary>
        public ChildPageArea Footer
        {
            get { return _footer; }
        }
    }

    public sealed partial class Page
    {
        internal C1PrintDocument Document
        {
            get { return _document; }
        }

        /// <summary>The height of the page header on the page (0 for none).</summary>
        internal float HeaderHeight
        {
            get { return _header == null ? 0f : _header.To - _header.From; }
        }

        /// <summary>The height of the page footer on the page (0 for none).</summary>
        internal float FooterHeight
        {
            get { return _footer == null ? 0f : _footer.To - _footer.From; }
        }
    }

    public sealed partial class C1Page
    {
        /// <summary>The document of the page.</summary>
        public C1PrintDocument Document
        {
            get { return _page.Document; }
        }

        /// <summary>The number of the page (from 1).</summary>
        public int PageNo
        {
            get { return _page.PageNo; }
        }

        /// <summary>The horizontal number of the page (from 1): this engine does not split pages horizontally.</summary>
        public int X
        {
            get { return 1; }
        }

        /// <summary>The vertical number of the page (from 1): the page number.</summary>
        public int Y
        {
            get { return _page.PageNo; }
        }
    }
}

namespace C1.FenleVel.NativeSerialization
{
    partial class C1WriterBase
    {
        /// <summary>Writes a double-precision rectangle property unless it is empty.</summary>
        public void WriteRectangleDPropIfNotEmpty(int propId, RectangleD v)
        {
            if (v.IsEmpty)
                return;
            WriteInt(propId);
            WriteDouble(v.X);
            WriteDouble(v.Y);
            WriteDouble(v.Width);
            WriteDouble(v.Height);
        }
    }

    partial class C1ReaderBase
    {
        /// <summary>Reads a double-precision rectangle (as written by C1WriterBase.WriteRectangleDPropIfNotEmpty).</summary>
        public RectangleD ReadRectangleD()
        {
            double x = ReadDouble();
            double y = ReadDouble();
            double width = ReadDouble();
            double height = ReadDouble();
            return new RectangleD(x, y, width, height);
        }
    }
}
