/*
 * Converts a rendered, paginated document into an RTF or DOCX word-processing document, page by
 * page. CoreExport sets the document info and page geometry for each page in the requested range
 * and then takes one of two paths. When the Paged property is false, it runs the page through
 * RtfConverter and walks the element tree through the RtfStructureFilter overrides for tables,
 * canvases, headers and footers. When Paged is true, it walks the page's render fragments through
 * ObjectExport, which dispatches on the render object type. Both paths write into whatever
 * _content points at, and most methods swap _content, _paragraph, _left/_top or _headerFooter for
 * nested objects and restore them afterwards. A separate static path, RichTextMerge, copies parsed
 * RTF into a range of the referenced Word library.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using C1.ElbeLio;
using C1.ElbeLio.Objects;
using C1.ElbeLio.Canvas;
using Rect = C1.Win.Interop.Rect;
using Font = System.Drawing.Font;
using PolygonEditMode = C1.Win.Document.StretchEnum;
using Word = GrapeCity.Documents.Word;

namespace C1.Win.Document.Export
{
	/// <summary>
	/// Export to RTF or DOCX formats.
	/// </summary>
	public class RtfFilter : RtfStructureFilter
	{
		#region Members
		// document
		ElbeLioDocument _doc = null;
		// page
		C1Page _page = null;
		// current page point
		int _left = 0;
		/// <summary>
		/// _left and _top are the offset added to every shape rectangle. CoreExport sets them to
		/// the negated page margins, scaled by 20 and rounded. AreaExport and SectionExport move
		/// them to a child's origin and restore them when they finish.
		/// </summary>
		int _top = 0;
		/// <summary>
		/// Half the outline width of the last shape that SetFragmentShape gave a border. AreaExport
		/// adds these to the new origin once and then zeroes them, so child content starts inside
		/// the drawn line.
		/// </summary>
		int _deltaLeft = 0;
		int _deltaTop = 0;
		// current rtf object being drawn
		RtfParagraph _paragraph = null;
		/// <summary>
		/// Container that every export method adds to. It starts as the document and is swapped for
		/// sections, cells, text boxes and hyperlinks, and each method restores the previous
		/// container when it is done.
		/// </summary>
		IRtfContent _content = null;
		// objects rendered
		Dictionary<RenderObject, int> _already = null;
		// fragments for canvas export
		List<RenderFragment> _alCanvas = null;
		Dictionary<int, int> _pages;
		// render object and fragment last rendered
		RenderObject _roLast = null;
		/// <summary>
		/// True while converter elements are exported inside a drawing canvas. TextExport,
		/// ParagraphExport and CreateShapeIfNecessary then wrap content in text boxes placed by
		/// element bounds, and CreateParagraph skips indents and borders.
		/// </summary>
		bool _useCanvas = false;
		/// <summary>
		/// Set when a paragraph's text ended with an empty piece after real text. The next
		/// GetRtfParagraph(RenderObject) call then starts a new paragraph instead of merging into
		/// _paragraph.
		/// </summary>
		bool _paraBreak;
		/// <summary>
		/// Once a page has produced an object that fell through to the picture/canvas branch of
		/// ObjectExport, centered objects on that page are no longer taken as watermarks.
		/// CoreExport clears the flag at each page break.
		/// </summary>
		bool _wasWatermark;
		/// <summary>
		/// Content index at which TextExport inserts a single text piece into a merged paragraph. A
		/// value of -1 turns off both the tab-stop merging in GetRtfParagraph and that insertion.
		/// </summary>
		int _paraTab = 0;

		/// <summary>
		/// Header or footer being filled while ElemExport handles a page header or footer element.
		/// When it is set, TextExport adds paragraphs to it, ChildrenExport draws children on a
		/// canvas in it, and TableExport moves it into _content.
		/// </summary>
		RtfHeaderFooter _headerFooter = null;
		#endregion

		#region IFilter

		/// <summary>
		/// Standard method overridden from ExportFilter.
		/// </summary>
		internal override void InternalExport(IExecutionContext context)
		{
			// The whole document is built in memory first and only then written to the main
			// stream, in the format that CoreExport picked.
			var fileFormat = CoreExport();

			// save
			_doc.Save(GetMainStream(), fileFormat);
		}

		#endregion

		#region convert

		/// <summary>
		/// Builds _doc from the selected pages and returns the save format: OpenXml for DOCX, Rtf
		/// otherwise. The per-export tables and the document are recreated first, so every call
		/// starts from an empty document.
		/// </summary>
		internal FileFormat CoreExport()
		{
			// This local flag is the inverse of the Paged property. True selects the RtfConverter
			// element path and leaves page size and margins to PageSettings when those exist.
			// False exports raw fragments and takes margins, and a size that differs enough, from
			// each page.
			bool paged = !Paged;

			// initialize: c1document
			_content = _doc = new ElbeLioDocument();

			C1Document rd = Document;

			// initialize: arrays
			_already = new Dictionary<RenderObject, int>();
			_pages = new Dictionary<int, int>();
			_alCanvas = new List<RenderFragment>();
			// _roLast feeds the page-break choice below, so clearing it keeps an object from an
			// earlier run out of that choice.
			_roLast = null;

			// flag for first page
			bool first = true;

			// set document info
			IC1WordInfo info = _doc.Info;
			// Operator gets a default here and is overwritten whenever document info is available.
			info.Operator = "GrapeCity C1FlexReport";
			// Info set on the filter takes precedence over the info carried by the document.
			DocumentInfo docInfo = DocumentInfo != null ? DocumentInfo : Document.DocumentInfo;
			if (docInfo != null)
			{
				info.Title = docInfo.Title;
				info.Author = docInfo.Author;
				info.Subject = docInfo.Subject;
				info.Keywords = docInfo.Keywords;
				info.Manager = docInfo.Manager;
				info.Operator = docInfo.Operator;
				info.Company = docInfo.Company;
				info.Comment = docInfo.Comment;
				// DateTime.MinValue stands for no revision time, so in that case the new document
				// keeps its own value.
				if (docInfo.RevisionTime != DateTime.MinValue)
					info.RevisionTime = docInfo.RevisionTime;
			}

			// set print settings
			SetPrintSettings(_doc.MainSection, PageSettings);

			// export rendered document
			var range = Range;
			// With an inverted range, pages are visited from last to first; with 5 pages, i = 0
			// gives index 4. Pages outside the range are skipped by their page number, not by
			// their index.
			for (int i = 0; i < Pages.Count; i++)
			{
				// skip if out of specified range of pages
				var index = range != null && range.Inverted
					? Pages.Count - i - 1
					: i;
				_page = Pages[index];
				if (range != null && !range.Contains(_page.PageNo))
					continue;

				// set page size
				var size = new SizeF(GetRtfValue(_page.FullWidth, 0), GetRtfValue(_page.FullHeight, 0));
				if (!paged)
				{
					// Only a difference of more than 25 in either dimension changes the page size,
					// so small differences between pages keep the current size. A width of 612
					// against 595 keeps it; 612 against 842 changes it. Setting first then skips
					// the explicit page break for this page.
					if (Math.Abs(size.Width - _doc.PageSize.Width) > 25 || Math.Abs(size.Height - _doc.PageSize.Height) > 25)
					{
						_doc.PageSize = size;
						first = true;
					}
				}

				// set page margins
				var margin = _page.Margins;
				float left = GetRtfValue(margin.Left, 0);
				float top = GetRtfValue(margin.Top, 0);
				float right = GetRtfValue(margin.Right, 0);
				float bottom = GetRtfValue(margin.Bottom, 0);
				if (!paged)
				{
					// set margins
					_doc.LeftMargin = left;
					_doc.TopMargin = top;
					_doc.RightMargin = right;
					_doc.BottomMargin = bottom;
				}
				else
				{
					// if page settings are specified then use them, 
					// otherwise use page size/margins of rendered page
					if (PageSettings == null)
					{
						// Each rendered page sets size and margins only when no page settings
						// exist. Otherwise the values applied once by SetPrintSettings stay for
						// every page.
						_doc.PageSize = size;
						_doc.LeftMargin = left;
						_doc.TopMargin = top;
						_doc.RightMargin = right;
						_doc.BottomMargin = bottom;
					}
				}
				//
				_left = -(int)Math.Round((20 * left));
				_top = -(int)Math.Round((20 * top));

				// set new page point
				var cvs = _doc.CurrentCanvas;

				// check if we need break line
				if (!first)
				{
					// Every page after the first starts with a page break. If the last exported
					// object was a RenderPdf with a loaded document, PageBreak gets true when the
					// first PDF page's height is within 5 of this page's height. In Word 2007
					// compatible shapes mode on the fragment path, PageBreak(false) is used
					// instead.
					var pdf = _roLast as RenderPdf;
					if (!(!paged && _doc.ShapesWord2007Compatible) && pdf != null && pdf.Doc != null)
					{
						var pgs = pdf.Doc.Pages;
						_doc.PageBreak(Math.Abs(size.Height - pgs[0].Size.Height) < 5);
					}
					else
						_doc.PageBreak(false);
					// A new page may carry its own watermark, so watermark detection in
					// ObjectExport is armed again.
					_wasWatermark = false;
				}

				// Filters.Paged: export new fragments
				if (paged)
				{
					// RtfConverter turns the page into an element tree that ElemExport dispatches
					// to the overrides in the new-fragments region. When the root has no object
					// and its only child is a RenderPdf, the page size is applied even if page
					// settings exist.
					var conv = RtfConverter.Convert(this, _page);

					// check special case
					if (conv.Root.Object == null && conv.Root.Children.Count == 1 && conv.Root.Children[0].Object is RenderPdf)
						_doc.PageSize = size;

					AddParentWrappers(conv.Root);
					ElemExport(conv.Root);
				}
				else
				{
					// for all objects (not descendands)
					foreach (RenderFragment f in _page.Fragments)
						ObjectExport(f);
				}

				first = false;
			}

			// The compatibility flag is copied to the document only after all pages are exported.
			// The page-break test above therefore reads the new document's own value, not this
			// filter's setting.
			_doc.ShapesWord2007Compatible = ShapesWord2007Compatible;

			// for OOXML
			return OpenXml
				? FileFormat.OpenXml
				: FileFormat.Rtf;
		}

		/// <summary>
		/// Converts a 96 DPI pixel count by way of twips with Unit.Convert. ImageExport uses it for
		/// a bitmap's natural size when there are no bounds.
		/// </summary>
		static float GetPixelValue(double value)
		{
			return (float)Unit.Convert(Utils.ToTwips(value, 96), UnitTypeEnum.Twip, 96);
		}

		/// <summary>
		/// Converts a value in the given unit with Unit.Convert at 96 DPI. CanvasExport uses it
		/// with UnitTypeEnum.Document.
		/// </summary>
		static float GetUnitValue(UnitTypeEnum unitType, double value)
		{
			return (float)Unit.Convert(value, unitType, 96);
		}

		/// <summary>
		/// Returns the Unit in points, or the default when the Unit's string form is null, which is
		/// how an unset position part or page setting is recognized here.
		/// </summary>
		static float GetUnitValue(Unit unit, double defaultValue)
		{
			if ((string)unit != null)
				return (float)unit.Convert(UnitTypeEnum.Point);
			return (float)defaultValue;
		}

		/// <summary>
		/// Fragment bounds converted with GetRtfValue. A missing fragment gives RectangleF.Empty,
		/// which callers test with IsEmpty before falling back to other sizes.
		/// </summary>
		RectangleF GetRenderBounds(RenderFragment rf)
		{
			if (rf == null) return RectangleF.Empty;
			var rect = rf.Bounds;
			float x = GetRtfValue(rect.Left, 0);
			float y = GetRtfValue(rect.Top, 0);
			float w = GetRtfValue(rect.Width, 0);
			float h = GetRtfValue(rect.Height, 0);
			return new RectangleF(x, y, w, h);
		}

		// HACK
		RectangleF GetRenderBounds(C1Position position)
		{
			// Position parts are read in points through GetUnitValue, while the fragment overload
			// uses GetRtfValue. A missing part counts as 0.
			if (position == null) return RectangleF.Empty;
			float x = GetUnitValue(position.X, 0);
			float y = GetUnitValue(position.Y, 0);
			float w = GetUnitValue(position.Width, 0);
			float h = GetUnitValue(position.Height, 0);
			return new RectangleF(x, y, w, h);
		}

		/// <summary>
		/// A fragment, when given, wins over the object's declared position. An object without a
		/// C1Position gives an empty rectangle.
		/// </summary>
		RectangleF GetRenderBounds(RenderObject ro, RenderFragment rf = null)
		{
			if (rf != null)
				return GetRenderBounds(rf);
			if (ro != null)
				return GetRenderBounds(ro.Position as C1Position);
			return RectangleF.Empty;
		}

		/// <summary>
		/// Counts the items of a container other than bookmarks, so a section holding only bookmark
		/// markers counts as empty. AreaExport uses this to decide whether a new section is needed.
		/// A null container gives 0.
		/// </summary>
		static int GetRealCount(IRtfContent content)
		{
			int n = 0;
			if (content != null)
			{
				foreach (var item in content)
					if (!(item is RtfBookmark))
						n++;
			}

			return n;
		}

		/// <summary>
		/// Resolves the remaining bracket tokens in place as plain text. TextSplit has already
		/// turned [PageNo], [PageCount] and [PrintedDateTime] into markers before calling, so the
		/// work here is mainly [Page], [Pages] and [GeneratedDateTime].
		/// </summary>
		void TextReplaces(StringBuilder sb, C1Hyperlink link)
		{
			var page = _page.PageIndex;
			var pageno = _page.PageNo;
			var pagecount = _page.PageCount;

			// hyperlink properties
			if (link != null)
			{
				// Target
				int targetPage = -1;
				var target = link.LinkTarget as C1LinkTarget;
				if (targetPage != -1)
					sb.Replace("[HyperlinkPageNo]", targetPage.ToString());
			}

			// {Page} & {Pages}
			int p = sb.Length;
			const string rpg = "[Page]";
			const string rpgs = "[Pages]";
			sb.Replace(rpgs, pagecount.ToString());
			sb.Replace(rpg, pageno.ToString());
			if (p != sb.Length)
			{
				sb.Replace(" & ", string.Empty);
				sb.Replace("&", string.Empty);
				sb.Replace("\"", string.Empty);
			}

			// others
			const string pgn = "[PageNo]";
			const string pgc = "[PageCount]";
			// [PageNo] and [PageCount] are normally gone already, because TextSplit turned them
			// into field markers before calling here.
			sb.Replace(pgn, pageno.ToString());
			sb.Replace(pgc, pagecount.ToString());
			// The generated date and time become fixed text from the clock at export time.
			// [PrintedDateTime] instead becomes date and time fields in TextSplit.
			sb.Replace("[GeneratedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
			sb.Replace("[PrintedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
		}

		/// <summary>
		/// Turns text into RTF pieces: plain runs, page, page-count, date and time fields, and line
		/// breaks. Tokens are first rewritten to the control characters 1 to 4 and line ends to CR,
		/// then one scan emits a piece for each. On page 3 of 9, Page [PageNo] of [PageCount]
		/// yields the run "Page ", a page field showing 3, the run " of ", and a page-count field
		/// showing 9.
		/// </summary>
		RtfObject[] TextSplit(string text, Style style, C1Hyperlink link, double width)
		{
			var page = _page.PageIndex;
			// The page field's cached value is PageIndex + 1, so index 0 shows 1.
			var pageno = 1 + page;
			var pagecount = _page.PageCount;

			// build formatted text
			var sb = new StringBuilder(text);
			// Tabs become eight spaces, so text never produces tab characters or tab stops of its
			// own.
			sb.Replace("\t", new string(' ', 8));
			// The full newline is replaced before a lone LF. The other order would turn CR LF into
			// two carriage returns and so into two RtfLineBreak pieces.
			sb.Replace(Environment.NewLine, "\r");
			sb.Replace('\n', '\r');
			// The tail of a string expression, a quote followed by & [Page] or & [Pages],
			// collapses to a marker that also consumes the closing quote. What remains of the
			// expression is left for the cleanup in TextReplaces.
			sb.Replace("\" & [Page]", "\x01");
			sb.Replace("\" & [Pages]", "\x02");
			// {Page} and {Pages} become fields only for text with width 0 or text written into a
			// header or footer. Elsewhere they stay as literal text.
			if (width == 0 || _headerFooter != null)
			{
				sb.Replace("{Page}", "\x01");
				sb.Replace("{Pages}", "\x02");
			}
			const string rpgn = "[PageNo]";
			const string rpgc = "[PageCount]";
			const string gdt = "[PrintedDateTime]";
			// The printed date-time token becomes a date marker, a space and a time marker, which
			// gives two fields separated by a space.
			sb.Replace(gdt, "\x03 \x04");
			sb.Replace(rpgc, "\x02");
			sb.Replace(rpgn, "\x01");
			// TextReplaces runs after the markers are placed, so its quote and ampersand cleanup
			// also acts on the text around them.
			TextReplaces(sb, link);

			// split the text
			var sbsplit = new StringBuilder();
			var resultlist = new List<RtfObject>();

			// 
			for (int i = 0; i < sb.Length; i++)
			{
				// text
				if (sbsplit.Length > 0 && sb[i] < 32)
				{
					// Any control character closes the pending run first. This includes characters
					// not handled below, which then start the next run.
					var str = GetRtfText(sbsplit.ToString(), style, width);
					resultlist.Add(str);
					sbsplit.Remove(0, sbsplit.Length);
				}

				switch (sb[i])
				{
					// {Page}
					case '\x01':
						// ValueText is the value computed at export time for this page and is
						// stored as the field's displayed text.
						var pageField = new RtfPageField() { ValueText = pageno.ToString() };
						resultlist.Add(pageField);
						break;
					// {Pages}
					case '\x02':
						var pagesField = new RtfNumPagesField() { ValueText = pagecount.ToString() };
						resultlist.Add(pagesField);
						break;
					// [PrintedDate], [GeneraetedDate]
					case '\x03':
						var tdField = new RtfDateField() { ValueText = DateTime.Now.ToShortDateString() };
						resultlist.Add(tdField);
						break;
					// [PrintedTime], [GeneraetedTime]
					case '\x04':
						var ttField = new RtfTimeField() { ValueText = DateTime.Now.ToShortTimeString() };
						resultlist.Add(ttField);
						break;
					// break
					case '\r':
						var br = new RtfLineBreak();
						resultlist.Add(br);
						break;
					// other
					default:
						sbsplit.Append(sb[i]);
						break;
				}
			}
			// Text after the last marker becomes the final run. Empty input yields an empty array.
			if (sbsplit.Length > 0)
			{
				var str = GetRtfText(sbsplit.ToString(), style, width);
				resultlist.Add(str);
			}

			//
			return resultlist.ToArray();
		}

		/// <summary>
		/// Builds one styled run. Without a style, the run uses the document's current font. With a
		/// style, colors are copied only when not fully transparent, and the background goes on the
		/// run only for width 0, which callers pass for text outside a sized text box.
		/// </summary>
		RtfString GetRtfText(string text, Style style, double width)
		{
			// text font
			var font = style == null ? (Font)_doc.CurrentFont : GetFontByStyle(style);
			var rtfText = new RtfString(text, font);

			// special if style specified
			if (style != null)
			{
				// foreground color
				if (style.ForeColor.A > 0)
					rtfText.ForeColor = style.ForeColor;

				// background color or brush
				if (width == 0 && style.BackColor.A > 0)
					rtfText.BackColor = style.BackColor;
				else
					if (width == 0 && style.Brush != null)
						rtfText.BackColor = BrushToColor(style.Brush);

				// text position
				switch (style.TextPosition)
				{
					case TextPositionEnum.Subscript: rtfText.Subscript = true; break;
					case TextPositionEnum.Superscript: rtfText.Superscript = true; break;
					case TextPositionEnum.Normal: break;
				}

				// font fit modes
				switch (style.TextFitMode)
				{
					// Fit modes need the target width. With width 0, the measured result depends
					// on how ElbeLioDocument handles a zero width.
					case TextFitMode.AutoFontSize:
						// AutoFontSize replaces the run's font with one measured to fit the width.
						// AutoCharSpacing keeps the font and sets a character expansion instead.
						rtfText.Font = ElbeLioDocument.MeasureFontSize(text, font, width);
						break;
					case TextFitMode.AutoCharSpacing:
						float expand = ElbeLioDocument.MeasureExpand(text, font, width);
						rtfText.Expand = expand;
						break;
				}
			}

			//
			return rtfText;
		}

		/// <summary>
		/// Gives a run a single-line border only when all four sides of the style have the same
		/// positive width, using the left side's color. Widths 1,1,1,1 border the run; 1,1,1,0 give
		/// no run border at all.
		/// </summary>
		void SetTextBorder(RtfString str, Style style)
		{
			if (style == null || style.Borders == null)
				return;
			var line = style.Borders.Left;
			if (line == null)
				return;
			if (line.Width == style.Borders.Top.Width &&
				line.Width == style.Borders.Right.Width &&
				line.Width == style.Borders.Bottom.Width)
			{
				if (line.Width <= 0) return;
				str.BorderColor = line.Color;
				str.BorderStyle = RtfBorderStyle.Single;
				str.BorderWidth = GetRtfValue(line.Width, 1);
			}
		}

		/// <summary>
		/// Applies page settings to a section, reading each value in points; unset values become 0.
		/// CoreExport calls this once before the page loop, so these values stand for every page
		/// unless a page branch overrides them.
		/// </summary>
		void SetPrintSettings(RtfSection section, C1PageSettings ps)
		{
			// is exist
			if (ps == null) return;

			// page size
			float width = GetUnitValue(ps.Width, 0);
			float height = GetUnitValue(ps.Height, 0);
			var size = new SizeF(width, height);
			section.PageSize = size;

			// page margins
			section.LeftMargin = GetUnitValue(ps.LeftMargin, 0);
			section.TopMargin = GetUnitValue(ps.TopMargin, 0);
			section.RightMargin = GetUnitValue(ps.RightMargin, 0);
			section.BottomMargin = GetUnitValue(ps.BottomMargin, 0);
		}

		/// <summary>
		/// get rtf paragraph.
		/// </summary>
		RtfParagraph GetRtfParagraph(RenderObject ro, bool box = false)
		{
			// Either reuses _paragraph, so objects on the same row share one paragraph, or creates
			// a paragraph from the object's style and appends it to _content. Reuse happens while
			// _paragraph is set and no break is pending. Only the new-paragraph branch clears
			// _paraBreak.
			RtfParagraph rtfPara;
			bool merged = false;
			if (_paragraph != null && !_paraBreak)
			{
				// Merging applies this object's style on top of the existing paragraph, so later
				// objects can override font and alignment. Spacing only grows.
				rtfPara = GetRtfParagraph(ro.Style, _paragraph, box);

				// set position
				merged = true;
			}
			else
			{
				rtfPara = GetRtfParagraph(ro.Style, box);

				// add to document content
				_content.Add(rtfPara);
				_paraBreak = false;
			}

			// check for rendering hyperlink
			if (ro.Hyperlink != null)
			{
				// get hyperlink attrs
				var ha = GetHyperlinkAttrs(ro.Style, ro.Hyperlink.State);
				if (ha != null)
				{
					foreach (var item in rtfPara.Content)
						if (item is RtfString)
							((RtfString)item).ForeColor = ha.ForeColor;
					if (ha.Underline.Value && !rtfPara.Font.Underline)
						rtfPara.Font = new Font(rtfPara.Font, FontStyle.Underline);
				}
			}

			//
			if (ro.Position is C1Position)
			{
				// The object's X sets indents. With merging enabled it becomes a tab stop and a
				// tab run is inserted; otherwise the smallest positive X becomes the left indent.
				var pos = (ro.Position as C1Position);
				float left = GetUnitValue(pos.X, 0);
				// The tab goes before the first tab run found from index i, where i is the first
				// existing tab stop beyond X, or at the end when X is past every stop. _paraTab
				// then points just after it for TextExport. A paragraph with one run and no stops,
				// at X = 144, gets stops [144], content [run, tab] and _paraTab = 2.
				if (merged && _paraTab != -1)
				{
					var tabIndents = new List<float>(rtfPara.TabIndents);
					int insertIndex = rtfPara.Content.Count;
					for (int i = 0; i < tabIndents.Count; i++)
					{
						if (left < tabIndents[i])
						{
							for (int j = i; j < rtfPara.Content.Count; j++)
							{
								var str = rtfPara.Content[j] as RtfString;
								if (str != null && str.Text.Equals("\t"))
								{
									insertIndex = j;
									break;
								}
							}

							break;
						}
					}
					tabIndents.Add(left);
					rtfPara.Content.Insert(insertIndex, new RtfString("\t"));
					rtfPara.TabIndents = tabIndents.ToArray();

					_paraTab = insertIndex + 1;
				}
				else if (left > 0)
				{
					// An indent that is already set is only ever lowered, so the leftmost object
					// decides. Indents 72 then 36 give 36, and 36 then 72 keep 36.
					if (rtfPara.LeftIndent == 0 || left < rtfPara.LeftIndent)
						rtfPara.LeftIndent = left;
				}
				// Height only grows, so the paragraph is as tall as the tallest object merged into
				// it.
				float height = GetUnitValue(pos.Height, 0);
				if (height > rtfPara.Height)
					rtfPara.Height = height;
			}

			//
			return rtfPara;
		}

		/// <summary>
		/// Creates a paragraph owned by the current container item and applies the style to it.
		/// Callers add it to content themselves.
		/// </summary>
		RtfParagraph GetRtfParagraph(Style style, bool box = false)
		{
			// set current paragraph
			var rtfPara = new RtfParagraph(_content.Current);

			// set properties
			return GetRtfParagraph(style, rtfPara, box);
		}

		/// <summary>
		/// Applies a style to a paragraph; a null style leaves it untouched. Vertical writing modes
		/// set the text flow and mark the font as vertical. A rotation of 90 or 270, within 0.5,
		/// later overrides that flow.
		/// </summary>
		RtfParagraph GetRtfParagraph(Style style, RtfParagraph paragraph, bool box = false)
		{
			if (style == null)
				return paragraph;


			// Style.WritingMode property uses for set flow direction
			bool vert = false;
			switch (style.WritingMode)
			{
				case WritingMode.VerticalRightToLeft:
					paragraph.TextFlow = RtfTextFlow.TopToBottom;
					vert = true;
					break;
				case WritingMode.VerticalLeftToRight:
					paragraph.TextFlow = RtfTextFlow.BottomToTop;
					vert = true;
					break;
			}

			var font = GetFontByStyle(style);
			// The font is replaced only when it differs. Its size is truncated to whole units with
			// a minimum of 1, so 10.5 becomes 10 and 0.5 becomes 1.
			if (font != null && !font.Equals(paragraph.Font))
			{
				int size = (int)font.Size;
				paragraph.Font = new Font(font.FontFamily, Math.Max(size, 1), font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont | vert);
			}

			// set paragraph properties
			switch (style.TextAlignHorz)
			{
				// Near keeps the paragraph's previous alignment, which matters when the style is
				// merged into an existing paragraph.
				case AlignHorzEnum.Center: paragraph.Alignment = RtfHorizontalAlignment.Center; break;
				case AlignHorzEnum.Far: paragraph.Alignment = RtfHorizontalAlignment.Right; break;
				case AlignHorzEnum.Justify:
				case AlignHorzEnum.JustifyChars: paragraph.Alignment = RtfHorizontalAlignment.Justify; break;
				case AlignHorzEnum.Near: break;
			}
			// The text indent becomes the first-line indent, with the current value passed as
			// GetRtfValue's default.
			paragraph.FirstLineIndent = GetRtfValue(style.TextIndent, paragraph.FirstLineIndent);
			// HAKC: URS-1301, BigLineSpecing-Test2-test1,2
			// The line spacing is a percentage, taken as twips (the reports' unit, 100% giving at least
			// 5 pt), not as the document's units (100 DIPs would give at least 75 pt a line).
			paragraph.SpaceBetweenLines = GetRtfValue(UnitTypeEnum.Twip, style.LineSpacing, paragraph.SpaceBetweenLines);

			// set spacing
			double spt = style.Spacing.Top;
			// Spacing takes the larger of the current and new values, while padding below is added
			// on top. Spacing 6 on a paragraph already at 8 keeps 8, and a top padding of 2 then
			// makes 10.
			if (spt > 0)
				paragraph.SpacesBefore = (float)Math.Max(paragraph.SpacesBefore, GetRtfValue(spt, 0));

			double spb = style.Spacing.Bottom;
			if (spb > 0)
				paragraph.SpacesAfter = (float)Math.Max(paragraph.SpacesAfter, GetRtfValue(spb, 0));

			// padding
			if (style.Padding.Top > 0) paragraph.SpacesBefore += GetRtfValue(style.Padding.Top, 0);
			if (style.Padding.Left > 0) paragraph.LeftIndent += GetRtfValue(style.Padding.Left, 0);
			if (style.Padding.Right > 0) paragraph.RightIndent += GetRtfValue(style.Padding.Right, 0);
			if (style.Padding.Bottom > 0) paragraph.SpacesAfter += GetRtfValue(style.Padding.Bottom, 0);

			// foreground color
			if (!RtfColor.IsTransparent(style.ForeColor))
				paragraph.ForeColor = style.ForeColor;

			// fillings
			SetFillingPattern(paragraph, style, box);

			// flow direction
			if (style.Rotation != 0)
			{
				if (Math.Abs(style.Rotation - 90) < 0.5f)
					paragraph.TextFlow = RtfTextFlow.TopToBottom;
				if (Math.Abs(style.Rotation - 270) < 0.5f)
					paragraph.TextFlow = RtfTextFlow.BottomToTop;
			}

			// wrap property
			paragraph.WordWrap = style.WordWrap;

			//
			return paragraph;
		}

		/// <summary>
		/// Builds or reuses the object's paragraph. Inside a table cell, it moves the cell's fills
		/// onto an unfilled paragraph and sets the cell's content alignment from the style's
		/// vertical alignment and the paragraph's horizontal one. Justified or undefined horizontal
		/// alignment counts as left, and any vertical value other than Center or Bottom counts as
		/// top.
		/// </summary>
		RtfParagraph GetRtfParagraph(RtfCell cell, RenderObject ro, bool box = false)
		{
			var paragraph = GetRtfParagraph(ro, box);

			// vertical align
			AlignVertEnum valign = ro.Style.TextAlignVert;
			if (cell != null)
			{
				// transfert filling
				// HACK: dirty tricks of RTF
				if (cell.BackFilling.A > 0)
					if (paragraph.BackFilling.A == 0)
						paragraph.BackFilling = cell.BackFilling;
				if (cell.ForeFilling.A > 0)
					if (paragraph.ForeFilling.A == 0)
						paragraph.ForeFilling = cell.ForeFilling;

				// set align
				switch (valign)
				{
					case AlignVertEnum.Center:
						switch (paragraph.Alignment)
						{
							default:
								cell.Alignment = ContentAlignment.MiddleLeft;
								break;
							case RtfHorizontalAlignment.Right:
								cell.Alignment = ContentAlignment.MiddleRight;
								break;
							case RtfHorizontalAlignment.Center:
								cell.Alignment = ContentAlignment.MiddleCenter;
								break;
						}
						break;
					case AlignVertEnum.Bottom:
						switch (paragraph.Alignment)
						{
							default:
								cell.Alignment = ContentAlignment.BottomLeft;
								break;
							case RtfHorizontalAlignment.Right:
								cell.Alignment = ContentAlignment.BottomRight;
								break;
							case RtfHorizontalAlignment.Center:
								cell.Alignment = ContentAlignment.BottomCenter;
								break;
						}
						break;
					default:
						switch (paragraph.Alignment)
						{
							default:
								cell.Alignment = ContentAlignment.TopLeft;
								break;
							case RtfHorizontalAlignment.Right:
								cell.Alignment = ContentAlignment.TopRight;
								break;
							case RtfHorizontalAlignment.Center:
								cell.Alignment = ContentAlignment.TopCenter;
								break;
						}
						break;
				}
			}

			// set filling from parent style
			if (!box && ro.Parent != null && ro.Parent.Style != null)
			{
				// Outside a text box, the parent object's back color, or failing that its brush
				// color, fills a paragraph that has no fill of its own, so a child shows its
				// container's background.
				if (paragraph.BackFilling.A == 0)
				{
					Color color = ro.Parent.Style.BackColor;
					if (color.A > 0)
						paragraph.BackFilling = color;
					else if (ro.Parent.Style.Brush != null)
						paragraph.BackFilling = BrushToColor(ro.Parent.Style.Brush);
				}
			}

			//
			return paragraph;
		}

		/// <summary>
		/// Creates a picture from the image's bitmap. With an image alignment, it sets horizontal
		/// alignment, sets the owning cell's alignment when the current item is in a cell, and
		/// shrinks an oversized picture to the document's client area.
		/// </summary>
		RtfPicture GetRtfPicture(C1Image image, Style style)
		{
			// get image of the C1Image
			var rtfPicture = new RtfPicture(_content.Current, GetBitmap(image));

			// for cell's alignment
			if (style == null || style.ImageAlign == null)
				return rtfPicture;

			// horizontal alignment of image
			var ia = style.ImageAlign;
			switch (ia.AlignHorz)
			{
				case ImageAlignHorzEnum.Center: rtfPicture.Alignment = RtfHorizontalAlignment.Center; break;
				case ImageAlignHorzEnum.Right: rtfPicture.Alignment = RtfHorizontalAlignment.Right; break;
				default: rtfPicture.Alignment = RtfHorizontalAlignment.Left; break;
			}

			var cell = _content.Current.CellOwner;
			if (cell != null)
			{
				// vertical alignment of image
				switch (ia.AlignVert)
				{
					case ImageAlignVertEnum.Center:
						switch (rtfPicture.Alignment)
						{
							case RtfHorizontalAlignment.Center: cell.Alignment = ContentAlignment.MiddleCenter; break;
							case RtfHorizontalAlignment.Right: cell.Alignment = ContentAlignment.MiddleRight; break;
							default: cell.Alignment = ContentAlignment.MiddleLeft; break;
						}
						break;
					case ImageAlignVertEnum.Bottom:
						switch (rtfPicture.Alignment)
						{
							case RtfHorizontalAlignment.Center: cell.Alignment = ContentAlignment.BottomCenter; break;
							case RtfHorizontalAlignment.Right: cell.Alignment = ContentAlignment.BottomRight; break;
							default: cell.Alignment = ContentAlignment.BottomLeft; break;
						}
						break;
					default:
						switch (rtfPicture.Alignment)
						{
							case RtfHorizontalAlignment.Center: cell.Alignment = ContentAlignment.TopCenter; break;
							case RtfHorizontalAlignment.Right: cell.Alignment = ContentAlignment.TopRight; break;
							default: cell.Alignment = ContentAlignment.TopLeft; break;
						}
						break;
				}
			}

			// limit size if larger than page
			var rc = _doc.ClientRectangle;
			// Keeping the aspect shrinks the width first and then the height, so 800 x 400 in a
			// 600 x 700 area becomes 600 x 300. Without it, both sides are set to the area's size,
			// and the image is distorted.
			if (rtfPicture.Width > rc.Width || rtfPicture.Height > rc.Height)
			{
				if (ia.KeepAspectRatio)
				{
					// save aspect
					float aspect = rtfPicture.Width / rtfPicture.Height;

					// square
					if (rtfPicture.Width > rc.Width)
					{
						rtfPicture.Width = rc.Width;
						rtfPicture.Height = rtfPicture.Width / aspect;
					}
					if (rtfPicture.Height > rc.Height)
					{
						rtfPicture.Height = rc.Height;
						rtfPicture.Width = rtfPicture.Height * aspect;
					}
				}
				else
				{
					rtfPicture.Height = rc.Height;
					rtfPicture.Width = rc.Width;
				}
			}

			//
			return rtfPicture;
		}

		/// <summary>
		/// Picture for a background image, decoded from the image data and sized to the bounds when
		/// they are present. It is then aligned horizontally and scaled down to the client area.
		/// Inside a cell, and only with empty bounds, it is stretched to the cell width or row
		/// height. Alignment values outside the listed cases leave the picture and cell unchanged.
		/// </summary>
		RtfPicture GetRtfPicture(RtfCell cell, C1Image image, IImageAlign ia, RectangleF rc)
		{
			// create RTF picture
			var im = Bitmap.FromStream(image.GetData());
			var pict = new RtfPicture(_content.Current, im);

			// check for size
			if (!rc.IsEmpty)
			{
				pict.Width = (float)rc.Width;
				pict.Height = (float)rc.Height;
			}

			// check for alignment exists
			if (ia == null)
				return pict;

			// horizontal alignment of image
			switch (ia.AlignHorz)
			{
				case ImageAlignHorzEnum.Center: pict.Alignment = RtfHorizontalAlignment.Center; break;
				case ImageAlignHorzEnum.Right: pict.Alignment = RtfHorizontalAlignment.Right; break;
				case ImageAlignHorzEnum.Left: break;
			}

			// limit size of picture
			var size = _doc.ClientRectangle;
			// An oversized picture takes the client area's width and height with ProportionalScale
			// on, unlike the other overload, which computes the aspect itself.
			if (pict.Width > size.Width || pict.Height > size.Height)
			{
				// resize picture
				pict.ProportionalScale = true;
				pict.Height = (float)size.Height;
				pict.Width = (float)size.Width;
			}

			// check for cell is exists
			if (cell == null)
				return pict;

			// vertical alignment of image
			switch (ia.AlignVert)
			{
				case ImageAlignVertEnum.Top:
					switch (ia.AlignHorz)
					{
						case ImageAlignHorzEnum.Center:
							cell.Alignment = ContentAlignment.TopCenter;
							break;
						case ImageAlignHorzEnum.Right:
							cell.Alignment = ContentAlignment.TopRight;
							break;
						case ImageAlignHorzEnum.Left:
							cell.Alignment = ContentAlignment.TopLeft;
							break;
					}
					break;
				case ImageAlignVertEnum.Center:
					switch (ia.AlignHorz)
					{
						case ImageAlignHorzEnum.Center:
							cell.Alignment = ContentAlignment.MiddleCenter;
							break;
						case ImageAlignHorzEnum.Right:
							cell.Alignment = ContentAlignment.MiddleRight;
							break;
						case ImageAlignHorzEnum.Left:
							cell.Alignment = ContentAlignment.MiddleLeft;
							break;
					}
					break;
				case ImageAlignVertEnum.Bottom:
					switch (ia.AlignHorz)
					{
						case ImageAlignHorzEnum.Center:
							cell.Alignment = ContentAlignment.BottomCenter;
							break;
						case ImageAlignHorzEnum.Right:
							cell.Alignment = ContentAlignment.BottomRight;
							break;
						case ImageAlignHorzEnum.Left:
							cell.Alignment = ContentAlignment.BottomLeft;
							break;
					}
					break;
			}

			// calc size
			if (rc.IsEmpty && ia.StretchHorz)
			{
				// Height is scaled before the width changes, so the ratio uses the old width: 100
				// x 50 in a 200-wide cell becomes 200 x 100. The vertical stretch below works the
				// same way from the row height.
				if (ia.KeepAspectRatio)
					pict.Height = cell.Width / pict.Width * pict.Height;
				pict.Width = cell.Width;
			}
			if (rc.IsEmpty && ia.StretchVert)
			{
				if (ia.KeepAspectRatio)
					pict.Width = cell.Row.Height / pict.Height * pict.Width;
				pict.Height = cell.Row.Height;
			}

			//
			return pict;
		}

		/// <summary>
		/// Picks the link attributes for the link state; unknown states use the normal attributes.
		/// </summary>
		static C1HyperlinkAttrs GetHyperlinkAttrs(Style style, C1HyperlinkStateEnum state)
		{
			switch (state)
			{
				case C1HyperlinkStateEnum.Normal:
					return style.HyperlinkAttrs;
				case C1HyperlinkStateEnum.Hover:
					return style.HoverHyperlinkAttrs;
				case C1HyperlinkStateEnum.Visited:
					return style.VisitedHyperlinkAttrs;
				case C1HyperlinkStateEnum.Active:
					return style.ActiveHyperlinkAttrs;
				default:
					return style.HyperlinkAttrs;
			}
		}

		/// <summary>
		/// An internal target becomes # plus the bookmark with spaces turned into underscores, so
		/// Sales Total becomes #Sales_Total; a missing bookmark gives just #. Other target kinds
		/// give null, which GetRtfHyperlink treats as no link.
		/// </summary>
		string BuildLinkURL(C1Hyperlink hlink)
		{
			if (hlink.LinkTarget is C1LinkTarget)
			{
				C1LinkTarget t = (C1LinkTarget)hlink.LinkTarget;
				var page = t.Bookmark == null ? "" : t.Bookmark.Replace(" ", "_");
				return string.Format("#{0}", page);
			}
			if (hlink.LinkTarget is C1LinkTargetFile)
			{
				// Leading and trailing # are trimmed for the tests. A name that is not already
				// URL-like gets a file prefix if it exists on disk, or an http prefix if it looks
				// like a host name; anything else is returned untrimmed. The host test reads the
				// untrimmed name.
				var file = ((C1LinkTargetFile)(hlink.LinkTarget)).FileName;
				string s = file.Trim(new char[] { '#' });
				if (!IsUrlLink(s))
				{
					if (IsFileLink(s))
						return "file:\\\\" + s;
					if (IsHttpLink(file))
						return "http:\\\\" + s;
				}
				return file;
			}
			return null;
		}

		/// <summary>
		/// A link counts as a URL when it starts with one of the listed schemes or ends like a
		/// directory or web page. The comparisons are case-sensitive, so an upper-case scheme does
		/// not match.
		/// </summary>
		internal static bool IsUrlLink(string link)  // as in doccore's href.cs
		{
			if (link != null && link.Length > 0)
			{
				if (link.StartsWith("http:") || link.StartsWith("https:") || link.StartsWith("mailto:") || link.StartsWith("ftp:") || link.StartsWith("file:"))
					return true;
				if (link.EndsWith("/") || link.EndsWith(".htm") || link.EndsWith(".html") || link.EndsWith(".asp") || link.EndsWith(".aspx"))
					return true;
			}
			return false;
		}

		internal static bool IsHttpLink(string link)  // as in doccore's href.cs
		{
			if (link != null && link.Length > 0)
			{
				if (link.StartsWith("www."))
					return true;
				if (link.EndsWith(".com") || link.EndsWith(".net") || link.EndsWith(".biz") || link.EndsWith(".info") || link.EndsWith(".gov") || link.EndsWith(".org")
					|| link.EndsWith(".de") || link.EndsWith(".ru") || link.EndsWith(".it") || link.EndsWith(".tw") || link.EndsWith(".fr") || link.EndsWith(".jp"))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Checks the file system, so the result depends on the machine running the export. Names
		/// starting with # never count.
		/// </summary>
		internal static bool IsFileLink(string link)
		{
			if (link != null && link.Length > 0)
				if (!link.StartsWith("#") && File.Exists(link))
					return true;
			return false;
		}

		/// <summary>
		/// Returns null for no link or an empty destination. The style's normal link attributes
		/// supply the colors, and a transparent fore color also turns off the underline.
		/// </summary>
		RtfHyperlink GetRtfHyperlink(Style style, C1Hyperlink hlink)
		{
			if (hlink == null) return null;

			string dest = BuildLinkURL(hlink);
			if (!string.IsNullOrEmpty(dest))
			{
				var drawAttrs = style.HyperlinkAttrs;
				var rtfHyperlink = new RtfHyperlink(dest);
				if (drawAttrs != null)
				{
					rtfHyperlink.ForeColor = drawAttrs.ForeColor;
					rtfHyperlink.BackColor = drawAttrs.BackColor;
					if (IsColorTransparent(rtfHyperlink.ForeColor))
						rtfHyperlink.Underline = RtfUnderlineStyle.None;
					else
						rtfHyperlink.Underline = drawAttrs.Underline.Value ? RtfUnderlineStyle.Single : RtfUnderlineStyle.None;
				}
				return rtfHyperlink;
			}
			return null;
		}

		/// <summary>
		/// Register bookmarks, hyperlinks and e.t.c.
		/// </summary>
		void Register(RenderObject ro)
		{
			// Each object is registered once per export, and _already records the page index where
			// it was first seen.
			if (ro == null || _already.ContainsKey(ro))
				return;

			_already.Add(ro, _page.PageIndex);

			// add bookmark
			if (!string.IsNullOrEmpty(ro.Bookmark))
			{
				// Start and end are added back to back, so they mark a position in front of the
				// object's content rather than enclosing it.
				var start = new RtfBookmarkStart(ro.Bookmark);
				_content.Add(start);
				var end = new RtfBookmarkEnd(ro.Bookmark);
				_content.Add(end);
			}

			// add hyperlink
			var rtfHyperlink = GetRtfHyperlink(ro.Style, ro.Hyperlink);
			// From here on _content is the link's content, so the caller's following output, such
			// as a text box's text, becomes the link text. The caller's own restore of _content
			// ends the link.
			if (rtfHyperlink != null)
			{
				var rtfPara = GetRtfParagraph(ro.Style);
				rtfPara.Add(rtfHyperlink);
				_content.Add(rtfPara);
				_content = rtfHyperlink.Content;
			}
		}

		/// <summary>
		/// Maps a dash style to a shape dash; None and any unlisted style give Solid.
		/// </summary>
		ShapeDashedLineStyle GetDashedLineStyle(DashStyle s)
		{
			switch (s)
			{
				case DashStyle.Dash: return ShapeDashedLineStyle.Dash;
				case DashStyle.DashDot: return ShapeDashedLineStyle.DashDot;
				case DashStyle.DashDotDot: return ShapeDashedLineStyle.DashDotDot;
				case DashStyle.Dot: return ShapeDashedLineStyle.Dot;
				default: return ShapeDashedLineStyle.Solid;
			}
		}

		/// <summary>
		/// Creates a text box at the fragment's bounds and makes its content the target for what
		/// follows. Callers save and restore _content around this call.
		/// </summary>
		TextBoxShape GetTextBoxShape(RenderFragment rf)
		{
			var shape = new TextBoxShape();
			SetFragmentShape(shape, rf.RenderObject, rf.Bounds);
			_content = shape.Content;

			// register object
			Register(rf.RenderObject);

			//
			return shape;
		}

		/// <summary>
		/// Renders the fragment to an image at 96 DPI and wraps it in a picture shape at the
		/// fragment's bounds, so objects with no native mapping still appear as drawn.
		/// </summary>
		PictureShape GetPictureShape(RenderFragment rf)
		{
			var shape = new PictureShape(GetBitmap(GetFragmentImage(rf, (C1.Win.Interop.Point)new Point(96, 96))));
			SetFragmentShape(shape, rf.RenderObject, rf.Bounds);

			// register object
			Register(rf.RenderObject);

			//
			return shape;
		}

		/// <summary>
		/// Sets a shape's outline and fill from a style. The outline is the visible shape line if
		/// there is one; otherwise it is the widest of the four borders, but only when all four are
		/// visible. Borders 1, 2, 1, 1 give width 2, while a missing bottom border gives no
		/// outline.
		/// </summary>
		void SetFragmentShape(DrawingShape shape, Style style)
		{
			// update line
			ILine fline = null;
			if (style.ShapeLine != null &&
				style.ShapeLine.Style != DashStyle.None &&
				!IsColorTransparent(style.ShapeLine.Color) &&
				style.ShapeLine.Width > 0)
			{
				fline = style.ShapeLine;
			}
			else
			{
				var brd = style.Borders;
				if (brd.Top.Style != DashStyle.None &&
					!IsColorTransparent(brd.Top.Color) && brd.Top.Width > 0 &&
					brd.Left.Style != DashStyle.None &&
					!IsColorTransparent(brd.Left.Color) && brd.Left.Width > 0 &&
					brd.Right.Style != DashStyle.None &&
					!IsColorTransparent(brd.Right.Color) && brd.Right.Width > 0 &&
					brd.Bottom.Style != DashStyle.None &&
					!IsColorTransparent(brd.Bottom.Color) && brd.Bottom.Width > 0)
				{
					fline = brd.Top;
					if (fline.Width < brd.Left.Width)
						fline = brd.Left;
					if (fline.Width < brd.Right.Width)
						fline = brd.Right;
					if (fline.Width < brd.Bottom.Width)
						fline = brd.Bottom;
				}
			}
			if (fline != null && fline.Style != DashStyle.None && !IsColorTransparent(fline.Color) && fline.Width > 0)
			{
				shape.LineColor = fline.Color;
				shape.LineStyle = ShapeLineStyle.Simple;
				shape.DashedLineStyle = GetDashedLineStyle(fline.Style);
				// The line width is scaled by 20 and rounded, and half of it is kept for
				// AreaExport. A width of 1 gives 20 and an offset of 10.
				shape.LineWidth = (int)Math.Round((20 * GetRtfValue(fline.Width, 1)));
				_deltaLeft = shape.LineWidth / 2;
				_deltaTop = shape.LineWidth / 2;
			}
			else
			{
				// A fully transparent white line stands for no outline.
				shape.LineColor = Color.FromArgb(0, 255, 255, 255);
			}

			// update backcolor
			if (style.Rotation != 0)
				shape.Rotation = style.Rotation;
			// A non-zero style rotation is copied to the shape. Only filled shapes get a fill: the
			// back color, or the brush's color when the back color is transparent. Opacity is
			// alpha scaled to 65536, so alpha 128 gives 32896; fully opaque colors leave opacity
			// unset.
			if (shape is FilledShape)
			{
				Color sbc = style.BackColor;
				if (IsColorTransparent(sbc) && style.Brush != null)
					sbc = BrushToColor(style.Brush);
				if (!IsColorTransparent(sbc))
				{
					((FilledShape)shape).Fill.FillType = FillType.Solid;
					((FilledShape)shape).Fill.Color = sbc;
					if (sbc.A < 255)
						((FilledShape)shape).Fill.Opacity = (65536 * sbc.A) / 255;
				}
				// The background image is set in addition to any solid fill.
				if (style.BackgroundImage != null)
				{
					((FilledShape)shape).Fill.Title = style.BackgroundImageName;
					((FilledShape)shape).Fill.Image = GetBitmap(style.BackgroundImage);
				}
			}
		}

		/// <summary>
		/// Places a shape at the bounds relative to _left and _top and applies the style. For text
		/// boxes, padding becomes text margins. For value objects it also widens the top margin for
		/// vertical alignment and the left margin for right-to-left text, and sets the text flow
		/// for near-vertical angles.
		/// </summary>
		void SetFragmentShape(DrawingShape shape, RenderObject renderObject, Rect originalBounds)
		{
			// bounds of rendered image
			Rect rect = originalBounds;

			// unit type of rendered document
			RenderObject ro = renderObject;

			// set position and size
			int left = _left + (int)Math.Round(20 * GetRtfValue(rect.Left, 0));
			int top = _top + (int)Math.Round(20 * GetRtfValue(rect.Top, 0));
			int width = (int)Math.Round(20 * GetRtfValue(rect.Width, 0));
			int height = (int)Math.Round(20 * GetRtfValue(rect.Height, 0));
			shape.Rectangle = new Rectangle(left, top, width, height);

			// set line and fill
			SetFragmentShape(shape, ro.Style);

			//
			TextBoxShape tb = shape as TextBoxShape;
			if (tb != null)
			{
				tb.TextMarginLeft = (int)Math.Round(ro.Style.Padding.Left);
				tb.TextMarginTop = (int)Math.Round(ro.Style.Padding.Top);
				tb.TextMarginRight = (int)Math.Round(ro.Style.Padding.Right);
				tb.TextMarginBottom = (int)Math.Round(ro.Style.Padding.Bottom);
				var rv = ro as RenderValue;
				if (rv != null)
				{
					// measure text size
					string text = rv.Text;
					Font font = GetFontByStyle(ro.Style);
					// Text is measured at the shape width divided by 20, which undoes the scaling
					// applied to the rectangle above.
					var sz = ElbeLioDocument.MeasureString(text, font, width / 20);

					// calc shape height and text height
					const double defaultRowHeight = 32.5;
					// Free vertical space is 32.5 times the shape height, minus 650 times the
					// measured text height, minus the top and bottom margins, clamped at 0. Height
					// 400 and text height 10 give 13000 - 6500 = 6500 with no margins. Center then
					// adds 3250 to the top margin, and Bottom adds 6500.
					int extraSpace = (int)Math.Round(defaultRowHeight * shape.Rectangle.Height);
					int freeSpaceY = Math.Max(0,
						extraSpace - (int)Math.Round(650f * sz.Height)
						- tb.TextMarginTop - tb.TextMarginBottom);

					// horizontal align
					if (ro.Style.RightToLeft)
					{
						// Right-to-left text is pushed right by all the free horizontal space,
						// computed the same way with the measured width scaled by 96/72.
						int extraSpaceX = (int)Math.Round(defaultRowHeight * shape.Rectangle.Width);
						int freeSpaceX = Math.Max(0,
							extraSpaceX - (int)Math.Round(650f * sz.Width * 96f / 72f)
							- tb.TextMarginLeft - tb.TextMarginRight);
						tb.TextMarginLeft += freeSpaceX;
					}
					// vertical align
					switch (ro.Style.TextAlignVert)
					{
						case AlignVertEnum.Center:
							tb.TextMarginTop += freeSpaceY / 2;
							break;
						case AlignVertEnum.Bottom:
							tb.TextMarginTop += freeSpaceY;
							break;
					}

					if (ro.Style.TextAngle != 0)
					{
						// The angle is reduced modulo 360 and matched within 10 degrees. About 90
						// flows bottom to top, and about 270 or -90 flows top to bottom; 450 gives
						// 90, and -90 stays -90. Other angles leave the flow unchanged.
						float angle = ro.Style.TextAngle % 360;
						if (Math.Abs(angle - 90) < 10 || Math.Abs(angle + 360 - 90) < 10)
						{
							tb.TextFlow = RtfTextFlow.BottomToTop;
						}
						else if (Math.Abs(angle - 270) < 10 || Math.Abs(angle + 90) < 10)
						{
							tb.TextFlow = RtfTextFlow.TopToBottom;
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies flips from triangle-based shapes and adds their own angle to the rotation already
		/// taken from the style. Other shapes are left as they are.
		/// </summary>
		void ApplyFlipsIfNeed(RtfShape shape, RenderShape rs)
		{
			var ptShape = rs.Shape as TriangleShapeBase;
			if (ptShape != null)
			{
				shape.IsFlipHorizontal = ptShape.FlipHorizontal;
				shape.IsFlipVertical = ptShape.FlipVertical;

				if (ptShape.Angle != 0)
					shape.DrawingShape.Rotation = shape.DrawingShape.Rotation + ptShape.Angle;
			}
		}

		/// <summary>
		/// When the style has any border width or a visible back color, adds a backing rectangle
		/// with its borders under the shape that follows. The back color is copied as the fill.
		/// </summary>
		void AddRectIfNeed(Style style, Rect rc)
		{
			if (IsBorders(style) || !IsColorTransparent(style.BackColor))
			{
				var shape = new C1.ElbeLio.Canvas.RectangleShape();
				SetRectShape(shape, style, rc);

				// fill
				shape.Fill.FillType = FillType.Solid;
				shape.Fill.Color = style.BackColor;
				if (style.BackColor.A < 255)
					shape.Fill.Opacity = (65536 * style.BackColor.A) / 255;

				// add
				_doc.CurrentCanvas.AddShape(shape);
			}
		}

		/// <summary>
		/// Places a rectangle the way SetFragmentShape does and picks the widest border as the
		/// outline under the same all-four-visible rule. Shape lines, rotation and the half-width
		/// offsets are not used.
		/// </summary>
		void SetRectShape(C1.ElbeLio.Canvas.RectangleShape shape, Style style, Rect rc)
		{
			// set position and size
			int left = _left + (int)Math.Round(20 * GetRtfValue(rc.Left, 0));
			int top = _top + (int)Math.Round(20 * GetRtfValue(rc.Top, 0));
			int width = (int)Math.Round(20 * GetRtfValue(rc.Width, 0));
			int height = (int)Math.Round(20 * GetRtfValue(rc.Height, 0));
			shape.Rectangle = new Rectangle(left, top, width, height);

			// update line
			ILine fline = null;
			var brd = style.Borders;
			if (brd.Top.Style != DashStyle.None &&
				!IsColorTransparent(brd.Top.Color) && brd.Top.Width > 0 &&
				brd.Left.Style != DashStyle.None &&
				!IsColorTransparent(brd.Left.Color) && brd.Left.Width > 0 &&
				brd.Right.Style != DashStyle.None &&
				!IsColorTransparent(brd.Right.Color) && brd.Right.Width > 0 &&
				brd.Bottom.Style != DashStyle.None &&
				!IsColorTransparent(brd.Bottom.Color) && brd.Bottom.Width > 0)
			{
				fline = brd.Top;
				if (fline.Width < brd.Left.Width)
					fline = brd.Left;
				if (fline.Width < brd.Right.Width)
					fline = brd.Right;
				if (fline.Width < brd.Bottom.Width)
					fline = brd.Bottom;
			}
			if (fline != null && fline.Style != DashStyle.None && !IsColorTransparent(fline.Color) && fline.Width > 0)
			{
				shape.LineColor = fline.Color;
				shape.LineStyle = ShapeLineStyle.Simple;
				shape.DashedLineStyle = GetDashedLineStyle(fline.Style);
				shape.LineWidth = (int)Math.Round((20 * GetRtfValue(fline.Width, 1)));
			}
			else
			{
				shape.LineColor = Color.FromArgb(0, 255, 255, 255);
			}
		}

		/// <summary>
		/// True if any side has a positive width, whatever its color or dash style. A style without
		/// borders gives false.
		/// </summary>
		static bool IsBorders(Style style)
		{
			if (style == null || style.Borders == null)
				return false;
			if (style.Borders.Left != null && style.Borders.Left.Width > 0)
				return true;
			if (style.Borders.Top != null && style.Borders.Top.Width > 0)
				return true;
			if (style.Borders.Right != null && style.Borders.Right.Width > 0)
				return true;
			if (style.Borders.Bottom != null && style.Borders.Bottom.Width > 0)
				return true;
			return false;
		}

		/// <summary>
		/// None maps to Undefined rather than to a line, and unlisted styles such as Solid map to
		/// Single.
		/// </summary>
		RtfBorderStyle DashStyleToRtfBorderStyle(DashStyle dashStyle)
		{
			if (dashStyle == DashStyle.Dash)
				return RtfBorderStyle.Dashed;
			if (dashStyle == DashStyle.DashDot)
				return RtfBorderStyle.DotDash;
			if (dashStyle == DashStyle.DashDotDot)
				return RtfBorderStyle.DotDotDash;
			if (dashStyle == DashStyle.Dot)
				return RtfBorderStyle.Dotted;
			if (dashStyle == DashStyle.None)
				return RtfBorderStyle.Undefined;
			return RtfBorderStyle.Single;
		}

		/// <summary>
		/// Copies each side that has a positive width and a color that is not fully transparent,
		/// and only when it is wider than what the object already has. Calls for several nested
		/// styles therefore keep the widest line per side: an existing left width of 1 is not
		/// replaced by 0.5.
		/// </summary>
		void SetBorders(RtfBorderObject bo, Style style)
		{
			if (style == null || style.Borders == null)
				return;

			// left border
			var line = style.Borders.Left;
			if (line != null && line.Width > 0)
			{
				if (line.Color.A > 0 && GetRtfValue(line.Width, 0d) > bo.LeftBorderWidth)
				{
					bo.LeftBorderColor = line.Color;
					bo.LeftBorderStyle = DashStyleToRtfBorderStyle(line.Style);
					bo.LeftBorderWidth = GetRtfValue(line.Width, 1);
				}
			}

			// top border
			line = style.Borders.Top;
			if (line != null && line.Width > 0)
			{
				if (line.Color.A > 0 && GetRtfValue(line.Width, 0d) > bo.TopBorderWidth)
				{
					bo.TopBorderColor = line.Color;
					bo.TopBorderStyle = DashStyleToRtfBorderStyle(line.Style);
					bo.TopBorderWidth = GetRtfValue(line.Width, 1);
				}
			}

			// right border
			line = style.Borders.Right;
			if (line != null && line.Width > 0)
			{
				if (line.Color.A > 0 && GetRtfValue(line.Width, 0d) > bo.RightBorderWidth)
				{
					bo.RightBorderColor = line.Color;
					bo.RightBorderStyle = DashStyleToRtfBorderStyle(line.Style);
					bo.RightBorderWidth = GetRtfValue(line.Width, 1);
				}
			}

			// bottom border
			line = style.Borders.Bottom;
			if (line != null && line.Width > 0)
			{
				if (line.Color.A > 0 && GetRtfValue(line.Width, 0d) > bo.BottomBorderWidth)
				{
					bo.BottomBorderColor = line.Color;
					bo.BottomBorderStyle = DashStyleToRtfBorderStyle(line.Style);
					bo.BottomBorderWidth = GetRtfValue(line.Width, 1);
				}
			}
		}

		/// <summary>
		/// Sets only the back color and never reads the brush, unlike the two-argument overload
		/// below, which falls back to the brush color.
		/// </summary>
		void SetFillingPattern(RtfFilledObject bo, Style style, bool box)
		{
			if (style == null)
				return;

			Color color = style.BackColor;
			if (!RtfColor.IsTransparent(color))
				bo.BackFilling = color;
		}

		void SetFillingPattern(RtfFilledObject bo, Style style)
		{
			if (style == null)
				return;
			Color color = style.BackColor;
			if (RtfColor.IsTransparent(color) && style.Brush != null)
				color = BrushToColor(style.Brush);
			if (!RtfColor.IsTransparent(color))
				bo.BackFilling = color;
		}

		/// <summary>
		/// Exports a container and its children. For a fragment on the Paged path, the area becomes
		/// a text box whose origin plus half its outline is the new _left/_top. Otherwise, at
		/// document level, the area gets its own continuous section that carries its borders.
		/// Children come from the child fragments, or from the child objects when there is no
		/// fragment.
		/// </summary>
		void AreaExport(RenderArea ra, RenderFragment rf = null)
		{
			// check for not paged
			if (rf != null)
			{
				// A fragment must belong to the object passed with it; a mismatch throws.
				if (ra != rf.RenderObject)
					throw new Exception(c_MismatchObjects);
			}

			// save and restore current content
			var save = _content;
			// The container, _left and _top are restored in the finally block, so a failure in a
			// child still leaves the caller's state intact.
			int oldLeft = _left;
			int oldTop = _top;
			ElbeLioDocument doc = _content as ElbeLioDocument;

			// reset data
			_paraBreak = false;
			// A container never merges its first child into a paragraph that was opened before it.
			_paragraph = null;

			// if paged fragments
			if (Paged && rf != null)
			{
				// fragment provides shape
				TextBoxShape shape = GetTextBoxShape(rf);
				_doc.CurrentCanvas.AddShape(shape);

				// adjust canvas content point
				_left = _deltaLeft + (int)shape.Rectangle.Left;
				_top = _deltaTop + (int)shape.Rectangle.Top;
				_deltaLeft = _deltaTop = 0;
			}
			else
			{
				// fix of normal document export to Word
				if (doc != null)
				{
					// add new section if need
					RtfSection section = null;
					// A new section is added only when the current one already has real content,
					// so an area at the start of a section reuses it. The new section has no break
					// and copies the current column layout.
					if (GetRealCount(doc.CurrentSection) > 0)
					{
						section = new RtfSection();
						section.SectionBreak = RtfSectionBreak.None;
						doc.CurrentSection.Columns.Clone(section);
						_content.Add(section);
					}
					if (section == null)
						section = doc.CurrentSection;

					// set borders
					SetBorders(section, ra.Style);

					//
					_content = section.Content;
				}
			}
			try
			{
				// area body
				if (rf != null)
				{
					if (rf.ChildFragments != null)
					{
						foreach (var f in rf.ChildFragments)
							ObjectExport(f);
					}
				}
				else
				{
					//
					RenderObject last = null;
					// Children are exported in order. Before each child after the first,
					// _paraBreak is cleared and _paraTab is set to 0, so the child may merge into
					// the previous paragraph with a tab stop. After each child, _paraTab is -1
					// again.
					foreach (RenderObject ro in ra.ChildObjects)
					{
						//
						RectangleF rect = GetRenderBounds(ro);
						// Only a first child at a non-negative Y drops the current paragraph, so
						// that child starts a new one.
						if (last != null)
						{
							RectangleF lastRect = GetRenderBounds(last);
							_paraBreak = false;
							_paraTab = 0;
						}
						else if (rect.Y >= 0)
						{
							// new paragraph for below paragraph
							_paragraph = null;
						}

						//
						ObjectExport(ro);

						//
						if (last != null && last.Position is C1Position && ro.Position is C1Position)
						{
							//
							C1Position pos = ro.Position as C1Position;
							C1Position posLast = last.Position as C1Position;

							// A vertical gap larger than the previous child's height becomes space
							// before the current paragraph. With a previous Y of 10 and height 12,
							// a next Y of 30 gives a gap of 20 and at least 8 of space before. A
							// missing height counts as 1 and a missing Y as 0.
							float height = GetUnitValue(posLast.Height, 1);

							if (pos != null)
							{
								float diff = GetUnitValue(pos.Y, 0) - GetUnitValue(posLast.Y, 0);
								if (_paragraph != null && diff > height)
									_paragraph.SpacesBefore = (float)Math.Max(_paragraph.SpacesBefore, diff - height);
							}
						}

						_paraTab = -1;
						last = ro;
					}
				}
			}
			finally // restore object
			{
				_content = save;
				_left = oldLeft;
				_top = oldTop;
			}
		}

		/// <summary>
		/// Like AreaExport, but without a shape or a new section. With a fragment, it shifts
		/// _left/_top by the fragment's bounds scaled by 20 and exports the child fragments.
		/// Otherwise it exports the child objects and turns vertical gaps into space before. State
		/// is restored in the finally block.
		/// </summary>
		void SectionExport(RenderSection rs, RenderFragment rf = null)
		{
			// check for not paged
			if (rf != null)
			{
				if (rs != rf.RenderObject)
					throw new Exception(c_MismatchObjects);
			}

			// save current content
			var save = _content;
			int oldLeft = _left;
			int oldTop = _top;

			// reset data
			_paraBreak = false;
			_paragraph = null;

			try
			{
				// area body
				if (rf != null)
				{
					var rect = GetRenderBounds(rf);
					// A fragment at 30, 40 moves the origin by 600 and 800.
					_left += (int)Math.Round(20 * rect.Left);
					_top += (int)Math.Round(20 * rect.Top);
					if (rf.ChildFragments != null)
					{
						foreach (var f in rf.ChildFragments)
							ObjectExport(f);
					}
				}
				else
				{
					//
					RenderObject last = null;
					// Unlike AreaExport, _paraTab is not reset before each child, so every child
					// after the first sees -1 and gets no tab stop.
					foreach (RenderObject ro in rs.ChildObjects)
					{
						ObjectExport(ro);
						if (last != null && last.Position is C1Position && ro.Position is C1Position)
						{
							//
							C1Position pos = ro.Position as C1Position;
							C1Position posLast = last.Position as C1Position;

							float height = GetUnitValue(posLast.Height, 1);

							if (pos != null)
							{
								float diff = GetUnitValue(pos.Y, 0) - GetUnitValue(posLast.Y, 0);
								if (_paragraph != null && diff > height)
									_paragraph.SpacesBefore = (float)Math.Max(_paragraph.SpacesBefore, diff - height);
							}
						}

						_paraTab = -1;
						last = ro;
					}
				}
			}
			finally // restore object
			{
				_content = save;
				_left = oldLeft;
				_top = oldTop;
			}
		}

		/// <summary>
		///  fragment
		/// </summary>
		void FragmentExport(RenderFragment rf)
		{
			// export as shape
			var rpst = GetPictureShape(rf);
			// Falls back to a picture of the fragment on the current canvas. GetPictureShape also
			// registers the object's bookmark and hyperlink.
			_doc.CurrentCanvas.AddShape(rpst);
		}
		void ImageExport(RenderImage ri, RenderFragment rf = null)
		{
			ImageExport(ri.Image, ri, rf);
		}
		void ImageExport(C1Image image, RenderObject ro, RenderFragment rf = null)
		{
			// check for has something in image
			if (image == null)
				return;
			// temporary: export as shape
			if (Paged && rf != null)
			{
				// On the Paged path, an image fragment is drawn as a picture of the fragment, not
				// as an inline picture.
				FragmentExport(rf);
				return;
			}

			// export as image
			int cnt = _content.Count;
			// Otherwise the picture goes inline into the current or merged paragraph.
			var parent = GetRtfParagraph(ro);

			// create RTF image
			var rtfImage = GetRtfPicture(image, ro.Style);

			// stretch picture if need
			var im = rtfImage.Image;
			var save = rtfImage.ProportionalScale;
			// ProportionalScale is off while the size is set below, and its value is restored
			// afterwards.
			rtfImage.ProportionalScale = false;

			// 
			var rc = GetRenderBounds(rf);
			double width, height;
			if (rc.IsEmpty)
			{
				// Without fragment bounds, a RenderImage with a position is fitted into that box
				// keeping its aspect, so a 200 x 100 picture in a 100 x 100 box gives 100 x 50.
				// Other images use their bitmap's pixel size at 96 DPI.
				if (ro is RenderImage && ro.Position is C1Position)
				{
					// HACK: for listbox scroll test7, AllLists.1.flx, C1Document converts cells using RenderImage
					C1Position cp = ro.Position as C1Position;
					width = GetUnitValue(cp.Width, 1);
					height = GetUnitValue(cp.Height, 1);
					// maintain aspect
					if (rtfImage.Width / width > rtfImage.Height / height)
						height = rtfImage.Height * width / rtfImage.Width;
					else
						width = rtfImage.Width * height / rtfImage.Height;
				}
				else
				{
					width = GetPixelValue(im.Width);
					height = GetPixelValue(im.Height);
				}
			}
			else
			{
				width = rc.Width;
				height = rc.Height;
			}

			// HACK:
			if (Math.Abs(rtfImage.Width / width - rtfImage.Height / height) < 0.1)
			{
				// The computed size is applied only if the scale factors on the two axes differ by
				// less than 0.1. A 200 x 100 picture into 100 x 50 gives factors 2 and 2 and is
				// applied. Into 100 x 100 it gives 2 and 1, and the picture keeps its own size.
				rtfImage.Width = (float)width;
				rtfImage.Height = (float)height;
			}

			//
			rtfImage.ProportionalScale = save;
			SetBorders(rtfImage, ro.Style);
			parent.Add(rtfImage);

			if (_paragraph == null)
			{
				// The first object after a reset makes its paragraph the current one for merging,
				// and adds it to content if it is not already the current item.
				_paragraph = parent;
				if (_content.Current != parent)
					_content.Add(parent);
			}
		}
		void ParagraphExport(RenderParagraph rp, RenderFragment rf = null)
		{
			// header
			double wround = 0;
			int cnt = _content.Count;
			var save = _content;

			TextBoxShape shape = null;
			// Rich paragraphs never merge into an earlier object's paragraph.
			_paragraph = null;

			// Paged fragments continue a paragraph. FirstCharIndex skips the text already emitted
			// by earlier fragments: with index 7 and runs "Hello " (0 to 6) and "World", only
			// "World" is written. A fragment's Length (when not negative) ends it where the next
			// fragment goes on.
			int charPos = 0, charEnd = int.MaxValue;
			// Runs "Hello " (0 to 6) and "World" (6 to 11), with FirstCharIndex 3 and Length 5,
			// give charEnd 8. The first run is cut to "lo " and the second to "Wo", 5 characters
			// in all.
			if (rf is RenderParagraphFragment)
			{
				charPos = (rf as RenderParagraphFragment).FirstCharIndex;
				if ((rf as RenderParagraphFragment).Length >= 0)
					charEnd = charPos + (rf as RenderParagraphFragment).Length;
			}
			if (Paged && rf != null)
			{
				shape = GetTextBoxShape(rf);
				// The text box width divided by 20 becomes the text width. A non-zero width marks
				// text inside a box, which changes field handling in TextSplit and backgrounds in
				// GetRtfText.
				wround = _doc.CurrentCanvas.AddShape(shape).DrawingShape.Width / 20;
			}

			try
			{
				// grab cell parent
				RtfCell cell = _content is RtfObject ? ((RtfObject)_content).CellOwner : null;

				// rtf paragraph
				var parent = GetRtfParagraph(cell, rp, wround > 0);
				// Inside a text box the paragraph was built with box set, so it does not take the
				// parent's back color. Its borders come from its own style.
				SetBorders(parent, rp.Style);

				// rotate paragraph
				if (wround > 0 && parent.TextFlow != RtfTextFlow.Undefined)
				{
					// For rotated paragraphs in a text box, top-to-bottom text gets space before
					// equal to the box width over 20 minus four thirds of the font size: width
					// 2000 and size 12 give 100 - 16 = 84. Bottom-to-top text is right aligned,
					// and the box takes the same flow.
					switch (parent.TextFlow)
					{
						case RtfTextFlow.TopToBottom:
							parent.SpacesBefore = (float)(shape.Width / 20 - 4f * parent.Font.Size / 3f);
							break;
						case RtfTextFlow.BottomToTop:
							// set right align for shape
							parent.Alignment = RtfHorizontalAlignment.Right;
							break;
					}
					shape.TextFlow = parent.TextFlow;
				}
				// Right-to-left text without an explicit alignment is right aligned.
				if (rp.Style.RightToLeft && parent.Alignment == RtfHorizontalAlignment.Undefined)
					parent.Alignment = RtfHorizontalAlignment.Right;

				// export content
				int offs = 0;
				// Each run with a hyperlink gets its own link object in the paragraph, and its
				// text goes inside that link.
				foreach (RenderParagraphObject p in rp.Content)
				{
					// by properties of paragraph if need
					var body = parent.Content;
					var rtfHyperlink = GetRtfHyperlink(p.Style, p.Hyperlink);
					if (rtfHyperlink != null)
					{
						parent.Add(rtfHyperlink);
						body = rtfHyperlink.Content;
					}

					// check for paged fragment
					if (p is RenderParagraphValue || p is RenderParagraphText)
					{
						// an underlying value or text
						Style style;
						C1Hyperlink hlink;
						string text = string.Empty;
						if (p is RenderParagraphValue)
						{
							hlink = (p as RenderParagraphValue).Hyperlink;
							style = (p as RenderParagraphValue).Style;
							text = (p as RenderParagraphValue).Text;
						}
						else
						{
							hlink = (p as RenderParagraphText).Hyperlink;
							style = (p as RenderParagraphText).Style;
							text = (p as RenderParagraphText).Text;
						}
						if (!string.IsNullOrEmpty(text))
						{
							int start = offs;
							offs += text.Length;
							// offs counts the characters of all runs so far, including skipped
							// ones, so fragments select by position in the whole paragraph.
							if (charPos <= offs && start < charEnd)
							{
								if (charEnd < offs)
									text = text.Substring(0, charEnd - start);
								if (charPos > start)
									text = text.Substring(charPos - start);
								RtfObject[] split = TextSplit(text, style, hlink, wround);
								for (int k = 0; k < split.Length; k++)
								{
									// A trailing empty piece after real text marks a paragraph
									// end: _paraBreak is set, so the next object starts a new
									// paragraph. A trailing empty piece on its own is skipped.
									if (k == split.Length - 1 && split[k].IsEmpty)
									{
										if (k > 0 && !split[k - 1].IsEmpty)
										{
											_paraBreak = true;
											break;
										}
										continue;
									}
									// Runs styled differently from the paragraph get their own
									// border when their style has four equal positive widths.
									if ((style != rp.Style) && split[k] is RtfString && !split[k].IsEmpty)
										SetTextBorder((RtfString)split[k], style);
									body.Add(split[k]);
									_paraBreak = false;
								}
							}
						}
					}
				}

				//
				if (_paragraph == null)
				{
					_paragraph = parent;
					if (_content.Current != parent)
						_content.Add(parent);
				}
			}
			finally
			{
				// Only _content is restored; _paragraph and _paraBreak keep their new values for
				// the next object.
				_content = save;
			}
		}

		void TextExport(RenderTextBase rt, RenderFragment rf = null)
		{
			// export as plain text
			if (rt is RenderValue)
				TextExport((rt as RenderValue).Text, rt, rf);
		}

		void TextExport(string text, RenderObject ro, RenderFragment rf = null)
		{
			// Exports plain text, inside a new text box on the Paged path and into the current or
			// merged paragraph otherwise. Borders and an optional background picture are added
			// only outside text boxes.
			double wround = 0;
			int cnt = _content.Count;
			var save = _content;
			RtfCell cell = null;
			if (_content is RtfObject)
				cell = ((RtfObject)_content).CellOwner;

			// if paged fragments
			if (Paged && rf != null)
			{
				// fragment provides shape
				TextBoxShape tb = GetTextBoxShape(rf);
				wround = _doc.CurrentCanvas.AddShape(tb).DrawingShape.Width / 20;
			}

			try
			{
				var parent = GetRtfParagraph(cell, ro, wround > 0);
				if (wround == 0)
					SetBorders(parent, ro.Style);

				if (text == null)
					text = string.Empty;
				// One trailing newline is removed so it does not become an extra line break: abc
				// followed by CR LF becomes abc. A text that is only CR LF keeps it, because the
				// length must exceed 2.
				if (text.Length > 2 && text.Substring(text.Length - 2, 2) == Environment.NewLine)
					text = text.Substring(0, text.Length - 2);

				// an image in table cell
				if (wround == 0 && ro.Style.BackgroundImage != null)
				{
					// get rectangle
					var rc = GetRenderBounds(rf);

					// create background image picture
					RtfPicture background = GetRtfPicture(cell, ro.Style.BackgroundImage,
						ro.Style.BackgroundImageAlign, rc);
					parent.Add(background);
				}

				// create text with alignment
				if (text.Length > 0)
				{
					RtfObject[] split2;
					// In a header or footer, page-numbering objects export their format string
					// instead of their current text, so the tokens in it become fields.
					if (_headerFooter != null && ro.SpecialInfo is PageNumberingInfo)
					{
						var format = ((PageNumberingInfo)ro.SpecialInfo).FormatString;
						if (!string.IsNullOrEmpty(format))
							text = format;
					}
					split2 = TextSplit(text, ro.Style, ro.Hyperlink, wround);

					// insert tabs in case textboxes overlapping on the same row
					if (split2.Length == 1 && _paraTab != -1 && parent.Content.Count > _paraTab)
					{
						// A single piece goes right after the tab that GetRtfParagraph just
						// inserted, when that index lies inside the content. Otherwise all pieces
						// are appended.
						parent.Content.Insert(_paraTab, split2[0]);
					}
					else
					{
						// usual case
						foreach (RtfObject r in split2)
							parent.Add(r);
					}
				}

				//
				if (_paragraph == null)
				{
					_paragraph = parent;
					if (_content.Current != parent)
						_content.Add(parent);
				}
			}
			finally
			{
				_content = save;
			}
		}

		void RichTextExport(RenderRtf rtf, RenderFragment rf = null)
		{
			RichTextExport(rtf.Rtf, rtf.Style, rf);
		}

		void RichTextExport(string rtf, Style style, RenderFragment rf = null)
		{
			// create sub paragraphs
			if (Paged && rf != null)
			{
				// GetTextBoxShape made the new box's content the target, so the merged RTF goes
				// into that box.
				TextBoxShape shape = GetTextBoxShape(rf);
				_doc.CurrentCanvas.AddShape(shape);
			}

			// parsing rich text
			var doc = new ElbeLioDocument();
			// The RTF is parsed into a separate document, whose main section gets the style's
			// borders before Merging copies it into the current target.
			doc.ParseRtfText(rtf);

			// reset data
			_paraBreak = false;
			_paragraph = null;
			SetBorders(doc.MainSection, style);

			//
			_doc.Merging(doc, _content);
		}

		/// <summary>
		/// Parses RTF text and appends each top-level item of its main section to the given Word
		/// range, one at a time through RichTextObject.
		/// </summary>
		internal static void RichTextMerge(string rtf, Word.Range range, Style style, UnitTypeEnum unitType)
		{
			// parsing rich text
			var doc = new ElbeLioDocument();
			doc.ParseRtfText(rtf);

			//
			foreach (var obj in doc.MainSection.Content)
				RichTextObject(obj, range, style, unitType);
		}

		/// <summary>
		/// Appends one parsed RTF item to a Word range and returns the range that later items
		/// should use. Only list text returns a different range, that of its own paragraph.
		/// </summary>
		static Word.Range RichTextObject(object obj, Word.Range range, Style style, UnitTypeEnum unitType)
		{
			// check object
			if (obj is RtfString)
			{
				// add text with font
				RtfString str = obj as RtfString;
				// Font name, size, style, underline and strike-out are copied. The color is copied
				// only when it is not fully transparent; otherwise the run keeps the range's
				// default.
				var run = range.Runs.Add(str.Text);
				run.Font.Name = str.Font.Name;
				run.Font.Size = (float)str.Font.Size;
				run.Font.Italic = str.Font.Italic;
				run.Font.Bold = str.Font.Bold;
				run.Font.Underline = GetUnderline(str.Underline);
				run.Font.StrikeThrough = str.Font.Strikeout;

				// check for color is transparent => color not set
				if (!IsColorTransparent(str.ForeColor))
					run.Font.Color.RGB = str.ForeColor;
			}
			else if (obj is RtfPicture)
			{
				// add picture
				RtfPicture pict = obj as RtfPicture;
				var im = pict.Image;

				// HACK: when we scaling or cropping image
				int w = im.Width;
				int h = im.Height;

				// get image
				byte[] buf;
				// The bitmap is re-encoded in its own format, and the MIME type is image/ plus the
				// lower-cased format name, so a known format such as Png gives image/png.
				string fmt = im.RawFormat.ToString().ToLower();
				using (MemoryStream ms = new MemoryStream())
				{
					im.Save(ms, im.RawFormat);
					ms.Flush();
					buf = ms.ToArray();
				}

				// The picture is added at its pixel size, then sized to the parsed picture's width
				// and height, with square wrapping.
				var p = range.Pictures.Add(buf, "image/" + fmt, w, h);

				p.WrapFormat.Type = GrapeCity.Documents.Word.WrapType.Square;
				// HACK: dirty hack to fit into rtf page size
				p.Size.Width.Value = pict.Width;
				p.Size.Height.Value = pict.Height;
			}
			else if (obj is RtfParagraph)
			{
				// add paragraph
				RtfParagraph para = obj as RtfParagraph;

				// first character of ListText is spacer in left cell, also the paragraph hasn't any spaces
				Word.Paragraph paragraph;
				// When the range already has text frames and paragraphs, the last paragraph is
				// reused instead of a new one being added.
				if (range.TextFrames.Count > 0 && range.Paragraphs.Count > 0)
					paragraph = range.Paragraphs.Last;
				else
					paragraph = range.Paragraphs.Add();

				MergeParagraph(para, paragraph, style, unitType);

				// indent of list item
				RtfListText listText = obj as RtfListText;
				// List items indent their first line by 20 per list level, so level 2 adds 40.
				if (listText != null)
					paragraph.Format.Indentation.FirstLineIndent += listText.ListLevel * 20;

				// add formatted content
				Word.Range current = paragraph.GetRange();
				foreach (var item in para.Content)
				{
					// A list-text item inside the paragraph is added to the outer range, and the
					// paragraph's remaining items go into the range it returns.
					if (item is RtfListText)
						current = RichTextObject(item, range, style, unitType);
					else
						RichTextObject(item, current, style, unitType);
				}

				if (listText != null)
					return current;
			}
			else if (obj is RtfTable)
			{
				// add table
				RtfTable tbl = obj as RtfTable;
				int rows = tbl.Rows.Count;
				int cols = tbl.ColumnCount;

				// create table		
				Word.Table table = range.Tables.Add(cols, rows);
				// Table borders go to the table format. Each cell then gets a preferred width in
				// points, shading, borders and its content through the same recursion, driven by
				// the parsed row's cell count.
				MergeBorders(tbl, table.Format.Borders);

				// add formatted content
				for (int i = 0; i < rows; i++)
				{
					var rtfRow = tbl.Rows[i];
					var row = table.Rows[i];
					for (int j = 0; j < rtfRow.Cells.Count; j++)
					{
						var rtfCell = rtfRow.Cells[j];
						var cell = row.Cells[j];

						// set column/row size in twips
						cell.Format.PreferredWidth.Type = GrapeCity.Documents.Word.PreferredWidthType.Points;
						cell.Format.PreferredWidth.Value = rtfCell.Width;

						// set filling
						MergeFill(rtfCell, cell.Format.Shading);

						// set borders
						MergeBorders(rtfCell, cell.Format.Borders);

						// traverse content of the cell
						Word.Range r = cell.GetRange();
						foreach (var item in rtfCell.Content)
						{
							RichTextObject(item, r, style, unitType);
						}
					}
				}
			}
			else
			{
				// Any other object is turned into text. A string that is itself RTF is parsed and
				// merged recursively; anything else becomes a plain paragraph formatted from the
				// style by GsWordFilter.SetParagraph.
				string s = obj.ToString();
				if (s.StartsWith("{\\rtf"))
				{
					RichTextMerge(s, range, style, unitType);
				}
				else
				{
					var paragraph = range.Paragraphs.Add(s);
					GsWordFilter.SetParagraph(unitType, style, paragraph, false);
				}
			}

			return range;
		}

		/// <summary>
		/// Copies paragraph formatting to a Word paragraph; an undefined flow or alignment leaves
		/// the Word defaults.
		/// </summary>
		static void MergeParagraph(RtfParagraph p, Word.Paragraph paragraph, Style style, UnitTypeEnum unitType)
		{
			switch (p.TextFlow)
			{
				case RtfTextFlow.TopToBottom:
					paragraph.Format.TextFlowDirection = GrapeCity.Documents.Word.TextFlowDirection.TopToBottomRightToLeft;
					break;
				case RtfTextFlow.BottomToTop:
					paragraph.Format.TextFlowDirection = GrapeCity.Documents.Word.TextFlowDirection.BottomToTopLeftToRight;
					break;
			}

			// convert RTF par alignment to Word.Paragraph.Align
			switch (p.Alignment)
			{
				case RtfHorizontalAlignment.Center:
					paragraph.Format.Alignment = GrapeCity.Documents.Word.ParagraphAlignment.Center;
					break;
				case RtfHorizontalAlignment.Justify:
					paragraph.Format.Alignment = GrapeCity.Documents.Word.ParagraphAlignment.Both;
					break;
				case RtfHorizontalAlignment.Left:
					paragraph.Format.Alignment = GrapeCity.Documents.Word.ParagraphAlignment.Left;
					break;
				case RtfHorizontalAlignment.Right:
					paragraph.Format.Alignment = GrapeCity.Documents.Word.ParagraphAlignment.Right;
					break;
			}

			paragraph.Format.Indentation.FirstLineIndent = p.FirstLineIndent;
			paragraph.Format.Indentation.LeftIndent = p.LeftIndent;

			paragraph.Format.Indentation.RightIndent = p.RightIndent;
			// A line spacing of 12 is left at the default, and any other value becomes exact
			// spacing. Space before and after are copied only above 0.1, which also turns off
			// their automatic spacing.
			if (p.SpaceBetweenLines != 12)
			{
				paragraph.Format.Spacing.LineSpacing = p.SpaceBetweenLines;
				paragraph.Format.Spacing.LineSpacingRule = GrapeCity.Documents.Word.LineSpacingRule.Exact;
			}

			if (p.SpacesBefore > 0.1)
			{
				paragraph.Format.Spacing.SpaceBefore = p.SpacesBefore;
				paragraph.Format.Spacing.SpaceBeforeAuto = false;
			}
			if (p.SpacesAfter > 0.1)
			{
				paragraph.Format.Spacing.SpaceAfter = p.SpacesAfter;
				paragraph.Format.Spacing.SpaceAfterAuto = false;
			}

			// set filling
			MergeFill(p, paragraph.Format.Shading);

			// set wrap
			paragraph.Format.WordWrap = p.WordWrap;

			// set borders
			MergeBorders(p, paragraph.Format.Borders);
		}

		/// <summary>
		/// Colors with zero alpha are skipped, and a transparent pattern leaves the texture
		/// untouched.
		/// </summary>
		static void MergeFill(RtfFilledObject bo, GrapeCity.Documents.Word.Shading shading)
		{
			if (bo.BackFilling.A > 0)
				shading.BackgroundPatternColor.RGB = bo.BackFilling;
			if (bo.ForeFilling.A > 0)
				shading.ForegroundPatternColor.RGB = bo.ForeFilling;
			if (bo.Pattern != RtfPatternType.Transparent)
				shading.Texture = GetTexture(bo.Pattern);
		}

		/// <summary>
		/// Each side whose style is not None is copied, and table or cell border collections also
		/// get inside grid lines or diagonals. Undefined styles pass this check and then map to no
		/// line in GetLineStyle.
		/// </summary>
		static void MergeBorders(RtfBorderObject bo, GrapeCity.Documents.Word.BorderCollection borders)
		{
			// left border
			if (bo.LeftBorderStyle != RtfBorderStyle.None)
			{
				borders.Left.Color.RGB = bo.LeftBorderColor;
				borders.Left.LineStyle = GetLineStyle(bo.LeftBorderStyle);
				borders.Left.LineWidth = bo.LeftBorderWidth;
			}

			// top border
			if (bo.TopBorderStyle != RtfBorderStyle.None)
			{
				borders.Top.Color.RGB = bo.TopBorderColor;
				borders.Top.LineStyle = GetLineStyle(bo.TopBorderStyle);
				borders.Top.LineWidth = bo.TopBorderWidth;
			}

			// right border
			if (bo.RightBorderStyle != RtfBorderStyle.None)
			{
				borders.Right.Color.RGB = bo.RightBorderColor;
				borders.Right.LineStyle = GetLineStyle(bo.RightBorderStyle);
				borders.Right.LineWidth = bo.RightBorderWidth;
			}

			// bottom border
			if (bo.BottomBorderStyle != RtfBorderStyle.None)
			{
				borders.Bottom.Color.RGB = bo.BottomBorderColor;
				borders.Bottom.LineStyle = GetLineStyle(bo.BottomBorderStyle);
				borders.Bottom.LineWidth = bo.BottomBorderWidth;
			}

			// horizontal grid (table)
			if (borders is GrapeCity.Documents.Word.TableBorderCollection)
			{
				var tb = borders as GrapeCity.Documents.Word.TableBorderCollection;
				if (bo.HorizontalGridStyle != RtfBorderStyle.None)
				{
					tb.InsideHorizontal.Color.RGB = bo.HorizontalGridColor;
					tb.InsideHorizontal.LineStyle = GetLineStyle(bo.HorizontalGridStyle);
					tb.InsideHorizontal.LineWidth = bo.HorizontalGridWidth;
				}
				if (bo.VerticalGridStyle != RtfBorderStyle.None)
				{
					tb.InsideVertical.Color.RGB = bo.VerticalGridColor;
					tb.InsideVertical.LineStyle = GetLineStyle(bo.VerticalGridStyle);
					tb.InsideVertical.LineWidth = bo.VerticalGridWidth;
				}
			}

			// diagonal (cell)
			if (bo is RtfDiagonalObject && borders is GrapeCity.Documents.Word.CellBorderCollection)
			{
				var cb = borders as GrapeCity.Documents.Word.CellBorderCollection;
				if (((RtfDiagonalObject)bo).BackwardDiagonalStyle != RtfBorderStyle.None)
				{
					cb.TopRightToBottomLeft.Color.RGB = ((RtfDiagonalObject)bo).BackwardDiagonalColor;
					cb.TopRightToBottomLeft.LineStyle = GetLineStyle(((RtfDiagonalObject)bo).BackwardDiagonalStyle);
					cb.TopRightToBottomLeft.LineWidth = ((RtfDiagonalObject)bo).BackwardDiagonalWidth;
				}
				if (((RtfDiagonalObject)bo).ForwardDiagonalStyle != RtfBorderStyle.None)
				{
					cb.TopLeftToBottomRight.Color.RGB = ((RtfDiagonalObject)bo).ForwardDiagonalColor;
					cb.TopLeftToBottomRight.LineStyle = GetLineStyle(((RtfDiagonalObject)bo).ForwardDiagonalStyle);
					cb.TopLeftToBottomRight.LineWidth = ((RtfDiagonalObject)bo).ForwardDiagonalWidth;
				}
			}
		}

		/// <summary>
		/// Maps fill patterns to textures. Half-step percentages mostly round up, as 7.5 to 10, but
		/// some go to a nearby texture instead, as 12.5 to 12. 97.5 becomes Solid, and unlisted
		/// patterns give Clear.
		/// </summary>
		static GrapeCity.Documents.Word.TexturePattern GetTexture(RtfPatternType pt)
		{
			switch (pt)
			{
				case RtfPatternType.BackwardDiagonal: return GrapeCity.Documents.Word.TexturePattern.DiagonalStripe;
				case RtfPatternType.Cross: return GrapeCity.Documents.Word.TexturePattern.DiagonalCross;
				case RtfPatternType.DarkBackwardDiagonal: return GrapeCity.Documents.Word.TexturePattern.DiagonalStripe;
				case RtfPatternType.DarkCross: return GrapeCity.Documents.Word.TexturePattern.ThinDiagonalCross;
				case RtfPatternType.DarkForwardDiagonal: return GrapeCity.Documents.Word.TexturePattern.ThinDiagonalStripe;
				case RtfPatternType.DarkHorizontal: return GrapeCity.Documents.Word.TexturePattern.ThinHorizontalStripe;
				case RtfPatternType.DarkVertical: return GrapeCity.Documents.Word.TexturePattern.ThinVerticalStripe;
				case RtfPatternType.DiagonalCross: return GrapeCity.Documents.Word.TexturePattern.DiagonalCross;
				case RtfPatternType.ForwardDiagonal: return GrapeCity.Documents.Word.TexturePattern.DiagonalCross;
				case RtfPatternType.Horizontal: return GrapeCity.Documents.Word.TexturePattern.HorizontalCross;
				case RtfPatternType.Percent2_5: return GrapeCity.Documents.Word.TexturePattern.Percent5;
				case RtfPatternType.Percent5: return GrapeCity.Documents.Word.TexturePattern.Percent5;
				case RtfPatternType.Percent7_5: return GrapeCity.Documents.Word.TexturePattern.Percent10;
				case RtfPatternType.Percent10: return GrapeCity.Documents.Word.TexturePattern.Percent10;
				case RtfPatternType.Percent12_5: return GrapeCity.Documents.Word.TexturePattern.Percent12;
				case RtfPatternType.Percent15: return GrapeCity.Documents.Word.TexturePattern.Percent15;
				case RtfPatternType.Percent17_5: return GrapeCity.Documents.Word.TexturePattern.Percent20;
				case RtfPatternType.Percent20: return GrapeCity.Documents.Word.TexturePattern.Percent20;
				case RtfPatternType.Percent22_5: return GrapeCity.Documents.Word.TexturePattern.Percent25;
				case RtfPatternType.Percent25: return GrapeCity.Documents.Word.TexturePattern.Percent25;
				case RtfPatternType.Percent27_5: return GrapeCity.Documents.Word.TexturePattern.Percent30;
				case RtfPatternType.Percent30: return GrapeCity.Documents.Word.TexturePattern.Percent30;
				case RtfPatternType.Percent32_5: return GrapeCity.Documents.Word.TexturePattern.Percent35;
				case RtfPatternType.Percent35: return GrapeCity.Documents.Word.TexturePattern.Percent35;
				case RtfPatternType.Percent37_5: return GrapeCity.Documents.Word.TexturePattern.Percent37;
				case RtfPatternType.Percent40: return GrapeCity.Documents.Word.TexturePattern.Percent40;
				case RtfPatternType.Percent42_5: return GrapeCity.Documents.Word.TexturePattern.Percent45;
				case RtfPatternType.Percent45: return GrapeCity.Documents.Word.TexturePattern.Percent45;
				case RtfPatternType.Percent47_5: return GrapeCity.Documents.Word.TexturePattern.Percent50;
				case RtfPatternType.Percent50: return GrapeCity.Documents.Word.TexturePattern.Percent50;
				case RtfPatternType.Percent52_5: return GrapeCity.Documents.Word.TexturePattern.Percent55;
				case RtfPatternType.Percent55: return GrapeCity.Documents.Word.TexturePattern.Percent55;
				case RtfPatternType.Percent57_5: return GrapeCity.Documents.Word.TexturePattern.Percent60;
				case RtfPatternType.Percent60: return GrapeCity.Documents.Word.TexturePattern.Percent60;
				case RtfPatternType.Percent62_5: return GrapeCity.Documents.Word.TexturePattern.Percent62;
				case RtfPatternType.Percent65: return GrapeCity.Documents.Word.TexturePattern.Percent65;
				case RtfPatternType.Percent67_5: return GrapeCity.Documents.Word.TexturePattern.Percent70;
				case RtfPatternType.Percent70: return GrapeCity.Documents.Word.TexturePattern.Percent70;
				case RtfPatternType.Percent72_5: return GrapeCity.Documents.Word.TexturePattern.Percent75;
				case RtfPatternType.Percent75: return GrapeCity.Documents.Word.TexturePattern.Percent75;
				case RtfPatternType.Percent77_5: return GrapeCity.Documents.Word.TexturePattern.Percent80;
				case RtfPatternType.Percent80: return GrapeCity.Documents.Word.TexturePattern.Percent80;
				case RtfPatternType.Percent82_5: return GrapeCity.Documents.Word.TexturePattern.Percent85;
				case RtfPatternType.Percent85: return GrapeCity.Documents.Word.TexturePattern.Percent85;
				case RtfPatternType.Percent87_5: return GrapeCity.Documents.Word.TexturePattern.Percent87;
				case RtfPatternType.Percent90: return GrapeCity.Documents.Word.TexturePattern.Percent90;
				case RtfPatternType.Percent92_5: return GrapeCity.Documents.Word.TexturePattern.Percent95;
				case RtfPatternType.Percent95: return GrapeCity.Documents.Word.TexturePattern.Percent95;
				case RtfPatternType.Percent97_5: return GrapeCity.Documents.Word.TexturePattern.Solid;
				case RtfPatternType.Solid: return GrapeCity.Documents.Word.TexturePattern.Solid;
				case RtfPatternType.Vertical: return GrapeCity.Documents.Word.TexturePattern.VerticalStripe;
			}
			return GrapeCity.Documents.Word.TexturePattern.Clear;
		}

		/// <summary>
		/// Shadowed and Single both map to a single line. Unlisted styles, including Undefined and
		/// None, give no line.
		/// </summary>
		static GrapeCity.Documents.Word.LineStyle GetLineStyle(RtfBorderStyle bs)
		{
			switch (bs)
			{
				case RtfBorderStyle.Shadowed:
				case RtfBorderStyle.Single:
					return GrapeCity.Documents.Word.LineStyle.Single;
				case RtfBorderStyle.DashDotStroked: return GrapeCity.Documents.Word.LineStyle.DashDotStroked;
				case RtfBorderStyle.DashSmall: return GrapeCity.Documents.Word.LineStyle.DashSmallGap;
				case RtfBorderStyle.Dashed: return GrapeCity.Documents.Word.LineStyle.Dashed;
				case RtfBorderStyle.Double: return GrapeCity.Documents.Word.LineStyle.Double;
				case RtfBorderStyle.DotDash: return GrapeCity.Documents.Word.LineStyle.DotDash;
				case RtfBorderStyle.DotDotDash: return GrapeCity.Documents.Word.LineStyle.DotDotDash;
				case RtfBorderStyle.Dotted: return GrapeCity.Documents.Word.LineStyle.Dotted;
				case RtfBorderStyle.DoubleThick: return GrapeCity.Documents.Word.LineStyle.DoubleD;
				case RtfBorderStyle.DoubleWavy: return GrapeCity.Documents.Word.LineStyle.DoubleWave;
				case RtfBorderStyle.Emboss: return GrapeCity.Documents.Word.LineStyle.ThreeDEmboss;
				case RtfBorderStyle.Engrave: return GrapeCity.Documents.Word.LineStyle.ThreeDEngrave;
				case RtfBorderStyle.Hairline: return GrapeCity.Documents.Word.LineStyle.BasicThinLines;
				case RtfBorderStyle.ThickThin: return GrapeCity.Documents.Word.LineStyle.ThickThinSmallGap;
				case RtfBorderStyle.ThickThinLarge: return GrapeCity.Documents.Word.LineStyle.ThickThinLargeGap;
				case RtfBorderStyle.ThickThinMedium: return GrapeCity.Documents.Word.LineStyle.ThickThinMediumGap;
				case RtfBorderStyle.ThinThick: return GrapeCity.Documents.Word.LineStyle.ThinThickSmallGap;
				case RtfBorderStyle.ThinThickLarge: return GrapeCity.Documents.Word.LineStyle.ThinThickThinLargeGap;
				case RtfBorderStyle.ThinThickMedium: return GrapeCity.Documents.Word.LineStyle.DashDotStroked;
				case RtfBorderStyle.ThinThickThin: return GrapeCity.Documents.Word.LineStyle.ThinThickThinSmallGap;
				case RtfBorderStyle.ThinThickThinLarge: return GrapeCity.Documents.Word.LineStyle.ThinThickThinLargeGap;
				case RtfBorderStyle.ThinThickThinMedium: return GrapeCity.Documents.Word.LineStyle.ThinThickThinMediumGap;
				case RtfBorderStyle.Triple: return GrapeCity.Documents.Word.LineStyle.Triple;
				case RtfBorderStyle.Wavy: return GrapeCity.Documents.Word.LineStyle.Wave;
			}
			return GrapeCity.Documents.Word.LineStyle.None;
		}

		/// <summary>
		/// Unlisted underline styles give no underline.
		/// </summary>
		static GrapeCity.Documents.Word.Underline GetUnderline(RtfUnderlineStyle underlineStyle)
		{
			switch (underlineStyle)
			{
				case RtfUnderlineStyle.ByWord:
					return GrapeCity.Documents.Word.Underline.Words;
				case RtfUnderlineStyle.Dash:
					return GrapeCity.Documents.Word.Underline.Dash;
				case RtfUnderlineStyle.DashedHeavy:
					return GrapeCity.Documents.Word.Underline.DashedHeavy;
				case RtfUnderlineStyle.DashLong:
					return GrapeCity.Documents.Word.Underline.DashLong;
				case RtfUnderlineStyle.DashLongHeavy:
					return GrapeCity.Documents.Word.Underline.DashLongHeavy;
				case RtfUnderlineStyle.Dot:
					return GrapeCity.Documents.Word.Underline.Dotted;
				case RtfUnderlineStyle.DotDash:
					return GrapeCity.Documents.Word.Underline.DotDash;
				case RtfUnderlineStyle.DotDashHeavy:
					return GrapeCity.Documents.Word.Underline.DashDotHeavy;
				case RtfUnderlineStyle.DotDotDash:
					return GrapeCity.Documents.Word.Underline.DotDotDash;
				case RtfUnderlineStyle.DotDotDashHeavy:
					return GrapeCity.Documents.Word.Underline.DottedHeavy;
				case RtfUnderlineStyle.Dotted:
					return GrapeCity.Documents.Word.Underline.Dotted;
				case RtfUnderlineStyle.DottedHeavy:
					return GrapeCity.Documents.Word.Underline.DottedHeavy;
				case RtfUnderlineStyle.Double:
					return GrapeCity.Documents.Word.Underline.Double;
				case RtfUnderlineStyle.Single:
					return GrapeCity.Documents.Word.Underline.Single;
				case RtfUnderlineStyle.Thick:
					return GrapeCity.Documents.Word.Underline.Thick;
				case RtfUnderlineStyle.Wave:
					return GrapeCity.Documents.Word.Underline.Wave;
				case RtfUnderlineStyle.WavyDouble:
					return GrapeCity.Documents.Word.Underline.WavyDouble;
				case RtfUnderlineStyle.WavyHeavy:
					return GrapeCity.Documents.Word.Underline.WavyHeavy;
				default:
					return GrapeCity.Documents.Word.Underline.None;
			}
		}

		/// <summary>
		/// Exports a drawn shape as a native canvas shape. Ellipse, line and rectangle always map.
		/// Arc, pie, triangles and polygons map only when Paged is off, and triangles and polygons
		/// only when unrotated, with polygons also needing edit mode None. A shape with no mapping
		/// falls back to a picture of its fragment, when one exists.
		/// </summary>
		internal override void ShapeExport(RenderShape rs, Rect originalBounds, RenderFragment rf = null)
		{
			// Fragment bounds replace the given bounds, so the position follows the fragment on
			// the page.
			if (rf != null)
				originalBounds = rf.Bounds;

			int cnt = _content.Count;
			DrawingShape shape = null;
			switch (rs.ShapeType)
			{
				case ShapeType.Ellipse:
					{
						var s = (EllipseShape)rs.Shape;

						//
						shape = new C1.ElbeLio.Canvas.EllipseShape();
					}
					break;
				case ShapeType.Line:
					{
						var s = (LineShape)rs.Shape;

						//
						shape = new C1.ElbeLio.Canvas.LineShape();
					}
					break;
				case ShapeType.Rectangle:
					{
						var s = (RectangleShape)rs.Shape;

						//
						shape = new C1.ElbeLio.Canvas.RectangleShape();
					}
					break;
				case ShapeType.Arc:
					{
						if (!Paged)
						{
							// The arc's adjust value is the start angle minus the sweep, so start
							// 90 and sweep 180 give -90.
							var s = (ArcShape)rs.Shape;

							//
							shape = new C1.ElbeLio.Canvas.ArcShape();
							((C1.ElbeLio.Canvas.ArcShape)shape).Adjust = s.StartAngle - s.SweepAngle;
						}
					}
					break;
				case ShapeType.IsoscelesTriangle:
					{
						if (!Paged)
						{
							var s = (IsoscelesTriangleShape)rs.Shape;
							if (s.Angle == 0)
							{
								shape = new C1.ElbeLio.Canvas.IsoscelesTriangleShape();
							}
						}
					}
					break;
				case ShapeType.Pie:
					{
						if (!Paged)
						{
							var s = (PieShape)rs.Shape;
							shape = new C1.ElbeLio.Canvas.BlockArcShape();
						}
					}
					break;
				case ShapeType.RightTriangle:
					{
						if (!Paged)
						{
							var s = (RightTriangleShape)rs.Shape;
							if (s.Angle == 0)
							{
								shape = new C1.ElbeLio.Canvas.RightTriangleShape();
							}
						}
					}
					break;
				case ShapeType.Polygon:
					if (!Paged)
					{
						// add rectangle with style
						Style style = rs.Style;
						// The backing rectangle is added first, so the polygon is drawn over its
						// styled box.
						AddRectIfNeed(style, originalBounds);

						PolygonShape s = (PolygonShape)rs.Shape;
						if (s.Angle == 0 && s.EditMode == PolygonEditMode.None)
						{
							// fit polygon to rectangle
							float w = GetRtfValue(originalBounds.Width, 0);
							float h = GetRtfValue(originalBounds.Height, 0);

							// Points are generated for a box of the converted size and scaled by
							// that size over the points' own bounds before the canvas builds the
							// polygon.
							var gsz = s.PointsBounds;
							var points = s.GetPoints(new Rect(0, 0, w, h));
							var shapePoints = new PointF[points.Length];
							for (int j = 0; j < points.Length; j++)
								shapePoints[j] = new PointF((float)(points[j].X * w / gsz.Width),
									(float)(points[j].Y * h / gsz.Height));
							var poly = _doc.CurrentCanvas.GetPolygon(shapePoints);
							// The polygon is placed like other shapes. rf is then cleared, so the
							// picture fallback after the switch does not draw it a second time.
							SetFragmentShape(poly.DrawingShape, rs, originalBounds);

							// fill color of shape
							if (!IsColorTransparent(style.ShapeFillColor))
								((FilledShape)poly.DrawingShape).Fill.Color = style.ShapeFillColor;

							//
							rf = null;

							//
							ApplyFlipsIfNeed(poly, rs);
						}
					}
					break;
				case ShapeType.None:
					break;
			}

			// Backing rectangle, placement, adding and fill happen in that order. A visible shape
			// fill color replaces the fill that SetFragmentShape took from the back color.
			if (shape != null)
			{
				Style style = rs.Style;
				AddRectIfNeed(style, originalBounds);

				//
				SetFragmentShape(shape, rs, originalBounds);

				//
				var fpsh = _doc.CurrentCanvas.AddShape(shape);

				// fill color of shape
				if (!IsColorTransparent(style.ShapeFillColor))
					((FilledShape)fpsh.DrawingShape).Fill.Color = style.ShapeFillColor;

				//
				ApplyFlipsIfNeed(fpsh, rs);
			}
			else if (rf != null)
			{
				// export as shape
				FragmentExport(rf);
			}

			// Line end points follow the slant. Down runs from top-left to bottom-right and Up
			// from bottom-left to top-right. NoSlant is vertical when the bounds are taller than
			// wide, and otherwise horizontal along the top.
			if (shape is C1.ElbeLio.Canvas.LineShape)
			{
				LineShape line = (LineShape)rs.Shape;
				C1.ElbeLio.Canvas.LineShape lnsp = shape as C1.ElbeLio.Canvas.LineShape;
				// flip p1 & p2
				switch (line.LineSlant)
				{
					case LineSlantEnum.Down:
						lnsp.StartPoint = new Point(shape.Left, shape.Top);
						lnsp.EndPoint = new Point(shape.Right, shape.Bottom);
						break;
					case LineSlantEnum.NoSlant:
						if (originalBounds.Height > originalBounds.Width)
						{
							lnsp.StartPoint = new Point(shape.Left, shape.Top);
							lnsp.EndPoint = new Point(shape.Left, shape.Bottom);
						}
						else
						{
							lnsp.StartPoint = new Point(shape.Left, shape.Top);
							lnsp.EndPoint = new Point(shape.Right, shape.Top);
						}
						break;
					case LineSlantEnum.Up:
						int nTop = shape.Top;
						lnsp.StartPoint = new Point(shape.Left, shape.Bottom);
						lnsp.EndPoint = new Point(shape.Right, nTop);
						break;
				}
			}
		}

		/// <summary>
		/// Unions the bounds of the queued fragments and clears the queue only when that union has
		/// positive width and height. An empty or degenerate union leaves the queue for a later
		/// call.
		/// </summary>
		void CanvasExport(bool behind)
		{
			UnitTypeEnum unitType = UnitTypeEnum.Document;

			// get list of modified object
			RectangleF rfAccum = RectangleF.Empty, rfLast = RectangleF.Empty;
			foreach (var f in _alCanvas)
			{
				RectangleF rcRaw = GetRenderBounds(f);
				if (rfAccum.IsEmpty)
					rfLast = rcRaw;
				else
				{
					float nLeft = Math.Min(rfLast.Left, rcRaw.Left);
					float nTop = Math.Min(rfLast.Top, rcRaw.Top);
					float nRight = Math.Max(rfLast.Right, rcRaw.Right);
					float nBottom = Math.Max(rfLast.Bottom, rcRaw.Bottom);
					rfLast = new RectangleF(nLeft, nTop, nRight - nLeft, nBottom - nTop);
				}

				// convert value of bounds
				float left = ((float)GetUnitValue(unitType, rcRaw.X)) - _doc.LeftMargin;
				float top = ((float)GetUnitValue(unitType, rcRaw.Y)) - _doc.TopMargin;
				float width = (float)GetUnitValue(unitType, rcRaw.Width);
				float height = (float)GetUnitValue(unitType, rcRaw.Height);
				RectangleF rc = new RectangleF(left, top, width, height);

				rfAccum = rfAccum.IsEmpty ? rc : RectangleF.Union(rc, rfAccum);
			}

			// nothing to draw
			if (rfLast.Width <= 0 || rfLast.Height <= 0)
				return;

			// delete queue
			_alCanvas.Clear();
		}

		void ObjectExport(RenderFragment rf)
		{
			// export object
			ObjectExport(rf.RenderObject, rf);
		}

		/// <summary>
		/// Dispatches fragment and object export: records _roLast even for null, skips objects
		/// already exported when Paged is off, wraps the object in its bookmark and hyperlink,
		/// detects a watermark and calls the type's handler. Unmapped types and watermark
		/// candidates are drawn as pictures on the Paged path or queued for the canvas otherwise.
		/// </summary>
		void ObjectExport(RenderObject ro, RenderFragment rf = null)
		{
			// save last object for FIX
			_roLast = ro;

			// check for not paged
			if (ro == null)
				return;
			if (rf != null)
			{
				if (ro != rf.RenderObject)
					throw new Exception(c_MismatchObjects);
			}

			// check for document root
			bool insideHeaderFooter = false;
			// Walking up the owners tells whether the target is inside a header or footer, where
			// queued canvas output is not written.
			for (RtfObject rtf = _content as RtfObject; rtf != null && rtf.Owner != null; rtf = rtf.Owner)
			{
				if (rtf.Owner is RtfHeaderFooter)
				{
					insideHeaderFooter = true;
					break;
				}
			}

			// check for rendered
			if (!Paged)
			{
				// Without Paged, each object is exported once per export, even if several pages or
				// fragments refer to it.
				if (_already.ContainsKey(ro))
					return;
				_already.Add(ro, _page.PageIndex);
			}

			// clean required field
			if (Paged)
				_paragraph = null;

			// export bookmark
			if (!Paged || rf == null)
			{
				// Bookmarks and hyperlinks are wrapped here only around whole objects. A fragment
				// on the Paged path gets them from Register instead.
				if (!string.IsNullOrEmpty(ro.Bookmark))
				{
					var start = new RtfBookmarkStart(ro.Bookmark);
					_content.Add(start);
				}
			}

			// export hyperlink
			bool added = false;
			IRtfContent save = null;
			RtfParagraph spar = null;
			if (!Paged || rf == null)
			{
				var rtfHyperlink = GetRtfHyperlink(ro.Style, ro.Hyperlink);
				if (rtfHyperlink != null)
				{
					var rtfPara = GetRtfParagraph(ro.Style);
					rtfPara.Add(rtfHyperlink);
					_content.Add(rtfPara);
					// The current paragraph and target are saved and replaced by the link's
					// content, so the object's own output becomes the link text. Both are restored
					// after the export below.
					spar = _paragraph;
					save = _content;
					_content = rtfHyperlink.Content;
					_paragraph = null;
					added = true;
				}
			}

			//
			var ss = ro.Style;
			bool saveTransparent = false;
			// Until a watermark has been seen on this page, an object at z-order 0 whose text or
			// image is centered both ways is taken as a watermark. Its type handler is skipped,
			// and it reaches the picture/canvas branch below.
			if (!_wasWatermark)
			{
				if (ss != null && ro.ZOrder == 0)
				{
					// detect watermark
					if (ro is RenderTextBase)
						saveTransparent = ss.TextAlignHorz == AlignHorzEnum.Center && ss.TextAlignVert == AlignVertEnum.Center;
					if (ro is RenderImage && ss.ImageAlign != null)
						saveTransparent = ss.ImageAlign.AlignHorz == ImageAlignHorzEnum.Center && ss.ImageAlign.AlignVert == ImageAlignVertEnum.Center;
				}
			}

			// export object details
			if (ro is RenderArea)
				AreaExport(ro as RenderArea, rf);
			else if (ro is RenderSection)
				SectionExport(ro as RenderSection, rf);
			else if (ro is RenderParagraph && !saveTransparent)
				ParagraphExport(ro as RenderParagraph, rf);
			else if (ro is RenderTextBase && !saveTransparent)
				TextExport(ro as RenderTextBase, rf);
			else if (ro is RenderImage && !saveTransparent)
				ImageExport(ro as RenderImage, rf);
			else if (ro is RenderRtf)
				RichTextExport(ro as RenderRtf, rf);
			else if (ro is RenderShape)
				ShapeExport(ro as RenderShape, Rect.Empty, rf);
			else
			{
				// Reaching this branch, either for an unmapped type or for a watermark, stops
				// further watermark detection on the page.
				_wasWatermark = true;
				if (Paged && rf != null)
				{
					// add as shape
					FragmentExport(rf);
				}
				else
				{
					// add to canvas queue
					if (rf != null && rf.Page == _page)
						_alCanvas.Add(rf);

					// Only fragments of the current page are queued. Outside headers and footers,
					// a new paragraph holds the canvas output, with _content and _useCanvas
					// swapped for the call and restored even on failure; merging is reset
					// afterwards.
					if (!insideHeaderFooter && _alCanvas.Count > 0)
					{
						var rtfPara = GetRtfParagraph(ro.Style);
						_content.Add(rtfPara);
						var saveContent = _content;
						var saveUseCanvas = _useCanvas;
						try
						{
							_content = rtfPara.Content;
							_useCanvas = false;
							CanvasExport(false);
						}
						finally
						{
							_content = saveContent;
							_useCanvas = saveUseCanvas;
						}
						_paraBreak = false;
						_paragraph = null;
					}
				}
			}

			// restore content
			if (added)
			{
				_paragraph = spar;
				_content = save;
			}

			// export bookmark
			if (!Paged || rf == null)
			{
				// The end marker goes into the restored target, so start and end enclose the
				// hyperlink paragraph together with the object's content.
				if (!string.IsNullOrEmpty(ro.Bookmark))
				{
					var end = new RtfBookmarkEnd(ro.Bookmark);
					_content.Add(end);
				}
			}
		}

		internal override void StartBookmark(string mark)
		{
			// Bookmark markers go into whatever container is current when the base filter calls
			// these.
			var start = new RtfBookmarkStart(mark);
			_content.Add(start);
		}

		internal override void EndBookmark(string mark)
		{
			var end = new RtfBookmarkEnd(mark);
			_content.Add(end);
		}

		internal override void PageBreak()
		{
			_doc.PageBreak(false);
		}

		public RtfFilter()
		{
		}
		#endregion

		#region Export new fragments

		internal override void AreaExport(RtfConverter.Elem elem)
		{
			// do nothing, handled in TextExport, ImageExport and ShapeExport
		}

		internal override void SectionExport(RtfConverter.Elem elem)
		{
		}

		/// <summary>
		/// Writes a value element from the converter tree. Inside a canvas it gets a text box at
		/// the element's bounds. The paragraph goes to the header or footer being built, or else to
		/// the target, and its text is split with width 0 so page tokens become fields.
		/// </summary>
		internal override void TextExport(RtfConverter.Elem elem)
		{
			var rv = elem.Object as RenderValue;
			if (rv == null)
				return;

			// canvas
			IRtfContent content = _content;
			TextBoxShape tb = null;
			if (_useCanvas)
			{
				tb = new TextBoxShape();
				SetFragmentShape(tb, elem.Object, elem.Bounds);
				_doc.CurrentCanvas.AddShape(tb);
				content = tb.Content;
			}

			//
			var rtfPara = CreateParagraph(elem, content.Current);
			// The paragraph's text flow is passed to the box, so vertical text is laid out
			// vertically inside it.
			if (_useCanvas && rtfPara.TextFlow != RtfTextFlow.Undefined)
				tb.TextFlow = rtfPara.TextFlow;

			// create production chain for headers and footers
			if (_headerFooter != null)
				_headerFooter.Add(rtfPara);
			else
				content.Add(rtfPara);
			content = rtfPara.Content;

			// add hyperlink
			var rtfHyperlink = GetRtfHyperlink(elem.Object.Style, elem.Object.Hyperlink);
			if (rtfHyperlink != null)
			{
				rtfPara.Add(rtfHyperlink);
				content = rtfHyperlink.Content;
			}

			string text = rv.Text;
			PageNumberingInfo si = elem.Object.SpecialInfo as PageNumberingInfo;

			// apply format string
			if (si != null && !string.IsNullOrEmpty(si.FormatString))
			{
				// A page-numbering element's format string replaces its text, so its tokens become
				// fields.
				text = si.FormatString;
			}
			RtfObject[] split = TextSplit(text, elem.Object.Style, elem.Object.Hyperlink, 0);
			for (int i = 0; i < split.Length; i++)
				content.Add(split[i]);
		}

		/// <summary>
		/// Writes a rich paragraph element into the target or into a text box, using only the
		/// characters of its fragment. The paragraph is added after its content is built, and the
		/// target is then restored.
		/// </summary>
		internal override void ParagraphExport(RtfConverter.Elem elem)
		{
			var rp = elem.Object as RenderParagraph;

			// header
			int cnt = _content.Count;
			var save = _content;

			_paragraph = null;

			// canvas
			TextBoxShape tb = null;
			if (_useCanvas)
			{
				tb = new TextBoxShape();
				SetFragmentShape(tb, elem.Object, elem.Bounds);
				_doc.CurrentCanvas.AddShape(tb);
				_content = tb.Content;
			}

			try
			{
				// rtf paragraph
				var rtfPara = CreateParagraph(elem);
				if (_useCanvas && rtfPara.TextFlow != RtfTextFlow.Undefined)
					tb.TextFlow = rtfPara.TextFlow;
				if (rp.Style.RightToLeft && rtfPara.Alignment == RtfHorizontalAlignment.Undefined)
					rtfPara.Alignment = RtfHorizontalAlignment.Right;

				// A paragraph split between pages has a fragment on each: only the fragment's
				// characters, from FirstCharIndex for Length (a negative length to the end).
				var rpf = elem.Fragment as RenderParagraphFragment;
				int first = rpf != null ? rpf.FirstCharIndex : 0;
				int end = rpf != null && rpf.Length >= 0 ? first + rpf.Length : int.MaxValue;
				int offs = 0;

				// export content
				foreach (RenderParagraphObject p in rp.Content)
				{
					// by properties of paragraph if need
					var body = rtfPara.Content;
					var rtfHyperlink = GetRtfHyperlink(p.Style, p.Hyperlink);
					if (rtfHyperlink != null)
					{
						rtfPara.Add(rtfHyperlink);
						body = rtfHyperlink.Content;
					}

					// an underlying value or text
					PageNumberingInfo si = p.SpecialInfo as PageNumberingInfo;
					if (p is RenderParagraphValue || p is RenderParagraphText)
					{
						Style style;
						C1Hyperlink hlink;
						string text = string.Empty;
						if (p is RenderParagraphValue)
						{
							hlink = (p as RenderParagraphValue).Hyperlink;
							style = (p as RenderParagraphValue).Style;
							text = (p as RenderParagraphValue).Text;
						}
						else
						{
							hlink = (p as RenderParagraphText).Hyperlink;
							style = (p as RenderParagraphText).Style;
							text = (p as RenderParagraphText).Text;
						}
						// apply format string
						if (si != null && !string.IsNullOrEmpty(si.FormatString))
						{
							text = si.FormatString;
						}
						if (!string.IsNullOrEmpty(text))
						{
							int start = offs;
							offs += text.Length;
							// A run is skipped when it does not overlap the fragment's range;
							// otherwise only the overlap is kept. Runs "Hello " and "World" with
							// first 3 and end 8 give "lo " (3 to 6) and "Wo" (6 to 8). A format
							// string that replaces a run's text also shifts the offsets of the
							// runs after it.
							if (Math.Max(first, start) >= Math.Min(end, offs))
								continue;
							text = text.Substring(Math.Max(first, start) - start, Math.Min(end, offs) - Math.Max(first, start));
							RtfObject[] split = TextSplit(text, style, hlink, 0);
							for (int k = 0; k < split.Length; k++)
							{
								if (k == split.Length - 1 && split[k].IsEmpty)
								{
									if (k > 0 && !split[k - 1].IsEmpty)
									{
										_paraBreak = true;
										break;
									}
									continue;
								}
								if ((style != rp.Style) && split[k] is RtfString && !split[k].IsEmpty)
									SetTextBorder((RtfString)split[k], style);
								body.Add(split[k]);
								_paraBreak = false;
							}
						}
					}
				}

				//
				_content.Add(rtfPara);
			}
			finally
			{
				_content = save;
			}
		}

		/// <summary>
		/// Adds a filler paragraph with a 1-unit font and an empty run. No filler is added when the
		/// element is the last child of a cell, either directly or through a chain of last
		/// children.
		/// </summary>
		internal override void EmptyParagraphExport(RtfConverter.Elem elem)
		{
			// FIX: dirty fix of Word's empty cells 
			for (RtfConverter.Elem last = elem; last != null && (last.Parent != null && RtfStructureFilter.IsLastChild(last)); last = last.Parent)
			{
				if (last.Parent.Type == RtfConverter.ElemType.Cell && RtfStructureFilter.IsLastChild(last))
					return;
			}
			//
			RtfParagraph para = new RtfParagraph();
			para.Font = new Font(para.Font.FontFamily, 1f);
			para.Add(new RtfString(""));
			_content.Add(para);
		}

		/// <summary>
		/// After the RTF is merged, the current item, if it can be filled, gets the element's
		/// borders and fill.
		/// </summary>
		internal override void RichTextExport(RtfConverter.Elem elem)
		{
			var rtf = elem.Object as RenderRtf;
			RichTextExport(rtf.Rtf, rtf.Style, elem.Fragment);

			// set border after importing for cell
			var pigma = _content.Current as RtfFilledObject;
			if (pigma != null)
			{
				SetBorders(pigma, rtf.Style);
				SetFillingPattern(pigma, rtf.Style);
			}
		}

		/// <summary>
		/// Writes an image element. In a header or footer without a fragment, the image is a
		/// watermark behind text with through wrapping: a canvas picture, or a picture shape added
		/// to the header or footer and centered on the page when centered. Otherwise the fragment
		/// is rendered at 96 DPI and added as a picture whose width comes from the bounds, with the
		/// height keeping the aspect.
		/// </summary>
		internal override void ImageExport(RtfConverter.Elem elem)
		{
			var ri = elem.Object as RenderImage;

			// check for watermark image
			if (elem.Fragment == null && _headerFooter != null)
			{
				if (_useCanvas)
				{
					var im = new PictureShape(GetBitmap(ri.Image));

					// We don't need set absolute position for "Picture" + "Wrap type = Through" (behind text).
					//	Word2007's bug: "PictureShapes do not behave with Absolute positioning whereas previous versions were fine."
					im.ZIndex = ZIndexType.Back;
					im.Wrap = ShapeWrapType.Through;
					im.IsWrapText = true;

					_doc.CurrentCanvas.AddShape(im);
					return;
				}

				var watermarkImage = GetRtfPicture(ri.Image, elem.Object.Style);
				RtfPictureShape ps = new RtfPictureShape(watermarkImage.Image, -1, -1);
				ps.DrawingShape.Wrap = ShapeWrapType.Through;
				ps.DrawingShape.ZIndex = ZIndexType.Back;
				// On a 612 x 792 page, a 200 x 100 image is placed at 206, 346.
				if (watermarkImage.Alignment == RtfHorizontalAlignment.Center)
					ps.DrawingShape.Rectangle = new Rectangle((int)(_doc.PageSize.Width - watermarkImage.Width) / 2, (int)(_doc.PageSize.Height - watermarkImage.Height) / 2, (int)watermarkImage.Width, (int)watermarkImage.Height);
				_headerFooter.Add(ps);
				return;
			}

			var image = GetFragmentImage(elem.Fragment, (C1.Win.Interop.Point)new Point(96, 96));
			if (image == null)
				return;

			// for test7 __C1_WATERMARK__
			var ctr = _content;
			ctr = CreateShapeIfNecessary(elem, ctr);

			//
			var parent = ctr.Current as RtfCell;

			var style = elem.Object.Style;

			// create RTF image
			var rtfImage = new RtfPicture(GetBitmap(image));
			if (style != null)
			{
				// set alignment parameters
				// HACK: uses cell align instead property of picture,
				// because property's align is wrong, test8.
				if (parent != null)
					parent.Alignment = ImageAlignToContentAlignment(style.ImageAlign);
				rtfImage.Alignment = ImageAlignToRtfHorizontalAlignment(style.ImageAlign);

				//
				SetFillingPattern(rtfImage, style, false);
			}

			// A 400 x 200 bitmap with a bounds width of 150 gives 150 x 75.
			float scale = rtfImage.Width / rtfImage.Height;
			rtfImage.Width = GetRtfValue(elem.Bounds.Width, 0);
			rtfImage.Height = rtfImage.Width / scale;

			SetBorders(rtfImage, elem.Object.Style);
			ctr.Add(rtfImage);
		}

		internal override void ExportAsImage(RtfConverter.Elem elem)
		{
			// Without a fragment nothing is exported, since the picture is rendered from the
			// fragment.
			if (elem == null || elem.Fragment == null)
				return;

			// export as shape
			var rpst = GetPictureShape(elem.Fragment);
			FillShape(rpst, elem.Object.Style);
			_doc.CurrentCanvas.AddShape(rpst);
		}

		/// <summary>
		/// AddCanvas selects or creates the canvas, _useCanvas stays on while the children are
		/// exported, and the document's current canvas is cleared afterwards.
		/// </summary>
		internal override void CanvasExport(RtfConverter.Elem elem)
		{
			AddCanvas(elem);

			// export in canvas instead of lib
			_useCanvas = true;
			base.ChildrenExport(elem);
			_useCanvas = false;

			//
			_doc.CurrentCanvas = null;
		}

		internal override void TableExport(RtfConverter.Elem elem)
		{
			// A table inside a header or footer is written directly into it. _headerFooter is
			// cleared so the cells are filled as ordinary content, and ElemExport restores both
			// afterwards.
			if (_headerFooter != null)
			{
				_content = _headerFooter;
				_headerFooter = null;
			}

			//
			var t = (RtfConverter.Table)elem;
			// A null target falls back to the document.
			var c = _content == null ? _doc as IRtfContent : _content;
			CreateTable(t, c);
		}

		/// <summary>
		/// Every converter element passes through here. Header and footer elements set their
		/// position and become the current header/footer. The target and header/footer are restored
		/// after the base dispatch, even on failure.
		/// </summary>
		internal override void ElemExport(RtfConverter.Elem elem)
		{
			_roLast = elem.Object;
			var save = _content;
			var saveHF = _headerFooter;
			if (elem.Type == RtfConverter.ElemType.PageHeader)
			{
				// The header position is the top margin plus the header's height, so 36 and 50
				// give 86. The footer is handled the same way from the bottom margin.
				_doc.MainSection.HeaderY = _doc.MainSection.TopMargin + GetRtfValue(elem.Bounds.Height, 0);
				_headerFooter = _doc.MainSection.Header;
			}
			else if (elem.Type == RtfConverter.ElemType.PageFooter)
			{
				_doc.MainSection.FooterY = _doc.MainSection.BottomMargin + GetRtfValue(elem.Bounds.Height, 0);
				_headerFooter = _doc.MainSection.Footer;
			}
			try
			{
				base.ElemExport(elem);
			}
			finally
			{
				_content = save;
				_headerFooter = saveHF;
			}
		}

		/// <summary>
		/// Inside a header or footer, the children are drawn on a canvas there instead of going
		/// through the normal structured export.
		/// </summary>
		internal override void ChildrenExport(RtfConverter.Elem elem)
		{
			if (_headerFooter != null)
				ExportAsCanvas(elem, _headerFooter);
			else
				base.ChildrenExport(elem);
		}

		/// <summary>
		/// Creates and fills the RTF table for a converter table. It sets column widths for every
		/// cell, moves the smallest first-child top into the first cell's top padding, and applies
		/// row heights and row styles. Then it applies the table style and fills the cells through
		/// ExportTable.
		/// </summary>
		void CreateTable(RtfConverter.Table t, IRtfContent content)
		{
			// create rtf table
			var rtfTable = new RtfTable(t.Rows, t.Columns);
			content.Add(rtfTable);

			// looking for the value shift to top bounds of table
			double offset = t.Children[0].Children.Count > 0 ? t.Children[0].Children[0].Bounds.Top : 0;

			// set width of every column
			for (int i = 0; i < t.Rows; i++)
				for (int j = 0; j < t.Columns; j++)
					rtfTable.Rows[i].Cells[j].Width = GetRtfValue(t.ColumnWidths[j], 0);

			// looking for the value shift to top bounds of table
			for (int k = 0; k < t.Children.Count; k++)
				if (t.Children[k].Children.Count > 0)
					if (t.Children[k].Children[0].Bounds.Top < offset)
						offset = t.Children[k].Children[0].Bounds.Top;
			// set fillings
			if (offset > 0)
			{
				// The offset is subtracted from every child and from the first row height: tops 4
				// and 6 give an offset of 4, and a first row of 30 becomes 26. If the first cell
				// is empty the start value is 0, so only negative tops can change it and no shift
				// happens.
				rtfTable.Rows[0].Cells[0].TopPadding = GetRtfValue(offset, 0);
				// shift all children
				for (int k = 0; k < t.Children.Count; k++)
					for (int j = 0; j < t.Children[k].Children.Count; j++)
						RtfStructureFilter.Offset(t.Children[k].Children[j], 0, -offset);
				t.RowHeights[0] -= offset;
			}

			// set heights of all rows
			for (int i = 0; i < t.Rows; i++)
			{
				// Row styles give each row its fill and borders; the table style below then
				// applies to the whole table.
				rtfTable.Rows[i].Height = GetRtfValue(t.RowHeights[i], 0);
				if (t.RowStyles[i] != null)
				{
					SetFillingPattern(rtfTable.Rows[i], t.RowStyles[i]);
					SetBorders(rtfTable.Rows[i], t.RowStyles[i]);
				}
			}

			// apply attributes
			if (t.Style != null)
			{
				SetFillingPattern(rtfTable, t.Style);
				SetBorders(rtfTable, t.Style);
			}

			// export rows
			ExportTable(t, rtfTable);
		}

		/// <summary>
		/// Fills the cells from the converter table. With row and col given, a nested table is
		/// flattened into that one outer cell, which takes the nested table's style. The outer row
		/// height grows to a quarter of its old height plus the nested row heights: 40 with rows 20
		/// and 30 becomes max(10 + 50, 40) = 60.
		/// </summary>
		void ExportTable(RtfConverter.Table t, RtfTable table, int row = -1, int col = -1)
		{
			bool multi = row != -1 && col != -1;
			float mh = multi ? (table.Rows[row].Height / 4f) : 0;
			// The flattened table (an area's wrapper) gives that cell its background and borders.
			if (multi && t.Style != null)
			{
				SetFillingPattern(table.Rows[row].Cells[col], t.Style);
				SetBorders(table.Rows[row].Cells[col], t.Style);
			}
			for (int i = 0; i < t.Rows; i++)
			{
				if (multi)
					mh += GetRtfValue(t.RowHeights[i], 0);
				for (int j = 0; j < t.Columns; j++)
				{
					// margins
					var save = _content;
					// Cells are stored row by row, so with 3 columns, row 1 column 2 is child 5.
					// Spans are set only for the top-level table.
					RtfConverter.Cell cell = t.Children[i * t.Columns + j] as RtfConverter.Cell;

					if (!multi)
						// export multirow & multicolumn
						if (cell.RowSpan > 1 || cell.ColSpan > 1)
							table.Rows[i].Cells[j].SetMerged(cell.RowSpan, cell.ColSpan);

					// export
					_content = multi ? table.Rows[row].Cells[col].Content : table.Rows[i].Cells[j].Content;

					//
					for (int k = 0; k < cell.Children.Count; k++)
					{
						RtfConverter.Elem child = cell.Children[k];
						// Nested tables marked as decor become real nested tables in the cell;
						// other nested tables are flattened into it.
						if (child is RtfConverter.Table)
						{
							// check the table nested in the cell
							if ((child as RtfConverter.Table).Decor)
								CreateTable(child as RtfConverter.Table, _content);
							else
								ExportTable(child as RtfConverter.Table, table, i, j);
						}
						else
							ElemExport(child);
					}

					// margins
					_useCanvas = false;

					//
					_content = save;
				}
			}

			// calc nested with merge
			if (multi)
				table.Rows[row].Height = Math.Max(mh, table.Rows[row].Height);
		}

		/// <summary>
		/// Draws a header or footer element's fragments on a canvas added to it. Paged is set to
		/// true so ObjectExport produces shapes, and afterwards Paged and _useCanvas are set to
		/// false while the canvas and target are restored. A header canvas starts above the origin
		/// by the header height: HeaderY 86 with top margin 36 gives top -50 and bottom 0.
		/// </summary>
		void ExportAsCanvas(RtfConverter.Elem elem, IRtfContent content)
		{
			var save = _content;
			var saveCanvas = _doc.CurrentCanvas;
			_useCanvas = true;
			_content = content;
			Paged = true;

			// export all childs
			var canvas = new RtfDrawingCanvas(content.Current);
			canvas.Left = 0;
			if (elem.Type == RtfConverter.ElemType.PageHeader)
				canvas.Top = -(_doc.MainSection.HeaderY - _doc.MainSection.TopMargin);
			else if (elem.Type == RtfConverter.ElemType.PageFooter)
				canvas.Top = 0;
			canvas.Right = GetRtfValue(elem.Bounds.Width, 0);
			canvas.Bottom = canvas.Top + GetRtfValue(elem.Bounds.Height, 0);
			content.Add(canvas);
			_doc.CurrentCanvas = canvas;
			if (elem.Fragment != null)
			{
				foreach (var f in elem.Fragment.ChildFragments)
					ObjectExport(f);
			}

			//
			Paged = false;
			_useCanvas = false;
			_doc.CurrentCanvas = saveCanvas;
			_content = save;
		}

		/// <summary>
		/// Takes the element's fragment, or the first child's, and reuses the canvas already made
		/// for the same parent fragment, growing it to the fragment's right and bottom plus 5;
		/// right 300 and a fragment right of 320 give 325. Otherwise it creates a canvas of the
		/// element's size, inside a new 1 x 1 table when the target is not in a cell, and registers
		/// it.
		/// </summary>
		void AddCanvas(RtfConverter.Elem elem)
		{
			var save = _content;

			//
			var fr = elem.Fragment;
			if (fr == null && elem.Children.Count > 0)
			{
				foreach (var child in elem.Children)
				{
					if (child.Fragment != null)
					{
						fr = child.Fragment;
						break;
					}
				}
			}

			// does this fragment already have canvas
			bool created = false;
			RtfDrawingCanvas drawingCanvas;
			if (fr != null && fr.ParentFragment != null && _canvases.TryGetValue(fr.ParentFragment, out drawingCanvas))
			{
				const int z = 5;
				drawingCanvas.Right = Math.Max(drawingCanvas.Right, z + GetRtfValue(fr.Bounds.Right, 0));
				drawingCanvas.Bottom = Math.Max(drawingCanvas.Bottom, z + GetRtfValue(fr.Bounds.Bottom, 0));
			}
			else
			{
				// create canvas
				drawingCanvas = new RtfDrawingCanvas(save.Current);
				drawingCanvas.Left = 0;
				drawingCanvas.Top = 0;
				drawingCanvas.Right = GetRtfValue(elem.Bounds.Width, 0);
				drawingCanvas.Bottom = GetRtfValue(elem.Bounds.Height, 0);

				// parent cell
				if (_content.Current.CellOwner == null)
				{
					// HACK:
					var tbl = new RtfTable(1, 1);
					_content.Add(tbl);
					tbl.Rows[0].Height = GetRtfValue(elem.Bounds.Height, 0);
					tbl.Rows[0].Cells[0].Width = GetRtfValue(elem.Bounds.Width, 0);
					save = tbl.Rows[0].Cells[0].Content;
				}

				// add canvas
				save.Add(drawingCanvas);

				//
				created = true;
			}

			//
			if (created && fr != null && fr.ParentFragment != null)
				_canvases.Add(fr.ParentFragment, drawingCanvas);

			//
			_doc.CurrentCanvas = drawingCanvas;
		}

		/// <summary>
		/// Apply fill properties of style to shape.
		/// </summary>
		static void FillShape(FilledShape shape, Style style)
		{
			// Back color or brush is applied first and the shape fill color or brush second, so a
			// visible shape fill wins. A background image is set in addition.
			if (shape == null)
				return;

			// check background
			FillShape(shape, style.BackColor, style.Brush);
			FillShape(shape, style.ShapeFillColor, style.ShapeFillBrush);

			// image for watermark and background is same
			if (style.BackgroundImage != null)
			{
				shape.Fill.Title = style.BackgroundImageName;
				shape.Fill.Image = GetBitmap(style.BackgroundImage);
			}
		}

		/// <summary>
		/// Apply fill properties to shape.
		/// </summary>
		static void FillShape(FilledShape shape, Color color, C1Brush brush)
		{
			// check for brush usage
			if (IsColorTransparent(color) && brush != null)
				color = BrushToColor(brush);

			//
			if (!IsColorTransparent(color))
			{
				// Opacity is alpha scaled to 65536, so alpha 64 gives 16448. A transparent color
				// with no brush leaves the fill unchanged.
				shape.Fill.FillType = FillType.Solid;
				shape.Fill.Color = color;
				if (color.A < 255)
					shape.Fill.Opacity = (65536 * color.A) / 255;
			}
		}

		/// <summary>
		/// Builds a paragraph for a converter element from its style, then sets a font from the
		/// style's name and size. Outside canvases, the element's bounds become indents and top
		/// spacing and the style's borders apply; inside a text box, the box supplies the position.
		/// Alignment is always set, with Near becoming Left.
		/// </summary>
		RtfParagraph CreateParagraph(RtfConverter.Elem elem, RtfObject owner = null)
		{
			var style = elem.Object.Style;
			var rtfPara = GetRtfParagraph(style, new RtfParagraph(owner));
			rtfPara.Font = new Font(style.FontName, style.FontSize);

			// paddings
			if (!_useCanvas)
			{
				// The left indent is the element's left plus padding. The right indent and space
				// before come from the element's offsets within its parent, computed by
				// RtfStructureFilter.
				rtfPara.LeftIndent = GetRtfValue(elem.Bounds.Left + style.Padding.Left, 0);
				double rih = RtfStructureFilter.GetRightOffset(elem);
				rtfPara.RightIndent = GetRtfValue(rih + style.Padding.Right, 0);
				double tpadding = RtfStructureFilter.GetTopOffset(elem);
				rtfPara.SpacesBefore = (float)Math.Max(rtfPara.SpacesBefore, GetRtfValue(tpadding, 0));

				SetBorders(rtfPara, style);
			}

			// vertical text in paragraph
			switch (style.WritingMode)
			{
				case WritingMode.VerticalRightToLeft:
					rtfPara.TextFlow = RtfTextFlow.TopToBottom;
					break;
				case WritingMode.VerticalLeftToRight:
					rtfPara.TextFlow = RtfTextFlow.BottomToTop;
					break;
			}

			//
			SetFillingPattern(rtfPara, style, _useCanvas);
			rtfPara.Alignment = AlignToRtfHorizontalAlignment(style.TextAlignHorz);

			//
			return rtfPara;
		}

		/// <summary>
		/// Inside a canvas the element gets a text box at its bounds, and the box's content becomes
		/// the returned target. Otherwise the given target is returned unchanged.
		/// </summary>
		IRtfContent CreateShapeIfNecessary(RtfConverter.Elem elem, IRtfContent content)
		{
			if (_useCanvas)
			{
				TextBoxShape tb = new TextBoxShape();
				SetFragmentShape(tb, elem.Object, elem.Bounds);
				_doc.CurrentCanvas.AddShape(tb);
				content = tb.Content;
			}

			return content;
		}

		/// <summary>
		/// Near and unlisted values map to Left.
		/// </summary>
		static RtfHorizontalAlignment AlignToRtfHorizontalAlignment(AlignHorzEnum align)
		{
			return align == AlignHorzEnum.Center ? RtfHorizontalAlignment.Center :
				(align == AlignHorzEnum.Justify || align == AlignHorzEnum.JustifyChars ? RtfHorizontalAlignment.Justify :
				(align == AlignHorzEnum.Far ? RtfHorizontalAlignment.Right : RtfHorizontalAlignment.Left));
		}

		static RtfHorizontalAlignment ImageAlignToRtfHorizontalAlignment(IImageAlign imageAlign)
		{
			return imageAlign.AlignHorz == ImageAlignHorzEnum.Center ? RtfHorizontalAlignment.Center :
				(imageAlign.AlignHorz == ImageAlignHorzEnum.Right ? RtfHorizontalAlignment.Right : RtfHorizontalAlignment.Left);
		}

		/// <summary>
		/// Any vertical value other than Top or Bottom counts as middle.
		/// </summary>
		static ContentAlignment ImageAlignToContentAlignment(IImageAlign imageAlign)
		{
			switch (imageAlign.AlignHorz)
			{
				case ImageAlignHorzEnum.Center:
					return imageAlign.AlignVert == ImageAlignVertEnum.Top ? ContentAlignment.TopCenter :
						(imageAlign.AlignVert == ImageAlignVertEnum.Bottom ? ContentAlignment.BottomCenter : ContentAlignment.MiddleCenter);
				case ImageAlignHorzEnum.Right:
					return imageAlign.AlignVert == ImageAlignVertEnum.Top ? ContentAlignment.TopRight :
						(imageAlign.AlignVert == ImageAlignVertEnum.Bottom ? ContentAlignment.BottomRight : ContentAlignment.MiddleRight);
				default:
					return imageAlign.AlignVert == ImageAlignVertEnum.Top ? ContentAlignment.TopLeft :
						(imageAlign.AlignVert == ImageAlignVertEnum.Bottom ? ContentAlignment.BottomLeft : ContentAlignment.MiddleLeft);
			}
		}

		/// <summary>
		/// Canvases keyed by parent fragment, so elements whose fragments share a parent draw on
		/// one canvas that AddCanvas grows.
		/// </summary>
		Dictionary<RenderFragment, RtfDrawingCanvas> _canvases = new Dictionary<RenderFragment, RtfDrawingCanvas>();
		#endregion
	}
}
