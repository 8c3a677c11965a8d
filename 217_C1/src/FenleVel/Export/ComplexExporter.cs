/*
 * Holds the shared state and helpers that complex exporters use to rebuild a source document,
 * either a print document or an enumerable of page metafiles, in a target format. A derived
 * exporter sets PageIndex to the source page it is writing, and InPage, TextReplaces,
 * BuildLinkURL, GetRenderBounds and GetTableCellBounds all read that index, so it must be set
 * before they are called for a page. Lengths are converted from the print document's resolved
 * unit, or from pixels when there is no print document, into the abstract UnitType of the target.
 * Table row and column edges found by scanning fragments are cached per table for reuse by later
 * cells. The options form round-trips Paginated, FixedPositioning and OpenXmlDocument.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using lib = C1.FenleVel;
using C1.FenleVel.Scripting;

namespace C1.FenleVel.Export
{
    /// <summary>
    /// Base class for complex exporters, like <see cref="HtmlExporter"/>, <see cref="DocExporter"/> and <see cref="RtfExporter"/>.
    /// </summary>
    public abstract class ComplexExporter : Exporter
    {
        /// <summary>
        /// Backing value for OpenXmlDocument; it is only stored and copied to and from the options
        /// form here.
        /// </summary>
        private 
            bool _openXmlDocument;
        /// <summary>
        /// Stored preference for FixedPositioning; the getter ignores it whenever Paginated is
        /// true.
        /// </summary>
        private 
            bool _fixedPositioning;
        /// <summary>
        /// Null means Paginated was never set, so its getter falls back to PaginatedAuto; any
        /// assignment pins the value for good.
        /// </summary>
        private 
            bool? _paginated;
        /// <summary>
        /// Zero-based source page currently being exported; InPage, TextReplaces, BuildLinkURL and
        /// the bounds helpers all read this shared index.
        /// </summary>
        private 
            int _pageIndex;

        /// <summary>
        /// Gets the unit type used by the target document.
        /// </summary>
        internal abstract UnitTypeEnum UnitType
        {
            // Target unit that every unit conversion in this class uses when no target is given
            // explicitly.
            get;
        }

        /// <summary>
        /// Creates a new complex exporter.
        /// </summary>
        public ComplexExporter()
        {
        }

        /// <summary>
        /// Gets or sets whether open XML document on finish export to the file.
        /// This property is valid only for <see cref="HtmlExporter"/>.
        /// </summary>
        public bool OpenXmlDocument
        {
            get { return _openXmlDocument; }
            set { _openXmlDocument = value; }
        }

        //This property cannot be abstract because can be redefined in derived class
        /// <summary>
        /// Gets or sets whether exports to Paginated mode.
        /// <para>In Paginated mode every source document page
        /// becomes separate target document page.</para>
        /// <para>But it modifies the source document layout a little. 
        /// This property is valid for exporters <see cref="DocExporter"/>,
        /// <see cref="RtfExporter"/>, <see cref="XmlExporter"/>.</para>
        /// <para>Other exporters always export to paginated mode.</para>
        /// <para>Paginated mode enables <see cref="FixedPositioning"/> automatically.</para>
        /// </summary>
        public bool Paginated
        {
            get
            {
                // Returns the explicit choice if one was made, otherwise the document-type default
                // from PaginatedAuto.
                return _paginated != null ? (bool)_paginated : PaginatedAuto;
            }
            set
            {
                _paginated = value;
            }
        }

        /// <summary>
        /// Returns default value of <see cref="Paginated"/> property
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected virtual bool PaginatedAuto
        {
            get
            {
                // A C1PrintDocument defaults to flowing (non-paginated) output; any other source,
                // such as a list of page metafiles, defaults to paginated.
                return this.Document is C1PrintDocument ? false : true;
            }
        }

        /// <summary>
        /// Gets or sets if the source document layout has been changed as less as possible.
        /// </summary>
        public bool FixedPositioning
        {
            // Paginated output forces fixed positioning, so this reads true while Paginated is
            // true even if false was stored.
            get { return Paginated ? true : _fixedPositioning; }
            set { _fixedPositioning = value; }
        }

        /// <summary>
        /// Returns pages number in source report
        /// </summary>
        internal int PageCount
        {
            get
            {
                // With a print document the count comes from its generated pages.
                if (_printDocument != null)
                    return _printDocument.Pages.Count;

                // Otherwise only Metafile items in an enumerable Document are counted as pages;
                // other items are skipped, and a non-enumerable document yields 0.
                int count = 0;
                var images = Document as IEnumerable;
                if (images != null)
                {
                    foreach (object o in images)
                    {
                        if (o is Metafile)
                            count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Returns zero based index of source document page being exported
        /// </summary>
        internal int PageIndex
        {
            get
            {
                return _pageIndex;
            }
            set
            {
                _pageIndex = value;
            }
        }

        // Returns hyperlink attributes for specified state.
        internal C1HyperlinkAttrs GetHyperlinkAttrs(Style style, IScriptContext sc, C1HyperlinkStateEnum state)
        {
            // Picks the style's attribute set for the given hyperlink state; an unrecognized state
            // value falls to the default label and gets the Normal attributes.
            switch (state)
            {
                case C1HyperlinkStateEnum.Active:   return style.GetActiveHyperlinkAttrs(sc);
                case C1HyperlinkStateEnum.Hover:    return style.GetHoverHyperlinkAttrs(sc);
                default:
                case C1HyperlinkStateEnum.Normal:   return style.GetHyperlinkAttrs(sc);
                case C1HyperlinkStateEnum.Visited:  return style.GetVisitedHyperlinkAttrs(sc);
            }
        }

        /// <summary>
        /// Initializes export option form from exporter
        /// </summary>
        /// <param name="f">Export option form</param>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            // Base values are copied first; the cast throws InvalidCastException if the form is
            // not a ComplexExporterOptionsForm.
            base.CopyPropertiesToOptionsForm(f);
            var form = (ComplexExporterOptionsForm)f;

            // The form receives effective values, so it shows the automatic Paginated default and
            // the forced FixedPositioning when paginated.
            form.Paginated = Paginated;
            form.FixedPositioning = FixedPositioning;
            form.OpenXmlDocument = OpenXmlDocument;
        }

        /// <summary>
        /// Initializes exporter from export option form
        /// </summary>
        /// <param name="f">Export option form</param>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            var form = (ComplexExporterOptionsForm)f;

            // Assigning Paginated here pins it, so PaginatedAuto no longer applies after the form
            // has been applied. FixedPositioning then stores whatever the form shows, which may be
            // the forced true.
            this.Paginated = form.Paginated;
            this.FixedPositioning = form.FixedPositioning;
            this.OpenXmlDocument = form.OpenXmlDocument;
        }

        // Gets whether render object RO is located on specified page during regular pagination.
        internal bool InPage(RenderObject ro)
        {
            // Uses the non-forced check, so in flowing mode any object that has fragments counts
            // as on the page.
            return InPage(ro, false);
        }

        // Gets whether render object RO is located on specified page during regular pagination.
        internal bool InPage(RenderObject ro, bool always)
        {
            // Null objects, empty placeholders and objects never laid out (no first fragment) are
            // never on any page.
            if (ro == null || ro is RenderEmpty || ro.FirstFragment == null)
                return false;

            // The page range is tested only in paginated mode or when the caller forces it with
            // always; otherwise every laid-out object passes.
            if (always || this.Paginated)
            {
                // A single-fragment object must start on exactly the current page.
                if (ro.LastFragment == null)
                    return this._pageIndex == ro.FirstFragment.PageIndex;

                // Multi-fragment objects span FirstFragment.PageIndex to LastFragment.PageIndex
                // inclusive; for example fragments on pages 2 to 4 pass for PageIndex 2, 3 or 4
                // and fail for 1 or 5.
                if (this._pageIndex < ro.FirstFragment.PageIndex ||
                    this._pageIndex > ro.LastFragment.PageIndex)
                    return false;
            }

            return true;
        }

        #region helpers

        /// <summary>
        /// Climbs to the top-level fragment first, because only the root object is registered on a
        /// page layout; nested content of a watermark or overlay then counts too.
        /// </summary>
        internal bool IsWatermarkOverlay(RenderFragment rf)
        {
            rf = rf.TopParent;

            foreach (PageLayout pl in rf.Document.PageLayouts)
            {
                // Compares by reference against every page layout, checking both the laid-out
                // object and, when present, the Original it was derived from.
                if (pl.Watermark == rf.RenderObject || pl.Overlay == rf.RenderObject)
                    return true;

                RenderObject ro = rf.RenderObject.Original;
                if (ro != null)
                {
                    if (ro == pl.Watermark || ro == pl.Overlay)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same walk as IsWatermarkOverlay, restricted to the Watermark slot of each page layout.
        /// </summary>
        internal bool IsWatermark(RenderFragment rf)
        {
            rf = rf.TopParent;
            
            foreach (PageLayout pl in rf.Document.PageLayouts)
            {
                if (pl.Watermark == rf.RenderObject)
                    return true;

                RenderObject ro = rf.RenderObject.Original;
                if (ro != null && ro == pl.Watermark)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Same walk as IsWatermarkOverlay, restricted to the Overlay slot of each page layout.
        /// </summary>
        internal bool IsOverlay(RenderFragment rf)
        {
            rf = rf.TopParent;
            
            foreach (PageLayout pl in rf.Document.PageLayouts)
            {
                if (pl.Overlay == rf.RenderObject)
                    return true;

                RenderObject ro = rf.RenderObject.Original;
                if (ro != null && ro == pl.Overlay)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Substitutes page, page count, hyperlink target page and time tags in the builder in
        /// place, using the current PageIndex.
        /// </summary>
        internal void TextReplaces(StringBuilder sb, C1Hyperlink link)
        {
            int pageNo = PageIndex; // zero based
            // Physical defaults: PageIndex 0 gives page number 1 and the count from PageCount.
            int pageNumber = 1 + pageNo;

            int pageCount = PageCount;

            // show valid page numbers for [Page], [Pages], hyperlinks on overlays
            if (_printDocument != null && pageNo < pageCount)
            {
                var cp = _printDocument.Pages[pageNo];
                pageNumber = cp.PageNo;
                pageCount = cp.PageCount;
            }

            if (link != null)
            {
                // Stays -1 unless the link resolves to a page, in which case the [HyperlinkPageNo]
                // tag is left untouched.
                int pageNoLink = -1;
                if (link.LinkTarget is C1LinkTargetDocumentLocation)
                {
                    var dl = (C1LinkTargetDocumentLocation)link.LinkTarget;
                    // A document location with a negative PageIndex has not been placed on a page
                    // and gives no number.
                    if (dl.DocumentLocation != null && dl.DocumentLocation.PageIndex >= 0)
                    {
                        pageNoLink = ((C1LinkTargetDocumentLocation)link.LinkTarget).DocumentLocation.PageNo;
                    }
                }
                else if (link.LinkTarget is C1LinkTargetPage)
                {
                    pageNoLink = ((C1LinkTargetPage)link.LinkTarget).PageNo;
                }

                if (pageNoLink != -1)
                {
                    sb.Replace("[HyperlinkPageNo]", pageNoLink.ToString());
                }
            }

            // The length is recorded so the cleanup below runs only if replacing [Pages] or [Page]
            // changed the builder's length.
            int length = sb.Length;
            string tagPage  = "[Page]"; 
            string tagPages = "[Pages]";

            sb.Replace(tagPages, pageCount.ToString());     // + external page count
            sb.Replace(tagPage, pageNumber.ToString());     // + external page number

            if (length != sb.Length)
            {
                // Removes ampersand joiners and double quotes that surrounded the page tags; " & "
                // goes first so its spaces go with it, then any bare ampersand.
                sb.Replace(" & ", string.Empty);
                sb.Replace("&", string.Empty);
                sb.Replace("\"", string.Empty);
            }

            string tagPageNo    = "[PageNo]";
            string tagPageCount = "[PageCount]";
            // A print document can define its own tag delimiters; without one the square-bracket
            // form is used.
            if (_printDocument != null)
            {
                tagPageNo   = _printDocument.TagOpenParen + "PageNo" + _printDocument.TagCloseParen;
                tagPageCount = _printDocument.TagOpenParen + "PageCount" + _printDocument.TagCloseParen;
            }

            sb.Replace(tagPageNo, pageNumber.ToString());    // + external page number
            sb.Replace(tagPageCount, pageCount.ToString());  // + external page count

            // Both generated and printed time tags get the current local time, formatted with the
            // current culture's short date and long time patterns.
            sb.Replace("[GeneratedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());
            sb.Replace("[PrintedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());

            sb.Replace("[CDate(Document.SystemTags!GeneratedDateTime.Value).ToString(\"T\")]", DateTime.Now.ToLongTimeString());
        }

        /// <summary>
        /// Turns a hyperlink into a target-document link: page jumps and document locations become
        /// "#" bookmarks, other links pass through, possibly with a scheme added.
        /// </summary>
        internal virtual string BuildLinkURL(C1Hyperlink hlink)
        {
            int pageMin = 1;
            int pageMax = PageCount;

            // Example: PageIndex 2 gives pageNo 3.
            int pageNo = PageIndex + 1;    // We use 1-based indexing for pages, therefore let's adjust the active page

            if (hlink.LinkTarget is C1LinkTargetPage)
            {
                var target = (C1LinkTargetPage)hlink.LinkTarget;
                // GetExistPageBookmark receives both a 1-based page number and a 0-based index.
                // Relative jumps are clamped to the document: with PageIndex 2, 5 pages and Next
                // by 1, it gets 4 and 3; with PageIndex 0 and Previous by 1, it gets 1 and 0.
                switch (target.PageJumpType)
                {
                    case PageJumpTypeEnum.First:
                        return "#" + GetExistPageBookmark(pageMin, 0);
                    case PageJumpTypeEnum.Last:
                        return "#" + GetExistPageBookmark(pageMax, PageCount - 1);
                    case PageJumpTypeEnum.Next:
                        return "#" + GetExistPageBookmark(Math.Min(pageNo + target.PageNo, pageMax), Math.Min(PageIndex + target.PageNo, PageCount - 1));
                    case PageJumpTypeEnum.Previous:
                        return "#" + GetExistPageBookmark(Math.Max(pageNo - target.PageNo, pageMin), Math.Max(PageIndex - target.PageNo, 0));
                    case PageJumpTypeEnum.Absolute:
                        // Absolute jumps pass the link's own page number and -1 as the index.
                        return "#" + GetExistPageBookmark(target.PageNo, -1);
                }
            }

            if (hlink.LinkTarget is C1LinkTargetDocumentLocation)
            {
                var target = (C1LinkTargetDocumentLocation)hlink.LinkTarget;
                if (target != null)
                {
                    // A resolved Location takes precedence; its page number comes from the
                    // generated page when a print document exists, otherwise it is index plus one.
                    if (target.Location != null)
                    {
                        int pageIndex = target.Location.PageIndex;
                        pageNo = _printDocument != null ? _printDocument.Pages[pageIndex].PageNo : (pageIndex + 1);
                        return "#" + GetExistPageBookmark(pageNo, pageIndex);
                    }
                    if (target.DocumentLocation != null)
                    {
                        return "#" + GetExistPageBookmark(target.DocumentLocation.PageNo, target.DocumentLocation.PageIndex);
                    }
                }
            }

            // Reached for external links, or for page and location targets that produced no
            // bookmark above.
            string link = hlink.PdfURL.Trim();

            // Leading and trailing '#' are stripped only for classification; an unchanged link is
            // returned with them intact.
            string linkTemp = link.Trim(new char[] { '#' });

            // Links already recognized as URLs are returned as they are; otherwise an existing
            // file path gets a file scheme prefix and a host-like string gets an http prefix.
            if (!IsUrlLink(linkTemp))
            {
                if (IsFileLink(linkTemp))
                    return "file:\\\\" + linkTemp;

                if (IsHttpLink(link))
                    return "http:\\\\" + linkTemp;
            }

            return link;
        }

        // Check whether the string is a valid Internet link.
        internal static bool IsUrlLink(string link)
        {
            // Null or empty strings are never treated as links.
            if (link != null && link.Length > 0)
            {
                // Matching is case-sensitive, so a prefix such as "HTTP:" is not recognized here.
                if (
                        link.StartsWith("http:")
                     || link.StartsWith("https:")
                     || link.StartsWith("mailto:")
                     || link.StartsWith("ftp:")
                     || link.StartsWith("file:")
                    )
                    return true;
                // Strings without a scheme still count as URLs when they end in a slash or a web
                // page extension.
                if (
                        link.EndsWith("/")
                     || link.EndsWith(".htm")
                     || link.EndsWith(".html")
                     || link.EndsWith(".asp")
                     || link.EndsWith(".aspx")
                    )
                    return true;
            }
            return false;
        }

        // Check whether the string is an Internet link without the http: part.
        internal static bool IsHttpLink(string link)
        {
            if (link != null && link.Length > 0)
            {
                if (link.StartsWith("www."))
                    return true;
                if (
                        link.EndsWith(".com")
                     || link.EndsWith(".net")
                     || link.EndsWith(".biz")
                     || link.EndsWith(".info")
                     || link.EndsWith(".gov")
                     || link.EndsWith(".org")
                     || link.EndsWith(".de")
                     || link.EndsWith(".ru")
                     || link.EndsWith(".it")
                     || link.EndsWith(".tw")
                     || link.EndsWith(".fr")
                     || link.EndsWith(".jp")
                    )
                    return true;

            }
            return false;
        }

        // Check whether the string is a valid file link by checking whether the file exists.
        internal static bool IsFileLink(string link)
        {
            // Hits the file system: only paths that exist at export time count, and anchors
            // starting with "#" are excluded before the check.
            if (link != null && link.Length > 0 && !link.StartsWith("#") && File.Exists(link))
                return true;
            return false;
        }


        #endregion

        #region Table helpers (shared for excel exporters)

        /// <summary>
        /// Per-table caches keyed by row or column ordinal, holding the top (or left) offset in
        /// target units. Only edges met during a scan of GetTableCellBounds are stored, and the key
        /// is the table and ordinal only.
        /// </summary>
        private Dictionary<RenderTable, SortedList<int, double>> _tops = new Dictionary<RenderTable, SortedList<int, double>>();
        private Dictionary<RenderTable, SortedList<int, double>> _lefts = new Dictionary<RenderTable, SortedList<int, double>>();

        internal RectangleD GetRenderBounds(RenderObject ro)
        {
            // Uses the shared PageIndex as the page.
            return GetRenderBounds(ro, PageIndex);
        }

        internal RectangleD GetRenderBounds(RenderObject ro, int pageIndex)
        {
            // Returns the first fragment on the requested page, converted to target units; objects
            // with no fragment on that page give RectangleD.Empty.
            if (ro != null && ro.Fragments != null)
            {
                foreach (RenderFragment rf in ro.Fragments)
                {
                    if (rf.PageIndex == pageIndex)
                    {
                        RectangleD bounds = rf.Bounds;
                        double x = GetUnitValue(bounds.Left);
                        double y = Convert.ToSingle(GetUnitValue(bounds.Top));
                        double w = Convert.ToSingle(GetUnitValue(bounds.Width));
                        double h = Convert.ToSingle(GetUnitValue(bounds.Height));
                        return new RectangleD(x, y, w, h);
                    }
                }
            }
            return RectangleD.Empty;
        }

        internal RectangleD GetTableCellBounds(TableCell cell)
        {
            return GetTableCellBounds(cell, PageIndex);
        }

        /// <summary>
        /// Computes a cell's rectangle relative to its table fragment, in target units, covering
        /// rows Row..LastRow and columns Col..LastCol.
        /// </summary>
        internal RectangleD GetTableCellBounds(TableCell cell, int pageIndex)
        {
            var table = cell.Table;
            var row = cell.Row;
            var lastRow = cell.LastRow;
            var col = cell.Col;
            var lastCol = cell.LastCol;

            var width = 0d;
            var height = 0d;
            var rowY = 0d;
            var colX = 0d;

            // A cached edge is reused only when both the start ordinal and the ordinal just past
            // the span are known; otherwise the height or width stays 0 and is recomputed below.
            if (!_tops.ContainsKey(table))
            {
                _tops.Add(table, new SortedList<int, double>());
            }
            else if (_tops[table].ContainsKey(row))
            {
                rowY = _tops[table][row];
                if (_tops[table].ContainsKey(lastRow + 1))
                    height = _tops[table][lastRow + 1] - rowY;
            }

            if (!_lefts.ContainsKey(table))
            {
                _lefts.Add(table, new SortedList<int, double>());
            }
            else if (_lefts[table].ContainsKey(col))
            {
                colX = _lefts[table][col];
                if (_lefts[table].ContainsKey(lastCol + 1))
                    width = _lefts[table][lastCol + 1] - colX;
            }
            // Both dimensions came from cache, so no fragment scan is needed.
            if (height > 0 && width > 0)
            {
                return new RectangleD(colX, rowY, width, height);
            }

            // Only fragments on the requested page are scanned; if none match, the result keeps
            // only the cached or zero values.
            foreach (RenderTableFragment rf in table.Fragments)
            {
                if (rf.PageIndex == pageIndex)
                {
                    double[] rows = rf.RowsSizes;
                    int[] rowsOrdinals = rf.RowsOrdinals;
                    // Rows before the cell add to rowY and rows in the span add to height. For
                    // sizes 10, 20, 30 with ordinals 0, 1, 2 and a cell on row 1, rowY is 10 and
                    // height 20, and meeting ordinal 2 caches tops[1] = 10 and tops[2] = 30.
                    if (height == 0)
                    {
                        rowY = 0;
                        for (int i = 0; i < rf.RowsOrdinals.Length; i++)
                        {
                            int rowOrdinal = rowsOrdinals[i];
                            if (rowOrdinal < row)
                            {
                                rowY += GetUnitValue(rows[i]);
                            }
                            else if (rowOrdinal <= lastRow)
                            {
                                height += GetUnitValue(rows[i]);
                            }
                            else
                            {
                                // Edges are cached only when a row past the span is met; a span
                                // that runs to the end of the fragment is recomputed on every
                                // call.
                                if (!_tops[table].ContainsKey(row))
                                {
                                    _tops[table].Add(row, rowY);
                                }
                                if (!_tops[table].ContainsKey(lastRow + 1))
                                {
                                    _tops[table].Add(lastRow + 1, rowY + height);
                                }
                                break;
                            }
                        }
                    }
                    double[] cols = rf.ColsSizes;
                    int[] colsOrdinals = rf.ColsOrdinals;
                    // Columns use the same scan as rows, filling colX, width and the _lefts cache.
                    if (width == 0)
                    {
                        colX = 0;
                        for (int j = 0; j < rf.ColsOrdinals.Length; j++)
                        {
                            int colOrdinal = colsOrdinals[j];
                            if (colOrdinal < col)
                            {
                                colX += GetUnitValue(cols[j]);
                            }
                            else if (colOrdinal <= lastCol)
                            {
                                width += GetUnitValue(cols[j]);
                            }
                            else
                            {
                                if (!_lefts[table].ContainsKey(col))
                                {
                                    _lefts[table].Add(col, colX);
                                }

                                if (!_lefts[table].ContainsKey(lastCol + 1))
                                {
                                    _lefts[table].Add(lastCol + 1, colX + width);
                                }
                                break;
                            }
                        }
                    }
                }
            }
            // Negative values are clamped to 0.
            return new RectangleD(Math.Max(0, colX), Math.Max(0, rowY), Math.Max(0, width), Math.Max(0, height));
        }

        internal static bool IsGridLines(Style style, IScriptContext sc)
        {
            return IsGridLines(style, sc, false);
        }

        /// <summary>
        /// With cross false the inner vertical and horizontal lines are ignored, so only the four
        /// outer borders decide.
        /// </summary>
        internal static bool IsGridLines(Style style, IScriptContext sc, bool cross)
        {
            LineDef left, top, right, bottom, vert, horz;
            GetGridLines(style, sc, out left, out top, out right, out bottom, out vert, out horz);

            if (!cross)
            {
                horz = null;
                vert = null;
            }

            return IsGridLines(left, top, right, bottom, vert, horz);
        }

        /// <summary>
        /// True as soon as any of the six line definitions is non-null.
        /// </summary>
        internal static bool IsGridLines(LineDef leftLine, LineDef topLine, LineDef rightLine, LineDef bottomLine, LineDef vertLine, LineDef horzLine)
        {
            if (leftLine != null || topLine != null || rightLine != null || bottomLine != null || vertLine != null || horzLine != null)
                return true;
            return false;
        }

        /// <summary>
        /// Convenience overload for callers that need only the inner vertical and horizontal lines;
        /// the four borders are fetched and discarded.
        /// </summary>
        internal static void GetGridLines(Style s, IScriptContext sc, out LineDef vert, out LineDef horz)
        {
            LineDef left, top, right, bottom;
            GetGridLines(s, sc, out left, out top, out right, out bottom, out vert, out horz);
        }

        internal static void GetGridLines(Style s, IScriptContext sc, out LineDef left, out LineDef top, out LineDef right, out LineDef bottom, out LineDef vert, out LineDef horz)
        {
            // Reads all six lines without defaults, so a value not set on the style comes back
            // null.
            left = (LineDef)s.GetPropValueNoDef(41, sc);
            top = (LineDef)s.GetPropValueNoDef(42, sc);
            right = (LineDef)s.GetPropValueNoDef(43, sc);
            bottom = (LineDef)s.GetPropValueNoDef(44, sc);
            vert = (LineDef)s.GetPropValueNoDef(45, sc);
            horz = (LineDef)s.GetPropValueNoDef(46, sc);

            // Each outer border that was not set falls back to a second style property; the inner
            // lines have no fallback.
            if (left == null)
                left = (LineDef)s.GetPropValueNoDef(4, sc);
            if (top == null)
                top = (LineDef)s.GetPropValueNoDef(5, sc);
            if (right == null)
                right = (LineDef)s.GetPropValueNoDef(6, sc);
            if (bottom == null)
                bottom = (LineDef)s.GetPropValueNoDef(7, sc);
        }

        internal UnitTypeEnum GetUnitType(Unit unit)
        {
            // Reading Units may throw; the exception is swallowed and the document's default unit
            // is used, or Document when there is no print document.
            try
            {
                return unit.Units;
            }
            catch
            {
            }
            if (_printDocument == null)
                return UnitTypeEnum.Document;

            return _printDocument.DefaultUnit;
        }

        internal double GetUnitValue(UnitTypeEnum unitType, double value)
        {
            // Dip, Tenth and Hundredth are scaled by a metric taken from the print document's
            // style font at the screen's vertical DPI, not by a fixed conversion; without a print
            // document they go through the plain conversion.
            if (_printDocument != null && (unitType == UnitTypeEnum.Dip || unitType == UnitTypeEnum.Tenth || unitType == UnitTypeEnum.Hundredth))
            {
                return value * GraphicsUtils.GetFontMetric(_printDocument.ResolvedUnit, GraphicsUtils.ScreenDpiY, _printDocument.Style.Font, unitType);
            }
            return GetUnitValue(unitType, UnitType, value);
        }

        // convert 'value' from _printDocument units (or pixels if no _printDocument) to UnitType
        internal double GetUnitValue(double value)
        {
            // Source lengths are in the print document's resolved unit, or pixels when exporting
            // metafile pages.
            var unitType = _printDocument != null ? (UnitTypeEnum)_printDocument.ResolvedUnit : UnitTypeEnum.Pixel;
            return GetUnitValue(unitType, value);
        }

        // convert 'unit' to UnitType
        internal double GetUnitValue(Unit unit, double defaultValue)
        {
            // Auto and non-absolute lengths cannot be converted, so the caller's default is
            // returned.
            if (unit.IsAuto || !(unit.AsUnit is LengthAbs))
                return defaultValue;

            var unitType = GetUnitType(unit);

            if (_printDocument != null)
            {
                // A Document unit is resolved to the document's location unit if that is concrete,
                // otherwise to its default unit.
                if (unitType == UnitTypeEnum.Document)
                {
                    IDocumentLocation locator = _printDocument;
                    if (locator != null && locator.LocationUnit != UnitTypeEnum.Document)
                        unitType = locator.LocationUnit;
                    else
                        unitType = _printDocument.DefaultUnit;
                }

                // These three types are scaled through the document font metric, as in the
                // UnitTypeEnum overload.
                if (unitType == UnitTypeEnum.Dip || unitType == UnitTypeEnum.Tenth || unitType == UnitTypeEnum.Hundredth)
                {
                    return unit.Value * GraphicsUtils.GetFontMetric(_printDocument.ResolvedUnit, GraphicsUtils.ScreenDpiY, _printDocument.Style.Font, unit.Units);
                }
            }
            return GetUnitValue(unit, unitType, UnitType, defaultValue);
        }

        /// <summary>
        /// Converts to the document's own resolved unit instead of the exporter's UnitType; without
        /// a print document the target is Document, which the static overload treats as pixels.
        /// </summary>
        internal double GetDocumentUnitValue(Unit unit, double defaultValue)
        {
            var unitType = GetUnitType(unit);
            var unitTypeTo = UnitTypeEnum.Document;

            if (_printDocument != null)
            {
                // The source type is replaced with the location or default unit, but the static
                // overload below still prefers the unit's own type when it is not Document.
                IDocumentLocation locator = _printDocument;
                if (locator != null && locator.LocationUnit != UnitTypeEnum.Document)
                    unitType = locator.LocationUnit;
                else
                    unitType = _printDocument.DefaultUnit;
                unitTypeTo = _printDocument.ResolvedUnit;
            }

            return GetUnitValue(unit, unitType, unitTypeTo, defaultValue);
        }

        internal static double GetUnitValue(UnitTypeEnum unitTypeFrom, UnitTypeEnum unitTypeTo, double value)
        {
            if (unitTypeFrom == UnitTypeEnum.Document)
                unitTypeFrom = UnitTypeEnum.Document;
            // A Document target is treated as pixels; the conversion passes 96 for both resolution
            // arguments, so results do not depend on the actual screen.
            if (unitTypeTo == UnitTypeEnum.Document)
                unitTypeTo = UnitTypeEnum.Pixel;
            return Utils.ConvertUnits(value, unitTypeFrom, unitTypeTo, 96, 96);
        }

        internal static double GetUnitValue(Unit unit, UnitTypeEnum unitTypeFrom, UnitTypeEnum unitTypeTo, double defaultValue)
        {
            if (unit.IsAuto || !(unit.AsUnit is LengthAbs))
                return defaultValue;

            // The unit's own type wins over the passed source type unless it is Document.
            if (unit.Units != UnitTypeEnum.Document)
                unitTypeFrom = unit.Units;

            return GetUnitValue(unitTypeFrom, unitTypeTo, unit.Value);
        }


        /// <summary>
        /// Reports whether every pixel in rc has the same colour, reading each four bytes of the
        /// locked buffer as blue, green, red and alpha.
        /// </summary>
        internal static bool IsEmptyBitmap(Bitmap bmp, Rectangle rc)
        {
            // Locked read-only in the bitmap's own pixel format; the finally block unlocks it even
            // on an early return.
            BitmapData bitmapData = bmp.LockBits(rc, ImageLockMode.ReadOnly, bmp.PixelFormat);

            try
            {
                IntPtr ptr = bitmapData.Scan0;
                // Stride already includes row padding, so the buffer holds the full locked block.
                int bytes = bitmapData.Height * bitmapData.Stride;
                byte[] bufffer = new byte[bytes];

                System.Runtime.InteropServices.Marshal.Copy(ptr, bufffer, 0, bytes);

                Color empty = Color.Empty;
                for (int counter = 0; counter < bytes; counter += 4)
                {
                    Color color = Color.FromArgb(bufffer[counter + 3], bufffer[counter + 2], bufffer[counter + 1], bufffer[counter]);
                    // The first pixel sets the reference colour; Color.FromArgb never equals
                    // Color.Empty, so this branch runs only once.
                    if (empty == Color.Empty)
                    {
                        empty = color;
                    } else if (empty != color)
                    {
                        // Any different pixel ends the scan; a uniform block of any colour, not
                        // only a transparent one, counts as empty.
                        return false;
                    }
                }

                return true;
            }
            finally
            {
                bmp.UnlockBits(bitmapData);
            }
        }

        #endregion
    }
}
