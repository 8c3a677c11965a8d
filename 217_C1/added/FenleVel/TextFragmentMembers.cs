// The fragment, render object and link members 217's own text fragments (src/FenleVel/C1PrintDocument.Fragments.cs:
// the table of contents item's and the vertical text's) override and call, which no part holds. A
// fragment builds its text (C1TextBase) from its object's layout text; its hyperlinks cover the area its object takes
// on the generated page (this engine keeps no places of single characters). Sizes are in the document's ResolvedUnit.
using System.Collections.Generic;
using System.Drawing;

namespace C1.FenleVel
{
    public partial class RenderFragment
    {
        /// <summary>Adds the fragment's text to <paramref name="c1Text"/>: the layout text of a text object, with its style and hyperlink.</summary>
        internal virtual void InternalBuildC1Text(C1TextBase c1Text, bool drawing)
        {
            RenderTextBase text = RenderObject as RenderTextBase;
            if (text == null)
                return;
            C1Hyperlink hyperlink = text.Hyperlink;
            c1Text.AddText(Document, text.GetLayoutText(), text.Style, null, int.MinValue, hyperlink, hyperlink == null ? null : hyperlink.LinkTarget, drawing);
        }

        /// <summary>Adds the hyperlinks of the text the fragment adds after its object's own (from <paramref name="pos"/>); none in the base.</summary>
        internal virtual void GetAdditionalHyperlinks(C1HyperlinkInfoCollection hyperlinks, Dictionary<RenderFragment, C1TextBase> c1Texts, int pos)
        {
        }

        /// <summary>The hyperlink of the text the fragment adds (from <paramref name="pos"/>) at <paramref name="pt"/>; none in the base.</summary>
        internal virtual C1HyperlinkInfo FindAdditionalHyperlink(PointD pt, ref C1TextBase c1Text, int pos)
        {
            return null;
        }

        /// <summary>The generated page first showing the fragment (null when none shows it).</summary>
        internal C1Page Page
        {
            get
            {
                int index = PageIndex;
                return index < 0 ? null : (C1Page)Document.GeneratedPages[index];
            }
        }

        /// <summary>The width the fragment's content is laid out in, in the document's ResolvedUnit.</summary>
        internal double InnerWidth
        {
            get { return ToResolvedUnit(ContentWidth); }
        }

        /// <summary>The area (in points) the fragment's object takes on its generated page; empty when no page shows it.</summary>
        private RectangleD GetPageBounds(out int pageIndex)
        {
            pageIndex = PageIndex;
            if (pageIndex < 0)
                return RectangleD.Empty;
            RectangleF bounds = Document.GeneratedPages[pageIndex].GetObjectBounds(RenderObject);
            return new RectangleD(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }

        /// <summary>
        /// Adds a hyperlink over the text [<paramref name="pos"/>, pos + <paramref name="length"/>) of the fragment (when its
        /// text holds that range) to <paramref name="hyperlinks"/>, covering the fragment's area on its page.
        /// </summary>
        internal void AddHyperlinkInfo(C1HyperlinkInfoCollection hyperlinks, Dictionary<RenderFragment, C1TextBase> c1Texts, C1Hyperlink hyperlink, C1LinkTarget linkTarget, int pos, int length)
        {
            C1TextBase c1Text;
            if (hyperlink == null || length <= 0 || (c1Texts != null && c1Texts.TryGetValue(this, out c1Text) && c1Text.Text.Length < pos + length))
                return;
            int pageIndex;
            RectangleD bounds = GetPageBounds(out pageIndex);
            if (pageIndex < 0)
                return;
            C1HyperlinkInfo info = new C1HyperlinkInfo(hyperlink, linkTarget);
            info.AddArea(pageIndex, bounds);
            hyperlinks.Add(info);
        }

        /// <summary>
        /// The hyperlink of the text [<paramref name="pos"/>, pos + <paramref name="length"/>) when <paramref name="pt"/> (in
        /// points on the fragment's page) is in the fragment's area; null otherwise.
        /// </summary>
        internal C1HyperlinkInfo CheckHyperlink(PointD pt, C1Hyperlink hyperlink, int pos, int length, ref C1TextBase c1Text)
        {
            if (hyperlink == null || length <= 0 || (c1Text != null && c1Text.Text.Length < pos + length))
                return null;
            int pageIndex;
            RectangleD bounds = GetPageBounds(out pageIndex);
            if (pageIndex < 0 || !bounds.Contains(pt))
                return null;
            C1HyperlinkInfo info = new C1HyperlinkInfo(hyperlink);
            info.AddArea(pageIndex, bounds);
            return info;
        }
    }

    public partial class RenderObject
    {
        /// <summary>Where the object's hyperlink leads for <paramref name="fragment"/> (this engine makes no data-bound copies: the hyperlink's target).</summary>
        internal C1LinkTarget GetLinkTarget(RenderFragment fragment)
        {
            return Hyperlink == null ? null : Hyperlink.LinkTarget;
        }
    }

    /// <summary>A dimension of an object's resolved info.</summary>
    internal enum RefDim
    {
        /// <summary>The right of the object's laid-out content.</summary>
        ChildRight,
    }

    public partial class FragmentResolvedInfo
    {
        /// <summary>Whether the dimension is known: the content's right once a generated page shows the object.</summary>
        internal bool HasDim(RefDim dim)
        {
            return RenderObject.FirstFragment != null;
        }
    }

    public abstract partial class C1LinkTarget
    {
        /// <summary>
        /// The number of the page this target leads to from <paramref name="page"/> of <paramref name="document"/>; 0 when
        /// not known (no document, or its pages are still being generated).
        /// </summary>
        internal int GetPageNo(C1Page page, C1PrintDocument document)
        {
            if (document == null || document.Generating != null)
                return 0;
            DocumentLocation location = GetDocumentLocation(page == null ? 0 : page.PageNo - 1, document);
            return location == null ? 0 : location.PageNo;
        }
    }

    public partial class RenderToc
    {
        /// <summary>Whether the items show the page numbers of their targets.</summary>
        public bool ShowPageNumbers { get; set; } = true;

        /// <summary>Whether the page numbers stand at the right edge (after a tab filled with <see cref="FillChar"/>).</summary>
        public bool PageNumbersAtRight { get; set; } = true;

        /// <summary>Whether only the page numbers are hyperlinks (the item's text is not).</summary>
        public bool LinksOnPageNumbersOnly { get; set; }

        /// <summary>The character that fills the gap before a page number at the right.</summary>
        public char FillChar { get; set; } = '.';
    }

    public partial class RenderTocItem
    {
        /// <summary>The table of contents the item is in (null when it is not in one).</summary>
        public RenderToc RenderToc
        {
            get { return Parent as RenderToc; }
        }
    }
}

namespace C1.FenleVel
{
    public partial class RenderTextFragment
    {
        /// <summary>The fragment of a text object, with the object's layout text.</summary>
        internal RenderTextFragment(RenderObject ro)
            : this(ro, ro is RenderTextBase ? ((RenderTextBase)ro).GetLayoutText() : null)
        {
        }
    }

    public sealed partial class C1Page
    {
        /// <summary>The page's resolved view: its header, body (with its column) and footer areas.</summary>
        public ResolvedPage ResolvedPage
        {
            get { return _page.ResolvedPage; }
        }
    }
}
