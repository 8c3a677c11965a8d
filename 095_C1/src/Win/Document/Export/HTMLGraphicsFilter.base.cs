/*
 * Writes an exported document as one HTML page in which each page is an inline SVG section,
 * optionally with a navigator panel for paging and a table of contents. The GraphicsFilter loop
 * drives it. Init opens the XmlWriter on the main stream, writes the head with embedded CSS and
 * scripts, and opens body and a content div. ExportPage appends one section per page and collects
 * bookmark positions. ExportFinished closes the content div, writes the navigator using those
 * bookmarks and closes the document, and Deinit disposes the writer. TOC images are embedded as
 * data URIs or saved to a sibling folder depending on SingleFile, and the same choice is passed to
 * the page renderer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Text;
using System.Text.Encodings.Web;
using SmartAssembly.Attributes;
using System.ComponentModel;
using System.Globalization;
using C1.Win.Document.Util;

namespace C1.Win.Document.Export
{
    /// <summary>
    /// 文档保存为 HTML 格式时需要继承实现的基础类型。
    /// </summary>
    public abstract class HtmlFilterBase : GraphicsFilter
    {
        #region Options

        /// <summary>
        /// 显示或隐藏保留分页符和超链接的导航器。
        /// </summary>
        public bool ShowNavigator = true;

        /// <summary>
        /// 将输出的分页符和超链接保存为单个文件。
        /// </summary>
        public bool SingleFile = true;

        /// <summary>
        /// 让文档中的特殊字符可以正确显示，同时不出现乱码。
        /// </summary>
        public bool DrawSpecialSymbols = true;

        /// <summary>
        /// Its name, Left or Right, replaces the [FLOAT] placeholder in the navigator CSS.
        /// </summary>
        public HtmlFilter.NavigatorPositions NavigatorPosition;

        #endregion

        /// <summary>
        /// Maps each bookmark name to the page where it was drawn; ExportPage fills it and
        /// AddOutlineNode reads it.
        /// </summary>
        private Dictionary<string, int> _bookmarks = new Dictionary<string, int>();

        #region Printing
        
        /// <summary>
        /// Open from Init until Deinit; every writing method assumes it is set.
        /// </summary>
        private XmlWriter _doc;
        /// <summary>
        /// Empty for single-file output; otherwise the full path of the image folder beside the
        /// HTML file.
        /// </summary>
        private string _imageFolder;

        #endregion

        /// <summary>
        /// Total page count, used for the page bounds script and for the navigator.
        /// </summary>
        internal abstract int GetPageCount();

        #region Creation markup for navigator and TOC

        /// <summary>
        /// Embeds the script as a base64 data URI in src rather than as element text, so its
        /// characters need no XML escaping. WriteFullEndElement keeps the tag from being written as
        /// self-closing.
        /// </summary>
        private void AddScript(string content)
        {
            _doc.WriteStartElement("script");
            _doc.WriteAttributeString("type", "text/javascript");

            var source = Encoding.UTF8.GetBytes(content);

            _doc.WriteAttributeString("src", "data:text/javascript;base64," + Convert.ToBase64String(source));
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
        /// Writes one TOC list item for an outline node and recurses into its children. If the
        /// node's target does not resolve to an exported page it gets no link, and then neither it
        /// nor its children are written.
        /// </summary>
        private void AddOutlineNode(OutlineNode node)
        {
            string link = string.Empty;
            C1LinkTargetBase target = node.LinkTarget;
            if (target is C1LinkTargetPage)
            {
                var pageIndex = (target as C1LinkTargetPage).PageIndex + 1;

                // PageIndex is 0-based, so index 4 becomes page 5 and the link "page5", matching
                // ExportPage's section ids. The link is kept only if page 5 is in Range and not
                // beyond MaxPageNumber.
                if (Range.Contains(pageIndex))
                {
                    if (!MaxPageNumber.HasValue || pageIndex <= MaxPageNumber.Value)
                    {
                        link = "page" + pageIndex;
                    }
                }
            }
            else if (target is C1LinkTarget)
            {
                string name = ((C1LinkTarget) target).Bookmark;
                // Bookmark targets are checked against the pages where ExportPage saw them, which
                // is why the TOC is written in ExportFinished after all pages.
                if (_bookmarks.ContainsKey(name))
                {
                    int pageIndex = _bookmarks[name];
                    if (Range.Contains(pageIndex))
                    {
                        if (!MaxPageNumber.HasValue || pageIndex <= MaxPageNumber.Value)
                        {
                            link = name;
                        }
                    }
                }
                else if (_bookmarks.Count == 0)
                {
                    // When no page recorded any bookmark, the name is linked without a check.
                    link = (target as C1LinkTarget).Bookmark;
                }
            }

            if (link.Length > 0)
            {
                _doc.WriteStartElement("li");

                bool hasChildren = node.HasChildren;

                if (hasChildren)
                {
                    _doc.WriteStartElement("a");
                    _doc.WriteAttributeString("class", "toggleTocChildren");
                    _doc.WriteAttributeString("href", "javascript:void()");
                    _doc.WriteAttributeString("onclick", "toggleTocChildren(this)");
                    _doc.WriteAttributeString("onmousedown", "event.preventDefault()");
                    _doc.WriteString("+");
                    _doc.WriteFullEndElement();
                }
                _doc.WriteStartElement("a");
                _doc.WriteAttributeString("href", "javascript:void()");
                // The link is JavaScript-encoded before being placed inside the string literal of
                // the navigate call.
                _doc.WriteAttributeString("onclick", string.Format("navigate(\"{0}\")", JavaScriptEncoder.Default.Encode(link)));
                _doc.WriteAttributeString("onmousedown", "event.preventDefault()");
                if (hasChildren)
                {
                    _doc.WriteAttributeString("ondblclick", "toggleTocChildren(this)");
                }
                // Characters that are invalid in XML are stripped from the caption before it is
                // written.
                _doc.WriteString(C1HtmlGraphics.RemoveInvalidXmlChars(node.Caption));
                _doc.WriteFullEndElement();

                if (hasChildren)
                {
                    // Child lists start hidden; the "+" link and a double-click on the caption
                    // call toggleTocChildren.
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
        #endregion

        /// <summary>
        /// Writes everything that comes before the first page: the head with styles and scripts,
        /// then the opening body and content div, which stay open for ExportPage.
        /// </summary>
        internal override void Init()
        {
            // Multi-file output needs FileName to place the image folder next to it; single-file
            // output can go to a Stream instead.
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
                // Example: FileName C:\out\report.html gives C:\out\report_images.
                _imageFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(FileName)), Path.GetFileNameWithoutExtension(FileName) + "_images");
            }
            
            var hasOutlines = Document.Outlines.Count > 0;

            var setting = new XmlWriterSettings
            {
                Encoding = Encoding.UTF8,
                Indent = true
            };

            // The main stream is the caller's Stream or a new file at FileName, as chosen by
            // GetMainStream.
            _doc = XmlWriter.Create(GetMainStream(), setting);

            _doc.WriteStartElement("html");
            _doc.WriteStartElement("head");
            _doc.WriteElementString("title", Path.GetFileNameWithoutExtension(FileName));

            _doc.WriteStartElement("meta");
            _doc.WriteAttributeString("charset", "utf-8");
            _doc.WriteEndElement();

            AddCSS(Utils.GetStringEmbeddedResource("HTMLExportGenericCSS.css"));

            // Paged output gets an extra stylesheet on top of the generic one.
            if (IsPaginated())
            {
                AddCSS(Utils.GetStringEmbeddedResource("HTMLExportPagedCSS.css"));
            }

            AddScript(Utils.GetStringEmbeddedResource("HTMLExportGenericJS.js"));

            // Adds a print rule for the page size. A two-character paper-size name made of a
            // letter and a digit, such as A4, is used by name and gives "size:A4 landscape;" in
            // landscape. Any other size is written in inches, so 8.5 by 11 becomes "8.50in
            // 11.00in;".
            if (PageSettings != null)
            {
                StringBuilder css = new StringBuilder("@media print{@page{size:");
                string paperSize = PageSettings.PaperSize.ToString();
                if (paperSize.Length == 2 && char.IsLetter(paperSize, 0) && char.IsDigit(paperSize, 1))
                {
                    // Note: All names except "Custom" can be used with the CSS3 and it is not case-sensitive.
                    css.Append(paperSize);
                    if (PageSettings.Landscape)
                    {
                        css.Append(" landscape");
                    }
                    css.Append(';');
                }
                else
                {
                    double width = PageSettings.Width.Convert(UnitTypeEnum.Inch);
                    double height = PageSettings.Height.Convert(UnitTypeEnum.Inch);
                    css.Append(width.ToString("F", CultureInfo.InvariantCulture)).Append("in ");
                    css.Append(height.ToString("F", CultureInfo.InvariantCulture)).Append("in;");
                }
                if (IsPaginated())
                {
                    // remove margins because page margins will be applied individually
                    // remove special CSS-generated content ("URL of the document" added after href)
                    css.Append("margin:0;a[href]:after {content:none};");
                }
                else
                {
                    // Flowing output carries the document's left and top margins into the print
                    // rule, in points with two decimals.
                    double m0 = PageSettings.LeftMargin.Convert(UnitTypeEnum.Point);
                    double m1 = PageSettings.TopMargin.Convert(UnitTypeEnum.Point);
                    css.Append("margin-left:").Append(m0.ToString("F", CultureInfo.InvariantCulture)).Append("pt;");
                    css.Append("margin-top:").Append(m1.ToString("F", CultureInfo.InvariantCulture)).Append("pt;");
                }
                css.Append("}}");
                AddCSS(css.ToString());
            }

            int minPage;
            int maxPage;

            // With no Range, pages 1 to GetPageCount are covered; for example, 10 pages and no
            // Range give minPage 1 and maxPage 10.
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

            // Exposes the page bounds to the page scripts as global variables; curPage starts at
            // minPage.
            AddScript(string.Format("var curPage = {0};var minPage = {0};var maxPage = {1};", minPage, maxPage));

            // The navigator appears only when ShowNavigator is set and there is something to show:
            // page controls for paged output or a TOC for outlines. ExportFinished recomputes the
            // same condition.
            bool needsNavigator = ShowNavigator && (IsPaginated() || hasOutlines);
            
            if (needsNavigator)
            {
                AddCSS(Utils.GetStringEmbeddedResource("HTMLExportNavigatorCSS.css").Replace("[FLOAT]", NavigatorPosition.ToString()));
                AddScript(Utils.GetStringEmbeddedResource("HTMLExportNavigatorJS.js"));

                if (IsPaginated())
                {
                    AddCSS(Utils.GetStringEmbeddedResource("HTMLExportPageNavigatorCSS.css"));
                    AddScript(Utils.GetStringEmbeddedResource("HTMLExportPageNavigatorJS.js"));
                }

                if (hasOutlines)
                {
                    Image imgDotted = Utils.GetImageEmbeddedResource("dotted.gif");
                    Image imgDottedAngle = Utils.GetImageEmbeddedResource("dottedangle.gif");

                    StringBuilder cssContent = new StringBuilder(Utils.GetStringEmbeddedResource("HTMLExportTocCSS.css"));
                    // Single-file output inlines the two TOC images into the CSS as base64 GIF
                    // data URIs. Otherwise the CSS points at them inside the image folder by a
                    // path relative to the HTML file.
                    if (SingleFile)
                    {
                        TypeConverter converter = new ImageConverter();

                        object imageSource = converter.ConvertTo(imgDotted, typeof(byte[]));
                        cssContent.Replace("url(rep_images/dotted.gif)", string.Format("url(data:image/gif;base64,{0})", Convert.ToBase64String((byte[])imageSource)));

                        imageSource = converter.ConvertTo(imgDottedAngle, typeof(byte[]));
                        cssContent.Replace("url(rep_images/dottedangle.gif)", string.Format("url(data:image/gif;base64,{0})", Convert.ToBase64String((byte[])imageSource)));
                    }
                    else
                    {
                        string fileName = Path.GetFileName(_imageFolder);
                        cssContent.Replace("url(rep_images/dotted.gif)", string.Format("url(\"{0}/dotted.gif\")", fileName));
                        cssContent.Replace("url(rep_images/dottedangle.gif)", string.Format("url(\"{0}/dottedangle.gif\")", fileName));
                    }

                    AddCSS(cssContent.ToString());
                    AddScript(Utils.GetStringEmbeddedResource("HTMLExportTocJS.js"));

                    // The folder is created if needed, and the two images are written into it.
                    if (!SingleFile)
                    {
                        if (!Directory.Exists(_imageFolder))
                        {
                            Directory.CreateDirectory(_imageFolder);
                        }

                        imgDotted.Save(Path.Combine(_imageFolder, "dotted.gif"));
                        imgDottedAngle.Save(Path.Combine(_imageFolder, "dottedangle.gif"));
                    }
                }
            }

            // Closes head, then opens body and the content div that ExportPage fills; both stay
            // open until ExportFinished.
            _doc.WriteEndElement();
            _doc.WriteStartElement("body");
            _doc.WriteStartElement("div");
            _doc.WriteAttributeString("id", "content");
            // Flowing output with a navigator shifts the content by a fixed 350 px from the left.
            if (needsNavigator && !IsPaginated())
            {
                _doc.WriteAttributeString("style", string.Format("position:absolute;left:{0}px", 350));
            }
        }

        /// <summary>
        /// Disposes the writer, also after a failed or cancelled export, and clears the field.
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
        /// Runs after all pages: closes the content div, writes the navigator panel if one is
        /// needed, then closes body and html and flushes.
        /// </summary>
        internal override void ExportFinished()
        {
            _doc.WriteEndElement();

            bool hasOutlines = Document.Outlines.Count > 0;
            bool needsNavigator = ShowNavigator && (IsPaginated() || hasOutlines);
            // pageCount counts only the pages in Range; for example, pages 2 to 4 out of 10 give
            // 3.
            int pageCount = Range == null ? GetPageCount() : Range.GetPageCount(1, GetPageCount());
            int minPage = Range == null ? 1 : Range.GetMinPage(1);

            // With at most one page the Next and Last buttons also start disabled; First and Back
            // always start disabled.
            bool oneBorderPage = pageCount <= 1;

            if (needsNavigator)
            {
                _doc.WriteStartElement("div");
                _doc.WriteAttributeString("id", "navigator");
                _doc.WriteAttributeString("style", "position:absolute;top:10px");

                // Link that collapses or expands the panel through toggleNavigator.
                _doc.WriteRaw("<a id='toggleNavigator' onclick='toggleNavigator(this)' href='javascript:void'>&lt;&lt;</a>");

                if (IsPaginated())
                {
                    _doc.WriteStartElement("nav");
                    _doc.WriteAttributeString("id", "navPage");
                    StringBuilder sbDisabled = new StringBuilder();
                    sbDisabled.Append("<button onclick='javascript:navFirst()' id='navFirst' title='{1}' disabled='disabled'>&lt;&lt;</button>");
                    sbDisabled.Append("<button onclick='javascript:navPrev()' id='navPrev' title='{2}' disabled='disabled'>&lt;</button>");
                    sbDisabled.Append("<input type='text' id='navPageNum' title='{3}' value='{4}' onchange='navMove(this)'/> of <span id='pageNum'>{0}</span><button onclick='javascript:navNext()' id='navNext' title='{5}' {7}>&gt;</button><button onclick='javascript:navLast()' id='navLast' title='{6}' {7}>&gt;&gt;</button>");
                    // Placeholders: {0} is the page count, {1} to {6} are button titles plus the
                    // starting page number {4}, and {7} is the disabled attribute for Next and
                    // Last.
                    _doc.WriteRaw(string.Format(sbDisabled.ToString(), pageCount.ToString(), "First Page", "Back", "Go to Page", minPage, "Forward", "Last Page", (oneBorderPage ? " disabled='disabled'" : "")));
                    _doc.WriteEndElement();
                }

                if (hasOutlines)
                {
                    _doc.WriteStartElement("nav");
                    _doc.WriteAttributeString("id", "navToc");
                    _doc.WriteRaw(string.Format("<h4>{0}</h4>", "Table of Contents"));

                    _doc.WriteStartElement("div");
                    _doc.WriteAttributeString("id", "navTocList");
                    _doc.WriteStartElement("ul");
                    
                    // Bookmarks from every page are known by this point, so outline links can be
                    // checked against them.
                    foreach (OutlineNode node in Document.Outlines)
                    {
                        AddOutlineNode(node);
                    }
                    _doc.WriteEndElement();

                    _doc.WriteEndElement();

                    _doc.WriteEndElement();
                }

                _doc.WriteEndElement();
            }
            // Closes body, then html.
            _doc.WriteEndElement();
            _doc.WriteEndElement();
            _doc.Flush();
        }

        /// <summary>
        /// Writes one page as a section holding an SVG of the page's size, draws the page into it,
        /// adds hyperlinks, and records the page's bookmarks.
        /// </summary>
        internal override void ExportPage(C1Page page)
        {
            _doc.WriteStartElement("section");
            // The id matches TOC links: PageNo when it is positive, otherwise PageIndex + 1;
            // PageNo 0 with PageIndex 2 gives "page3".
            _doc.WriteAttributeString("id", string.Format("page{0}", (page.PageNo > 0 ? page.PageNo : 1 + page.PageIndex).ToString()));

            // Sizes are converted from the document's units to device-independent pixels and then
            // rounded.
            int width = (int)Math.Round(Unit.Convert(page.FullWidth, Document.MeasurementUnits, UnitTypeEnum.Dip));
            int height = (int)Math.Round(Unit.Convert(page.FullHeight, Document.MeasurementUnits, UnitTypeEnum.Dip));
            
            if (PageSettings != null)
            {
                // Only the width gets the right margin added; the height is left as it is.
                width += (int) Math.Round(PageSettings.RightMargin.Convert(UnitTypeEnum.Dip));
            }

            _doc.WriteAttributeString("style", string.Format("width:{0}px;height:{1}px;", width.ToString(), height.ToString()));

            _doc.WriteStartElement("svg");
            _doc.WriteAttributeString("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
            _doc.WriteAttributeString("width", width.ToString());
            _doc.WriteAttributeString("height", height.ToString());

            using (C1HtmlGraphics graphics = new C1HtmlGraphics(_doc, page, _imageFolder, SingleFile, DrawSpecialSymbols, false))
            {
                page.Draw(graphics, new C1.Win.Interop.Point(0, 0), null, null, DrawAttrs.Default);

                // A page whose first fragment is a PDF render object also gets links for that
                // object's hyperlink annotations.
                if (page.Fragments.Count > 0)
                {
                    RenderPdf renderObject = page.Fragments[0].RenderObject as RenderPdf;
                    if (renderObject != null)
                    {
                        foreach (RenderPdfFragment.PdfPageAnnotationMapItem mapItem in ((RenderPdfFragment) page.Fragments[0]).AnnotationsMap)
                        {
                            if (mapItem.Hyperlink != null)
                            {
                                graphics.WriteHyperlink(mapItem.Hyperlink, mapItem.Bounds);
                            }
                        }

                        int pageNo = page.PageIndex + 1;
                        int pageCount = (Pages != null) ? Pages.Count : 1;
                        // The PDF object's cache is cleared on every 50th page number and on the
                        // last page, for example pages 50, 100 and 120 of 120.
                        if (pageNo % 50 == 0 || pageNo == pageCount)
                        {
                            renderObject.ClearCache();
                        }
                    }
                }

                graphics.WriteLinks();

                // Copies the bookmarks found while drawing; a name seen again keeps the later
                // page.
                foreach (string name in graphics.Bookmarks.Keys)
                {
                    int pageIndex = graphics.Bookmarks[name];
                    if (_bookmarks.ContainsKey(name))
                    {
                        _bookmarks[name] = pageIndex;
                    }
                    else
                    {
                        _bookmarks.Add(name, pageIndex);
                    }
                }
            }
            _doc.WriteEndElement();
            _doc.WriteEndElement();
        }
    }
}
