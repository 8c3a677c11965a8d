/*
 * Builds a Word document from a laid-out document, using the Word document library to create the
 * paragraphs, runs, shapes, pictures, tables and fields. InternalExport picks one of two routes:
 * it either builds the document here through CoreExport and saves it, or hands the whole export to
 * an RtfFilter set to OpenXml output. CoreExport goes through the selected pages. In paged mode
 * each page becomes a page-sized group shape, and ObjectExport sends each fragment to a
 * type-specific exporter that positions it with the running _left/_top offsets. Otherwise a
 * converter builds an element tree that the base class walks, calling the element overrides for
 * text, paragraphs, images, canvases and tables. The exporters share state through fields:
 * _content is the current insertion range and is swapped in and restored around nested work, while
 * _paragraph, _headerFooter, _useCanvas, _paraBreak and the delta offsets carry context from one
 * call to the next.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Drawing;
using System.IO;

using C1.Win.Interop;
using GrapeCity.Documents.Word;
using System.Linq;

namespace C1.Win.Document.Export
{
	/// <summary>
	/// Represents a filter that exports a document to a Word document.
	/// </summary>
	public class GsWordFilter : RtfStructureFilter
	{
        /// <summary>
        /// Document under construction; CoreExport creates it, and InternalExport saves it after
        /// CoreExport returns.
        /// </summary>
        GrapeCity.Documents.Word.GcWordDocument _doc;
        /// <summary>
        /// Current insertion range. Every exporter adds to it, and most save it and put it back
        /// after nested work so that sibling content lands in the enclosing container, not inside a
        /// shape, hyperlink or cell.
        /// </summary>
        GrapeCity.Documents.Word.RangeBase _content;
        /// <summary>
        /// Page being exported. Its index, number and count feed token replacement, field values
        /// and Register.
        /// </summary>
        C1Page _page;
        /// <summary>
        /// Origin offsets added to fragment bounds when shapes are positioned. They start as the
        /// negated page margins, and AreaExport and SectionExport grow them while nested fragments
        /// are exported.
        /// </summary>
        float _left, _top;
		/// <summary>
		/// Half the outline width of the last shape or picture given a visible line. The next paged
		/// AreaExport with a fragment adds these values to the offsets and then resets them to 0.
		/// </summary>
		float _deltaLeft, _deltaTop;
        /// <summary>
        /// Paragraph that anchors picture shapes and canvases. GetRtfParagraph also reuses it when
        /// no paragraph is passed and _paraBreak is clear.
        /// </summary>
        Paragraph _paragraph;
		/// <summary>
		/// Maps each exported render object to the index of the page where it was first seen. In
		/// non-paged mode ObjectExport skips any object already in this map.
		/// </summary>
		Dictionary<RenderObject, Int32> _already;
		List<RenderFragment> _alCanvas;
		Dictionary<Int32, Int32> _pages;
		List<Object> _objs;
        /// <summary>
        /// True while CanvasExport exports its children. Text and paragraph elements then become
        /// text-box shapes inside the group shape instead of flowing paragraphs. ExportTable also
        /// clears it after each cell.
        /// </summary>
        bool _useCanvas;
        /// <summary>
        /// When set, GetRtfParagraph starts a new paragraph instead of reusing _paragraph; adding
        /// that paragraph clears the flag again.
        /// </summary>
        bool _paraBreak;

		/// <summary>
		/// Per-page flag. It becomes true once an object has been sent to the background branch of
		/// ObjectExport; until then a centred text or image with ZOrder 0 is treated as a
		/// watermark.
		/// </summary>
		bool _wasWatermark;

        /// <summary>
        /// Body of the first section's primary header or footer while ElemExport handles a page
        /// header or footer element; null otherwise. Text, paragraph and canvas exports append to
        /// its last child.
        /// </summary>
        Body _headerFooter;

		#region internal methods

        /// <summary>
        /// Without Word 2007-compatible shapes the document is built here and written to the main
        /// stream. With them, an RtfFilter set to OpenXml does the whole export and this filter
        /// only collects its output files.
        /// </summary>
        internal override void InternalExport(IExecutionContext context)
        {
            if (!ShapesWord2007Compatible)
            {
                // Must run before the save, since it is what creates _doc.
                CoreExport();

                _doc.Save(GetMainStream(), DocumentType.Document);
                return;
            }

            // The subfilter receives the same document, info, range, pages, page settings and
            // paging mode, so it exports exactly what this filter would have.
            using (var subfilter = new RtfFilter())
            {
                subfilter.DocumentInfo = DocumentInfo;
                subfilter.Document = Document;
                subfilter.FileName = FileName;
                subfilter.Preview = Preview;
                subfilter.Range = Range;
                subfilter.Pages = Pages;
                subfilter.PageSettings = PageSettings;

                subfilter.ShapesWord2007Compatible = ShapesWord2007Compatible;
                subfilter.OpenXml = true;
                subfilter.Paged = Paged;
                try
                {
                    subfilter.InternalExport(context);
                }
                finally
                {
                    // Runs even if the subfilter throws, so files it already produced are still
                    // reported and EndExport is still called.
                    OutputFiles.AddRange(subfilter.OutputFiles);
                    subfilter.EndExport();
                }
            }
        }

        /// <summary>
        /// Creates the document and its bookkeeping collections, copies the document properties,
        /// sizes the single section, then exports each page in range into that section. Paged mode
        /// places every page's fragments on one absolutely positioned canvas. Flow mode converts
        /// the page into an element tree and exports it as paragraphs and tables.
        /// </summary>
        internal void CoreExport()
        {
            // init filter
            _doc = new GrapeCity.Documents.Word.GcWordDocument(Utils.GcBundleKey);
            // All pages are written into the first and only section; _content starts as that
            // section's range.
            _content = _doc.Body.Sections.First.GetRange();

            var doc = Document;

            _already = new Dictionary<RenderObject, Int32>();
            _pages = new Dictionary<Int32, Int32>();
            _alCanvas = new List<RenderFragment>();
            _objs = new List<Object>();

            // document properties
            var prop = _doc.Settings.BuiltinProperties;
            // The filter's own DocumentInfo takes priority over the one carried by the document.
            DocumentInfo di = DocumentInfo != null ? DocumentInfo : Document.DocumentInfo;
            if (di != null)
            {
                prop.Title = di.Title;
                prop.Author = di.Author;
                prop.Subject = di.Subject;
                prop.Manager = di.Manager;
                prop.Company = di.Company;
                prop.Comments = di.Comment;                
                // DateTime.MinValue marks an unset revision time, so CreatedTime is then left at
                // the library's default.
                if (di.RevisionTime != DateTime.MinValue)
                {
                    prop.CreatedTime = di.RevisionTime;
                }
            }

            // default section
            SetPrintSettings(_doc.Body.Sections.First, PageSettings);

            // export pages
            OutputRange rng = Range;
            // With an inverted range the loop runs backwards: for three pages, pos takes the
            // values 2, 1, 0.
            for (int i = 0; i < Pages.Count; i++)
            {
                var pos = rng != null && rng.Inverted ? Pages.Count - i - 1 : i;
                _page = Pages[pos];

                // A null range exports every page; otherwise only pages whose PageNo the range
                // contains.
                if (rng == null || rng.Contains(_page.PageNo))
                { // filter
                    var section = _doc.Body.Sections.First;
                    // The section is resized only when width or height differs by more than 25.
                    // For example, a page width of 612 against a current width of 600 keeps 600.
                    SizeF size = new SizeF(GetRtfValue(_page.FullWidth, 0), GetRtfValue(_page.FullHeight, 0));
                    if (Math.Abs(size.Width - section.PageSetup.Size.Width) > 25 ||
                        Math.Abs(size.Height - section.PageSetup.Size.Height) > 25)
                    {
                        section.PageSetup.Size.Width = size.Width;
                        section.PageSetup.Size.Height = size.Height;
                    }

                    Thickness margin = _page.Margins;
                    float left = GetRtfValue(margin.Left, 0);
                    float top = GetRtfValue(margin.Top, 0);
                    float right = GetRtfValue(margin.Right, 0);
                    float bottom = GetRtfValue(margin.Bottom, 0);
                    if (section.PageSetup.Margin != null)
                    {
                        section.PageSetup.Margin.Left = left;
                        section.PageSetup.Margin.Top = top;
                        section.PageSetup.Margin.Right = right;
                        section.PageSetup.Margin.Bottom = bottom;
                    }

                    // Fragment bounds are measured with the margins included, so adding these
                    // negated margins moves a fragment whose left edge equals the left margin to
                    // horizontal offset 0.
                    _left = -left;
                    _top = -top;
                    // Paged mode: a new body paragraph holds a run with a group shape the size of
                    // the page. _content points into that group, so every fragment becomes a shape
                    // placed inside it.
                    if (Paged)
                    {
                        _paragraph = _doc.Body.Paragraphs.Add();
                        var run = _paragraph.GetRange().Runs.Add();
                        _content = run.GetRange().GroupShapes.Add(size.Width, size.Height).GetRange();

                        // The watermark check starts fresh on each page.
                        _wasWatermark = false;
                        foreach (var fr in _page.Fragments)
                            ObjectExport(fr);
                    }
                    else
                    {
                        // Flow mode: the page is converted into an element tree, parent wrappers
                        // are added, and the tree is exported through the base walker, which calls
                        // the element overrides further down.
                        RtfConverter cvt = RtfConverter.Convert(this, _page);
                        RtfStructureFilter.AddParentWrappers(cvt.Root);
                        ElemExport(cvt.Root);
                    }
                }
            }

            // When Word 2007-compatible shapes are requested, the document's compatibility mode is
            // set after all content has been added.
            if (ShapesWord2007Compatible)
            {
                _doc.Settings.CompatibilityOptions.CompatibiltyMode
                    = WordVersion.Word2007;
            }
		}

        #region private service: size

        static float GetPixelValue(double value)
        {
            return (float)Unit.Convert(Utils.ToTwips(value, 96), UnitTypeEnum.Twip, 96);
        }
        static float GetUnitValue(UnitTypeEnum unitType, double value)
        {
            return (float)Unit.Convert(value, unitType, 96);
        }
        /// <summary>
        /// Converts a unit to points. A null unit yields the default, so a missing width with
        /// default 0 gives 0.
        /// </summary>
        static float GetUnitValue(Unit unit, double defaultValue)
        {
            if (unit != null) return (float)unit.Convert(UnitTypeEnum.Point);
            return (float)defaultValue;
        }
        /// <summary>
        /// Converts each edge of the fragment bounds through GetRtfValue, with 0 as the default. A
        /// null fragment gives an empty rectangle.
        /// </summary>
        RectangleF GetRenderBounds(RenderFragment rf)
        {
            if (rf == null) return RectangleF.Empty;
            Rect bounds = rf.Bounds;
            float left = GetRtfValue(bounds.Left, 0);
            float top = GetRtfValue(bounds.Top, 0);
            float width = GetRtfValue(bounds.Width, 0);
            float height = GetRtfValue(bounds.Height, 0);
            return new RectangleF(left, top, width, height);
        }
        /// <summary>
        /// Reads X, Y, Width and Height of an explicit position as points; any unit that is missing
        /// becomes 0.
        /// </summary>
        RectangleF GetRenderBounds(C1Position position)
        {
            if (position == null) return RectangleF.Empty;
            float left = GetUnitValue(position.X, 0);
            float top = GetUnitValue(position.Y, 0);
            float width = GetUnitValue(position.Width, 0);
            float height = GetUnitValue(position.Height, 0);
            return new RectangleF(left, top, width, height);
        }
        /// <summary>
        /// Fragment bounds win over the object's declared position. A position that is not a
        /// C1Position reaches the null check and yields an empty rectangle.
        /// </summary>
        RectangleF GetRenderBounds(RenderObject ro, RenderFragment rf = null)
        {
            if (rf != null) return GetRenderBounds(rf);
            if (ro != null) return GetRenderBounds(ro.Position as C1Position);
            return RectangleF.Empty;
        }
        #endregion

        #region private service
        /// <summary>
        /// Number of items in the range, or 0 when the range is null.
        /// </summary>
        static int GetRealCount(RangeBase content)
        {
            int ret = 0;
            if (content != null)
            {
                ret += content.Count;
            }
            return ret;
        }

        /// <summary>
        /// Replaces bracketed tokens that are still in the text with literal values for the current
        /// page. Both [GeneratedDateTime] and [PrintedDateTime] get the current short date and
        /// short time.
        /// </summary>
        void TextReplaces(StringBuilder sb, C1Hyperlink link)
        {
            Int32 pageIndex = _page.PageIndex;
            Int32 pageNo = _page.PageNo;
            Int32 pageCount = _page.PageCount;

            if (link != null)
            {
                Int32 pageIx = -1;
                C1LinkTarget lt = link.LinkTarget as C1LinkTarget;
                if (pageIx != -1)
                {
                    sb.Replace("[HyperlinkPageNo]", pageIx.ToString());
                }
            }

            // [Page]
            int length = sb.Length;
            // [Page] is not a substring of [Pages], so the two replacements cannot interfere with
            // each other.
            var pageToken = "[Page]";
            var pagesToken = "[Pages]";
            sb.Replace(pagesToken, pageCount.ToString());
            sb.Replace(pageToken, pageNo.ToString());

            // A changed length shows that a [Page] or [Pages] token was replaced, and the quote
            // and ampersand syntax around it is stripped. Example: "Page " & [Page] on page 3
            // becomes "Page " & 3, then "Page "3, then Page 3.
            if (length != sb.Length)
            {
                sb.Replace(" & ", string.Empty);
                sb.Replace("&", string.Empty);
                sb.Replace("\"", string.Empty);
            }

            // [PageNo]
            sb.Replace("[PageNo]", pageNo.ToString());

            // [PageCount]
            sb.Replace("[PageCount]", pageCount.ToString());

            // [GeneratedDateTime]
            sb.Replace("[GeneratedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());

            // [PrintedDateTime]
            sb.Replace("[PrintedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
        }

        /// <summary>
        /// Normalises text and splits it into runs and simple fields. Some tokens are first turned
        /// into control characters: 1 stands for the page number, 2 for the page count, and 3 and 4
        /// for date and time. The loop then emits a field for each of these characters and a run
        /// for each stretch of text between them.
        /// </summary>
        ContentObject[] TextSplit(Paragraph paragraph, String text, Style style, C1Hyperlink link, Double width)
        {
            // replaces
            int pageIndex = _page.PageIndex;
            // The field value comes from the page index, so index 0 shows 1. TextReplaces uses
            // _page.PageNo for its literal replacements instead.
            int pageNo = 1 + pageIndex;
            int pageCount = _page.PageCount;
            StringBuilder sb = new StringBuilder(text);
            // A tab becomes eight spaces, and line breaks become single carriage returns.
            sb.Replace("\t", new String(' ', 8));
            // NewLine is replaced before lone '\n'. Where NewLine is "\r\n", the text "a\r\nb\nc"
            // becomes "a\rb\rc" and no pair turns into two breaks.
            sb.Replace(Environment.NewLine, "\r");
            sb.Replace('\n', '\r');
            // The quote and ampersand in front of the token are removed together with the token,
            // leaving only the marker.
            sb.Replace("\" & [Page]", "\u0001");
            sb.Replace("\" & [Pages]", "\u0002");
            // Width 0 means the text is not in a text-box shape; only then are the braced tokens
            // turned into fields as well.
            if (width == 0)
            {
                sb.Replace("{Page}", "\u0001");
                sb.Replace("{Pages}", "\u0002");
            }

            var pageName = "[PageNo]";
            var pageCountName = "[PageCount]";
            var dateName = "[PrintedDateTime]";

            {
                // The printed date token becomes a DATE field, a space, and a TIME field.
                sb.Replace(dateName, "\u0003 \u0004");
                sb.Replace(pageCountName, "\u0002");

                sb.Replace(pageName, "\u0001");
            }
            // Runs after the marker replacement, so it only sees tokens that were not already
            // turned into fields.
            TextReplaces(sb, link);

            // split
            List<ContentObject> arr = new List<ContentObject>();
            StringBuilder sbText = new StringBuilder();
            for (int i = 0; i < sb.Length; i++)
            {
                // The length check prevents empty runs when two markers are next to each other or
                // the text starts with one.
                if (sbText.Length > 0 && sb[i] < 32)
                {
                    arr.Add(GetRtfText(paragraph, sbText.ToString(), style, link, width));
                    sbText.Remove(0, sbText.Length);
                }

                switch (sb[i])
                {
                    // Fields are created through _content.SimpleFields, while text runs are added
                    // to the paragraph that was passed in.
                    case '\x0001':
                        var field1 = _content.SimpleFields.Add("PAGE", pageNo.ToString());
                        arr.Add(field1);
                        break;
                    case '\x0002':
                        var field2 = _content.SimpleFields.Add("NUMPAGES", pageCount.ToString());
                        arr.Add(field2);
                        break;
                    case '\x0003':
                        var field3 = _content.SimpleFields.Add("DATE", DateTime.Now.ToShortDateString());
                        arr.Add(field3);
                        break;
                    case '\x0004':
                        var field4 = _content.SimpleFields.Add("TIME", DateTime.Now.ToShortTimeString());
                        arr.Add(field4);
                        break;
                    // A carriage return has already flushed the text before it, so it opens the
                    // next run instead of being dropped.
                    case '\x000D':
                        sbText.Append(sb[i]); // don't loose CRLF
                        break;
                    default:
                        sbText.Append(sb[i]);
                        break;
                }
            }
            // Text after the last marker, or text with no markers at all, becomes the final run.
            if (sbText.Length > 0)
            {
                arr.Add(GetRtfText(paragraph, sbText.ToString(), style, link, width));
            }
            return arr.ToArray();
        }


        /// <summary>
        /// Adds one run holding the text to the paragraph and formats it from the style. Hyperlink
        /// colour and underline, chosen by link state, are applied last and take priority over the
        /// style's font.
        /// </summary>
        Run GetRtfText(Paragraph paragraph, String text, Style style, C1Hyperlink link, Double width)
        {
            // text
            Run txt = paragraph.GetRange().Runs.Add(text);

            // A null style leaves the run unformatted apart from any hyperlink attributes.
            if (style != null)
            {
                // font
                SetFontFromStyle(txt.Font, style);

                // background
                if (width == 0 && (style.BackColor.A > 0))
                {
                    // Paragraph shading is set from the style only outside text-box shapes (width
                    // 0). An opaque BackColor wins over a brush.
                    paragraph.Format.Shading.BackgroundPatternColor.RGB = style.BackColor;
                }
                else if (width == 0 && style.Brush != null)
                {
                    paragraph.Format.Shading.BackgroundPatternColor.RGB = StructureFilter.BrushToColor(style.Brush);
                }

                // right to left
                if (style.RightToLeft)
                {
                    txt.Font.RightToLeft = true;
                }

                // position
                switch (style.TextPosition)
                {
                    case TextPositionEnum.Subscript:
                        txt.Font.VerticalPosition = VerticalTextPosition.Subscript;
                        break;

                    case TextPositionEnum.Superscript:
                        txt.Font.VerticalPosition = VerticalTextPosition.Superscript;
                        break;
                }

                // Doc.TextFit stuff
                switch (style.TextFitMode)
                {
                    // AutoFontSize replaces the run's font size with one measured to fit the
                    // width. AutoCharSpacing leaves the run unchanged.
                    case TextFitMode.AutoFontSize:
                        MeasureFontSize(txt.Font, text, width);
                        break;
                    case TextFitMode.AutoCharSpacing:
                        break;
                }
            }

            // hyperlink
            if (link != null)
            {
                // The attribute set is chosen by the link's state: active, hover, visited, or
                // normal for anything else.
                C1HyperlinkAttrs attrs = GetHyperlinkAttrs(style, link.State);
                if (attrs.ForeColor.A > 0)
                {
                    txt.Font.Color.RGB = attrs.ForeColor;
                }
                if (attrs.Underline.Value)
                {
                    txt.Font.Underline = Underline.Single;
                }
            }
            return txt;
        }

        /// <summary>
        /// Builds a GDI font with the run's name and size, made bold or italic if either the normal
        /// or the complex-script flag is set. It passes that font, the text and the width to
        /// ElbeLioDocument.MeasureFontSize and takes the size of the returned font.
        /// </summary>
        static void MeasureFontSize(GrapeCity.Documents.Word.Font font, String text, Double width)
        {
            FontStyle fs = FontStyle.Regular;
            if (font.Bold || font.BoldBi) fs |= FontStyle.Bold;
            if (font.Italic || font.ItalicBi) fs |= FontStyle.Italic;
            System.Drawing.Font f = new System.Drawing.Font(font.Name, (float)font.Size, fs);
            font.Size = C1.ElbeLio.ElbeLioDocument.MeasureFontSize(text, f, width).Size;
        }

        /// <summary>
        /// Puts a single-line border on all four sides of the paragraph only when the style's four
        /// border widths are equal and greater than 0. The colour comes from the left border, and
        /// the other sides copy the converted left width.
        /// </summary>
        void SetTextBorder(Paragraph paragraph, Style style)
        {
            if (style == null || style.Borders == null) return;
            ILine border = style.Borders.Left;
            if (border == null) return;
            if (border.Width == style.Borders.Top.Width && border.Width == style.Borders.Right.Width && border.Width == style.Borders.Bottom.Width)
            {
                if (border.Width <= 0) return;
                paragraph.Format.Borders.Left.Color.RGB = border.Color;
                paragraph.Format.Borders.Left.LineStyle = LineStyle.Single;
                paragraph.Format.Borders.Left.LineWidth = GetRtfValue(border.Width, 1);
                paragraph.Format.Borders.Right.Color.RGB = border.Color;
                paragraph.Format.Borders.Right.LineStyle = LineStyle.Single;
                paragraph.Format.Borders.Right.LineWidth = paragraph.Format.Borders.Left.LineWidth;
                paragraph.Format.Borders.Top.Color.RGB = border.Color;
                paragraph.Format.Borders.Top.LineStyle = LineStyle.Single;
                paragraph.Format.Borders.Top.LineWidth = paragraph.Format.Borders.Left.LineWidth;
                paragraph.Format.Borders.Bottom.Color.RGB = border.Color;
                paragraph.Format.Borders.Bottom.LineStyle = LineStyle.Single;
                paragraph.Format.Borders.Bottom.LineWidth = paragraph.Format.Borders.Left.LineWidth;
            }
        }

        /// <summary>
        /// Applies the page height and the four margins from the page settings to the section, each
        /// converted to points with 0 for a missing unit. Null settings leave the section
        /// unchanged.
        /// </summary>
        void SetPrintSettings(Section section, C1PageSettings ps)
        {
            if (ps == null) return;
            float w = GetUnitValue(ps.Width, 0);
            float h = GetUnitValue(ps.Height, 0);
            SizeF size = new SizeF(w, h);

            section.PageSetup.Size.Height = size.Height;

            section.PageSetup.Margin.Left = GetUnitValue(ps.LeftMargin, 0);
            section.PageSetup.Margin.Top = GetUnitValue(ps.TopMargin, 0);
            section.PageSetup.Margin.Right = GetUnitValue(ps.RightMargin, 0);
            section.PageSetup.Margin.Bottom = GetUnitValue(ps.BottomMargin, 0);
        }

        Paragraph GetRtfParagraph(RenderObject ro, bool box = false)
        {
            return GetRtfParagraph((Paragraph)null, ro, box);
        }
        /// <summary>
        /// Uses the paragraph passed in, or else reuses _paragraph unless a break was requested, or
        /// else adds a new paragraph to _content and clears the break flag. After styling, the
        /// hyperlink colour and underline are applied to every run already in the paragraph.
        /// </summary>
        Paragraph GetRtfParagraph(Paragraph paragraph, RenderObject ro, bool box = false)
        {
            if (paragraph == null)
            {
                if (_paragraph != null && !_paraBreak)
                {
                    paragraph = _paragraph;
                }
                else
                {
                    paragraph = _content.Paragraphs.Add();
                    _paraBreak = false;
                }
            }

            // style
            SetParagraph(ro.Style, paragraph, box);

            // hyperlink
            if (ro.Hyperlink != null)
            {
                C1HyperlinkAttrs attrs = GetHyperlinkAttrs(ro.Style, ro.Hyperlink.State);

                foreach (var co in paragraph.Children)
                {
                    var run = co as Run;
                    if (run != null)
                    {
                        if (attrs.ForeColor.A > 0)
                        {
                            run.Font.Color.RGB = attrs.ForeColor;
                        }
                        if (attrs.Underline.Value)
                        {
                            run.Font.Underline = Underline.Single;
                        }
                    }
                }
            }
            return paragraph;
        }

        /// <summary>
        /// Copies name and size in every case. Colour is copied only when not transparent.
        /// DemiBold, Bold and ExtraBold all map to bold. Underline and strikeout are tested for
        /// equality, so a decoration value holding both flags would set neither.
        /// </summary>
        internal static void SetFontFromStyle(GrapeCity.Documents.Word.Font font, Style s)
        {
            if (s == null) return;
            font.Name = s.FontName;
            if (!IsColorTransparent(s.ForeColor))
            {
                font.Color.RGB = s.ForeColor;
            }
            font.Size = s.FontSize;
            font.Italic = (s.FontStyle & C1FontStyle.Italic) == C1FontStyle.Italic;
            font.Bold = (s.FontWeight == C1FontWeight.Bold) || (s.FontWeight == C1FontWeight.ExtraBold) || (s.FontWeight == C1FontWeight.DemiBold);
            font.Underline = (s.TextDecoration == C1TextDecoration.Underline) ? Underline.Single : Underline.None;
            font.StrikeThrough = (s.TextDecoration == C1TextDecoration.Strikeout);
        }

        /// <summary>
        /// With inside set, reuses the single paragraph of a plain range whose last item is a
        /// paragraph, such as the empty paragraph of a new cell or header, and also stores it in
        /// _paragraph. Otherwise it adds a new paragraph to _content.
        /// </summary>
        Paragraph GetParagraph(Style style, bool box = false, bool inside = false)
        {
            Paragraph ret;

            if (inside && _content is GrapeCity.Documents.Word.Range && _content.Paragraphs.Count == 1 && _content.Last is Paragraph)
            {
                _paragraph = ret = _content.Last as Paragraph;

            }
            else
            {
                ret = _content.Paragraphs.Add();
            }
            
            SetParagraph(style, ret, box);

            return ret;
        }

        void SetParagraph(Style style, Paragraph paragraph, bool box = false)
        {
            SetParagraph(Document.MeasurementUnits, style, paragraph, box);
        }

        /// <summary>
        /// Maps a style onto paragraph formatting. The order matters: text flow set from
        /// WritingMode can be overwritten further down by a 90 or 270 degree rotation. A null style
        /// leaves the paragraph untouched.
        /// </summary>
        internal static void SetParagraph(UnitTypeEnum unitType, Style style, Paragraph paragraph, bool box = false)
        { 
            if (style == null) return;

            // text flow dir
            switch(style.WritingMode)
            {
                case WritingMode.VerticalRightToLeft:
                    paragraph.Format.TextFlowDirection = TextFlowDirection.TopToBottomRightToLeft;
                    break;
                case WritingMode.VerticalLeftToRight:
                    paragraph.Format.TextFlowDirection = TextFlowDirection.BottomToTopLeftToRight;
                    break;
            }
            
            // horz align
            switch (style.TextAlignHorz)
            {
                // Justify and JustifyChars both map to justified; Near and any unlisted value map
                // to left.
                case AlignHorzEnum.Center:
                    paragraph.Format.Alignment = ParagraphAlignment.Center;
                    break;
                case AlignHorzEnum.Far:
                    paragraph.Format.Alignment = ParagraphAlignment.Right;
                    break;
                case AlignHorzEnum.Justify:
                case AlignHorzEnum.JustifyChars:
                    paragraph.Format.Alignment = ParagraphAlignment.Justified;
                    break;
                case AlignHorzEnum.Near:
                default:
                    paragraph.Format.Alignment = ParagraphAlignment.Left;
                    break;
            }

            // vert align
            switch (style.TextAlignVert)
            {
                // Vertical alignment maps to baseline alignment, with Top and unlisted values
                // mapping to Baseline and Justify to Auto.
                case AlignVertEnum.Center:
                    paragraph.Format.BaseLineAlignment = BaseLineAlignment.Center;
                    break;
                case AlignVertEnum.Bottom:
                    paragraph.Format.BaseLineAlignment = BaseLineAlignment.Bottom;
                    break;
                case AlignVertEnum.Justify:
                    paragraph.Format.BaseLineAlignment = BaseLineAlignment.Auto;
                    break;
                case AlignVertEnum.Top:
                default:
                    paragraph.Format.BaseLineAlignment = BaseLineAlignment.Baseline;
                    break;
            }

            // text indent
            paragraph.Format.Indentation.FirstLineIndent = GetRtfValue(unitType, style.TextIndent, paragraph.Format.Indentation.FirstLineIndent);

            // First, since we want to set Line spacing independently and this property does that
            paragraph.Format.Spacing.LineSpacing = 0;
            paragraph.Format.Spacing.LineSpacingRule = LineSpacingRule.Exactly;

            // -> paragraph spacing
            double val = style.Spacing.Top;
            // Top spacing applies only when positive, but bottom spacing also applies when it is
            // 0. A zero bottom spacing therefore clears SpaceAfter and turns off automatic
            // spacing.
            if (val > 0)
            {
                paragraph.Format.Spacing.SpaceBefore = GetRtfValue(unitType, val, paragraph.Format.Spacing.SpaceBefore);
                paragraph.Format.Spacing.SpaceBeforeAuto = false;
            }
            val = style.Spacing.Bottom;
            if (val >= 0)
            {
                paragraph.Format.Spacing.SpaceAfter = GetRtfValue(unitType, val, paragraph.Format.Spacing.SpaceAfter);
                paragraph.Format.Spacing.SpaceAfterAuto = false;
            }

            // -> padding
            if (!box)
            {
                // When box is false, padding is added on top of the spacing and indents set above.
                // Spacing top 6 plus padding top 4 gives SpaceBefore 10, in the converted units.
                // When box is true this padding is not folded into the paragraph at all.
                if (style.Padding.Top > 0)
                {
                    paragraph.Format.Spacing.SpaceBefore += GetRtfValue(unitType, style.Padding.Top, 0);
                    paragraph.Format.Spacing.SpaceBeforeAuto = false;
                }
            }
            if (!box)
            {
                if (style.Padding.Left > 0)
                {
                    paragraph.Format.Indentation.LeftIndent += GetRtfValue(unitType, style.Padding.Left, 0);
                }
            }
            if (!box)
            {
                if (style.Padding.Right > 0)
                {
                    paragraph.Format.Indentation.RightIndent += GetRtfValue(unitType, style.Padding.Right, 0);
                    paragraph.Format.Indentation.AutoAdjustRightIndent = false;
                }
            }
            if (!box)
            {
                if (style.Padding.Bottom > 0)
                {
                    paragraph.Format.Spacing.SpaceAfter += GetRtfValue(unitType, style.Padding.Bottom, 0);
                    paragraph.Format.Spacing.SpaceAfterAuto = false;
                }
            }

            // filling pattern
            SetFillingPattern(paragraph.Format.Shading, style, box);

            // rotation
            if (style.Rotation != 0)
            {
                // A rotation within half a degree of 90 or 270 becomes vertical text flow; 89.7
                // gives top-to-bottom, right-to-left. Other angles keep the flow set earlier.
                if (Math.Abs(style.Rotation - 90) < 0.5)
                {
                    paragraph.Format.TextFlowDirection = TextFlowDirection.TopToBottomRightToLeft;
                }
                if (Math.Abs(style.Rotation - 270) < 0.5)
                {
                    paragraph.Format.TextFlowDirection = TextFlowDirection.BottomToTopLeftToRight;
                }
            }
            // wrap text
            paragraph.Format.WordWrap = style.WordWrap;
        }
        #endregion

        #region paragraphs
        /// <summary>
        /// Builds the paragraph, then links it with its table cell. The cell's shading fills only
        /// the shading colours the paragraph left transparent, and the paragraph's alignment and
        /// the style's vertical alignment are pushed onto the cell. Justified text maps to left in
        /// the cell.
        /// </summary>
        Paragraph GetRtfParagraph(Cell cell, RenderObject ro, bool box = false)
        {
            Paragraph ret = GetRtfParagraph(ro, box);
            AlignVertEnum vert = ro.Style.TextAlignVert;

            if (cell != null)
            {
                // copy shading from cell
                if (cell.Format.Shading.BackgroundPatternColor.RGB .A > 0)
                {
                    if (ret.Format.Shading.BackgroundPatternColor.RGB.A == 0)
                    {
                        ret.Format.Shading.BackgroundPatternColor.RGB = cell.Format.Shading.BackgroundPatternColor.RGB;
                    }
                }
                if (cell.Format.Shading.ForegroundPatternColor.RGB.A > 0)
                {
                    if (ret.Format.Shading.ForegroundPatternColor.RGB.A == 0)
                    {
                        ret.Format.Shading.ForegroundPatternColor.RGB = cell.Format.Shading.ForegroundPatternColor.RGB;
                    }
                }

                // cell horz align
                switch (ret.Format.Alignment)
                {
                    case ParagraphAlignment.Center:
                        cell.GetRange().Paragraphs.First.Format.Alignment = ParagraphAlignment.Center;
                        break;
                    case ParagraphAlignment.Right:
                        cell.GetRange().Paragraphs.First.Format.Alignment = ParagraphAlignment.Right;
                        break;
                    default:
                        cell.GetRange().Paragraphs.First.Format.Alignment = ParagraphAlignment.Left;
                        break;
                }

                // cell vert align
                switch (vert)
                {
                    case AlignVertEnum.Center:
                        cell.Format.VerticalAlignment = CellVerticalAlignment.Center;
                        break;
                    case AlignVertEnum.Bottom:
                        cell.Format.VerticalAlignment = CellVerticalAlignment.Bottom;
                        break;
                    case AlignVertEnum.Top:
                    default:
                        cell.Format.VerticalAlignment = CellVerticalAlignment.Top;
                        break;
                }
            }

            // shading from parent
            if (!box && ro.Parent != null && ro.Parent.Style != null)
            {
                // When the paragraph still has no background and box is false, the parent's opaque
                // BackColor, or failing that its brush colour, fills it.
                if (ret.Format.Shading.BackgroundPatternColor.RGB.A == 0)
                {
                    Color bc = ro.Parent.Style.BackColor;
                    if (bc.A > 0)
                    {
                        ret.Format.Shading.BackgroundPatternColor.RGB = bc;
                    }
                    else if (ro.Parent.Style.Brush != null)
                    {
                        ret.Format.Shading.BackgroundPatternColor.RGB = StructureFilter.BrushToColor(ro.Parent.Style.Brush);
                    }
                }
            }
            return ret;
        }

        #endregion

        #region images

        /// <summary>
        /// Adds the image bytes as a picture in _content. If the style has an image alignment, the
        /// picture's first paragraph is aligned horizontally; unlisted alignments map to left.
        /// </summary>
        GrapeCity.Documents.Word.Picture GetRtfPicture(C1Image image, Style style)
        {
            var ret = _content.Pictures.Add(image.GetData().ToArray(), image.Format.ToString());
            if (style == null || style.ImageAlign == null) return ret;

            IImageAlign ia = style.ImageAlign;
            Paragraph paragraph = ret.GetRange().Paragraphs.First;
            switch (ia.AlignHorz)
            {
                case ImageAlignHorzEnum.Center:
                    paragraph.Format.Alignment = ParagraphAlignment.Center;
                    break;
                case ImageAlignHorzEnum.Right:
                    paragraph.Format.Alignment = ParagraphAlignment.Right;
                    break;
                case ImageAlignHorzEnum.Left:
                default:
                    paragraph.Format.Alignment = ParagraphAlignment.Left;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Sizes the picture to rc when rc is not empty. If an alignment is supplied and either
        /// dimension is larger than the page, both dimensions are set to the page size: an 800 by
        /// 300 picture on a 612 by 792 page becomes 612 by 792.
        /// </summary>
        GrapeCity.Documents.Word.Picture GetRtfPicture(Cell cell, C1Image image, IImageAlign ia, RectangleF rc)
        {
            var ret = _content.Pictures.Add(image.GetData().ToArray(), image.Format.ToString());

            if (!rc.IsEmpty)
            {
                ret.Size.Width.Value = (float)rc.Width;
                ret.Size.Height.Value = (float)rc.Height;                
            }
            if (ia == null) return ret;

            // check width
            if (ret.Size.Width.Value > _doc.Body.Sections.First.PageSetup.Size.Width ||
                ret.Size.Height.Value > _doc.Body.Sections.First.PageSetup.Size.Height)
            {
                ret.Size.Height.Value = _doc.Body.Sections.First.PageSetup.Size.Height;
                ret.Size.Width.Value = _doc.Body.Sections.First.PageSetup.Size.Width;
            }

            return ret;
        }
        #endregion

        #region hyperlinks
        /// <summary>
        /// Returns the hyperlink attribute set for the link state; Normal and any unlisted state
        /// use the normal attributes.
        /// </summary>
        static C1HyperlinkAttrs GetHyperlinkAttrs(Style style, C1HyperlinkStateEnum state)
        {
            switch (state)
            {
                case C1HyperlinkStateEnum.Active:
                    return style.ActiveHyperlinkAttrs;
                case C1HyperlinkStateEnum.Hover:
                    return style.HoverHyperlinkAttrs;
                case C1HyperlinkStateEnum.Normal:
                default:
                    return style.HyperlinkAttrs;
                case C1HyperlinkStateEnum.Visited:
                    return style.VisitedHyperlinkAttrs;
            }
        }

        /// <summary>
        /// Builds the hyperlink address. An internal target becomes "#" plus the bookmark with
        /// spaces replaced by underscores, so "Chapter 1" gives "#Chapter_1" and a null bookmark
        /// gives "#". Any other kind of target returns null, and GetRtfHyperlink then adds no link.
        /// </summary>
        string BuildLinkURL(C1Hyperlink hlink)
        {
            var tgt = hlink.LinkTarget as C1LinkTarget;
            if (tgt != null)
            {
                C1LinkTarget target = (C1LinkTarget)tgt;
                string doc = target.Bookmark == null ? "" : target.Bookmark.Replace(" ", "_");
                return string.Format("#{0}", doc);
            }
            var tgtFile = hlink.LinkTarget as C1LinkTargetFile;
            if (tgtFile != null)
            {
                C1LinkTargetFile target = (C1LinkTargetFile)tgtFile;
                string doc = target.FileName;
                // Leading and trailing '#' characters are trimmed only for the tests and prefixes
                // below; the unchanged case returns the name exactly as given.
                string link = doc.Trim(new char[] { '#' });
                if (!IsUrlLink(link))
                {
                    // A name that is not already URL-like gets a file prefix if it names an
                    // existing file. Otherwise it gets an http prefix if it looks like a host
                    // name. Names matching neither are returned unchanged.
                    if (IsFileLink(link)) // file link
                    {
                        return "file:\\\\" + link;
                    }
                    // This test uses the untrimmed name, while the prefix is added to the trimmed
                    // one.
                    if (IsHttpLink(doc))
                    { // auto addition of http:\\
                        return "http:\\\\" + link;
                    }
                }
                return doc;
            }
            return null;
        }

        /// <summary>
        /// True for names that start with one of the listed schemes or end with "/" or one of the
        /// listed page extensions. The checks are case-sensitive, and null or empty names give
        /// false.
        /// </summary>
        internal static Boolean IsUrlLink(String link)
        {
            if (link != null && link.Length > 0)
            {
                if (link.StartsWith("http:")
                 || link.StartsWith("https:")
                 || link.StartsWith("mailto:")
                 || link.StartsWith("ftp:")
                 || link.StartsWith("file:"))
                {
                    return true;
                }
                if (link.EndsWith("/")
                 || link.EndsWith(".htm")
                 || link.EndsWith(".html")
                 || link.EndsWith(".asp")
                 || link.EndsWith(".aspx"))
                {
                    return true;
                }
            }
            return false;
        }
        internal static Boolean IsHttpLink(String link)
        {
            if (link != null && link.Length > 0)
            {
                if (link.StartsWith("www."))
                {
                    return true;
                }
                if (link.EndsWith(".com")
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
                 || link.EndsWith(".jp"))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True only for a name that does not start with '#' and that File.Exists finds; relative
        /// names are resolved against the current directory.
        /// </summary>
        internal static Boolean IsFileLink(String link)
        {
            if (link != null && link.Length > 0 && !link.StartsWith("#"))
            {
                if (File.Exists(link)) return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a hyperlink to the given range for the address built from the link. Returns null
        /// when there is no link or the address is empty, and callers then keep writing into their
        /// current range.
        /// </summary>
        Hyperlink GetRtfHyperlink(RangeBase content, Style style, C1Hyperlink hlink)
        {
            if (hlink == null) return null;

            string uri = BuildLinkURL(hlink);
            if (!String.IsNullOrEmpty(uri))
            {
                var attrs = style.HyperlinkAttrs;
                return content.Hyperlinks.Add(null, uri);
            }
            return null;
        }
        #endregion

        #region services

        /// <summary>
        /// Records the page where an object was first exported; registering it again keeps the
        /// first page.
        /// </summary>
        void Register(RenderObject ro)
		{
			if (ro != null && !_already.ContainsKey(ro))
			{
				_already.Add(ro, _page.PageIndex);
			}
        }
        /// <summary>
        /// Maps a dash style to a shape outline dash. DashDotDot maps to the long variant, and None
        /// or any unlisted style falls back to solid.
        /// </summary>
        LineDashType GetDashedLineStyle(DashStyle s)
        {
            switch (s)
            {
                case DashStyle.Dash:
                    return LineDashType.Dash;
                case DashStyle.DashDot:
                    return LineDashType.DashDot;
                case DashStyle.DashDotDot:
                    return LineDashType.LongDashDotDot;
                case DashStyle.Dot:
                    return LineDashType.Dot;
                default:
                    return LineDashType.Solid;
            }
        }
        #endregion

        #region shape: textbox
        /// <summary>
        /// Adds a shape with an empty text frame, placed and styled from the fragment, then points
        /// _content at the shape's range and registers the object. _content must be a Range;
        /// callers then move _content into the text frame and put it back afterwards.
        /// </summary>
        Shape GetTextBoxShape(RenderFragment rf)
        {
            Shape shape;
            GrapeCity.Documents.Word.Range txtRun = _content as GrapeCity.Documents.Word.Range;
			// Inside the page canvas the range belongs to a shape, so the new shape is added
			// through the range of that range's last run.
			if (txtRun.ParentObject is Shape)
			{
                shape = txtRun.Runs.Last.GetRange().Shapes.Add();
            }
            else shape = txtRun.Shapes.Add();

            shape.AddTextFrame(null, null);

            SetFragmentShape(shape, rf.RenderObject, rf.Bounds);

            // RangeBase
            _content = shape.GetRange();

            Register(rf.RenderObject);
            return shape;
        }
        #endregion

        #region shape: picture

        /// <summary>
        /// Draws the fragment as an image at 96 by 96 and adds it as a floating picture anchored in
        /// a new run of _paragraph, so _paragraph must already be set. Outline, rotation, solid
        /// fill and background image then follow the same rules as SetFragmentShape.
        /// </summary>
        Picture GetPictureShape(RenderFragment rf)
		{
            // get image
            C1Image image = GetFragmentImage(rf, new C1.Win.Interop.Point(96, 96));

            // size of drawn fragment in pixels
            var bounds = GetRenderBounds(rf);

            // get size in twips
            int width = (int)Math.Round(20 * bounds.Width);
            // The size passed to the picture is twenty times the converted bounds, so a width of
            // 72.5 becomes 1450. The Size values are set to the bounds again further down.
            int height = (int)Math.Round(20 * bounds.Height);

            // create
            var group = _paragraph.GetRange().Runs.Add();
            Picture pic = group.GetRange().Pictures.Add(image.GetData().ToArray(), "image/"+image.Format.ToString().ToLower(), width, height);

            // Square wrapping with overlap allowed lets pictures share the page area, as they did
            // in the layout.
            pic.WrapFormat.Type = WrapType.Square; // NA
            pic.Position.AllowOverlap = true;

            pic.Position.Horizontal.Offset = _left + bounds.Left;
            pic.Position.Vertical.Offset = _top + bounds.Top;

			// PDF fragments are placed relative to the page horizontally and to the top margin
			// area vertically.
			if (rf is RenderPdfFragment)
			{ // Pdf coords system
                pic.Position.Horizontal.RelativeTo = ShapeHorizontalRelativePosition.Page;
                pic.Position.Vertical.RelativeTo = ShapeVerticalRelativePosition.TopMarginArea;
			}
            
            pic.Size.Width.Value = bounds.Width;
            pic.Size.Height.Value = bounds.Height;

            Style style = rf.RenderObject.Style;

            // shape lines: take either the shape line or the thickest of the fragment borders
            ILine line = null;
            // The outline is the shape line if it is visible. Otherwise a border is used only when
            // all four borders are visible, and then the thickest one: widths 1, 2, 1, 3 for top,
            // left, right and bottom give the bottom border. If any border is hidden there is no
            // outline.
            if (style.ShapeLine != null && style.ShapeLine.Style != DashStyle.None && !IsColorTransparent(style.ShapeLine.Color) && style.ShapeLine.Width > 0)
            {
                line = style.ShapeLine;
            }
            else
            {
                IBorder borders = style.Borders;
                if (borders.Top.Style != DashStyle.None && !IsColorTransparent(borders.Top.Color) && borders.Top.Width > 0 &&
                    borders.Left.Style != DashStyle.None && !IsColorTransparent(borders.Left.Color) && borders.Left.Width > 0 &&
                    borders.Right.Style != DashStyle.None && !IsColorTransparent(borders.Right.Color) && borders.Right.Width > 0 &&
                    borders.Bottom.Style != DashStyle.None && !IsColorTransparent(borders.Bottom.Color) && borders.Bottom.Width > 0)
                {
                    // all borders are visible, pick the thickest for drawing
                    line = borders.Top;
                    if (line.Width < borders.Left.Width) line = borders.Left;
                    if (line.Width < borders.Right.Width) line = borders.Right;
                    if (line.Width < borders.Bottom.Width) line = borders.Bottom;
                }
            }
            if (line != null && line.Style != DashStyle.None && !IsColorTransparent(line.Color) && line.Width > 0)
            {
                pic.Line.Fill.SolidFill.RGB = line.Color;
                pic.Line.DashType = GetDashedLineStyle(line.Style);
                pic.Line.Width = GetRtfValue(line.Width, 1);
                
                // Half the outline width is truncated to a whole number (width 3 gives 1) and kept
                // for the next AreaExport, which shifts the offsets by it.
                _deltaLeft = (int)(pic.Line.Width / 2);
                _deltaTop = (int)(pic.Line.Width / 2);
            }

            if (style.Rotation != 0)
            {
                pic.Rotation.Angle = style.Rotation;
            }

            // fill
            Color fc = style.BackColor;
            if (IsColorTransparent(fc) && style.Brush != null)
            {
                fc = StructureFilter.BrushToColor(style.Brush);
            }
            if (!IsColorTransparent(fc))
            {
                pic.Fill.Type = FillType.FillSolid;
                pic.Fill.SolidFill.RGB = fc;
                if (fc.A < 255)
                {
                    // The alpha value is scaled to a 16.16 fraction: alpha 128 gives 65536 × 128 /
                    // 255 = 32896 after integer division.
                    pic.Fill.SolidFill.Transparency = 65536 * fc.A / 255; // 16.16 format
                }
            }

            // image fill
            if (style.BackgroundImage != null)
            {
                // A background image is used as the picture fill, and the image name becomes the
                // picture title.
                pic.Title = style.BackgroundImageName;
                pic.Fill.ImageFill.SetImage(style.BackgroundImage.Data, style.BackgroundImage.Format.ToString());
            }

			Register(rf.RenderObject);
            return pic;
        }

        /// <summary>
        /// Applies outline, rotation, solid fill and background image from the style to an existing
        /// shape, with the same choices and the same outline-width bookkeeping as GetPictureShape.
        /// </summary>
        void SetFragmentShape(Shape shape, Style style)
        {
            // shape lines: take either the shape line or the thickest of the fragment borders
            ILine line = null;
            if (style.ShapeLine != null && style.ShapeLine.Style != DashStyle.None && !IsColorTransparent(style.ShapeLine.Color) && style.ShapeLine.Width > 0)
            {
                line = style.ShapeLine;
            }
            else
            {
                IBorder borders = style.Borders;
                if (borders.Top.Style != DashStyle.None && !IsColorTransparent(borders.Top.Color) && borders.Top.Width > 0 &&
                    borders.Left.Style != DashStyle.None && !IsColorTransparent(borders.Left.Color) && borders.Left.Width > 0 &&
                    borders.Right.Style != DashStyle.None && !IsColorTransparent(borders.Right.Color) && borders.Right.Width > 0 &&
                    borders.Bottom.Style != DashStyle.None && !IsColorTransparent(borders.Bottom.Color) && borders.Bottom.Width > 0)
                {
                    // all borders are visible, pick the thickest for drawing
                    line = borders.Top;
                    if (line.Width < borders.Left.Width) line = borders.Left;
                    if (line.Width < borders.Right.Width) line = borders.Right;
                    if (line.Width < borders.Bottom.Width) line = borders.Bottom;
                }
            }
            if (line != null && line.Style != DashStyle.None && !IsColorTransparent(line.Color) && line.Width > 0)
            {
                shape.Line.Fill.SolidFill.RGB = line.Color;
                shape.Line.DashType = GetDashedLineStyle(line.Style);
                shape.Line.Width = GetRtfValue(line.Width, 1);

                _deltaLeft = (int)(shape.Line.Width / 2);
                _deltaTop = (int)(shape.Line.Width / 2);
            }

            if (style.Rotation != 0)
            {
                shape.Rotation.Angle = style.Rotation;
            }

            // fill
            Color fc = style.BackColor;
            if (IsColorTransparent(fc) && style.Brush != null)
            {
                fc = StructureFilter.BrushToColor(style.Brush);
            }
            if (!IsColorTransparent(fc))
            {
                shape.Fill.Type = FillType.FillSolid;
                shape.Fill.SolidFill.RGB = fc;
                if (fc.A < 255)
                {
                    shape.Fill.SolidFill.Transparency = 65536 * fc.A / 255; // 16.16 format
                }
            }

            // image fill
            if (style.BackgroundImage != null)
            {
                shape.Title = style.BackgroundImageName;
                shape.Fill.ImageFill.SetImage(style.BackgroundImage.Data, style.BackgroundImage.Format.ToString());
            }
        }

        /// <summary>
        /// Positions and sizes a shape from the bounds (offsets added to the position), styles it,
        /// turns the style's padding into text-frame margins, and for value text maps Center and
        /// Bottom alignment to the frame's vertical anchor. Other alignments keep the frame's
        /// default anchor.
        /// </summary>
        void SetFragmentShape(Shape shape, RenderObject renderObject, Rect originalBounds)
        {
            Rect rect = originalBounds;
            RenderObject ro = renderObject;

            // _left and _top already contain the negated margins and any offsets from enclosing
            // areas and sections.
            float left = _left + GetRtfValue(rect.Left, 0);
            float top = _top + GetRtfValue(rect.Top, 0);
            float width = GetRtfValue(rect.Width, 0);
            float height = GetRtfValue(rect.Height, 0);

            shape.Position.Horizontal.Offset = left;
            shape.Position.Vertical.Offset = top;

            shape.Size.Width.Value = width;
            shape.Size.Height.Value = height;

            SetFragmentShape(shape, ro.Style);

            Shape pic = shape;

            // paddings
            pic.TextFrame.Format.Margin.LeftEdge = GetRtfValue(ro.Style.Padding.Left, 0);
            pic.TextFrame.Format.Margin.TopEdge = GetRtfValue(ro.Style.Padding.Top, 0);
            pic.TextFrame.Format.Margin.RightEdge = GetRtfValue(ro.Style.Padding.Right, 0);
            pic.TextFrame.Format.Margin.BottomEdge = GetRtfValue(ro.Style.Padding.Bottom, 0);

            // valign
            var t = ro as RenderValue;
            if (t != null)
            {
                var s = t.Text;

                // non-wrapped text
                var font = StructureFilter.GetFontByStyle(ro.Style);
                var hgt = Math.Round(32.5 * shape.Size.Height.Value);

                AlignVertEnum vert = ro.Style.TextAlignVert;
                switch (vert)
                {
                    case AlignVertEnum.Center:
                        pic.TextFrame.Format.VerticalAnchor = TextVerticalAnchor.Middle;
                        break;
                    case AlignVertEnum.Bottom:
                        pic.TextFrame.Format.VerticalAnchor = TextVerticalAnchor.Bottom;
                        break;
                }
            }
        }
        #endregion

        #region borders

        /// <summary>
        /// True when the style has at least one border side with a width greater than 0; missing
        /// sides are skipped.
        /// </summary>
        static bool IsBorders(Style style)
        {
            if (style == null || style.Borders == null) return false;
            if (style.Borders.Left != null && style.Borders.Left.Width > 0) return true;
            if (style.Borders.Top != null && style.Borders.Top.Width > 0) return true;
            if (style.Borders.Right != null && style.Borders.Right.Width > 0) return true;
            if (style.Borders.Bottom != null && style.Borders.Bottom.Width > 0) return true;
            return false;
        }

        /// <summary>
        /// Maps a dash style to a paragraph or cell border style; any unlisted style maps to a
        /// single line.
        /// </summary>
        static LineStyle DashStyleToRtfBorderStyle(DashStyle dashStyle)
        {
            if (dashStyle == DashStyle.Dash) return LineStyle.Dashed;
            if (dashStyle == DashStyle.DashDot) return LineStyle.DotDash;
            if (dashStyle == DashStyle.DashDotDot) return LineStyle.DotDotDash;
            if (dashStyle == DashStyle.Dot) return LineStyle.Dotted;
            if (dashStyle == DashStyle.None) return LineStyle.None;
            return LineStyle.Single;
        }

        void SetBorders(BorderCollection borders, Style style)
        {
            SetBorders(Document.MeasurementUnits, borders, style);
        }
        /// <summary>
        /// Copies each border side with a width greater than 0 and some opacity, but only when its
        /// converted width is greater than the width already there. Repeated calls therefore keep
        /// the thickest line: an existing width of 1 stays when the new width converts to 0.5.
        /// </summary>
        internal static void SetBorders(UnitTypeEnum unitType, BorderCollection borders, Style style)
        {
            if (style == null || style.Borders == null) return;

            ILine border = style.Borders.Left;
            if (border != null && border.Width > 0)
            {
                if (border.Color.A > 0 && GetRtfValue(unitType, border.Width, 0) > borders.Left.LineWidth)
                {
                    borders.Left.Color.RGB = border.Color;
                    borders.Left.LineStyle = DashStyleToRtfBorderStyle(border.Style);
                    borders.Left.LineWidth = GetRtfValue(unitType, border.Width, 1);
                }                
            }
            border = style.Borders.Top;
            if (border != null && border.Width > 0)
            {
                if (border.Color.A > 0 && GetRtfValue(unitType, border.Width, 0) > borders.Top.LineWidth)
                {
                    borders.Top.Color.RGB = border.Color;
                    borders.Top.LineStyle = DashStyleToRtfBorderStyle(border.Style);
                    borders.Top.LineWidth = GetRtfValue(unitType, border.Width, 1);
                }
            }
            border = style.Borders.Right;
            if (border != null && border.Width > 0)
            {
                if (border.Color.A > 0 && GetRtfValue(unitType, border.Width, 0) > borders.Right.LineWidth)
                {
                    borders.Right.Color.RGB = border.Color;
                    borders.Right.LineStyle = DashStyleToRtfBorderStyle(border.Style);
                    borders.Right.LineWidth = GetRtfValue(unitType, border.Width, 1);
                }
            }
            border = style.Borders.Bottom;
            if (border != null && border.Width > 0)
            {
                if (border.Color.A > 0 && GetRtfValue(unitType, border.Width, 0) > borders.Bottom.LineWidth)
                {
                    borders.Bottom.Color.RGB = border.Color;
                    borders.Bottom.LineStyle = DashStyleToRtfBorderStyle(border.Style);
                    borders.Bottom.LineWidth = GetRtfValue(unitType, border.Width, 1);
                }
            }
        }

        /// <summary>
        /// An opaque BackColor gives a solid foreground in that colour. Otherwise a brush gives a
        /// dark horizontal texture in the brush's colour. A null style, or box set to true, leaves
        /// the shading alone.
        /// </summary>
        internal static void SetFillingPattern(Shading shading, Style style, bool box = false)
        {
            if (style == null | box) return;
            Color col = style.BackColor;
            if (!IsColorTransparent(col))
            {
                shading.Texture = TexturePattern.SolidForeground;
                shading.ForegroundPatternColor.RGB = col;
            }
            else if (style.Brush != null)
            {
                shading.Texture = TexturePattern.DarkHorizontal;
                shading.ForegroundPatternColor.RGB = StructureFilter.BrushToColor(style.Brush);
            }
        }
        #endregion
        #region World export

        /// <summary>
        /// Exports an area. With a fragment it exports the child fragments, shifted by the
        /// fragment's position; without one it exports the child objects in flow order. _content,
        /// _left and _top are put back afterwards in every case.
        /// </summary>
        void AreaExport(RenderArea ra, RenderFragment rf = null)
        {
            // A fragment that belongs to a different object is a caller error and throws.
            if (rf != null && ra != rf.RenderObject) throw new Exception(c_MismatchObjects);

            var prevContent = _content;

            // analize custom page size
            var prevLeft = _left;
            var prevTop = _top;
            _paraBreak = false;
            // The pending half-outline width of the area's frame is added once here and then reset
            // to 0. The fragment position is truncated, so 12.7 adds 12.
            if (Paged && rf != null)
            {
                _left += _deltaLeft + (int)GetRtfValue(rf.Bounds.Left, 0);
                _top += _deltaTop + (int)GetRtfValue(rf.Bounds.Top, 0);
				_deltaLeft = _deltaTop = 0;
            }

            try
            {
                if (rf != null)
                {
                    if (rf.ChildFragments != null)
                    {
                        foreach (var sf in rf.ChildFragments)
                            ObjectExport(sf);
                        return;
                    }
                }
                else
                {
                    // export child objects
                    RenderObject pr = null;
                    foreach (RenderObject obj in ra.ChildObjects)
                    {
                        var rcur = GetRenderBounds(obj);
                        if (pr != null)
                        {
                            var rpr = GetRenderBounds(pr);
                            _paraBreak = false;
                        }
                        else if (rcur.Y < 0)
                        {
                            int cnt = GetRealCount(_content);
                        }

                        // In flow mode the children are exported one after another into the same
                        // _content.
                        ObjectExport(obj);

                        // A vertical gap larger than the previous object's height becomes space
                        // before the current _paragraph. With previous Y 10 and height 20 and
                        // current Y 45, the gap is 35, so SpaceBefore becomes at least 15.
                        if (pr != null && pr.Position is C1Position && obj.Position is C1Position)
                        {
                            C1Position posCur = obj.Position as C1Position;
                            C1Position posPrev = pr.Position as C1Position;
                            var hgt = GetUnitValue(posPrev.Height, 1);
                            if (posCur != null)
                            {
                                var space = GetUnitValue(posCur.Y, 0)
                                    - GetUnitValue(posPrev.Y, 0);
								if (_paragraph != null && space > hgt)
								{
                                    _paragraph.Format.Spacing.SpaceBefore = (float)Math.Max(_paragraph.Format.Spacing.SpaceBefore, space-hgt);
                                    _paragraph.Format.Spacing.SpaceBeforeAuto = false;
								}
                            }
                        }
                        pr = obj;
                    }
                    return;
                }
            }
            finally
            {
                // The finally block restores the insertion range and offsets even when a child
                // export throws.
                _content = prevContent;
                _left = prevLeft;
                _top = prevTop;
            }
        }

        /// <summary>
        /// Handles sections like AreaExport. The fragment position is rounded, not truncated (12.7
        /// adds 13), and no pending outline width is added. _content and the offsets are restored
        /// afterwards.
        /// </summary>
        void SectionExport(RenderSection rs, RenderFragment rf = null)
        {
            if (rf != null && rs != rf.RenderObject) throw new Exception(c_MismatchObjects);

            var prevContent = _content;

            // analize custom page size
            var prevLeft = _left;
            var prevTop = _top;
            _paraBreak = false;

            try
            {
                if (rf != null)
                {
                    RectangleF bounds = GetRenderBounds(rf);
                    _left += (int)Math.Round(bounds.Left);
                    _top += (int)Math.Round(bounds.Top);

                    // fragments
                    if (rf.ChildFragments != null)
                    {
                        foreach (var sf in rf.ChildFragments)
                            ObjectExport(sf);

                        return;
                    }
                }
                else
                {
                    // export child objects
                    RenderObject pr = null;
                    foreach (RenderObject obj in rs.ChildObjects)
                    {
                        // In flow mode each vertical gap larger than the previous child's height
                        // raises SpaceBefore of the current _paragraph, using the same rule as
                        // AreaExport.
                        if (pr != null && pr.Position is C1Position && obj.Position is C1Position)
                        {
                            C1Position posCur = obj.Position as C1Position;
                            C1Position posPrev = pr.Position as C1Position;
                            var hgt = GetUnitValue(posPrev.Height, 1);
                            if (posCur != null)
                            {
                                var space = GetUnitValue(posCur.Y, 0) - GetUnitValue(posPrev.Y, 0);
                                if (_paragraph != null && space > hgt)
                                {
                                    _paragraph.Format.Spacing.SpaceBefore = (float)Math.Max(_paragraph.Format.Spacing.SpaceBefore, space-hgt);
                                    _paragraph.Format.Spacing.SpaceBeforeAuto = false;
                                }
                            }
                        }
                        pr = obj;
                    }
                    return;
                }
            }
            finally
            {
                _content = prevContent;
                _left = prevLeft;
                _top = prevTop;
            }
        }

        /// <summary>
        /// Draws the fragment as a picture shape placed behind the text; used for paged images and
        /// for backgrounds.
        /// </summary>
        void FragmentExport(RenderFragment rf)
        {
            // shape
            var shp = GetPictureShape(rf);
            shp.WrapFormat.BehindText = true;
        }

        void ImageExport(RenderImage ri, RenderFragment rf = null)
		{
			ImageExport(ri.Image, ri, rf);
		}

        /// <summary>
        /// In paged mode a fragment is drawn as a picture behind the text. Otherwise the image is
        /// added inline in _content with the style's horizontal alignment. A null image adds
        /// nothing.
        /// </summary>
        void ImageExport(C1Image image, RenderObject ro, RenderFragment rf = null)
        {

            if (image == null) return;

            if (Paged && rf != null)
            {
                FragmentExport(rf);
                return;
            }

            var cntBegin = GetRealCount(_content);

            // inline image
            Picture pict = GetRtfPicture(image, ro.Style);
        }

        /// <summary>
        /// Writes a rich paragraph into a new text-box shape built from the fragment, so a fragment
        /// must be supplied. Each text item is split into runs and fields, and _content is restored
        /// at the end.
        /// </summary>
        void ParagraphExport(RenderParagraph rp, RenderFragment rf = null)
        {
            var prevContent = _content;

            double width = 0;

            int begin = GetRealCount(_content);
            
            // get first char index
            int firstCharIndex = rf is RenderParagraphFragment ? ((RenderParagraphFragment)rf).FirstCharIndex : 0;

            // shape
            var shape = GetTextBoxShape(rf);
            // Text goes into the shape's text frame. The nonzero frame width stops TextSplit from
            // turning braced tokens into fields and stops GetRtfText from setting paragraph
            // shading.
            _content = shape.TextFrame.GetRange();
            width = shape.Size.Width.Value;

            var para = _content.Paragraphs.Add();

            // export text
            int charIndex = 0;
            // charIndex counts characters across items so that text already shown by earlier
            // fragments is skipped.
            foreach (RenderParagraphObject rpo in rp.Content)
            {
                if (rpo is RenderParagraphValue || rpo is RenderParagraphText)
                {
                    string text = string.Empty;
                    Style style;
                    C1Hyperlink hyperlink;
                    if (rpo is RenderParagraphValue)
                    {
                        hyperlink = ((RenderParagraphValue)rpo).Hyperlink;
                        style = ((RenderParagraphValue)rpo).Style;
                        text = ((RenderParagraphValue)rpo).Text;
                    }
                    else
                    {
                        hyperlink = ((RenderParagraphText)rpo).Hyperlink;
                        style = ((RenderParagraphText)rpo).Style;
                        text = ((RenderParagraphText)rpo).Text;
                    }
                    if (!String.IsNullOrEmpty(text))
                    {
                        int first = charIndex;
                        charIndex += text.Length;
                        // Items that end before firstCharIndex are skipped, and the item
                        // containing it is cut. With items "Hello" and "World" and firstCharIndex
                        // 7, "Hello" is skipped and "World" (characters 5 to 10) is cut to "rld".
                        if (firstCharIndex <= charIndex)
                        {
                            if (firstCharIndex > first)
                            {
                                // cut first part of text
                                text = text.Substring(firstCharIndex - first);
                            }
                            var c = TextSplit(para, text, style, hyperlink, width);
                            for(int i=0; i<c.Length; i++) _paraBreak = false;
                        }
                    }
                }
            }
            _content = prevContent;
        }

		void TextExport(RenderTextBase rt, RenderFragment rf = null)
		{
			if (rt is RenderValue)
			{
				TextExport(((RenderValue)rt).Text, rt, rf);
			}
		}

        /// <summary>
        /// Writes plain text. In paged mode with a fragment the text goes into a new text-box
        /// shape; otherwise it goes into a new paragraph in the current range. _content is restored
        /// in a finally block.
        /// </summary>
        void TextExport(String text, RenderObject ro, RenderFragment rf = null)
        {
            var prevContent = _content;

            double width = 0;

            int begin = GetRealCount(_content);
            // The enclosing table cell, if any, is taken before _content is moved into a shape; it
            // is passed on to the background image picture.
            var cell = !(_content is GrapeCity.Documents.Word.Range) ? null : (_content as GrapeCity.Documents.Word.Range).ParentCell;

            if (Paged && rf != null)
            {
                // add shape
                var shape = GetTextBoxShape(rf);
                _content = shape.TextFrame.GetRange();
                width = shape.Size.Width.Value;
            }

            try
            {
                // paragraph
                var paragraph = _content.Paragraphs.Add();
                // box is true here, so padding and shading are not set on the paragraph itself.
                SetParagraph(ro.Style, paragraph, true);
                // print set borders
				if (width==0)
					SetBorders(paragraph.Format.Borders, ro.Style);

                // text
                if (text == null) text = string.Empty;
                // One trailing NewLine is removed when the text is longer than two characters, so
                // "Total\r\n" becomes "Total" and does not end with an empty line.
                if (text.Length > 2 && text.Substring(text.Length - 2, 2) == Environment.NewLine)
                {
                    text = text.Substring(0, text.Length - 2);
                }

                // no picture shape - export as cell background
				if (width==0 && ro.Style.BackgroundImage != null)
                {
                    // Without a fragment the bounds are empty, and the picture then keeps its
                    // natural size.
                    var ra = GetRenderBounds(rf);

                    var image = ro.Style.BackgroundImage;
                    GetRtfPicture(cell, image, ro.Style.BackgroundImageAlign, ra);
                }

                // export text
                if (text.Length > 0)
                {
                    var c = TextSplit(paragraph, text, ro.Style, ro.Hyperlink, width);
                }
            }
            finally
            {
                _content = prevContent;
            }
        }
        
        void RichTextExport(RenderRtf rtf, RenderFragment rf = null)
        {
            RichTextExport(rtf.Rtf, rtf.Style, rf);
        }

        /// <summary>
        /// GetTextBoxShape moves _content into the new shape, so the merged rich text goes inside
        /// it. The merge receives _content cast to a Range.
        /// </summary>
        void RichTextExport(string rtf, Style style, RenderFragment rf = null)
        {
            if (Paged && rf != null)
            {
                var shape = GetTextBoxShape(rf);
            }
            RtfFilter.RichTextMerge(rtf, _content as GrapeCity.Documents.Word.Range, style, Document.MeasurementUnits);
        }
        #endregion

        /// <summary>
        /// Takes the fragment's bounds when no explicit bounds were given.
        /// </summary>
        internal override void ShapeExport(RenderShape rs, Rect originalBounds, RenderFragment rf = null)
		{
            if (rf != null && originalBounds.IsEmpty) originalBounds = rf.Bounds;
        }

        void ObjectExport(RenderFragment rf)
		{
			ObjectExport(rf.RenderObject, rf);
		}
        /// <summary>
        /// Central dispatcher for both paged and flow export. It rejects mismatched fragments and,
        /// in flow mode, exports each object once. It adds bookmarks and hyperlink wrappers, checks
        /// for a watermark, and calls the exporter for the object's type, then puts back any range
        /// it redirected for a hyperlink.
        /// </summary>
        void ObjectExport(RenderObject ro, RenderFragment rf = null)
        {
            if (ro == null) return;
            if (rf != null && ro != rf.RenderObject) throw new Exception(c_MismatchObjects);

            if (!Paged)
            {
                // In flow mode an object reached twice, for example through another parent, is
                // written only once.
                if (_already.ContainsKey(ro)) return;
                _already.Add(ro, _page.PageIndex);
            }

            var page = Paged;

            // Bookmarks and hyperlink wrappers are added only in flow mode, or when no fragment is
            // given.
            if (!page || rf == null)
            {
                // bookmark
                if (!String.IsNullOrEmpty(ro.Bookmark)) _content.Bookmarks.Add(ro.Bookmark);
            }

            bool hyperlinkFlag = false;
            RangeBase contentBegin = null;
            Paragraph paraBegin = null;
            if (!page || rf == null)
            {
                // hyperlink
                if (ro.Hyperlink != null)
                {
                    // A new paragraph receives the hyperlink, and _content moves into the link so
                    // the object's content becomes its text. _paragraph and _content are saved so
                    // they can be restored afterwards.
                    Style style = ro.Style;
                    Paragraph para = GetParagraph(style);
                    Hyperlink link = GetRtfHyperlink(para.GetRange(), ro.Style, ro.Hyperlink);

                    paraBegin = _paragraph;
                    contentBegin = _content;
                    _content = link.GetRange();

                    hyperlinkFlag = true;
                }
            }

            // watermark check
            Style st = (ro != null) ? ro.Style : null;
            bool wtm2 = false;
            // Until a watermark has been seen on this page, a text centred in both directions, or
            // an image centred in both directions, with ZOrder 0 counts as a watermark candidate.
            if (!_wasWatermark && st != null && ro.ZOrder == 0)
            {
                if (ro is RenderTextBase)
                {
                    wtm2 = st.TextAlignHorz == AlignHorzEnum.Center && st.TextAlignVert == AlignVertEnum.Center;
                }
                if (ro is RenderImage && st.ImageAlign != null)
                {
                    wtm2 = st.ImageAlign.AlignHorz == ImageAlignHorzEnum.Center
                        && st.ImageAlign.AlignVert == ImageAlignVertEnum.Center;
                }
            }

            // Areas, sections, rich text and shapes are handled whatever the watermark check said.
            // Paragraphs, text and images flagged as watermarks fall through to the background
            // branch.
            if (ro is RenderArea)
            {
                AreaExport(ro as RenderArea, rf);
            }
            else if (ro is RenderSection)
            {
                SectionExport(ro as RenderSection, rf);
            }
			else if (ro is RenderParagraph && !wtm2)
			{
                ParagraphExport(ro as RenderParagraph, rf);
			}
			else if (ro is RenderTextBase && !wtm2)
            {
				TextExport(ro as RenderTextBase, rf);
            }
            else if (ro is RenderImage && !wtm2)
            {
                ImageExport(ro as RenderImage, rf);
            }
            else if (ro is RenderRtf)
            {
                RichTextExport(ro as RenderRtf, rf);
            }
            else if (ro is RenderShape)
			{
                ShapeExport(ro as RenderShape, Rect.Empty, rf);
            }
            else
            { // not exported: background if not watermark
                // Watermarks and unhandled types set the page flag, so later centred objects on
                // the page are exported normally. In paged mode they are drawn as a picture behind
                // the text.
                _wasWatermark = true;
                if (Paged && rf != null)
                { // background
                    FragmentExport(rf);
                }
			}

            // Restores the paragraph and range that were in use before the hyperlink was opened.
            if (hyperlinkFlag)
            {
                _paragraph = paraBegin;
                _content = contentBegin;
            }
        }

		/// <summary>
		/// Where the bookmark goes depends on the range: an empty range gets it as an editing
		/// range, a range starting with a run gets it appended to its content, and anything else
		/// puts it on the last element of the document body.
		/// </summary>
		internal override void StartBookmark(string mark)
        {
            if ((object)_content.Start.Content == null)
            {
                _content.Bookmarks.Insert(mark, RangeLocation.IncludeInEditingRange);
            }
            else if (_content.First is Run)
            {
                _content.Bookmarks.Insert(mark, RangeLocation.AppendToContent);
            }
            else
            {
                _doc.Body.Last.GetRange().Bookmarks.Insert(mark, RangeLocation.IncludeInEditingRange);
            }
        }

		/// <summary>
		/// Adds nothing, since StartBookmark already placed the whole bookmark.
		/// </summary>
		internal override void EndBookmark(string mark)
		{
        }

		/// <summary>
		/// Adds a page break. _content must be a Range. If it is not inside a run, a new paragraph
		/// with one run is added to hold the break. _content is then put back.
		/// </summary>
		internal override void PageBreak()
        {
            var prevContent = _content;
            if (((GrapeCity.Documents.Word.Range)_content).ParentRun == null)
            {
                var para = _content.Paragraphs.Add();
                _content = para.GetRange().Runs.Add().GetRange();
            }
            _content.Texts.AddBreak(BreakType.Page);
            _content = prevContent;
        }
        #endregion

        #region SRtfElemFilter defaults

        internal override void AreaExport(RtfConverter.Elem elem)
        {
        }
        internal override void SectionExport(RtfConverter.Elem elem)
        {
        }

		/// <summary>
		/// Writes a value element in flow mode. On a canvas it becomes a text-box shape; in a
		/// header or footer it goes into that part's last child. Otherwise a styled paragraph,
		/// optionally wrapped in a hyperlink, receives runs and fields, and _content is restored at
		/// the end.
		/// </summary>
		internal override void TextExport(RtfConverter.Elem elem)
        {
            RenderValue value = elem.Object as RenderValue;
            if (value == null) return;

            var prevContent = _content;

            // canvas frames
            var cell = !(_content is GrapeCity.Documents.Word.Range) ? null : (_content as GrapeCity.Documents.Word.Range).ParentCell;
            Shape shape = null;
            if (_useCanvas)
            {
                // The shape takes its size from the fragment when there is one, but its position
                // always comes from the element bounds.
                var bounds = elem.Fragment != null ? elem.Fragment.Bounds : elem.Bounds;
                var w = GetRtfValue(bounds.Width, 0);
                var h = GetRtfValue(bounds.Height, 0);

                shape = _content.Shapes.Add(w, h);
                shape.AddTextFrame(null, null);

                SetFragmentShape(shape, elem.Object, elem.Bounds);

                _content = shape.TextFrame.GetRange();
            }
            else if (_headerFooter != null)
            {
                // An empty header or footer body gets its first paragraph here; otherwise content
                // continues in its last child.
                _content = _headerFooter.Count > 0 ? _headerFooter.Children.Last().GetRange() : _headerFooter.Paragraphs.Add().GetRange();
            }

            // paragraph element in which text is being exported
            var paragraph = CreateParagraph(elem, (cell != null || _headerFooter != null) && elem.Bounds.Top == 0);
            // A paragraph inside the shape with vertical flow passes that direction to the frame's
            // first paragraph.
            if (_useCanvas && paragraph.Format.TextFlowDirection != TextFlowDirection.LeftToRightTopToBottom)
            {
                _content.Paragraphs.First.Format.TextFlowDirection = paragraph.Format.TextFlowDirection;
            }
            _content = paragraph.GetRange();

            // hyperlink
            var hyperlink = GetRtfHyperlink(_content, elem.Object.Style, elem.Object.Hyperlink);
            if (hyperlink != null)
            {
                _content = hyperlink.GetRange();
            }

            // page number and count
            string text = value.Text;

            // A numbering format string replaces the value text, so its page tokens become PAGE
            // and NUMPAGES fields in TextSplit.
            var pn = elem.Object.SpecialInfo as PageNumberingInfo;

            if (pn != null && !String.IsNullOrEmpty(pn.FormatString))
            {
                text = pn.FormatString;
            }

            // text
            TextSplit(paragraph, text, elem.Object.Style, elem.Object.Hyperlink, 0);

            // Width 0 was passed to TextSplit, so braced tokens were converted and paragraph
            // shading applied.
            _content = prevContent;
        }

        /// <summary>
        /// Writes a rich paragraph element. The target is chosen as in TextExport, and each text
        /// item is exported with its own style, hyperlink and numbering format. The existing
        /// paragraph is reused only inside a header or footer.
        /// </summary>
        internal override void ParagraphExport(RtfConverter.Elem elem)
        {
            RenderParagraph paragraph = elem.Object as RenderParagraph;
            if (paragraph == null) return;

            var prevContent = _content;

            // document element which contains this paragraph
            Shape shape = null;

            // canvas shape

            if (_useCanvas)
            {
                var bounds = elem.Fragment != null ? elem.Fragment.Bounds : elem.Bounds;
                var w = GetRtfValue(bounds.Width, 0);
                var h = GetRtfValue(bounds.Height, 0);

                shape = _content.Shapes.Add(w, h);
                shape.AddTextFrame(null, null);

                SetFragmentShape(shape, elem.Object, elem.Bounds);

                _content = shape.TextFrame.GetRange();
            }
            else if (_headerFooter != null)
            {
                _content = _headerFooter.Count > 0 ? _headerFooter.Children.Last().GetRange() : _headerFooter.Paragraphs.Add().GetRange();
            }

            // paragraph element in which text is being exported
            var docParagraph = CreateParagraph(elem, _headerFooter != null);
            if (_useCanvas && docParagraph.Format.TextFlowDirection != TextFlowDirection.LeftToRightTopToBottom)
            {
                _content.Paragraphs.First.Format.TextFlowDirection = docParagraph.Format.TextFlowDirection;
            }
            _content = docParagraph.GetRange();

            var hyperlink = GetRtfHyperlink(_content, elem.Object.Style, elem.Object.Hyperlink);
            if (hyperlink != null)
            {
                _content = hyperlink.GetRange();
            }

            // export child objects
            for (int i = 0; i < paragraph.Content.Count; i++)
            {
                var pr = paragraph.Content[i];

                // page number and count
                PageNumberingInfo pn = pr.SpecialInfo as PageNumberingInfo;

                // Items other than values and text add nothing to the paragraph.
                if (pr is RenderParagraphValue || pr is RenderParagraphText)
                {
                    string text = string.Empty;
                    Style style;
                    C1Hyperlink hyperlink2;

                    if (pr is RenderParagraphValue)
                    {
                        hyperlink2 = ((RenderParagraphValue)pr).Hyperlink;
                        style = ((RenderParagraphValue)pr).Style;
                        text = ((RenderParagraphValue)pr).Text;
                    }
                    else
                    {
                        hyperlink2 = ((RenderParagraphText)pr).Hyperlink;
                        style = ((RenderParagraphText)pr).Style;
                        text = ((RenderParagraphText)pr).Text;
                    }

                    // pgNo and pgTtl
                    if (pn != null && !String.IsNullOrEmpty(pn.FormatString))
                    {
                        // A numbering format string replaces the item's own text.
                        text = pn.FormatString;
                    }

                    if (!String.IsNullOrEmpty(text))
                    {
                        var ret = TextSplit(docParagraph, text, style, hyperlink2, 0);
                        for (int j = 0; j < ret.Length; j++) _paraBreak = false;
                    }
                }
            }

            _content = prevContent;
        }

        /// <summary>
        /// Adds an empty styled paragraph unless the element is the last item inside a cell,
        /// directly or through ancestors that are each their parent's last child. An empty
        /// paragraph followed by a sibling is always added.
        /// </summary>
        internal override void EmptyParagraphExport(RtfConverter.Elem elem)
        {
            RtfConverter.Elem child = elem;
            while (child != null)
            {
                // Walks upward while the element is its parent's last child; reaching a Cell
                // parent adds nothing.
                if (child.Parent != null && RtfStructureFilter.IsLastChild(child))
                {
                    if (child.Parent.Type == RtfConverter.ElemType.Cell)
                    {
                        return;
                    }
                    child = child.Parent;
                    continue;
                }
                break;
            }
            if (elem != null && elem.Style != null)
            {
                AddEmptyParagraph(_content, elem.Style);
            }
        }

        internal override void RichTextExport(RtfConverter.Elem elem)
        {
            RenderRtf rtf = elem.Object as RenderRtf;
            RichTextExport(rtf.Rtf, rtf.Style, elem.Fragment);
        }

        /// <summary>
        /// Writes an image element. In a header or footer without a fragment the image is added
        /// inline, or skipped on a canvas. Otherwise the fragment is drawn and inserted inline.
        /// </summary>
        internal override void ImageExport(RtfConverter.Elem elem)
        {
            RenderImage ri = elem.Object as RenderImage;
            if (elem.Fragment == null && _headerFooter != null)
            {
                if (!_useCanvas) GetRtfPicture(ri.Image, elem.Object.Style);
                return;
            }

            // get image
            C1Image image = GetFragmentImage(elem.Fragment, new C1.Win.Interop.Point(96, 96));
            if (image == null) return;

            // size of drawn fragment in pixels
            var bounds = GetRenderBounds(elem.Fragment);

            // get size in twips
            int width = (int)Math.Round(20 * bounds.Width);
            int height = (int)Math.Round(20 * bounds.Height);

            // create
            GrapeCity.Documents.Word.Picture pic;
            // Content resolves to a paragraph of the enclosing cell when there is one. A range
            // without a parent object gets a new paragraph and run; otherwise a new run is added
            // in the range.
            var range = Content as GrapeCity.Documents.Word.Range;
            if (range.ParentObject == null)
            {
                pic = range.Paragraphs.Add().GetRange().Runs.Add().GetRange().Pictures.Add(image.GetData().ToArray(), "image/" + image.Format.ToString().ToLower(), width, height);
            }
            else
            {
                pic = range.Runs.Add().GetRange().Pictures.Add(image.GetData().ToArray(), "image/" + image.Format.ToString().ToLower(), width, height);
            }

            // bounds.Width / ratio gives back the fragment height. With bounds 100 by 50 and an
            // element width of 120, the picture becomes 120 by 50.
            float ratio = bounds.Width / bounds.Height;
            pic.Size.Width.Value = GetRtfValue(elem.Bounds.Width, 0);
            pic.Size.Height.Value = bounds.Width / ratio;
        }

        /// <summary>
        /// Draws the element's fragment as a floating picture anchored in _paragraph, positioned
        /// from the offsets and sized to the converted bounds, like GetPictureShape but with no
        /// styling. _paragraph must be set.
        /// </summary>
        internal override void ExportAsImage(RtfConverter.Elem elem)
        {
            // get image
            C1Image image = GetFragmentImage(elem.Fragment, new C1.Win.Interop.Point(96, 96));
            if (image == null) return;

            // size of drawn fragment in pixels
            var bounds = GetRenderBounds(elem.Fragment);

            // get size in twips
            int width = (int)Math.Round(20 * bounds.Width);
            int height = (int)Math.Round(20 * bounds.Height);

            // create
            var pic = _paragraph.GetRange().Runs.Add().GetRange().
                Pictures.Add(image.GetData().ToArray(), "image/"+image.Format.ToString().ToLower(), width, height);

            pic.WrapFormat.Type = WrapType.Square; // NA
            pic.Position.AllowOverlap = true;

            pic.Position.Horizontal.Offset = _left + bounds.Left;
            pic.Position.Vertical.Offset = _top + bounds.Top;

            if (elem.Fragment is RenderPdfFragment)
            { // Pdf coords system
                pic.Position.Horizontal.RelativeTo = ShapeHorizontalRelativePosition.Page;
                pic.Position.Vertical.RelativeTo = ShapeVerticalRelativePosition.TopMarginArea;
            }

            pic.Size.Width.Value = bounds.Width;
            pic.Size.Height.Value = bounds.Height;
        }

        /// <summary>
        /// Creates a group shape the size of the fragment, or of the element when there is none,
        /// anchored in a new run of the range's last paragraph, which becomes _paragraph. The
        /// children are exported into the group with _useCanvas set, then _content is restored.
        /// </summary>
        internal override void CanvasExport(RtfConverter.Elem elem)
        {
            var prevContent = _content;

            var bounds = elem.Fragment != null ? elem.Fragment.Bounds : elem.Bounds;
            var w = GetRtfValue(bounds.Width, 0);
            var h = GetRtfValue(bounds.Height, 0);

            if (_headerFooter != null)
            {
                _content = _headerFooter.Count > 0 ? _headerFooter.Children.Last().GetRange() : _headerFooter.Paragraphs.Add().GetRange();
            }

            // A trailing paragraph is reused; otherwise a new one is added to hold the canvas.
            _paragraph = _content.Last is Paragraph ? _content.Last as Paragraph : _content.Paragraphs.Add();
            var content = _paragraph.GetRange().Runs.Add();

            _content = content.GetRange().GroupShapes.Add(w, h).GetRange();

            _useCanvas = true;
            ChildrenExport(elem);
            _useCanvas = false;

            _content = prevContent;
        }


        #region Table

        /// <summary>
        /// Builds the converted table element into the current range.
        /// </summary>
        internal override void TableExport(RtfConverter.Elem elem)
        {
            CreateTable(elem as RtfConverter.Table, _content);
        }
        #endregion

        /// <summary>
        /// For page header and footer elements, _headerFooter points at the first section's primary
        /// header or footer body while the element and its children are exported. _content and
        /// _headerFooter are restored in a finally block.
        /// </summary>
        internal override void ElemExport(RtfConverter.Elem elem)
        {
            var prevContent = _content;
            var prevHF = _headerFooter;
            if (elem.Type == RtfConverter.ElemType.PageHeader)
            {
                _headerFooter = _doc.Body.Sections.First.Headers[HeaderFooterType.Primary].Body;
            }
            else if (elem.Type == RtfConverter.ElemType.PageFooter)
            {
                _headerFooter = _doc.Body.Sections.First.Footers[HeaderFooterType.Primary].Body;
            }

            try
            {
                base.ElemExport(elem);
            }
            finally
            {
                _content = prevContent;
                _headerFooter = prevHF;
            }
        }

        #endregion

        #region word specific
        /// <summary>
        /// Inside a table cell, returns the range of the cell's last paragraph, adding a paragraph
        /// when there is none; otherwise returns _content.
        /// </summary>
        RangeBase Content
        {
            get
            {
                var rng = _content as GrapeCity.Documents.Word.Range;

                if (rng != null && rng.ParentCell != null)
                {                    
                    GrapeCity.Documents.Word.Paragraph firstPara = null;
                    // The loop keeps overwriting firstPara, so it ends on the last paragraph
                    // child.
                    foreach (var c in rng.ParentCell.Children)
                    {
                        if (c is Paragraph)
                        {
                            firstPara = c as Paragraph;
                        }
                    }
                    if (firstPara == null) firstPara = _content.Paragraphs.Add();
                    return firstPara.GetRange();
                }

                return _content;
            }
        }

        /// <summary>
        /// Adds a styled paragraph with an empty run carrying the style's font.
        /// </summary>
        void AddEmptyParagraph(RangeBase content, Style style)
        {
            var paragraph = content.Paragraphs.Add();
            SetParagraph(style, paragraph);
            SetFontFromStyle(paragraph.GetRange().Runs.Add(string.Empty).Font, style);
        }
        #endregion

        #region table

        /// <summary>
        /// Creates a table with the element's columns and rows, sets row heights, cell widths,
        /// shading and borders, fills the cells through ExportTable and, when the table has no
        /// parent content, follows it with a paragraph with zero spacing.
        /// </summary>
        void CreateTable(RtfConverter.Table t, RangeBase content)
        {
            var table = content.Tables.Add(t.Columns, t.Rows);

            // Set vertical (top) padding for 1st cell, if it has top offset
            var topOffset = t.Children.Count > 0 &&
                      t.Children[0].Children.Count > 0 ?
                      t.Children[0].Children[0].Bounds.Top : 0;

            // Finds the smallest top among the cells' first children, starting from the first
            // cell. If the first cell has no children the start is 0, and no padding is added.
            for (int i = 0; i < t.Children.Count; i++)
            {
                if (t.Children[i].Children.Count > 0)
                {
                    if (t.Children[i].Children[0].Bounds.Top < topOffset)
                        topOffset = t.Children[i].Children[0].Bounds.Top;
                }
            }
            // A positive offset becomes top padding of the first cell, and all cell children move
            // up by it. Tops 4 and 6 give padding 4, new tops 0 and 2, and a first row 4 shorter.
            if (topOffset > 0)
            {
                table.Rows.First.Cells.First.Format.Padding.Top = GetRtfValue(topOffset, 0);

                // set all child elements offsets
                for (int i = 0; i < t.Children.Count; i++)
                {
                    for (int j = 0; j < t.Children[i].Children.Count; j++)
                    {
                        RtfStructureFilter.Offset(t.Children[i].Children[j], 0, -topOffset);
                    }
                }
                t.RowHeights[0] -= topOffset;
            }

            for (int i = 0; i < t.Rows; i++)
            {
                var style = t.Style;
                // Each row gets its converted height and uses its own style when it has one, else
                // the table style.
                table.Rows[i].Format.Height = GetRtfValue(t.RowHeights[i], 0);
                if (t.RowStyles[i] != null)
                {
                    style = t.RowStyles[i];
                }

                for (int j = 0; j < t.Columns; j++)
                {
                    var f = table.Rows[i].Cells[j].Format;
                    f.PreferredWidth.Type = PreferredWidthType.Points;
                    // Cell widths are fixed in points from the column widths.
                    f.PreferredWidth.Value = GetRtfValue(t.ColumnWidths[j], 0);

                    // background and border
                    SetFillingPattern(f.Shading, style);
                    // SetBorders keeps the thicker of any existing and new line on each side.
                    SetBorders(f.Borders, style);
                }
            }

            Style cs = t.Style;

            // content
            ExportTable(t, table);

            // table positioning
            if (table.ParentContent == null)
            {
                // The added paragraph gets zero line spacing and no space after.
                var newpara = table.GetRange().Paragraphs.Insert(InsertLocation.AfterContent); 
                
                // ---------------------------------------------
                // adjust pragraph settings configured with CSS
                newpara.Format.Spacing.LineSpacing = 0;
                newpara.Format.Spacing.SpaceAfter = 0;
            }
        }

        /// <summary>
        /// Fills table cells from the converted element. Children are stored row by row: with 3
        /// columns, cell (1, 2) is child 5. When row and col are given, the nested element's cells
        /// are all written into that single host cell.
        /// </summary>
        void ExportTable(RtfConverter.Table t, Table table, int row = -1, int col = -1)
        {
            bool isSubTable = row != -1 && col != -1;
            // A nested table grows the host row to at least a quarter of its height plus the
            // nested row heights. Host height 40 with nested rows 20 and 25 gives 10 + 45 = 55.
            float height = isSubTable ? table.Rows[row].Format.Height / 4 : 0;
            for (int i = 0; i < t.Rows; i++)
            {
                if (isSubTable)
                {
                    height += GetRtfValue(t.RowHeights[i], 0);
                }
                for (int j = 0; j < t.Columns; j++)
                {
                    var prevContent = _content;
                    var cell = (RtfConverter.Cell)t.Children[i * t.Columns + j];
                    if (!isSubTable)
                    {
                        // grid span
                        if (cell.RowSpan > 1 || cell.ColSpan > 1)
                        {
                            // Only ColSpan is applied, as a grid span, when a cell spans rows or
                            // columns.
                            table[i, j].Format.GridSpan = (uint)cell.ColSpan;
                        }
                    }

                    _content = isSubTable ? table[row, col].GetRange() : table[i, j].GetRange();
                    for (int k = 0; k < cell.Children.Count; k++)
                    {
                        RtfConverter.Elem child = cell.Children[k];
                        if (child is RtfConverter.Table)
                        {
                            // Decor tables become real nested tables; other nested tables are
                            // flattened into the host cell.
                            if (((RtfConverter.Table)child).Decor)
                            {
                                CreateTable(child as RtfConverter.Table, _content);
                            }
                            else
                            {
                                ExportTable(child as RtfConverter.Table, table, i, j);
                            }
                        }
                        else
                        {
                            ElemExport(child);
                        }
                    }
                    // exit canvas
                    _useCanvas = false;

                    // Each cell starts outside canvas mode and with the range that was current
                    // before it.
                    _content = prevContent;
                }
            }
            if (isSubTable)
            {
                table.Rows[row].Format.Height = Math.Max(height, table.Rows[row].Format.Height);
            }
        }
        #endregion

        #region shapes / common

        /// <summary>
        /// Applies the back colour, then the shape fill colour, each falling back to its brush. A
        /// non-transparent shape fill replaces the back colour, and a background image is set last.
        /// </summary>
        static void FillShape(Shape shape, Style style)
        {
            if (shape != null)
            {
                FillShape(shape, style.BackColor, style.Brush);
                FillShape(shape, style.ShapeFillColor, style.ShapeFillBrush);
                if (style.BackgroundImage != null)
                {
                    shape.Title = style.BackgroundImageName;
                    shape.Fill.ImageFill.SetImage(style.BackgroundImage.Data, style.BackgroundImage.Format.ToString());
                }
            }
        }

        /// <summary>
        /// A transparent colour falls back to the brush colour. A still-transparent result leaves
        /// the fill unchanged, and partial alpha becomes a 16.16 transparency value.
        /// </summary>
        static void FillShape(Shape shape, Color color, C1Brush brush)
        {
            if (IsColorTransparent(color) && brush != null)
            {
                color = StructureFilter.BrushToColor(brush);
            }
            if (!IsColorTransparent(color))
            {
                shape.Fill.Type = FillType.FillSolid;
                shape.Fill.SolidFill.RGB = color;
                if (color.A < 255)
                {
                    shape.Fill.SolidFill.Transparency = 65536 * color.A / 255; // 16.16 format
                }
            }
        }
        #endregion
        /// <summary>
        /// Gets a styled paragraph for the element. Outside a canvas, its indents come from the
        /// element's left and right offsets plus padding, its space before is raised to the top
        /// offset, and borders are added. Vertical writing modes set the text flow.
        /// </summary>
        Paragraph CreateParagraph(RtfConverter.Elem elem, bool inside = false)
        {
            Style style = elem.Object.Style;
            Paragraph ret = GetParagraph(style, false, inside);

            if (!_useCanvas)
            {
                // Indents (left and right)
                ret.Format.Indentation.LeftIndent = GetRtfValue(elem.Bounds.Left + style.Padding.Left, 0);
                double right = RtfStructureFilter.GetRightOffset(elem);
                ret.Format.Indentation.RightIndent = GetRtfValue(right + style.Padding.Right, 0);

                // Spacings (top and bottom)
                double top = RtfStructureFilter.GetTopOffset(elem);
                // The larger of the existing space and the element's top offset wins.
                if (top > 0)
                {
                    ret.Format.Spacing.SpaceBefore = (float)Math.Max(ret.Format.Spacing.SpaceBefore, GetRtfValue(top, 0));
                    ret.Format.Spacing.SpaceBeforeAuto = false;
                }

                // Borders
                SetBorders(ret.Format.Borders, style);
            }

            // Rotation
            switch (style.WritingMode)
            {
                case WritingMode.VerticalRightToLeft:
                    ret.Format.TextFlowDirection = TextFlowDirection.TopToBottomRightToLeft;
                    break;
                case WritingMode.VerticalLeftToRight:
                    ret.Format.TextFlowDirection = TextFlowDirection.BottomToTopLeftToRight;
                    break;
            }

            // Filling
            SetFillingPattern(ret.Format.Shading, style, _useCanvas);

            // On a canvas the shading is skipped, so the paragraph does not repeat the fill
            // already given to its text-box shape.
            return ret;
        }
    }
}
