/*
 * Writes the document as one HTML page through a shared XmlWriter, in the order GraphicsFilter
 * drives. Init writes the head with embedded CSS and scripts and opens body and the content div.
 * ExportPage adds a section with an inline SVG for each page and collects the bookmarks found
 * while drawing. ExportFinished closes the content, adds the page navigator and table of contents,
 * and closes the document. Deinit then disposes the writer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows;

using BELVIVAN.Document.Util;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace BELVIVAN.Document.Export
{
    /// <summary>
    /// Base class for Html Filters.
    /// </summary>
    public abstract class HtmlFilterBase : GraphicsFilter
    {
        internal abstract int GetPageCount();

        /// <summary>
        /// Show the navigator.
        /// </summary>
        public bool ShowNavigator = true;

        #region for export options only
        /// <summary>
        /// HTML file export position.
        /// </summary>
        public HtmlFilter.NavigatorPositions NavigatorPosition;
        /// <summary>
        /// Show in one html file.
        /// </summary>
        public bool SingleFile = true;
        /// <summary>
        /// Draw special symbols.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DrawSpecialSymbols = true;
        #endregion

        /// <summary>
        /// Create a new Html Filter.
        /// </summary>
        protected HtmlFilterBase()
        {
        }

        /// <summary>
        /// Created in Init and nulled in Deinit, so ExportPage and ExportFinished are only valid
        /// between those two calls.
        /// </summary>
        private XmlWriter _doc;
        /// <summary>
        /// Empty in single-file mode; otherwise the full path of the folder for external images,
        /// derived from FileName in Init.
        /// </summary>
        private string _imageFolder;
        /// <summary>
        /// Maps each bookmark name to the page C1HtmlGraphics reported for it; filled by ExportPage
        /// and read by AddOutlineNode.
        /// </summary>
        private Dictionary<string, int> _bookmarks = new Dictionary<string, int>();

        /// <summary>
        /// The script text is base64-encoded into a data URI in src, so it needs no XML escaping.
        /// WriteFullEndElement writes an explicit closing tag, because HTML parsers do not treat a
        /// self-closed script element as closed.
        /// </summary>
        private void AddScript(string content)
        {
            _doc.WriteStartElement("script");
            _doc.WriteAttributeString("type", "text/javascript");
            byte[] buf = Encoding.UTF8.GetBytes(content);
            _doc.WriteAttributeString("src", "data:text/javascript;base64," + Convert.ToBase64String(buf));
            _doc.WriteFullEndElement();
        }

        private void AddCSS(string content)
        {
            _doc.WriteStartElement("style");
            _doc.WriteAttributeString("type", "text/css");
            _doc.WriteString(content);
            _doc.WriteEndElement();
        }

        /// <summary>
        /// Writes one list item for an outline node and, recursively, a nested list for its
        /// children; a node with no usable lookup key is dropped along with all its children.
        /// </summary>
        private void AddOutlineNode(OutlineNode node)
        {
            string lookup = string.Empty;
            C1LinkTargetBase target = node.LinkTarget;
            if (target is C1LinkTargetPage)
            {
                // Page targets become "pageN" with N one-based, e.g. PageIndex 4 gives "page5";
                // the node is kept only when N is in Range and not above MaxPageNumber.
                int n = (target as C1LinkTargetPage).PageIndex + 1;  //C1LinkTargetPage is 0-based index
                if (Range.Contains(n))
                {
                    if (!this.MaxPageNumber.HasValue || n <= this.MaxPageNumber.Value)
                    {
                        lookup = "page" + n.ToString();
                    }
                }
            }
            else if (target is C1LinkTarget)
            {
                string key = ((C1LinkTarget)target).Bookmark;
                // A bookmark target is kept only when a rendered page registered that bookmark on
                // a page inside Range and not above MaxPageNumber.
                if (this._bookmarks.ContainsKey(key))
                {
                    int n = this._bookmarks[key];
                    if (Range.Contains(n))
                    {
                        if (!this.MaxPageNumber.HasValue || n <= this.MaxPageNumber.Value)
                        {
                            lookup = key;
                        }
                    }
                }
                else if (this._bookmarks.Count == 0)
                {
                    // When no page registered any bookmark, every bookmark target is listed as it
                    // is, with no range checks.
                    lookup = (target as C1LinkTarget).Bookmark;
                }
            }
            // An empty lookup means the target is outside the exported pages or unknown, so
            // nothing is written for this node.
            if (lookup.Length > 0)
            {
                _doc.WriteStartElement("li");

                bool haschildren = node.HasChildren;

                StringBuilder anchor = new StringBuilder();
                if (haschildren)
                {
                    // A node with children gets a separate + link that calls toggleTocChildren;
                    // the caption link below also toggles on double-click.
                    anchor.Append("<a class='toggleTocChildren' href='javascript:void()' onclick='toggleTocChildren(this)' onmousedown='event.preventDefault()'>+</a>");
                }
                // The lookup is JavaScript-string-encoded and then XML-escaped, because it sits in
                // a double-quoted script string inside a single-quoted attribute. The caption has
                // invalid XML characters removed before it is escaped.
                anchor.Append(string.Format("<a href='javascript:void()' onclick='navigate(\"{0}\")' onmousedown='event.preventDefault()'{2}>{1}</a>",
                    System.Security.SecurityElement.Escape(System.Web.HttpUtility.JavaScriptStringEncode(lookup)),
                    System.Security.SecurityElement.Escape(BELVIVAN.Document.Util.C1HtmlGraphics.RemoveInvalidXmlChars(node.Caption)),
                    haschildren ? " ondblclick='toggleTocChildren(this)'" : ""));
                _doc.WriteRaw(anchor.ToString());

                if (haschildren)
                {
                    _doc.WriteStartElement("ul");
                    _doc.WriteAttributeString("style", "display:none");
                    foreach (OutlineNode child in node.Children)
                    {
                        AddOutlineNode(child);
                    }
                    _doc.WriteEndElement();
                }
                _doc.WriteEndElement();
            }
        }

        /// <summary>
        /// Validates the file name, picks the image folder, creates the writer and writes
        /// everything up to the opening of the content div.
        /// </summary>
        internal override void Init()
        {
            // Multi-file output needs FileName to derive the image folder from; single-file output
            // can write to the main stream alone.
            if (string.IsNullOrEmpty(FileName) && !SingleFile)
            {
                throw new Exception(Strings.HtmlFilterFileNameIsEmpty);
            }
            if (SingleFile)
            {
                _imageFolder = string.Empty;
            }
            else
            {
                // E.g. a FileName of C:\out\report.html gives C:\out\report_images. A relative
                // name is first made absolute.
                _imageFolder = string.Format("{0}\\{1}_images",
                           Path.GetDirectoryName(Path.GetFullPath(FileName)),
                           Path.GetFileNameWithoutExtension(FileName));
            }
            bool hasoutlines = Document.Outlines.Count > 0;

            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Encoding = Encoding.UTF8;
            xws.Indent = true;

            _doc = XmlWriter.Create(GetMainStream(), xws);
            _doc.WriteStartElement("html");
            _doc.WriteStartElement("head");
            _doc.WriteElementString("title", Path.GetFileNameWithoutExtension(FileName));
            //create encodeing tag.
            _doc.WriteStartElement("meta");
            _doc.WriteAttributeString("charset", "utf-8");
            _doc.WriteEndElement();

            AddCSS(Utils.GetStringEmbeddedResource("HTMLExportGenericCSS.css"));
            if (IsPaginated())
            {
                AddCSS(Utils.GetStringEmbeddedResource("HTMLExportPagedCSS.css"));
            }
            AddScript(Utils.GetStringEmbeddedResource("HTMLExportGenericJS.js"));

            if (PageSettings != null)
            {
                StringBuilder printCSS = new StringBuilder("@media print{@page{size:");
                string papersize = PageSettings.PaperSize.ToString();
                // A two-character paper size name made of a letter and a digit, such as A4, is
                // used by name, e.g. "size:A4 landscape;". Any other size is written in inches,
                // e.g. "size:8.50in 11.00in;". The inch values use the invariant culture, so the
                // decimal separator is always a dot.
                if (papersize.Length == 2 && char.IsLetter(papersize, 0) && char.IsDigit(papersize, 1))
                {
                    printCSS.Append(papersize);
                    if (PageSettings.Landscape)
                    {
                        printCSS.Append(" landscape");
                    }
                    printCSS.Append(';');
                }
                else
                {
                    double w = PageSettings.Width.Convert(UnitTypeEnum.Inch), h = PageSettings.Height.Convert(UnitTypeEnum.Inch);
                    printCSS.Append(w.ToString("F", System.Globalization.CultureInfo.InvariantCulture)).Append("in ");
                    printCSS.Append(h.ToString("F", System.Globalization.CultureInfo.InvariantCulture)).Append("in;");
                }

                // Paginated output prints with a zero page margin. Otherwise the left and top
                // margins are carried over in points, e.g. a one-inch margin becomes 72.00pt.
                if (IsPaginated())
                {
                    printCSS.Append("margin:0;a[href]:after {content:none};");
                }
                else
                {
                    double wm = PageSettings.LeftMargin.Convert(UnitTypeEnum.Point), hm = PageSettings.TopMargin.Convert(UnitTypeEnum.Point);
                    printCSS.Append("margin-left:").Append(wm.ToString("F", System.Globalization.CultureInfo.InvariantCulture)).Append("pt;");
                    printCSS.Append("margin-top:").Append(hm.ToString("F", System.Globalization.CultureInfo.InvariantCulture)).Append("pt;");
                }
                printCSS.Append("}}");
                AddCSS(printCSS.ToString());
            }
            // Gives the first and last exported page numbers; with no Range, all pages from 1 to
            // GetPageCount() are used.
            int minPage, maxPage;
            if (Range == null)
            {
                minPage = 1;
                maxPage = GetPageCount();
            }
            else
            {
                minPage = Range.GetMinPage(1);
                maxPage = Range.GetMaxPage(GetPageCount());
            }
            // E.g. a range of pages 3 to 7 emits "var curPage = 3;var minPage = 3;var maxPage =
            // 7;".
            AddScript(string.Format("var curPage = {0};var minPage = {0};var maxPage = {1};", minPage, maxPage));
            // The navigator is built only when it is enabled and has something to show: page
            // buttons when paginated, or a contents list when outlines exist. ExportFinished
            // recomputes the same condition, so these styles match the markup written there.
            bool saveNavigatorSpace = ShowNavigator && (IsPaginated() || hasoutlines);
            if (saveNavigatorSpace)
            {
                // The [FLOAT] placeholder in the navigator CSS is replaced by the enum name, Left
                // or Right.
                AddCSS(
                    Utils.GetStringEmbeddedResource("HTMLExportNavigatorCSS.css").Replace("[FLOAT]", NavigatorPosition.ToString())
                    );
                AddScript(Utils.GetStringEmbeddedResource("HTMLExportNavigatorJS.js"));

                if (IsPaginated())
                {
                    AddCSS(Utils.GetStringEmbeddedResource("HTMLExportPageNavigatorCSS.css"));
                    AddScript(Utils.GetStringEmbeddedResource("HTMLExportPageNavigatorJS.js"));
                }

                if (hasoutlines)
                {
                    C1ImageHelper dotted = Utils.GetImageEmbeddedResource("dotted.gif");
                    C1ImageHelper dottedangle = Utils.GetImageEmbeddedResource("dottedangle.gif");

                    StringBuilder css = new StringBuilder(Utils.GetStringEmbeddedResource("HTMLExportTocCSS.css"));
                    // In single-file mode the two tree images are inlined as base64 data URIs.
                    // Otherwise the CSS refers to them through the image folder's name, relative
                    // to the HTML file, and the files are written into that folder below.
                    if (SingleFile)
                    {
                        byte[] buf;
                        buf = dotted.Stream.ToArray();
                        css.Replace("url(rep_images/dotted.gif)", string.Format("url(data:image/gif;base64,{0})", Convert.ToBase64String(buf)));
                        buf = dottedangle.Stream.ToArray();
                        css.Replace("url(rep_images/dottedangle.gif)", string.Format("url(data:image/gif;base64,{0})", Convert.ToBase64String(buf)));
                    }
                    else
                    {
                        string imageFolderName = Path.GetFileName(_imageFolder);
                        css.Replace("url(rep_images/dotted.gif)", string.Format("url(\"{0}/dotted.gif\")", imageFolderName));
                        css.Replace("url(rep_images/dottedangle.gif)", string.Format("url(\"{0}/dottedangle.gif\")", imageFolderName));
                    }
                    AddCSS(css.ToString());

                    AddScript(Utils.GetStringEmbeddedResource("HTMLExportTocJS.js"));

                    if (!SingleFile)
                    {
                        if (!Directory.Exists(_imageFolder))
                        {
                            Directory.CreateDirectory(_imageFolder);

                        }
                        using (FileStream fsImage = new FileStream(string.Format("{0}\\{1}", _imageFolder, "dotted.gif"), FileMode.Create, FileAccess.Write))
                        {
                            dotted.Stream.WriteTo(fsImage);
                        }
                        using (FileStream fsImage = new FileStream(string.Format("{0}\\{1}", _imageFolder, "dottedangle.gif"), FileMode.Create, FileAccess.Write))
                        {
                            dottedangle.Stream.WriteTo(fsImage);
                        }
                    }
                }
            }
            // Closes head; body and the content div stay open for ExportPage and are closed by
            // ExportFinished.
            _doc.WriteEndElement();
            _doc.WriteStartElement("body");
            _doc.WriteStartElement("div");
            _doc.WriteAttributeString("id", "content");
            // Without pagination, the content starts 350px from the left so the navigator has
            // room.
            if (saveNavigatorSpace && !IsPaginated())
            {
                _doc.WriteAttributeString("style", string.Format("position:absolute;left:{0}px", 350));
            }
        }

        /// <summary>
        /// Runs from InternalExport's finally block, so it accepts a writer that was never created;
        /// nulling the field makes a second call do nothing.
        /// </summary>
        internal override void Deinit()
        {
            if (_doc != null)
            {
                _doc.Dispose();
            }
            _doc = null;
        }

        /// <summary>
        /// Runs after the last ExportPage. Its WriteEndElement calls pair with the elements Init
        /// left open, so their order must stay matched.
        /// </summary>
        internal override void ExportFinished()
        {
            _doc.WriteEndElement();
            bool hasoutlines = Document.Outlines.Count > 0;

            bool createNavigator = ShowNavigator && (IsPaginated() || hasoutlines);
            // E.g. pages 3 to 7 of a 10-page document give pageCount 5 and navPageNum 3. With one
            // page or fewer, Next and Last start disabled as well.
            int pageCount = (Range == null) ? GetPageCount() : Range.GetPageCount(1, GetPageCount());
            int navPageNum = (Range == null) ? 1 : Range.GetMinPage(1);
            bool navigatorDisabled = (pageCount <= 1);

            if (createNavigator)
            {
                _doc.WriteStartElement("div");
                _doc.WriteAttributeString("id", "navigator");
                _doc.WriteAttributeString("style", "position:absolute;top:10px");
                _doc.WriteRaw("<a id='toggleNavigator' onclick='toggleNavigator(this)' href='javascript:void'>&lt;&lt;</a>");

                if (IsPaginated())
                {
                    _doc.WriteStartElement("nav");
                    _doc.WriteAttributeString("id", "navPage");
                    StringBuilder pageHtml = new StringBuilder();
                    // First and Previous always start disabled. Placeholder {0} is the page count,
                    // {1} to {6} are titles and the start page, and {7} is the optional disabled
                    // attribute.
                    pageHtml.Append("<button onclick='javascript:navFirst()' id='navFirst' title='{1}' disabled='disabled'>&lt;&lt;</button>");
                    pageHtml.Append("<button onclick='javascript:navPrev()' id='navPrev' title='{2}' disabled='disabled'>&lt;</button>");
                    pageHtml.Append("<input type='text' id='navPageNum' title='{3}' value='{4}' onchange='navMove(this)'/> of <span id='pageNum'>{0}</span><button onclick='javascript:navNext()' id='navNext' title='{5}' {7}>&gt;</button><button onclick='javascript:navLast()' id='navLast' title='{6}' {7}>&gt;&gt;</button>");
                    _doc.WriteRaw(string.Format(pageHtml.ToString(), pageCount, "First Page", "Back", "Go to Page", navPageNum, "Forward", "Last Page", navigatorDisabled ? " disabled='disabled'" : ""));
                    _doc.WriteEndElement();
                }

                if (hasoutlines)
                {
                    _doc.WriteStartElement("nav");
                    _doc.WriteAttributeString("id", "navToc");
                    _doc.WriteRaw(string.Format("<h4>{0}</h4>", "Table of Contents"));
                    _doc.WriteStartElement("div");
                    _doc.WriteAttributeString("id", "navTocList");
                    _doc.WriteStartElement("ul");
                    // The outline is written after every page has been exported, because
                    // AddOutlineNode reads the bookmarks that ExportPage gathered.
                    foreach (OutlineNode node in Document.Outlines)
                    {
                        AddOutlineNode(node);
                    }
                    // Closes the ul, the navTocList div and the navToc nav, in that order.
                    _doc.WriteEndElement();
                    _doc.WriteEndElement();
                    _doc.WriteEndElement();
                }
                _doc.WriteEndElement();
            }
            _doc.WriteEndElement();

            _doc.WriteEndElement();
            _doc.Flush();
        }

        /// <summary>
        /// Writes one page as a section holding an SVG that C1HtmlGraphics draws into, then merges
        /// the bookmarks found on that page.
        /// </summary>
        internal override void ExportPage(C1Page page)
        {
            _doc.WriteStartElement("section");
            // The id is "pageN", using PageNo when it is positive and PageIndex + 1 otherwise,
            // e.g. PageNo 0 at PageIndex 2 gives "page3".
            _doc.WriteAttributeString("id", string.Format("page{0}",
                (page.PageNo > 0 ? page.PageNo : 1 + page.PageIndex).ToString()));

            // Sizes are rounded device-independent pixels of 1/96 inch, e.g. an 8.5-inch page is
            // 816 px wide.
            int pageWidth = (int)Math.Round(Unit.Convert(page.FullWidth, Document.MeasurementUnits, UnitTypeEnum.Dip));
            int pageHeight = (int)Math.Round(Unit.Convert(page.FullHeight, Document.MeasurementUnits, UnitTypeEnum.Dip));
            if (PageSettings != null)
            {
                // When PageSettings exists, the right margin is added to the width only; the
                // height stays the same.
                pageWidth += (int)Math.Round(PageSettings.RightMargin.Convert(UnitTypeEnum.Dip));
            }
            _doc.WriteAttributeString("style", string.Format("width:{0}px;height:{1}px;", pageWidth.ToString(), pageHeight.ToString()));

            _doc.WriteStartElement("svg");
            _doc.WriteAttributeString("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
            _doc.WriteAttributeString("width", pageWidth.ToString());
            _doc.WriteAttributeString("height", pageHeight.ToString());
            // The graphics object writes straight into the same XmlWriter and receives the image
            // folder and the SingleFile flag for storing images.
            using (C1HtmlGraphics g = new C1HtmlGraphics(_doc, page, _imageFolder, SingleFile, DrawSpecialSymbols, false))
            {
                page.Draw(g, new Point(0, 0), null, null, DrawAttrs.Default);
                if (page.Fragments.Count > 0)
                {
                    // When the first fragment renders a PDF, hyperlinks from that fragment's
                    // annotation map are written with their bounds after the page is drawn.
                    RenderPdf pdf = page.Fragments[0].RenderObject as RenderPdf;
                    if (pdf != null)
                    {
                        foreach (RenderPdfFragment.PdfPageAnnotationMapItem item in ((RenderPdfFragment)page.Fragments[0]).AnnotationsMap)
                        {
                            if (item.Hyperlink != null)
                            {
                                g.WriteHyperlink(item.Hyperlink, item.Bounds);
                            }
                        }
                        int n = page.PageIndex + 1;
                        int total = Pages == null ? 1 : Pages.Count;
                        // The PDF cache is cleared on every 50th page and on the document's last
                        // page, e.g. after pages 50, 100 and 120 of a 120-page document.
                        if (n % 50 == 0 || n == total)
                        {
                            pdf.ClearCache();
                        }
                    }
                }
                g.WriteLinks();

                // When a bookmark name repeats, the later page overwrites the earlier one.
                foreach (string key in g.Bookmarks.Keys)
                {
                    int page_n = g.Bookmarks[key];
                    if (_bookmarks.ContainsKey(key))
                    {
                        _bookmarks[key] = page_n;
                    }
                    else
                    {
                        _bookmarks.Add(key, page_n);
                    }
                }
            }
            _doc.WriteEndElement();
            _doc.WriteEndElement();
        }
    }
}
