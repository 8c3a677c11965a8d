/*
 * Converts a rendered document into an RTF or Open XML word-processing document by building an
 * ElbeLioDocument tree, then saving it to a stream or a file. In paginated mode, InternalExport
 * enumerates pages and ProcessPage draws each page metafile onto the RTF document, while
 * RtfCallback turns tagged GDI comments into hyperlinks. Otherwise ObjectsExport groups render
 * fragments by page and sends RTF-expressible objects through ObjectExport to the per-type
 * exporters; everything else is queued in _alCanvas for CanvasExport to redraw into one metafile,
 * shown as a drawing canvas or a picture. The exporters share a mutable cursor (_content,
 * _paragraph, _paraBreak, _paraTab), which nested exporters swap and restore in finally blocks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.IO;
using C1.Win.Chart;
using C1.C1Report;
using C1.FenleVel;
using C1.FenleVel.Scripting;
using C1.FenleVel.Chart;
using C1.ElbeLio;
using C1.ElbeLio.Objects;
using C1.Win;
using Font = System.Drawing.Font; // X1: C1.ElbeLio names its own Font; this exporter takes GDI+'s (the model converts it)

namespace C1.FenleVel.Export
{
    /// <summary>
    /// Provides the capabilities of the <b>RtfExporter</b> class.
    /// </summary>
    public class RtfExporter : ComplexExporter
	{
        #region Fields

		/// <summary>
		/// Resolution and info of the page metafile currently being drawn, all set by ProcessPage;
		/// _metafileInfo is cleared again when InternalExport finishes.
		/// </summary>
		private float _metafileHorizontalResolution;
		private float _metafileVerticalResolution;
		private C1MetafileInfo _metafileInfo;
        /// <summary>
        /// Link parsed from the last hyperlink start tag met by RtfCallback. An end tag clears the
        /// document's link only while this is non-null, and InternalExport resets it after every
        /// export.
        /// </summary>
        private C1Hyperlink _pendingHyperlink;
        /// <summary>
        /// The output document under construction. It exists only while InternalExport runs and is
        /// set back to null in its finally block, so helpers that read it must only be reached from
        /// there.
        /// </summary>
        private ElbeLioDocument _doc;
		/// <summary>
		/// Canvas most recently produced by CanvasExport when the drawing canvas is used; kept so
		/// its position and flow can be set after MetafileToCanvas creates it.
		/// </summary>
		private RtfDrawingCanvas _canvas;
		/// <summary>
		/// Open paragraph that following inline objects join instead of starting their own. Null
		/// forces the next text or image into a fresh paragraph; area, table-cell, rich-text and
		/// header/footer exports reset it.
		/// </summary>
		private RtfParagraph _paragraph;
		/// <summary>
		/// Current insertion target for new RTF objects: the document, a section, a header or
		/// footer, a table cell, a hyperlink field or a paragraph's content. Nested exporters save
		/// it, replace it and restore it in finally blocks.
		/// </summary>
		private IRtfContent _content;
		/// <summary>
		/// Render objects already exported in non-paginated mode, keyed by reference and mapped to
		/// the page index where each was first exported, so an object listed on several pages is
		/// emitted once.
		/// </summary>
		private Hashtable _already;
		/// <summary>
		/// Render fragments waiting for CanvasExport to draw them into a metafile; CanvasExport
		/// empties it after drawing.
		/// </summary>
		private ArrayList _alCanvas;
		/// <summary>
		/// Page numbers that already have a page bookmark, mapped to their page index;
		/// AddPageBookmark checks it so each number is bookmarked once.
		/// </summary>
		private Hashtable _pages;
		/// <summary>
		/// RTF tables built while the insertion target was paragraph content; ObjectExport adds
		/// them to the restored outer content once the current object is done, then clears the
		/// list.
		/// </summary>
		private ArrayList _objs;
        private bool _parseEmfPlus;
        private bool _useCanvas;
        private bool _shapesWord2007Compatible = true;

        /// <summary>
        /// Set when the previous object ended a top-to-bottom block, so the next object starts a
        /// new paragraph instead of joining _paragraph; ParagraphExport also uses it to insert a
        /// line break before the next item.
        /// </summary>
        private bool _paraBreak;
        /// <summary>
        /// -1 turns tab placement off. Otherwise it is the index in the open paragraph's content
        /// where the next single text run is inserted, right after the tab that GetRtfParagraph
        /// added for an object sharing a line with its predecessor.
        /// </summary>
        private int _paraTab;

        #endregion
		/// <summary>
		/// Fixed or laid-out row heights at or below this value are exported as hidden rows (height
		/// -1) by TableExport.
		/// </summary>
		internal float Tolerance = 2.4F;

        #region Constructors

        /// <summary>
        /// Creates and initializes the <b>RtfExporter</b> class.
        /// </summary>
        public RtfExporter()
            : base()
        {          
            // Clear sets the defaults: drawing canvas on and tab placement off.
            Clear();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Determines whether to export the case when the document's pages overlap with
        /// the help of drawing canvas.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(true)]
        public bool UseDrawingCanvas
        {
            // Paginated export always reports true, whatever value was stored through the setter.
            get { return Paginated || _useCanvas; }
            set { _useCanvas = value; }
        }

        /// <summary>
        /// Determines whether to parse the image metafile using EMF+ GDI.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(false)]
        public bool ParseEmfPlus
        {
            // EMF+ parsing applies only to paginated export; non-paginated export always reads
            // false here.
            get { return (Paginated ? _parseEmfPlus : false); }
            set { _parseEmfPlus = value; }
        }

        /// <summary>
        /// Determines if the exported shapes are compatible with MS Word 2007.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DefaultValue(true)]
        public bool ShapesWord2007Compatible
        {
            // The stored value matters only for Open XML output while the drawing canvas is in
            // use; RTF output, or Open XML without the canvas, always reports true.
            get { return OpenXmlDocument ? (!UseDrawingCanvas || _shapesWord2007Compatible) : true; }
            set { _shapesWord2007Compatible = value; }
        }

        internal override UnitTypeEnum UnitType
        {
            // All sizes handed to the RTF model are expressed in points.
            get { return UnitTypeEnum.Point; }
        }

        #endregion

        #region Private Methods

        /// <override/>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);

            // The cast expects an RtfOptionsForm; any other form type throws InvalidCastException.
            RtfOptionsForm f2 = (RtfOptionsForm)f;

            f2.UseDrawingCanvas = UseDrawingCanvas;
            f2.ShapesWord2007Compatible = ShapesWord2007Compatible;
        }

        /// <override/>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);

            RtfOptionsForm f2 = (RtfOptionsForm)f;

            // Written through the property, so in paginated mode the getter still returns true
            // even if the form cleared the option.
            UseDrawingCanvas = f2.UseDrawingCanvas;
            ShapesWord2007Compatible = f2.ShapesWord2007Compatible;
        }

        /// <override/>
        public override ExportProvider ExportProvider
        {
            // Open XML output selects the DOCX provider, and SaveToStream picks its write path
            // from this choice.
            get { return OpenXmlDocument ? ExportProviders.DocxExportProvider : ExportProviders.RtfExportProvider; }
        }

        /// <override/>
        protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
        {
            // PageIndex is zero based. With a print document, the page number is offset by its
            // lowest page number (page 3 with MinPageNo 1 gives index 2); without one, numbering
            // is assumed to start at 1.
            var doc = Utils.AsC1PrintDocument(Document);
            this.PageIndex = pageNo - (doc == null ? 1 : doc.Pages.MinPageNo);

            // Every page after the first is separated from the previous one by a page break.
            if (!firstPage)
			{
                _doc.PageBreak(false);
			}

			_metafileHorizontalResolution = pageImage.HorizontalResolution;
			_metafileVerticalResolution = pageImage.VerticalResolution;
			_metafileInfo = metafileInfo;

            // _doc_RtfPageAdded bookmarks the current PageIndex whenever the model reports a page;
            // AddPageBookmark ignores page numbers it has already bookmarked.
            this._doc.RtfPageAdded += new RtfPageAddedHandler(_doc_RtfPageAdded);

            // The page keeps the client rectangle's origin but takes the metafile's size in points
            // as both the page size and the drawing rectangle.
            RectangleF rect = this._doc.ClientRectangle;
            this._doc.PageSize = GraphicsUtils.GetImageSize(pageImage, UnitTypeEnum.Point, 0, 0);
            SizeF size = RtfPicture.GetImageSizeInPoints(pageImage);
            rect = new RectangleF(rect.Location, this._doc.PageSize);
            // RtfCallback sees the metafile records while DrawMetafile runs, which is how
            // hyperlink tags in the page image become document hyperlinks.
            this._doc._customCallback = new ElbeLioDocument.MetafileCallback(RtfCallback);
            this._doc.DrawMetafile(pageImage, rect, rect.Size, size, ParseEmfPlus);
        }

        /// <override/>
        protected override void Reset()
		{
			// Fresh collections for every export, so bookmarked pages, already-exported objects,
			// queued canvas fragments and deferred tables never carry over from a previous export.
			base.Reset();
			_alCanvas = new ArrayList();
			_already = new Hashtable();
			_pages = new Hashtable();
			_objs = new ArrayList();
		}

        /// <override/>
        protected override void Clear()
		{
			base.Clear();
			_useCanvas = true;
            _paraTab = -1;
		}

        /// <override/>
        protected override void InternalExport()
        {
            // Where page metafiles record nothing (libgdiplus, Mono), the canvas is not drawn: the RTF page writer writes the pages from the layout (Y2).
            if (RtfLayoutPages.Write(this, OutputStream, OutputFileName)) return;
            // Canvas output needs the generated document; paginated export always takes this
            // branch because UseDrawingCanvas is then true.
            if (UseDrawingCanvas)
            {
                EnsureGeneratedDocument();
            }

            // The document, the insertion target and the page index start fresh; the finally block
            // drops the document and the hyperlink state even when building or saving throws.
            _doc = new ElbeLioDocument();
            _doc.ShapesWord2007Compatible = ShapesWord2007Compatible;
            _content = _doc;
            this.PageIndex = 0;
            try
            {
                // Paginated output places page images edge to edge with a small top margin;
                // non-paginated output copies the print document's page margins, converted to
                // points.
                if (this.Paginated)
                {
                    _doc.LeftMargin = 0;
                    _doc.TopMargin = 5;
                    _doc.RightMargin = 0;
                    _doc.BottomMargin = 0;
                    EnumeratePages();
                }
                else
                {
                    // Non-paginated export reads the page layout through the print document;
                    // ObjectsExport relies on the same document.
                    var doc = Utils.AsC1PrintDocument(Document);

                    var ps = doc.PageLayout.PageSettings;
                    _doc.LeftMargin = (float)GetUnitValue(ps.LeftMargin, _doc.LeftMargin);
                    _doc.TopMargin = (float)GetUnitValue(ps.TopMargin, _doc.TopMargin);
                    _doc.RightMargin = (float)GetUnitValue(ps.RightMargin, _doc.RightMargin);
                    _doc.BottomMargin = (float)GetUnitValue(ps.BottomMargin, _doc.BottomMargin);

                    ObjectsExport();
                }

                // Document properties are copied before saving so both the stream and the file
                // output carry them.
                SetDocumentInfo(_doc, DocumentInfo);

                // A caller-supplied stream takes precedence; otherwise the file name is recorded
                // in OutputFiles and the document is saved there.
                if (OutputStream != null)
                {
                    SaveToStream(_doc, this.OutputStream, this.ExportProvider);
                }
                else
                {
                    OutputFiles.Add(OutputFileName);
                    _doc.Save(OutputFileName);
                }
            }
            finally
            {
                _doc = null;
				_metafileInfo = null;
                _pendingHyperlink = null;
            }
        }

        private static void SaveToStream(ElbeLioDocument doc, Stream stream, ExportProvider provider)
        {
            // Open XML is written to a temporary file and copied into the stream; the temporary
            // file is deleted even if writing or copying throws.
            if (provider is DocxExportProvider)
            {
                var file = System.IO.Path.GetTempFileName();
                try
                {
                    doc.SaveToOpenXml(file);
                    SaveToStream(file, stream);
                }
                finally
                {
                    System.IO.File.Delete(file);
                }
            }
            else
            {
                // RTF is written straight into the caller's stream.
                doc.SaveToRtf(stream);
            }
        }

        private static void SaveToStream(string path, Stream stream)
        {
            // Copies at most the file's initial length in 4096-byte chunks and stops early if a
            // read returns 0. A 10,000-byte file is copied as 4096, 4096 and 1808 bytes.
            using (var src = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                byte[] buffer = new byte[4096];
                int length = (int)src.Length;

                while (length > 0)
                {
                    int count = src.Read(buffer, 0, Math.Min(buffer.Length, length));
                    if (count == 0) return;

                    stream.Write(buffer, 0, count);
                    length -= count;
                }
            }
        }

        private bool RtfCallback(ElbeLioDocument doc, RtfMetafileConverter meta, EmfPlusRecordType recordType, int flags, BinaryReader br)
        {
            // Only GDI comment records are inspected; every record, handled or not, returns true.
            if (recordType == EmfPlusRecordType.EmfGdiComment)
            {
                // After the size, an identifier chooses the action: the first constant starts a
                // hyperlink, the second ends it; other comments are ignored.
                int dataSize = br.ReadInt32();

                uint iden = br.ReadUInt32();

                if (iden == 0x88880002u)
                {
                    // The start record has a device rectangle, read through the converter, then a
                    // character count and a UTF-16 tag of 2 * count bytes.
                    meta.ReadDeviceRect(br);

                    int count = br.ReadInt32();
                    var buffer = br.ReadBytes(2 * count);
                    var tag = Encoding.Unicode.GetString(buffer);

                    // If the tag cannot be parsed or turned into a URL, there is no pending link
                    // and the document's current hyperlink stays as it was.
                    try
                    {
                        _pendingHyperlink = C1Hyperlink.FromMetafileTag(tag);
                        doc.Hyperlink = BuildLinkURL(_pendingHyperlink);
                    }
                    catch
                    {
                        _pendingHyperlink = null;
                    }
                }
                else if (iden == 0x88880003u)
                {
                    // An end tag clears the document's link only if a start tag was parsed
                    // successfully.
                    if (_pendingHyperlink != null)
                    {
                        doc.Hyperlink = null;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Splits text into RTF runs, line breaks and page-number, page-count, date and time
        /// fields. Markers are first rewritten to control characters 1 to 4 and line endings to CR;
        /// the scan then flushes buffered text at each control character. With '[' and ']' as tag
        /// brackets, 'Page [PageNo] of [PageCount]' gives run 'Page ', page field, run ' of ',
        /// page-count field.
        /// </summary>
        private RtfObject[] TextSplit(string text, Style style, IScriptContext sc, C1Hyperlink link)
        {
            var doc = Utils.AsC1PrintDocument(Document);

            int pageNo = this.PageIndex;
            int lastPageNo = this.PageCount;

            // Without a print document, or for an index at or past PageCount, the page number is
            // PageIndex + 1 and the total is PageCount.
            int pageIdx = 1 + pageNo;
            int totalPageCount = lastPageNo;

            if (doc != null && pageNo < lastPageNo)
            {
                pageIdx = doc.Pages[pageNo].PageNo;
                totalPageCount = doc.Pages[pageNo].PageCount;
            }

            StringBuilder str = new StringBuilder(text);
            // Tabs become eight spaces and line endings become a single CR, the only line-break
            // marker left for the scan. Replacing Environment.NewLine before lone LF means that,
            // where NewLine is CRLF, one CRLF yields one break, not two.
            str.Replace("\t", new string(' ', 8));
            str.Replace(Environment.NewLine, "\r");
            str.Replace('\n', '\r');
            // Text containing the sequences '" & [Page]' and '" & [Pages]' maps to the page-number
            // and page-count markers.
            str.Replace("\" & [Page]", "\x0001");
            str.Replace("\" & [Pages]", "\x0002");

            string pageField = "[PageNo]";
            string pagesField = "[PageCount]";
            string printedField = "[PrintedDateTime]";

            // With a print document, tag brackets come from the document; otherwise the
            // square-bracket defaults above are used.
            if (doc != null)
            {
                pageField = doc.TagOpenParen + "PageNo" + doc.TagCloseParen;
                pagesField = doc.TagOpenParen + "PageCount" + doc.TagCloseParen;
                printedField = doc.TagOpenParen + "PrintedDateTime" + doc.TagCloseParen;
            }

            // The printed-date-time tag becomes date marker, space, time marker, so it is exported
            // as two fields separated by a space.
            str.Replace(printedField, "\x0003 \x0004");
            str.Replace(pagesField, "\x0002");
            str.Replace(pageField, "\x0001");

            TextReplaces(str, link);

            var sb = new StringBuilder();

            var res = new List<RtfObject>();

            for (int i = 0; i < str.Length; i++)
            {
                // Any character below a space flushes the buffered text first. That includes
                // control characters outside the five handled cases, which then go to the default
                // branch and start the next run.
                if (sb.Length > 0 && str[i] < ' ')
                {
                    var str2 = GetRtfText(sb.ToString(), style, sc);

                    // Hyperlink text takes the colour of the link's current state and gets an
                    // underline when that state asks for one; a font already underlined is left as
                    // it is.
                    if (link != null)
                    {
                        var attrs = this.GetHyperlinkAttrs(style, sc, link.State);

                        if (attrs is C1HyperlinkTextAttrs)
                        {
                            str2.ForeColor = Utils.FromWpfColor(((C1HyperlinkTextAttrs)attrs).ForeColor);
                        
                            if (((C1HyperlinkTextAttrs)attrs).Underline && !str2.Font.Underline)
                            {
                                str2.Font = new Font(str2.Font, (FontStyle)str2.Font.Style | FontStyle.Underline);
                            }
                        }
                    }

                    res.Add(str2);
                    sb.Remove(0, sb.Length);
                }

                switch (str[i])
                {
                case '\x0001':
                    RtfPageField fld = new RtfPageField();
                    fld.ValueText = pageIdx.ToString();
                    res.Add(fld);
                    break;

                case '\x0002':
                    RtfNumPagesField fld2 = new RtfNumPagesField();
                    fld2.ValueText = totalPageCount.ToString();
                    res.Add(fld2);
                    break;

                case '\x0003':
                    RtfDateField fld3 = new RtfDateField();
                    // Date and time fields carry the values at export time as their display text.
                    fld3.ValueText = DateTime.Now.ToShortDateString();
                    res.Add(fld3);
                    break;

                case '\x0004':
                    RtfTimeField fld4 = new RtfTimeField();
                    fld4.ValueText = DateTime.Now.ToShortTimeString();
                    res.Add(fld4);
                    break;

                // CR, the only line ending left after normalisation, becomes an explicit line
                // break.
                case '\x000D':
                    res.Add(new RtfLineBreak());
                    break;

                default:
                    sb.Append(str[i]);
                    break;
                }
            }

            // Text after the last marker is flushed here, with the same hyperlink styling as
            // inside the loop.
            if (sb.Length > 0)
            {
                var str2 = GetRtfText(sb.ToString(), style, sc);

                if (link != null)
                {
                    var attrs = this.GetHyperlinkAttrs(style, sc, link.State);

                    if (attrs is C1HyperlinkTextAttrs)
                    {
                        str2.ForeColor = Utils.FromWpfColor(((C1HyperlinkTextAttrs)attrs).ForeColor);

                        if (((C1HyperlinkTextAttrs)attrs).Underline && !str2.Font.Underline)
                        {
                            str2.Font = new Font(str2.Font, (FontStyle)str2.Font.Style | FontStyle.Underline);
                        }
                    }
                }

                res.Add(str2);
            }

            return res.ToArray();
        }

        /// <summary>
        /// Builds one run. The font is the style's font, or the document's current font when there
        /// is no style. Colours and sub- or superscript are applied only when both a style and a
        /// script context exist.
        /// </summary>
        private RtfString GetRtfText(string text, Style style, IScriptContext sc)
		{
			Font f = _doc.CurrentFont;

			if (style != null)
			{
                f = style.GetFont(sc).Font;
			}

			RtfString str = new RtfString(text, f);

			if (style != null && sc != null)
			{
                Color tc = style.GetTextColor(sc);
				// An empty text colour becomes Transparent rather than being left unset.
				str.ForeColor = tc.IsEmpty ? Color.Transparent : tc;
                Color bc = style.GetBackColor(sc);
                
                // Background comes from the style's back colour, else from a solid brush; any
                // other brush type leaves the run without a background.
                if (!Utils.IsColorEmpty(bc))
                {
                    str.BackColor = Utils.FromWpfColor(bc);
                }
                else
                {
                    var sb = style.GetBrush(sc) as SolidBrush;

                    if (sb != null)
                    {
                        str.BackColor = sb.Color;
                    }
                }

                switch (style.GetTextPosition(sc))
				{
					case TextPositionEnum.Subscript:
						str.Subscript = true;
						break;
					case TextPositionEnum.Superscript:
						str.Superscript = true;
						break;
				}
			}

			return str;
		}

		/// <summary>
		/// Boxes a run only when all four sides have the left border's width and that width is not
		/// empty; mixed widths give no border. The left side's colour is used for the whole box.
		/// </summary>
		private void SetTextBorder(RtfString str, Style style, IScriptContext sc)
		{
			if (style == null || sc == null) return;

			LineDef ld = style.GetBorderLeft(sc);
			if (ld == null) return;

			if (ld.Width == style.GetBorderTop(sc).Width
				&& ld.Width == style.GetBorderRight(sc).Width
				&& ld.Width == style.GetBorderBottom(sc).Width)
			{
				if (ld.Width == Unit.Empty) return;

                str.BorderColor = Utils.FromWpfColor(ld.Color);
                
                str.BorderStyle = RtfBorderStyle.Single;
				str.BorderWidth = (float)GetUnitValue(ld.Width, 1);
			}
		}

		private RtfCell GetRtfCell(RenderObject ro)
		{
			return GetRtfCell(ro, null);
		}

		/// <summary>
		/// Without a cell, creates a 1x1 table owned by the current insertion point and uses its
		/// only cell. The row's left edge only moves left: a positive X replaces Left when Left is
		/// 0 or larger. The row height only grows.
		/// </summary>
		private RtfCell GetRtfCell(RenderObject ro, RtfCell cell)
		{
			if (cell == null)
			{
				RtfTable table = new RtfTable(1, 1);
				table.Owner = _content.Current;
				cell = table.Rows[0].Cells[0];
			}

			if (ro.X.IsAuto == false)
			{
				double x = GetUnitValue(ro.X);

				if (x > 0)
				{
					if (cell.Row.Left == 0 || x < cell.Row.Left)
					{
						cell.Row.Left = (float)x;
					}
				}
			}

			if (ro.Height.IsAuto == false)
			{
				double height = GetUnitValue(ro.Height, cell.Row.Height);

				if (height > cell.Row.Height)
				{
					cell.Row.Height = (float)height;
				}
			}

			if (ro.Width.IsAuto == false)
			{
				// The row is calculated against the document before the cell width is set from the
				// object's fixed width.
				cell.Row.Calculate(_doc);
				cell.Width = (float)GetUnitValue(ro.Width, cell.Width);
			}

			return cell;
		}

        /// <summary>
        /// Continues the open paragraph when no block break is pending, layering this object's
        /// style onto it; otherwise it creates a paragraph, adds it to the content and clears the
        /// break flag. bb records that the paragraph is being continued.
        /// </summary>
        private RtfParagraph GetRtfParagraph(RenderObject ro)
        {
            RtfParagraph par;

            var sc = ro.FirstFragment;
            bool bb = false;

            if (_paragraph != null && !_paraBreak)
            {
                par = GetRtfParagraph(ro.Style, sc, _paragraph);
                bb = true;
            }
            else
            {
                par = GetRtfParagraph(ro.Style, sc);
                _content.Add(par);
                _paraBreak = false;
            }

            // For a hyperlinked object, every run already in the paragraph takes the link state's
            // colour, and the paragraph font is underlined when the state asks for it.
            if (ro.Hyperlink != null)
            {
                var attrs = GetHyperlinkAttrs(ro.Style, ro.FirstFragment, ro.Hyperlink.State);

                if (attrs is C1HyperlinkTextAttrs)
                {
                    foreach (RtfObject a in par.Content)
                    {
                        if (a is RtfString)
                        {
                            ((RtfString)a).ForeColor = Utils.FromWpfColor(((C1HyperlinkTextAttrs)attrs).ForeColor);
                        }
                    }

                    if (((C1HyperlinkTextAttrs)attrs).Underline && !par.Font.Underline)
                    {
                        par.Font = new Font(par.Font, (FontStyle)par.Font.Style | FontStyle.Underline);
                    }
                }
            }

            // In a continued paragraph with tab placement on, X becomes a new tab stop. A tab is
            // inserted before the first tab whose stop lies right of X, else at the end. With
            // stops [100], content ['A', tab, 'B'] and X = 50, the tab goes to index 1, stops
            // become [100, 50] and _paraTab becomes 2.
            if (ro.X.IsAuto == false)
            {
                double x = GetUnitValue(ro.X);

                if (bb && _paraTab != -1)
                {
                    List<float> ti = new List<float>(par.TabIndents);

                    int indent = par.Content.Count;

                    for (int i = 0; i < ti.Count; i++)
                    {
                        if (x < ti[i])
                        {
                            for (int j = i; j < par.Content.Count; j++)
                            {
                                if (par.Content[j] is RtfString && ((RtfString)par.Content[j]).Text.Equals("\t"))
                                {
                                    indent = j;
                                    break;
                                }
                            }

                            break;
                        }
                    }

                    ti.Add((float)x);

                    par.Content.Insert(indent, new RtfString("\t"));
                    par.TabIndents = ti.ToArray();
                    _paraTab = indent + 1;
                }
                else
                {
                    // Otherwise a positive X sets the left indent, keeping the smallest positive
                    // value seen for this paragraph.
                    if (x > 0)
                    {
                        if (par.LeftIndent == 0 || x < par.LeftIndent)
                        {
                            par.LeftIndent = (float)x;
                        }
                    }
                }
            }

            // A fixed object height only ever raises the paragraph's height.
            if (ro.Height.IsAuto == false)
            {
                var height = GetUnitValue(ro.Height, 0);

                if (height > par.Height)
                {
                    par.Height = (float)height;
                }
            }

            return par;
        }

		private RtfParagraph GetRtfParagraph(Style style, IScriptContext sc)
		{
			RtfParagraph paragraph = new RtfParagraph(_content.Current);

			return GetRtfParagraph(style, sc, paragraph);
		}

		/// <summary>
		/// Maps the style's alignment (left keeps the default), spacing, padding, fill, text angle
		/// and wrapping onto the paragraph. Spacing keeps the larger of the existing and style
		/// values, while padding is added on top. SpacesBefore 6 with spacing 4 and padding 2
		/// therefore gives 8.
		/// </summary>
		private RtfParagraph GetRtfParagraph(Style style, IScriptContext sc, RtfParagraph paragraph)
		{
			if (style == null) return paragraph;

			switch (style.GetTextAlignHorz(sc))
			{
				case AlignHorzEnum.Center:
					paragraph.Alignment = RtfHorizontalAlignment.Center;
					break;
				case AlignHorzEnum.Right:
					paragraph.Alignment = RtfHorizontalAlignment.Right;
					break;
				case AlignHorzEnum.Justify:
					paragraph.Alignment = RtfHorizontalAlignment.Justify;			
					break;
			}
			
			LengthAbs l;
			l = style.GetSpacingTop(sc);
			if (l.IsAuto == false)
			{
				paragraph.SpacesBefore = (float)Math.Max((double)paragraph.SpacesBefore, GetUnitValue(l.Units, l.Value));
			}
			l = style.GetSpacingBottom(sc);
            if (l.IsAuto == false)
            {
                paragraph.SpacesAfter = (float)Math.Max((double)paragraph.SpacesAfter, GetUnitValue(l.Units, l.Value));
            }

            l = style.GetPaddingTop(sc);
            if (l.IsAuto == false)
            {
                paragraph.SpacesBefore += (float)GetUnitValue(l.Units, l.Value);
            }
            l = style.GetPaddingLeft(sc);
            if (l.IsAuto == false)
            {
                paragraph.LeftIndent += (float)GetUnitValue(l.Units, l.Value);
            }
            l = style.GetPaddingRight(sc);
            if (l.IsAuto == false)
            {
                paragraph.RightIndent += (float)GetUnitValue(l.Units, l.Value);
            }
            l = style.GetPaddingBottom(sc);
            if (l.IsAuto == false)
            {
                paragraph.SpacesAfter += (float)GetUnitValue(l.Units, l.Value);
            }

            SetFillingPattern(paragraph, style, sc);

			// Only angles within half a degree of 90 or 270 change the text flow; any other angle
			// keeps horizontal text.
			if (Math.Abs(style.GetTextAngle(sc) - 90) < 1.0 / 2)
			{
				paragraph.TextFlow = RtfTextFlow.TopToBottom;
			}
			else if (Math.Abs(style.GetTextAngle(sc) - 270) < 1.0 / 2)
			{
				paragraph.TextFlow = RtfTextFlow.BottomToTop;
			}

            paragraph.WordWrap = style.GetWordWrap(sc);

			return paragraph;
		}

        /// <summary>
        /// Builds the paragraph for ro, then reconciles it with the owning cell: the cell's fill
        /// shows through where the paragraph has none of its own, and the style's vertical
        /// alignment combined with the paragraph's horizontal alignment becomes the cell's
        /// ContentAlignment.
        /// </summary>
        private RtfParagraph GetRtfParagraph(RtfCell cell, RenderObject ro)
        {
            RtfParagraph res = GetRtfParagraph(ro);
            var sc = ro.FirstFragment;

            AlignVertEnum va = ro.Style.GetTextAlignVert(sc);

            if (cell != null)
            {
                // A cell background counts only when it is neither transparent nor white, and
                // replaces only a transparent or white paragraph background; foreground fills
                // follow the same rule with black in place of white.
                if (!Utils.IsColorTransparent(cell.BackFilling) && !Utils.IsColorWhite(cell.BackFilling))
                {
                    if (Utils.IsColorTransparent(res.BackFilling) || Utils.IsColorWhite(res.BackFilling))
                    {
                        res.BackFilling = cell.BackFilling;
                    }
                }

                if (!Utils.IsColorTransparent(cell.ForeFilling) && !Utils.IsColorBlack(cell.ForeFilling))
                {
                    if (Utils.IsColorTransparent(res.ForeFilling) || Utils.IsColorBlack(res.ForeFilling))
                    {
                        res.ForeFilling = cell.ForeFilling;
                    }
                }

                // Justified paragraphs fall into the default branches and align the cell to the
                // left; an unknown vertical alignment is treated as top.
                switch (va)
                {
                    case AlignVertEnum.Top:
                    default:
                        switch (res.Alignment)
                        {
                            case RtfHorizontalAlignment.Right:
                                cell.Alignment = ContentAlignment.TopRight;
                                break;
                            case RtfHorizontalAlignment.Center:
                                cell.Alignment = ContentAlignment.TopCenter;
                                break;
                            default:
                                cell.Alignment = ContentAlignment.TopLeft;
                                break;
                        }
                        break;
                    case AlignVertEnum.Center:
                        switch (res.Alignment)
                        {
                            case RtfHorizontalAlignment.Right:
                                cell.Alignment = ContentAlignment.MiddleRight;
                                break;
                            case RtfHorizontalAlignment.Center:
                                cell.Alignment = ContentAlignment.MiddleCenter;
                                break;
                            default:
                                cell.Alignment = ContentAlignment.MiddleLeft;
                                break;
                        }
                        break;
                    case AlignVertEnum.Bottom:
                        switch (res.Alignment)
                        {
                            case RtfHorizontalAlignment.Right:
                                cell.Alignment = ContentAlignment.BottomRight;
                                break;
                            case RtfHorizontalAlignment.Center:
                                cell.Alignment = ContentAlignment.BottomCenter;
                                break;
                            default:
                                cell.Alignment = ContentAlignment.BottomLeft;
                                break;
                        }
                        break;
                }


            }

            // A paragraph still without a background inherits its parent's back colour, or the
            // parent's solid brush colour.
            if (ro.Parent != null && Utils.IsColorTransparent(res.BackFilling))
            {
                var bc = ro.Parent.Style.GetBackColor(sc);

                if (!Utils.IsColorEmpty(bc))
                {
                    res.BackFilling = Utils.FromWpfColor(bc);
                }
                else
                {
                    var sb = ro.Parent.Style.GetBrush(sc) as SolidBrush;

                    if (sb != null)
                    {
                        res.BackFilling = sb.Color;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Horizontal alignment defaults to left. When the insertion point belongs to a table cell,
        /// the cell's alignment is set from the image's vertical and horizontal alignment.
        /// </summary>
        private RtfPicture GetRtfPicture(Image img, Style style, IScriptContext sc)
		{
			RtfPicture res = new RtfPicture(_content.Current, img);

			if (style == null) return res;

            ImageAlign ia = style.GetImageAlign(sc);

			switch (ia.AlignHorz)
			{
				case ImageAlignHorzEnum.Center:
					res.Alignment = RtfHorizontalAlignment.Center;
					break;
				case ImageAlignHorzEnum.Right:
					res.Alignment = RtfHorizontalAlignment.Right;
					break;
				default:
					res.Alignment = RtfHorizontalAlignment.Left;
					break;
			}

			{
				RtfCell cell = _content.Current.CellOwner;

				if (cell != null)
				{
                    switch (ia.AlignVert)
                    {
                        case ImageAlignVertEnum.Top:
                        default:
                            switch (res.Alignment)
                            {
                                case RtfHorizontalAlignment.Right:
                                    cell.Alignment = ContentAlignment.TopRight;
                                    break;
                                case RtfHorizontalAlignment.Center:
                                    cell.Alignment = ContentAlignment.TopCenter;
                                    break;
                                default:
                                    cell.Alignment = ContentAlignment.TopLeft;
                                    break;
                            }
                            break;
                        case ImageAlignVertEnum.Center:
                            switch (res.Alignment)
                            {
                                case RtfHorizontalAlignment.Right:
                                    cell.Alignment = ContentAlignment.MiddleRight;
                                    break;
                                case RtfHorizontalAlignment.Center:
                                    cell.Alignment = ContentAlignment.MiddleCenter;
                                    break;
                                default:
                                    cell.Alignment = ContentAlignment.MiddleLeft;
                                    break;
                            }
                            break;
                        case ImageAlignVertEnum.Bottom:
                            switch (res.Alignment)
                            {
                                case RtfHorizontalAlignment.Right:
                                    cell.Alignment = ContentAlignment.BottomRight;
                                    break;
                                case RtfHorizontalAlignment.Center:
                                    cell.Alignment = ContentAlignment.BottomCenter;
                                    break;
                                default:
                                    cell.Alignment = ContentAlignment.BottomLeft;
                                    break;
                            }
                            break;
                    }
				}
			}

            // A picture wider or taller than the client area is set to exactly that area with
            // proportional scaling on; a 700x300 picture on a 500x700 area becomes 500x700 and
            // scales proportionally.
            var rr = _doc.ClientRectangle.Size;
            if (res.Width > rr.Width || res.Height > rr.Height)
            {
                res.ProportionalScale = true;
                res.Height = rr.Height;
                res.Width = rr.Width;
            }

			return res;
		}

		/// <summary>
		/// Uses the render bounds as the picture size when they are known, and returns at that size
		/// when there is no alignment info. Horizontal alignment stays at the default unless it is
		/// Center or Right.
		/// </summary>
		private RtfPicture GetRtfPicture(RtfCell cell, Image img, IImageAlign ia, RectangleD rc)
		{
			RtfPicture res = new RtfPicture(_content.Current, img);

			if (rc.IsEmpty == false)
			{
				res.Width = (float)rc.Width;
				res.Height = (float)rc.Height;
			}

			if (ia == null) return res;

			switch (ia.AlignHorz)
			{
				case ImageAlignHorzEnum.Center:
					res.Alignment = RtfHorizontalAlignment.Center;
					break;
				case ImageAlignHorzEnum.Right:
					res.Alignment = RtfHorizontalAlignment.Right;
					break;
			}

            // The same client-area clamp as the other overload, applied before any stretch to the
            // cell.
            var rr = _doc.ClientRectangle.Size;
            if (res.Width > rr.Width || res.Height > rr.Height)
            {
                res.ProportionalScale = true;
                res.Height = rr.Height;
                res.Width = rr.Width;
            }

			if (cell != null)
			{
				// Cell alignment is set only for explicit Left, Center or Right; any other
				// horizontal value leaves the cell's alignment unchanged.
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

				// With no bounds, horizontal stretch fills the cell width, first scaling the
				// height by the same factor when the aspect ratio is kept. A 100x50 picture in a
				// 200-wide cell becomes 200x100.
				if (rc.IsEmpty == true && ia.StretchHorz == true)
				{
					if (ia.KeepAspectRatio == true)
					{
                        res.Height = cell.Width / res.Width * res.Height;
                    }
					res.Width = cell.Width;
				}

				// Vertical stretch then does the same against the row height, so a picture that
				// stretches both ways may be rescaled twice.
				if (rc.IsEmpty == true && ia.StretchVert == true)
				{
					if (ia.KeepAspectRatio == true)
					{
                        res.Width = cell.Row.Height / res.Height * res.Width;
                    }
					res.Height = cell.Row.Height;
				}
			}
			return res;
		}

        /// <summary>
        /// Returns null when there is no link or its URL is empty. When the style's active-link
        /// attributes are text attributes, they set the field's colours and underline.
        /// </summary>
        private RtfHyperlink GetRtfHyperlink(Style style, C1Hyperlink hlink, IScriptContext sc)
        {
            if (hlink == null) return null;

            string url = BuildLinkURL(hlink);

            if (url != null && url.Length > 0)
            {
                var act = style.GetActiveHyperlinkAttrs(sc) as C1HyperlinkTextAttrs;
                var hl = new RtfHyperlink(url);

                if (act != null)
                {
                    hl.ForeColor = Utils.FromWpfColor(act.ForeColor);
                    hl.BackColor = Utils.FromWpfColor(act.BackColor);
                    hl.Underline = act.Underline ? RtfUnderlineStyle.Single : RtfUnderlineStyle.None;
                }

                return hl;
            }

            return null;
        }
        /// <summary>
        /// True when any side has a border with a non-empty width; without a style or script
        /// context there are none.
        /// </summary>
        private static bool IsBorders(Style style, IScriptContext sc)
        {
            if (style == null || sc == null) return false;
            if (style.GetBorderLeft(sc) != null && style.GetBorderLeft(sc).Width != Unit.Empty) return true;
            if (style.GetBorderTop(sc) != null && style.GetBorderTop(sc).Width != Unit.Empty) return true;
            if (style.GetBorderRight(sc) != null && style.GetBorderRight(sc).Width != Unit.Empty) return true;
            if (style.GetBorderBottom(sc) != null && style.GetBorderBottom(sc).Width != Unit.Empty) return true;

            return false;
        }
		/// <summary>
		/// Each side is set only when its colour is not fully transparent and its width exceeds the
		/// one already on the object, so repeated calls can thicken a border but never thin or
		/// recolour it with a thinner one.
		/// </summary>
		private void SetBorders(RtfBorderObject bo, Style style, IScriptContext sc)
		{
            if (style == null || sc == null) return;
            LineDef ld;

            {
                ld = style.GetBorderLeft(sc);
                if (ld != null && ld.Width != Unit.Empty)
                {
                    var w = (float)GetUnitValue(ld.Width, 0);
                    if (ld.Color.A > 0 && w > bo.LeftBorderWidth)
                    {
                        bo.LeftBorderColor = Utils.FromWpfColor(ld.Color);
                        bo.LeftBorderStyle = RtfBorderStyle.Single;
                        bo.LeftBorderWidth = (float)GetUnitValue(ld.Width, 1);
                    }
                }
            }
            
            {
                ld = style.GetBorderTop(sc);
                if (ld != null && ld.Width != Unit.Empty)
                {
                    if (ld.Color.A > 0)
                    {
                        var w = (float)GetUnitValue(ld.Width, 0);

                        if (w > bo.TopBorderWidth)
                        {
                            bo.TopBorderColor = Utils.FromWpfColor(ld.Color);
                            bo.TopBorderStyle = RtfBorderStyle.Single;
                            bo.TopBorderWidth = w;
                        }
                    }
                }
            }

            {
                ld = style.GetBorderRight(sc);
                if (ld != null && ld.Width != Unit.Empty)
                {
                    if (ld.Color.A > 0 && (float)GetUnitValue(ld.Width, 0) > bo.RightBorderWidth)
                    {
                        bo.RightBorderColor = Utils.FromWpfColor(ld.Color);
                        bo.RightBorderStyle = RtfBorderStyle.Single;
                        bo.RightBorderWidth = (float)GetUnitValue(ld.Width, 1);
                    }
                }
            }

            {
                ld = style.GetBorderBottom(sc);
                if (ld != null && ld.Width != Unit.Empty)
                {
                    if (ld.Color.A > 0)
                    {
                        var w = (float)GetUnitValue(ld.Width, 0);

                        if (w > bo.BottomBorderWidth)
                        {
                            bo.BottomBorderColor = Utils.FromWpfColor(ld.Color);
                            bo.BottomBorderStyle = RtfBorderStyle.Single;
                            bo.BottomBorderWidth = w;
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Any text colour other than black becomes the foreground fill. A back colour wins over a
		/// solid brush, and other brush types leave the background unchanged. Fills overwrite
		/// earlier values, unlike borders.
		/// </summary>
		private void SetFillingPattern(RtfFilledObject bo, Style style, IScriptContext sc)
		{
			if (style == null) return;
            Color fc = style.GetTextColor(sc);
			if (fc != Color.Black)
			{
				bo.ForeFilling = Utils.FromWpfColor(fc);
			}
			Color bc = style.GetBackColor(sc);
            if (!Utils.IsColorEmpty(bc))
            {
                bo.BackFilling = Utils.FromWpfColor(bc);
                return;
            }
            SolidBrush b = style.GetBrush(sc) as SolidBrush;
            if (b != null)
            {
                bo.BackFilling = b.Color;
            }
        }

        /// <summary>
        /// Uses inner grid lines as fallback borders: the vertical line sets left and right, the
        /// horizontal line top and bottom. A side is set only when it has no border style yet, the
        /// line is visible and its width is not negative.
        /// </summary>
        private void SetGridLines(RtfBorderObject bo, LineDef vertLine, LineDef horzLine)
		{
			if (vertLine != null)
			{
				float w = (float)GetUnitValue(vertLine.Width, -1);
				if (w >= 0)
				{
                    if (bo.LeftBorderStyle == RtfBorderStyle.None)
                    {
                        if (vertLine.Color.A > 0)
                        {
                            bo.LeftBorderColor = Utils.FromWpfColor(vertLine.Color);
                            bo.LeftBorderStyle = RtfBorderStyle.Single;
                            bo.LeftBorderWidth = w;
                        }
                    }
                }
                if (w >= 0)
                {
                    if (bo.RightBorderStyle == RtfBorderStyle.None)
                    {
                        if (vertLine.Color.A > 0)
                        {
                            bo.RightBorderColor = Utils.FromWpfColor(vertLine.Color);
                            bo.RightBorderStyle = RtfBorderStyle.Single;
                            bo.RightBorderWidth = w;
                        }
                    }
				}
			}

			if (horzLine != null)
			{
				float w = (float)GetUnitValue(horzLine.Width, -1);
                
                if (w >= 0)
                {

                    if (bo.TopBorderStyle == RtfBorderStyle.None)
                    {
                        if (horzLine.Color.A > 0)
                        {
                            bo.TopBorderColor = Utils.FromWpfColor(horzLine.Color);
                            bo.TopBorderStyle = RtfBorderStyle.Single;
                            bo.TopBorderWidth = w;
                        }
                    }
                }

                if (w >= 0)
                {
                    if (bo.BottomBorderStyle == RtfBorderStyle.None)
                    {
                        if (horzLine.Color.A > 0)
                        {
                            bo.BottomBorderColor = Utils.FromWpfColor(horzLine.Color);
                            bo.BottomBorderStyle = RtfBorderStyle.Single;
                            bo.BottomBorderWidth = w;
                        }
                    }
                }
			}
		}

        /// <summary>
        /// Applies grid lines or borders when the caller has no use for the inner lines.
        /// </summary>
        private void SetGridLines(RtfBorderObject bo, Style style, IScriptContext sc)
        {
            LineDef vertLine, horzLine;
            SetGridLines(bo, style, sc, out vertLine, out horzLine);

        }

        /// <summary>
        /// Reads the style's outer and inner grid lines. When IsGridLines reports any, the outer
        /// ones fill unset sides; otherwise the style's explicit borders apply. The inner vertical
        /// and horizontal lines are returned so the caller can spread them over inner cells.
        /// </summary>
        private void SetGridLines(RtfBorderObject bo, Style style, IScriptContext sc, out LineDef vertLine, out LineDef horzLine)
		{
			vertLine = horzLine = null;

			if (style == null || sc == null) return;

			LineDef ld1, ld2, ld3, ld4;
			GetGridLines(style, sc, out ld1, out ld2, out ld3, out ld4, out vertLine, out horzLine);

			if (ComplexExporter.IsGridLines(ld1, ld2, ld3, ld4, vertLine, horzLine) == true)
			{
				SetGridLines(bo, ld1, ld2, ld3, ld4);
			}
			else
			{
				SetBorders(bo, style, sc);
			}
		}

        /// <summary>
        /// One line per side; a side that already has a border style, or whose line is null,
        /// transparent or has a negative width, is left alone.
        /// </summary>
        private void SetGridLines(RtfBorderObject bo, LineDef leftLine, LineDef topLine, LineDef rightLine, LineDef bottomLine)
        {
            if (leftLine != null)
            {
                var w = (float)GetUnitValue(leftLine.Width, -1);
                if (w >= 0)
                {
                    if (bo.LeftBorderStyle == RtfBorderStyle.None)
                    {
                        if (leftLine.Color.A > 0)
                        {
                            bo.LeftBorderColor = Utils.FromWpfColor(leftLine.Color);
                            bo.LeftBorderStyle = RtfBorderStyle.Single;
                            bo.LeftBorderWidth = w;
                        }
                    }
                }
            }

            if (topLine != null)
            {
                var w = (float)GetUnitValue(topLine.Width, -1);
                if (w >= 0)
                {
                    if (bo.TopBorderStyle == RtfBorderStyle.None)
                    {
                        if (topLine.Color.A > 0)
                        {
                            bo.TopBorderColor = Utils.FromWpfColor(topLine.Color);
                            bo.TopBorderStyle = RtfBorderStyle.Single;
                            bo.TopBorderWidth = w;
                        }
                    }
                }
            }

            if (rightLine != null)
            {
                var w = (float)GetUnitValue(rightLine.Width, -1);
                if (w >= 0)
                {
                    if (bo.RightBorderStyle == RtfBorderStyle.None)
                    {
                        if (rightLine.Color.A > 0)
                        {
                            bo.RightBorderColor = Utils.FromWpfColor(rightLine.Color);
                            bo.RightBorderStyle = RtfBorderStyle.Single;
                            bo.RightBorderWidth = w;
                        }
                    }
                }
            }

            if (bottomLine != null)
            {
                var w = (float)GetUnitValue(bottomLine.Width, -1);
                if (w >= 0)
                {
                    if (bo.BottomBorderStyle == RtfBorderStyle.None)
                    {
                        if (bottomLine.Color.A > 0)
                        {
                            bo.BottomBorderColor = Utils.FromWpfColor(bottomLine.Color);
                            bo.BottomBorderStyle = RtfBorderStyle.Single;
                            bo.BottomBorderWidth = w;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a row, column or user group style to one cell and to every filled object inside
        /// it. Fills overwrite, while borders only fill sides that are unset or thinner, so a group
        /// replaces a cell's fill but yields to borders already there.
        /// </summary>
        private void SetGroupCellStyle(RtfTable table, int row, int col, Style style, IScriptContext sc)
        {
            var rc = table[row, col];
            SetFillingPattern(rc, style, sc);

            foreach (RtfObject a in rc.Content)
            {
                if (a is RtfFilledObject)
                {
                    SetFillingPattern((RtfFilledObject)a, style, sc);
                }
            }

            SetGridLines(rc, style, sc);
        }

        /// <summary>
        /// Builds an RtfTable of the same shape: row and cell sizes, merges, fills and borders from
        /// the render table. It exports each visible cell's object into the cell, applies row,
        /// column and user groups, and spreads inner grid lines over the cells. The insertion point
        /// is restored in finally, where the table is added or deferred through _objs.
        /// </summary>
        private void TableExport(RenderTable rt)
		{
		    // Half of each outer grid line's width is added to fixed row heights and column
		    // widths; with 1-point lines, a 20-point row becomes 21 points.
		    float leftTolerance = 0;
		    float topTolerance = 0;
		    float rigtTolerance = 0;
		    float bottomTolerance = 0;
            LineDef vertLine, horzLine; 

            var ct = _content;
            _paraBreak = false;
            var rows = rt.Rows.Count;
            var cols = rt.Cols.Count;
            var fc = rt.FirstFragment as RenderTableFragment;
            RectangleD bounds = rt.FirstFragment.Bounds;

            var res = new RtfTable(rows, cols);
            res.Owner = _content.Current;

            // Table-level lines are set before the rows so that cells and rows see them; they are
            // applied again after the groups.
            SetGridLines(res, rt.Style, fc);

            try
            {
                {
                    var ld = rt.Style.GetGridLineLeft(fc);
                    if (ld != null && ld.Width.IsAuto == false)
                    {
                        leftTolerance = (float)GetUnitValue(ld.Width, 0) / 2;
                    }

                    ld = rt.Style.GetGridLineTop(fc);
                    if (ld != null && ld.Width.IsAuto == false)
                    {
                        topTolerance = (float)GetUnitValue(ld.Width, 0) / 2;
                    }

                    ld = rt.Style.GetGridLineRight(fc);
                    if (ld != null && ld.Width.IsAuto == false)
                    {
                        rigtTolerance = (float)GetUnitValue(ld.Width, 0) / 2;
                    }

                    ld = rt.Style.GetGridLineBottom(fc);
                    if (ld != null && ld.Width.IsAuto == false)
                    {
                        bottomTolerance = (float)GetUnitValue(ld.Width, 0) / 2;
                    }


                }

                for (int r = 0; r < rows; r++)
                {
                    var rrd = rt.Rows[r];
                    var rrc = res.Rows[r];
                    SetFillingPattern(rrc, rrd.Style, fc);

                    // Row styles fill unset sides; the inner lines returned here are not used per
                    // row.
                    SetGridLines(rrc, rrd.Style, fc, out vertLine, out horzLine);
                    
                    if (rrd.Visible == false)
                    {
                        // A hidden row is marked with height -1, which later skips cell spacing
                        // and grid-line spreading.
                        rrc.Height = -1;
                    }
                    else
                    {
                        {
                            // A fixed height at or below Tolerance marks the row as hidden.
                            // Without a fixed height, fixed positioning or fixed column sizing
                            // takes the laid-out height from the first fragment that lists this
                            // row with a positive size.
                            var ff = rrd.Height.IsAuto ? 0 : (float)GetUnitValue(rrd.Height, 0);
                            if (ff > 0)
                            {
                                rrc.Height = (ff <= Tolerance ? -1 : topTolerance + ff + bottomTolerance);
                            }
                            else if (this.FixedPositioning || rt.ColumnSizingMode == TableSizingModeEnum.Fixed)
                            {
                                rrc.Height = -1;
                                foreach (RenderTableFragment rrf in rt.Fragments)
                                {
                                    for (int i = 0; i < rrf.RowsOrdinals.Length; i++)
                                    {
                                        if (r == rrf.RowsOrdinals[i])
                                        {
                                            ff = (float)GetUnitValue(rrf.RowsSizes[i]);
                                            break;
                                        }
                                    }

                                    if (ff > 0)
                                    {
                                        rrc.Height = (ff <= Tolerance ? -1 : topTolerance + ff + bottomTolerance);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    for (int c = 0; c < cols; c++)
                    {
                        var rcd = rt.Cols[c];
                        var rcc = rrc.Cells[c];

                        // Columns follow the same scheme without the Tolerance test: hidden ones
                        // get -1, fixed widths gain the side tolerances, and fixed layouts use the
                        // first positive laid-out width.
                        if (rcd.Visible == false)
                        {
                            rcc.Width = -1;
                        }
                        else
                        {
                            var vv = rcd.Width.IsAuto ? 0 : (float)GetUnitValue(rcd.Width, 0);
                            if (vv > 0)
                            {
                                rcc.Width = leftTolerance + vv + rigtTolerance;
                            }
                            else if (this.FixedPositioning || rt.ColumnSizingMode == TableSizingModeEnum.Fixed)
                            {
                                rcc.Width = -1;
                                foreach (RenderTableFragment rrf in rt.Fragments)
                                {
                                    for (int i = 0; i < rrf.ColsOrdinals.Length; i++)
                                    {
                                        if (c == rrf.ColsOrdinals[i])
                                        {
                                            vv = (float)GetUnitValue(rrf.ColsSizes[i]);
                                            break;
                                        }
                                    }

                                    if (vv > 0)
                                    {
                                        rcc.Width = leftTolerance + vv + rigtTolerance;
                                        break;
                                    }
                                }
                            }
                        }

                        // Only cells the RTF model reports visible get merge, style and content.
                        if (rcc.IsVisible == true)
                        {
                            var cell2 = rt.Cells[r, c];
                            rcc.SetMerged(cell2.SpanRows, cell2.SpanCols);

                            // Moves fc and bounds to the fragment holding this cell range, so the
                            // cell's styles are evaluated there.
                            rt.GetCellRangeBounds (c, r, cell2.SpanCols, cell2.SpanRows, ref fc, ref bounds);

                            // A zero- or negative-width cell is not exported; the visible cell to
                            // its left extends its merge by one column to cover it, provided the
                            // merge stays inside the table.
                            if (rcc.Width <= 0)
                            {
                                if (c > 0)
                                {
                                    var cell0 = rrc.Cells[c - 1];

                                    if (cell0.IsVisible == true && c + cell0.MergedColumns < cols)
                                    {
                                        cell0.SetMerged(cell0.MergedRows, cell0.MergedColumns + 1);
                                    }
                                }

                                continue;
                            }

                            Style rcs = rt.GetCellStyle(r, c);

                            SetFillingPattern(rcc, rcs, fc);

                            // Cell-level grid lines or borders take precedence; only without them
                            // does the content object's style supply the cell's fill and borders.
                            bool ss = false;
                            if (ComplexExporter.IsGridLines(rcs, fc) == true || IsBorders(rcs, fc) == true)
                            {
                                SetGridLines(rcc, rcs, fc);
                                ss = true;
                            }

                            var ro = rt.GetCellRenderObject(r, c);

                            // A nested table keeps the cell style; any other content object's own
                            // style drives spacing, text angle and the fallback fill and borders.
                            if (ro != null && ro is RenderTable == false)
                            {
                                rcs = ro.Style;
                            }

                            if (ss == false)
                            {
                                SetFillingPattern(rcc, rcs, fc);
                                SetGridLines(rcc, rcs, fc);
                            }

                            // Cell spacing is applied only to rows that are not hidden.
                            if (rrc.Height >= 0)
                            {
                                rrc.LeftCellSpacing = (float)GetUnitValue(rcs.Spacing.Left, 0);
                                rrc.TopCellSpacing = (float)GetUnitValue(rcs.Spacing.Top, 0);
                                rrc.RightCellSpacing = (float)GetUnitValue(rcs.Spacing.Right, 0);
                                rrc.BottomCellSpacing = (float)GetUnitValue(rcs.Spacing.Bottom, 0);
                            }

                            if (ro != null)
                            {
                                // Angles within 10 degrees of 90 flow bottom-to-top in the cell,
                                // and within 10 degrees of 270 top-to-bottom.
                                if (Math.Abs(rcs.TextAngle - 90) < 10)
                                {
                                    rcc.TextFlow = RtfTextFlow.BottomToTop;
                                }
                                if (Math.Abs(rcs.TextAngle - 270) < 10)
                                {
                                    rcc.TextFlow = RtfTextFlow.TopToBottom;
                                }

                                // The cell becomes the insertion target with fresh paragraph
                                // state, so the exported object cannot join a paragraph outside
                                // the cell.
                                _content = rcc.Content;
                                _paraBreak = false;
                                _paragraph = null;

                                ObjectExport(ro);
                            }
                        }
                    }
                }

                // Row groups, then column groups, then user cell groups are applied; a later
                // group's fill overrides an earlier one's on overlapping cells.
                foreach (TableVectorGroup tvg in rt.RowGroups)
                {
                    for (int i = tvg.Position; i <= tvg.LastPosition; i++)
                    {
                        for (int j = 0; j < cols; j++)
                        {
                            rt.GetCellRangeBounds(j, i, 1, 1, ref fc, ref bounds);
                            SetGroupCellStyle(res, i, j, tvg.Style, fc);
                        }
                    }
                }

                foreach (TableVectorGroup tvg in rt.ColGroups)
                {
                    for (int i = 0; i < rows; i++)
                    {
                        for (int j = tvg.Position; j <= tvg.LastPosition; j++)
                        {
                            rt.GetCellRangeBounds(j, i, 1, 1, ref fc, ref bounds);
                            SetGroupCellStyle(res, i, j, tvg.Style, fc);
                        }
                    }
                }

                foreach (UserCellGroup tvg in rt.UserCellGroups)
                {
                    // Ranges treat X as the column and Y as the row, with Right and Bottom
                    // exclusive.
                    foreach (Rectangle rr in tvg.Ranges)
                    {
                        for (int i = rr.Top; i < rr.Bottom; i++)
                        {
                            for (int j = rr.Left; j < rr.Right; j++)
                            {
                                rt.GetCellRangeBounds(j, i, 1, 1, ref fc, ref bounds);
                                SetGroupCellStyle(res, i, j, tvg.Style, fc);
                            }
                        }
                    }
                }

                // The table's own fill and outer lines are set on the table last; the inner lines
                // it returns then reach every visible cell.
                SetFillingPattern(res, rt.Style, rt.FirstFragment);
                SetGridLines(res, rt.Style, rt.FirstFragment, out vertLine, out horzLine);

                if (vertLine != null || horzLine != null)
                {
                    if (vertLine != null)
                    {
                        leftTolerance =  (float)GetUnitValue(vertLine.Width, 0) / 2;
                        rigtTolerance = (float)GetUnitValue(vertLine.Width, 0) / 2;
                    }
                    
                    if (horzLine != null)
                    {
                        topTolerance = (float)GetUnitValue(horzLine.Width, 0) / 2;
                        bottomTolerance = (float)GetUnitValue(horzLine.Width, 0) / 2;
                    }

                    for (int r = 0; r < rows; r++)
                    {
                        var rrc = res.Rows[r];

                        // Hidden rows and cells with negative width get no grid lines.
                        if (rrc.Height < 0) continue;

                        for (int c = 0; c < cols; c++)
                        {
                            var rcc = rrc.Cells[c];

                            if (rcc.Width >= 0 )
                            {
                                SetGridLines(rcc, vertLine, horzLine);
                            }
                        }
                    }
                }
            }
            finally
            {
                // The outer insertion point is restored first. Inside a paragraph, the table waits
                // in _objs until ObjectExport finishes; elsewhere it is added directly.
                _content = ct;
                if (_content is RtfParagraphContent)
                {
                    _objs.Add(res);
                }
                else
                {
                    _content.Add(res);
                }
            }
		}

		/// <summary>
		/// Counts content items, skipping bookmarks, so the bookmark pairs added for pages and
		/// anchors do not make content look non-empty. Null content counts as 0.
		/// </summary>
		private static int GetRealCount(IRtfContent content)
		{
			int res = 0;

			if (content != null)
			{
				foreach (object a in content)
				{
					if (a is RtfBookmark) continue;

					res++;
				}
			}

			return res;
		}

		/// <summary>
		/// Exports an area's children in order. When the insertion point is the document, it is
		/// redirected to the current section, which takes the area's borders. Siblings with the
		/// same fixed Y share one paragraph through tab stops, and a child with a different fixed Y
		/// starts a new paragraph.
		/// </summary>
		private void AreaExport(RenderArea ra)
		{
		    var ct = _content;
            IScriptContext fc = ra.FirstFragment;
		    var doc = _content as ElbeLioDocument;

		    _paraBreak = false;
			_paragraph = null;

			if (doc != null)
			{
				RtfSection rs = doc.CurrentSection;
				SetBorders(rs, ra.Style, fc);
				_content = rs.Content;
			}

			try
			{
				RenderObject prev = null;

				foreach (RenderObject child in ra.Children)
				{
					if (prev != null && prev.Y.IsAuto == false && child.Y.IsAuto == false && prev.Y.Equals(child.Y))
					{
						_paraBreak = false;
						_paraTab = 0;
					}
					else if (child.Y.IsAuto == false)
					{
						_paragraph = null;
					}
					else
					{
						// An auto-positioned child in a top-to-bottom area gets an empty run first
						// when the content holds two or more non-bookmark items and its last item
						// does not end a line.
						int c = GetRealCount(_content) - 1;

						if (_content.Current != null && _content.Current.BreakLine) c = 0;

						if (c > 0 && ra.Stacking == StackingRulesEnum.BlockTopToBottom)
						{
							_content.Add(new RtfString(""));
						}
					}

					ObjectExport(child);

					// A vertical gap larger than the previous child's fixed height becomes space
					// before the current paragraph: the previous child at Y 0 with height 20 and
					// this child at Y 50 give at least 30 points.
					if (prev != null)
					{
						if (prev.Y.IsAuto == false)
						{
							if (prev.Height.IsAuto == false)
							{
								if (child.Y.IsAuto == false)
								{
									float h = (float)GetUnitValue(prev.Height, 1);

									float dy = (float)(GetUnitValue(child.Y, 0) - GetUnitValue(prev.Y, 0));

									if (_paragraph != null && dy > h)
									{
                                        _paragraph.SpacesBefore = (float)Math.Max(_paragraph.SpacesBefore, dy - h);
                                    }
								}
							}
						}
					}

					// Tab placement lasts only for a child exported right after a same-Y check.
					_paraTab = -1;
					prev = child;
				}
			}
			finally
			{
				_content = ct;
			}
		}

        private void TextExport(RenderText rt)
        {
            TextExport(rt.Text, rt);
        }

        /// <summary>
        /// Puts the object's text into the open paragraph or into a new one. A calculated value
        /// replaces the static text, and a single trailing NewLine is dropped when the text is
        /// longer than two characters. Borders are applied only when the object is not in a table
        /// cell.
        /// </summary>
        private void TextExport(string text, RenderObject ro)
        {
            int count = _content.Count;
            var sc = ro.FirstFragment;
            RtfCell cell = null;

            // Knowing the owning cell lets the paragraph take the cell's fill and set the cell's
            // alignment.
            if (_content is RtfObject)
            {
                cell = ((RtfObject)_content).CellOwner;
            }

            RtfParagraph par = GetRtfParagraph(cell, ro);

            {
                if (ro.TableCellInt == null)
                {
                    SetBorders(par, ro.Style, sc);
                }
            }
            object text2;
            if (ro.GetCalculatedValue(0, out text2)) text = text2 as string;

            if (text.Length > 2 && text.Substring(text.Length - 2, 2) == Environment.NewLine)
            {
                text = text.Substring(0, text.Length - 2);
            }

            // A background image is placed inline before the text, sized from the render bounds
            // when they are known.
            if (ro.Style.BackgroundImage != null)
            {
                RtfPicture img = GetRtfPicture(cell, ro.Style.BackgroundImage, ro.Style.BackgroundImageAlign, GetRenderBounds(ro));
                par.Add(img);
            }

            if (text.Length > 0)
            {
                var items = TextSplit(text, ro.Style, ro.FirstFragment, ro.Hyperlink);

                // A single run goes into the tab slot prepared by GetRtfParagraph when tab
                // placement is on and the slot exists; otherwise all items are appended.
                if (items.Length == 1 && _paraTab != -1 && par.Content.Count > _paraTab)
                {
                    par.Content.Insert(_paraTab, items[0]);
                }
                else
                {
                    foreach (var a in items)
                    {
                        par.Add(a);
                    }
                }
            }

            // With no open paragraph, this one becomes open. It is added only if the content count
            // is unchanged, because GetRtfParagraph may already have added it.
            if (_paragraph == null)
            {
                _paragraph = par;
                if (count == _content.Count)
                {
                    _content.Add(par);
                }
            }

            // A top-to-bottom object forces the next object into a new paragraph.
            _paraBreak = (ro.Stacking == StackingRulesEnum.BlockTopToBottom);
        }

        private void ImageExport(RenderImage ri)
        {
            ImageExport(ri.Image, ri);
        }

        /// <summary>
        /// Size comes from the render bounds when known. Otherwise a RenderImage with fixed width
        /// and height is fitted into that box keeping its aspect ratio; anything else uses the
        /// image's pixel size converted. A 200x100 picture in a 100x100 box gives 200/100 &gt;
        /// 100/100, so 100x50.
        /// </summary>
        private void ImageExport(Image img, RenderObject ro)
        {
            if (img == null) return;

            int count = _content.Count;
            var sc = ro.FirstFragment;

            var par = GetRtfParagraph(ro);
            var pic = GetRtfPicture(img, ro.Style, sc);

            // Proportional scaling set by the client-area clamp is held aside while the size is
            // adjusted, then restored.
            bool prop = pic.ProportionalScale; 
            pic.ProportionalScale = false;

            var rc = GetRenderBounds(ro);
            SizeF size;
            if (rc.IsEmpty == true)
            {
                if (ro is RenderImage && ro.Width.IsAuto == false && ro.Height.IsAuto == false)
                {
                    float w = (float)GetUnitValue(ro.Width, 1);
                    float h = (float)GetUnitValue(ro.Height, 1);

                    if (pic.Width / w > pic.Height / h)
                    {
                        size = new SizeF (w, pic.Height * w / pic.Width);
                    }
                    else
                    {
                        size = new SizeF(pic.Width * h / pic.Height, h);
                    }
                }
                else
                {
                    size = new SizeF(
                        (float)GetUnitValue(UnitTypeEnum.Pixel, img.Width),
                        (float)GetUnitValue(UnitTypeEnum.Pixel, img.Height));
                }
            }
            else
            {
                size = new SizeF((float)rc.Width, (float)rc.Height);
            }

            // The computed size replaces the picture's only when the two aspect ratios differ by
            // less than 0.1, so a distorting size is ignored.
            if (Math.Abs(pic.Width / size.Width - pic.Height / size.Height) < 0.1)
            {
                pic.Width = size.Width;
                pic.Height = size.Height;
            }

            pic.ProportionalScale = prop;

            SetBorders(pic, ro.Style, sc);

            par.Add(pic);

            // As in TextExport, the picture's paragraph becomes the open one and is added once.
            if (_paragraph == null)
            {
                _paragraph = par;
                if (count == _content.Count)
                {
                    _content.Add(par);
                }
            }
        }

        /// <summary>
        /// Always starts a new paragraph. Each inline item goes into the paragraph, or into a
        /// hyperlink field when it has a link. Text is split into runs and fields, and items styled
        /// differently from the paragraph get their own border; images get full borders.
        /// </summary>
        private void ParagraphExport (RenderParagraph rp)
        {
            int count = _content.Count;
            var sc = rp.FirstFragment;
            RtfCell cell = null;

            _paragraph = null;

            if (_content is RtfObject)
            {
                cell = ((RtfObject)_content).CellOwner;
            }

            RtfParagraph par = GetRtfParagraph(cell, rp);
            SetBorders(par, rp.Style, sc);

            foreach (ParagraphObject b in rp.Content)
            {
                var content = par.Content;

                var hlink = GetRtfHyperlink(b.Style, b.Hyperlink, sc);
                if (hlink != null)
                {
                    par.Add(hlink);
                    content = hlink.Content;
                }

                if (b is ParagraphText)
                {
                    var t2 = (ParagraphText)b;
                    string text;
                    object text2;
                    if (t2.GetCalculatedValue(0, out text2)) text = text2 as string;
                    else text = t2.Text;
                    
                    // Empty text items are skipped entirely, including their hyperlink handling
                    // beyond the field already added.
                    if (text.Length == 0) continue;

                    var items = TextSplit(text, t2.Style, sc, t2.Hyperlink);

                    for (int i = 0; i < items.Length; i++)
                    {
                        // A trailing empty item after a non-empty one sets _paraBreak instead of
                        // being added; the next item then gets a line break first. Items ['abc',
                        // ''] add 'abc' and set the break, while [''] alone adds nothing.
                        if (i == items.Length - 1 && items[i].IsEmpty)
                        {
                            if (i <= 0 || items[i - 1].IsEmpty) break;
                            _paraBreak = true;
                            break;
                        }

                        if (_paraBreak == true && rp.Stacking == StackingRulesEnum.BlockTopToBottom)
                        {
                            content.Add(new RtfLineBreak());
                        }

                        if (t2.Style != rp.Style && items[i] is RtfString && !items[i].IsEmpty)
                        {
                            SetTextBorder((RtfString)items[i], t2.Style, sc);
                        }
                        content.Add(items[i]);
                        _paraBreak = false;
                    }
                }
                else if (b is ParagraphImage)
                {
                    var b2 = (ParagraphImage)b;
                    var img = GetRtfPicture(b2.Image, b2.Style, sc);

                    if (b2.Style != rp.Style)
                    {
                        SetBorders(img, b2.Style, sc);
                    }

                    content.Add(img);
                }
            }

            // Added only if nothing else added it to the content meanwhile.
            if (count == _content.Count)
            {
                _content.Add(par);
            }
        }

        private void RichTextExport(RenderRichText rrt)
        {
            RichTextExport(rrt.Rtf, rrt.Style, rrt.FirstFragment);
        }

        /// <summary>
        /// Parses the RTF into a separate document, boxes its main section with the style's borders
        /// and merges it into the current insertion point. The open paragraph is closed so later
        /// text cannot join it.
        /// </summary>
        private void RichTextExport(string rtf, Style style, IScriptContext sc)
        {
            var doc = new ElbeLioDocument();
            doc.ParseRtfText(rtf);
            _paraBreak = false;
            _paragraph = null;

            SetBorders(doc.MainSection, style, sc);

            this._doc.Merging(doc, this._content);
        }

        /// <summary>
        /// Dispatch point for one render object. It skips hidden or fragmentless objects, blocks
        /// repeats in non-paginated mode, expands copies, adds page and anchor bookmarks and wraps
        /// linked objects in a hyperlink field. The object then goes to its exporter, or its
        /// current-page fragments are drawn as a canvas in their own paragraph. Deferred tables are
        /// flushed before the anchor ends.
        /// </summary>
        private void ObjectExport(RenderObject ro)
        {
            if (ro == null || ro.Visibility != VisibilityEnum.Visible) return;
            if (ro.HasFragments == false) return;

            bool hh = false;
            RtfObject hc;
            // Walks up the owner chain to learn whether the insertion point lies in a header or
            // footer; there, copies, page bookmarks and canvas output are skipped.
            for (hc = _content as RtfObject; hc != null && hc.Owner != null; hc = hc.Owner)
            {
                if (hc.Owner is RtfHeaderFooter)
                {
                    hh = true;
                    break;
                }
            }

            // In non-paginated mode each object is exported at most once, recording the page index
            // of its first export.
            if (Paginated == false)
            {
                if (_already.ContainsKey(ro) == true) return;
                _already.Add(ro, this.PageIndex);
            }

            // An object with no fragment of its own but with copies exports each copy in its
            // place.
            if (hh == false && ro.FirstFragment == null && ro.Copies != null)
            {
                foreach (RenderObject x in ro.Copies)
                {
                    ObjectExport (x);
                }
                return;
            }

            
            // Outside headers and footers, every page the object's fragments reach gets a page
            // bookmark, except for document-title objects.
            if (hh == false && ro.Fragments != null && ro.OwnerInt is DocumentTitle == false)
            {
                foreach (RenderFragment f in ro.Fragments)
                {
                    AddPageBookmark(_content, f.PageIndex);
                }
            }

            // Each anchor opens a named bookmark here; the matching ends are added after the
            // object's content.
            foreach (C1Anchor a in ro.Anchors)
            {
                var bm = new RtfBookmarkStart(ro.GetAnchorName(a));
                
                this._content.Add(bm);
            }

            {
                bool buttoned = false;
                IRtfContent oldContent = null;
                RtfParagraph oldParagraph = null;

                var sc = ro.FirstFragment;
                var rtfHL = GetRtfHyperlink(ro.Style, ro.Hyperlink, sc);
                // The hyperlink field sits in its own paragraph. Content goes into the field, and
                // the previous insertion point and open paragraph are restored after the object.
                if (rtfHL != null)
                {
                    RtfParagraph rp = GetRtfParagraph(ro.Style, ro.FirstFragment);
                    rp.Add(rtfHL);

                    _content.Add(rp);

                    oldParagraph = _paragraph;
                    oldContent = _content;
                    _content = rtfHL.Content;
                    _paragraph = null;
                    buttoned = true;
                }

                if (ro is RenderArea)
                {
                    AreaExport((RenderArea)ro);
                }
                else if (ro is RenderImage)
                {
                    ImageExport((RenderImage)ro);
                }
                else if (ro is RenderParagraph)
                {
                    ParagraphExport((RenderParagraph)ro);
                }
                else if (ro is RenderRichText)
                {
                    RichTextExport((RenderRichText)ro);
                }
                else if (ro is RenderTable)
                {
                    TableExport((RenderTable)ro);
                }
                else if (ro is RenderText)
                {
                    TextExport((RenderText)ro);
                }
                else
                {
                    // Types without an RTF exporter queue only their fragments on the current
                    // page.
                    foreach (RenderFragment f in ro.Fragments)
                    {
                        if (f.PageIndex == this.PageIndex)
                        {
                            _alCanvas.Add(f);
                        }
                    }

                    if (hh == false && _alCanvas.Count > 0)
                    {
                        var rp = GetRtfParagraph(ro.Style, ro.FirstFragment);
                        _content.Add(rp);

                        var content = _content;
                        // With _useCanvas off and the paragraph as target, non-paginated export
                        // draws these fragments as a picture inside the paragraph instead of a
                        // floating canvas.
                        var dc = _useCanvas;
                        try
                        {
                            _content = rp.Content;
                            _useCanvas = false;
                            CanvasExport(false);
                        }
                        finally
                        {
                            _content = content;
                            _useCanvas = dc;
                        }

                        _paraBreak = false;
                        _paragraph = null;
                    }
                }

                if (buttoned == true)
                {
                    _paragraph = oldParagraph;
                    _content = oldContent;
                }

                // Tables deferred while the target was paragraph content are added to the restored
                // outer content here.
                if (_objs.Count > 0 )
                {
                    foreach (RtfObject o in _objs)
                    {
                        _content.Add(o);
                    }
                    _objs.Clear();
                }
            }

            foreach (C1Anchor a in ro.Anchors)
            {
                var be = new RtfBookmarkEnd(ro.GetAnchorName (a));

                this._content.Add(be);
            }
        }

        /// <summary>
        /// Redraws the queued fragments into one EMF. rt accumulates their bounds in document
        /// units, for the metafile's pixel size and drawing offsets; rf accumulates them in points
        /// relative to the margins, for placement. Each fragment is drawn at its offset from rt's
        /// corner.
        /// </summary>
        private void CanvasExport(bool behind)
        {
            var ri = UnitTypeEnum.Document;

            if (Utils.IsC1PrintDocument(Document))
            {
                ri = Utils.AsC1PrintDocument(Document).ResolvedUnit;
            }

            RectangleF rf = RectangleF.Empty;
            RectangleD rt = RectangleD.Empty;

            foreach (RenderFragment rr in _alCanvas)
            {
                var bb = rr.Bounds;

                if (rf.IsEmpty)
                {
                    rt = bb;
                }
                else
                {
                    double x = Math.Min(rt.Left, bb.Left);
                    double y = Math.Min(rt.Top, bb.Top);
                    double r = Math.Max(rt.Right, bb.Right);
                    double b = Math.Max(rt.Bottom, bb.Bottom);
                    rt = new RectangleD(x, y, r - x, b - y);
                }

                // Placement is relative to the document's left and top margins, in points.
                var xx = (float)GetUnitValue(ri, bb.X) - this._doc.LeftMargin;
                var yy = (float)GetUnitValue(ri, bb.Y) - this._doc.TopMargin;
                var ww = (float)GetUnitValue(ri, bb.Width);
                var hh = (float)GetUnitValue(ri, bb.Height);

                var rc = new RectangleF(xx, yy, ww, hh);

                rf = rf.IsEmpty ? rc : RectangleF.Union(rc, rf);
            }

            // A union without area returns immediately, leaving the queued fragments in _alCanvas.
            if (rt.Width <= 0 || rt.Height <= 0) return;

            var doc = Utils.AsC1PrintDocument(Document);

            using (var gh = GraphicsHolder.FromBitmap())
            {
                float dpiX, dpiY;

                dpiX = gh.DpiX;
                dpiY = gh.DpiY;

                // The metafile is recorded against the holder's device context, which is released
                // in finally even if drawing throws.
                var hdc = gh.Graphics.GetHdc();
                Metafile mm;

                try
                {
                    RectangleF rect;

					// With a print document, the union is converted from its units to pixels at
					// the holder's DPI; otherwise it is taken as pixels and rounded.
					if (doc != null)
					{
                        rect = new RectangleF(
                            0,
                            0,
                            (float)Math.Round(doc.FromRU(rt.Width, UnitTypeEnum.Pixel, dpiX)),
                            (float)Math.Round(doc.FromRU(rt.Height, UnitTypeEnum.Pixel, dpiY)));
					}
					else
					{
                        rect = new RectangleF(
                            0,
                            0,
                            (float)Math.Round(rt.Width),
                            (float)Math.Round(rt.Height));
					}

                    mm = new Metafile(
                        hdc,
                        rect,
                        MetafileFrameUnit.Pixel,
                        EmfType.EmfOnly);

                    using (Graphics g = Graphics.FromImage(mm))
                    {
                        foreach (RenderFragment f in _alCanvas)
                        {
                            var rd = f.Bounds;
                            var rm = new RectangleD(
                                rd.X - rt.X, 
                                rd.Y - rt.Y,
                                rd.Width, 
                                rd.Height);


							Rectangle rl;

							if (doc != null)
							{
								rl = doc.FromRU(rm, dpiX, dpiY, false);
							}
							else
							{
								// Without a print document, fragment rectangles are truncated to
								// whole pixels.
								rl = new Rectangle((int)rm.X, (int)rm.Y, (int)rm.Width, (int)rm.Height);
							}

                            f.Draw(g, rl, Rectangle.Empty, true, true, false);
                        }
                    }
                }
                finally
                {
                    gh.Graphics.ReleaseHdc(hdc);
                }

                float hr = mm.HorizontalResolution;
                float vr = mm.VerticalResolution;

                // A zero metafile resolution falls back to the holder's DPI. The display size
                // scales rf by holder DPI over metafile resolution, so 96 and 96 keep rf's size.
                var hc = ((hr == 0) ? dpiX : hr);
                var vc = ((vr == 0) ? dpiY : vr);

                var xx = rf.Width * dpiX / hc;
                var yy = rf.Height * dpiY / vc;

                var sz = new SizeF (xx, yy);

                // The canvas is placed against the margins, behind or in front of text, and added
                // only if it received shapes; otherwise the metafile becomes a picture of rf's
                // size.
                if (this.UseDrawingCanvas == true)
                {
                    _doc.MetafileToCanvas(mm, rf, rf.Size, sz, true);
                    _canvas = _doc.CurrentCanvas;

                    _canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Margin;
                    _canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Margin;
                    _canvas.CanvasFlow = behind ? RtfCanvasFlowEnum.BehindText : RtfCanvasFlowEnum.InFrontOfText;
                    _canvas.IsBehindDocument = behind;
                    _canvas.Left = rf.Left;
                    _canvas.Right = rf.Right;
                    _canvas.Top = rf.Top;
                    _canvas.Bottom = rf.Bottom;

                    if (_canvas.Shapes.Count > 0)
                    {
                        _content.Add(_canvas);
                    }
                }
                else
                {
                    RtfPicture pic = new RtfPicture(mm);
                    pic.Height = rf.Height;
                    pic.Width = rf.Width;
                    _content.Add(pic);
                }
            }

            _alCanvas.Clear();
        }

        /// <summary>
        /// True when the style is empty, or when it has no borders, no background image and a
        /// transparent back colour.
        /// </summary>
        private bool IsOnlyContainer(RenderObject ro)
		{
			if (ro.Style.IsEmpty()) return true;
			if (ro.Style.Borders != null) return false;
			if (ro.Style.BackgroundImage != null) return false;
			if (Utils.IsColorTransparent(ro.Style.BackColor) == false) return false;
			return true;
		}

		/// <summary>
		/// Page size and margins of the section come from the page settings in points; unresolved
		/// values fall to 0.
		/// </summary>
		private void SetPageSettings(RtfSection section, C1PageSettings ps)
		{
            section.PageSize = new SizeF(
                (float)GetUnitValue(ps.Width, 0), 
                (float)GetUnitValue(ps.Height, 0));

            section.LeftMargin = (float)GetUnitValue(ps.LeftMargin, 0);
            section.TopMargin = (float)GetUnitValue(ps.TopMargin, 0);
            section.RightMargin = (float)GetUnitValue(ps.RightMargin, 0);
            section.BottomMargin = (float)GetUnitValue(ps.BottomMargin, 0);
		}

		private class RenderObjectComparer : IComparer
		{
			/// <summary>
			/// Orders RTF objects before render objects. Render objects are ordered by the page of
			/// their first fragment, then top, then left, each difference rounded to whole units,
			/// so tops 10.3 and 10.1 compare by left. Pairs of RTF objects, or objects without
			/// fragments, compare as equal, and ArrayList.Sort is not stable.
			/// </summary>
			public int Compare(object x, object y)
			{
				RtfObject rx = x as RtfObject;
				RtfObject ry = y as RtfObject;

				if (rx != null && ry == null) return -1;
				if (rx == null && ry != null) return 1;

				RenderObject cx = x as RenderObject;
				RenderObject cy = y as RenderObject;

				if (cx == null || cx.FirstFragment == null) return 0;
				if (cy == null || cy.FirstFragment == null) return 0;

				int d = cx.FirstFragment.PageIndex - cy.FirstFragment.PageIndex;

				if (d != 0) return d;

				var bx = cx.FirstFragment.Bounds;
				var by = cy.FirstFragment.Bounds;

				d = (int)Math.Round(bx.Top - by.Top);

				if (d != 0) return d;

				d = (int)Math.Round(bx.Left - by.Left);

				return d;
			}
		}

		/// <summary>
		/// Non-paginated driver. The first pass groups fragments by page and starts a new section
		/// where the column count changes; the header and footer are exported once into the main
		/// section. The second pass, page by page, queues canvas candidates, draws them, sorts the
		/// remaining objects and exports them with their requested page and column breaks.
		/// </summary>
		private void ObjectsExport()
		{
			SortedList pages = new SortedList();

            var dv = Utils.AsC1PrintDocument(Document);
			this.SetPageSettings(_doc.MainSection, dv.PageLayout.PageSettings);

			RtfSection rs = _doc.CurrentSection;

			foreach (C1Page p2 in dv.Pages)
			{
				ArrayList objs = null;
				PageIndex = p2.Index;

				foreach (RenderFragment f in p2.Fragments)
				{
					if (pages.ContainsKey(PageIndex))
					{
						objs = (ArrayList)pages[PageIndex];
					}
					else
					{
						objs = new ArrayList();

						// A section with no columns counts as one. Page 0 changes only the main
						// section's columns, while later pages get a new section that starts on a
						// new page.
						var columns = p2.ResolvedPage.Body.ColumnCount;

						if (columns != Math.Max(1, rs.Columns.Count))
						{
							if (PageIndex > 0)
							{
								rs = new RtfSection(_doc.MainSection);
								SetPageSettings(rs, p2.ResolvedPage.PageSettings);
								rs.AutoNewPage = true;
							}

							if (columns > 1)
							{
                                RtfColumn col = null;
                                float left = _doc.LeftMargin;

                                // Each column's right spacing is the gap from its right edge to
                                // the next column's left edge: columns at 0-200 and 220-420 give
                                // the first a spacing of 20. The last column keeps the default
                                // spacing.
                                for (int i = 0; i < columns; i++)
                                {
                                    PageColumn pp = p2.ResolvedPage.Body[i];

		                        	if (col != null)
		                        	{
                                        float right = (float)GetUnitValue((Unit)pp.Bounds.Left, 0);
		                        		col.RightSpacing = right - left;
		                        	}

		                        	col = new RtfColumn();

		                        	col.Width = (float)GetUnitValue((Unit)pp.Bounds.Width, -1);

		                        	left = (float)GetUnitValue((Unit)pp.Bounds.Right, 0);

	                                rs.Columns.Add(col);
		                        }
		                    }

							// New sections go into the page's list as RTF objects, so the second
							// pass switches the insertion point to them in order.
							if (PageIndex > 0)
							{
								objs.Add(rs);
							}
						}

						pages.Add(PageIndex, objs);
					}

					objs.Add(f);
				}
			}

			if (dv.PageLayout.PageHeader != null)
			{
                RtfHeader rh = _doc.MainSection.Header;
				try
				{
					// The header and footer are exported once, at page index 0, into the main
					// section's header and footer.
					PageIndex = 0;
                    _content = rh.Content;

                    ObjectExport(dv.PageLayout.PageHeader);
                }
				finally
				{
					_content = _doc;
					_paragraph = null;
				}
			}

			if (dv.PageLayout.PageFooter != null)
			{
                RtfFooter rf = _doc.MainSection.Footer;
				try
				{
					PageIndex = 0;
					_content = rf.Content;
					ObjectExport(dv.PageLayout.PageFooter);
				}
				finally
				{
					_content = _doc;
					_paragraph = null;
				}
			}

            // From here on, every page the RTF model adds gets a bookmark for the current
            // PageIndex.
            this._doc.RtfPageAdded += new RtfPageAddedHandler(_doc_RtfPageAdded);

            int i2 = 0;
			foreach (int pi in pages.Keys)
			{
				this.PageIndex = pi;

				if (pi > 0)
				{
					// Every page after the first starts with a pending paragraph break, so its
					// content cannot join the previous page's open paragraph.
					_paraBreak = true;
				}

				if (this.m_LongOperation != null)
				{
					// Progress is completed pages over page count plus one, so it never reaches 1;
					// page 2 of 3 reports 0.5.
					this.m_LongOperation(this, new LongOperationEventArgs((double)(++i2) / (1 + pages.Keys.Count), false));
				}

				ArrayList arr = new ArrayList();

				foreach (object a in (ArrayList)pages[pi])
				{
					if (a is RenderFragment)
					{
						RenderFragment f = (RenderFragment)a;

						// Empty fragments and watermarks are never exported.
						if (f is RenderEmptyFragment || IsWatermark(f)) continue;
						
                        var ro = f.RenderObject;

                            // Header and footer content is skipped here because it was exported
                            // once above.
                            if (ro == dv.PageLayout.PageHeader || ro == dv.PageLayout.PageFooter || ro.OwnerInt is DocumentHeader || ro.OwnerInt is DocumentFooter)
                            {
                                continue;
                            }

                        // Overlays and types without an RTF exporter always go to the canvas; with
                        // the canvas on, so do non-areas with a fixed Y or height, and vertical
                        // text.
                        if (IsOverlay(f) || RtfCompatible(ro) == false)
                        {
                            _alCanvas.Add(f);
                        }
                        else
                        {
                            if (_useCanvas)
                            {
                                if (ro is RenderArea == false && (ro.Y.IsAuto == false || ro.Height.IsAuto == false))
                                {
                                    _alCanvas.Add(f);
                                    continue;
                                }
                            }

                            if (_useCanvas)
                            {
                                if (ro is RenderVerticalText || ro is RenderVerticalParagraph)
                                {
                                    _alCanvas.Add(f);
                                    continue;
                                }
                            }

                            if (InPage(ro, true))
                            {
                                // With the canvas on, an area goes to the canvas when it stacks
                                // left-to-right or has a fixed Y. Under fixed positioning, a fixed
                                // height or any child with a fixed Y or height also sends it
                                // there.
                                if (_useCanvas && ro is RenderArea)
                                {
                                    bool xh = false;

                                    if (ro.Stacking == StackingRulesEnum.InlineLeftToRight || ro.Y.IsAuto == false)
                                    {
                                        xh = true;
                                    }
                                    else if (ro.Height.IsAuto == false)
                                    {
                                        if (this.FixedPositioning)
                                        {
                                            xh = true;
                                        }
                                    }

                                    if (!xh && this.FixedPositioning)
                                    {
                                        foreach (RenderObject cc in ro.Children)
                                        {
                                            if (cc.Y.IsAuto && cc.Height.IsAuto) continue;

                                            xh = true;
                                            break;
                                        }
                                    }

                                    if (xh)
                                    {
                                        _alCanvas.Add(f);
                                        continue;
                                    }
                                }

                                // An area spanning several pages is queued on each page where one
                                // of its children, or a child's copy, starts; ObjectExport's
                                // repeat guard lets only the first take effect.
                                if (ro is RenderArea && ro.FirstFragment.PageIndex != ro.LastFragment.PageIndex)
                                {
                                    foreach (RenderObject chi in ro.Children)
                                    {
                                        if (chi.FirstFragment != null)
                                        {
                                            if (chi.FirstFragment.PageIndex == this.PageIndex)
                                            {
                                                arr.Add(ro);
                                                break;
                                            }
                                        }
                                        else
										{
											foreach (RenderObject ccc in chi.Copies)
											{
												if (ccc.FirstFragment.PageIndex == this.PageIndex)
												{
													arr.Add(ro);
													break;
												}
											}
										}
                                    }

                                    continue;
                                }

                                // Under fixed positioning, tables with more than 63 columns are
                                // drawn on the canvas instead of as RTF tables.
                                if (FixedPositioning && ro is RenderTable && ((RenderTable)ro).Cols.Count > 63)
                                {
                                    _alCanvas.Add(f);
                                }
                                else
                                {
                                    arr.Add(ro);
                                }
                            }
                        }
					}
					else if (a is RtfObject)
					{
						arr.Add(a);
					}
				}

				// The page's canvas is drawn before its flowing objects, after a page break on
				// every page but the first.
				if (_alCanvas.Count > 0)
				{
					if (pi > 0)
					{
						this._doc.PageBreak(false);
					}

					CanvasExport(false);
				}

                arr.Sort(new RenderObjectComparer());

				foreach (object o in arr)
				{
					if (o is RtfObject)
					{
                        if (o is RtfSection)
                        {
                            rs = (RtfSection)o;
                            this._doc.Add(rs);
                            _content = rs;
                        }
                        else
                        {
                            _content.Add((RtfObject)o);
                        }
					}
					else if (o is RenderObject)
					{
                        RenderObject ro = (RenderObject)o;

                        // Breaks are inserted only when the document has content and the current
                        // section holds non-bookmark items, and never directly after an existing
                        // break of the same kind.
                        if (this._doc.Count > 0 && ro.LayoutChangeBefore != null)
                        {
                            if (_content is RtfSection == false || GetRealCount((RtfSection)_content) > 0)
                            {
                                if (ro.LayoutChangeBefore is LayoutChangeNewPage && _content.Current is RtfPageBreak == false)
                                {
                                    this._doc.PageBreak(false);
                                }
                                else if (ro.LayoutChangeBefore is LayoutChangeNewColumn && _content.Current is RtfColumnBreak == false)
                                {
                                    this._doc.ColumnBreak();
                                }
                            }
                        }

						ObjectExport(ro);

                        if (this._doc.Count > 0 && ro.LayoutChangeAfter != null)
                        {
                            if (_content is RtfSection == false || GetRealCount((RtfSection)_content) > 0)
                            {
                                if (ro.LayoutChangeAfter is LayoutChangeNewPage && _content.Current is RtfPageBreak == false)
                                {
                                    this._doc.PageBreak(false);
                                }
                                else if (ro.LayoutChangeAfter is LayoutChangeNewColumn && _content.Current is RtfColumnBreak == false)
                                {
                                    this._doc.ColumnBreak();
                                }
                            }
                        }
					}
				}
                                            
                // if last was a table - add empty paragraph
                if (_content.Current is RtfTable)
                {
                    _content.Add(this._doc.GetParagraph(String.Empty));
                }
			}
        }

        /// <summary>
        /// Bookmarks each page number once, under a lock on _pages. An index at or past PageCount,
        /// or a document that is not a print document, uses index + 1 as the number; index 0 thus
        /// gives page 1 a start/end bookmark pair.
        /// </summary>
        private void AddPageBookmark(IRtfContent content, int pageIndex)
        {
            var doc = Document as C1PrintDocument;
            int pageNo = doc != null && pageIndex < this.PageCount ? doc.Pages[pageIndex].PageNo : 1 + pageIndex;

            lock (this._pages)
            {
                if (this._pages.Contains(pageNo) == false)
                {
                    this._pages.Add(pageNo, pageIndex);

                    var mark = this.GetNewPageBookmark(pageNo, pageIndex);
                    content.Add(new RtfBookmarkStart(mark));
                    content.Add(new RtfBookmarkEnd(mark));
                }
            }
        }

        private void _doc_RtfPageAdded(object sender, RtfPageAddedArgs e)
        {
            // Bookmarks the page the exporter is currently on, not a page derived from the event
            // data.
            this.AddPageBookmark(e.Content, this.PageIndex);
        }

        internal static bool RtfCompatible(RenderObject ro)
        {
            // These six types have dedicated exporters; every other render object is drawn on a
            // canvas.
            if (ro is RenderArea || ro is RenderImage || ro is RenderParagraph || ro is RenderRichText || ro is RenderTable || ro is RenderText)
            {
                return true;
            }

            return false;
        }

        internal static void SetDocumentInfo(ElbeLioDocument doc, DocumentInfo di)
        {
            // Copies only non-empty strings and times other than DateTime.MinValue, so unset
            // fields keep the document's defaults; keywords must have a non-zero Length.
            if (di != null)
            {
                string s;

                s = di.Creator;
                if (s != null && s.Length > 0) doc.Creator = s;

                s = di.Title;
                if (s != null && s.Length > 0) doc.Info.Title = s;

                s = di.Author;
                if (s != null && s.Length > 0) doc.Info.Author = s;

                s = di.Operator;
                if (s != null && s.Length > 0) doc.Info.Operator = s;

                if (di.CreationTime != DateTime.MinValue)
                {
                    doc.Info.CreationTime = di.CreationTime;
                }

                if (di.RevisionTime != DateTime.MinValue)
                {
                    doc.Info.RevisionTime = di.RevisionTime;
                }

                s = di.Subject;
                if (s != null && s.Length > 0) doc.Info.Subject = s;

                var ss = di.Keywords;
                if (ss != null && ss.Length > 0) doc.Info.Keywords = ss;

                s = di.Company;
                if (s != null && s.Length > 0) doc.Info.Company = s;

                s = di.Manager;
                if (s != null && s.Length > 0) doc.Info.Manager = s;

                s = di.Comment;
                if (s != null && s.Length > 0) doc.Info.Comment = s;
            }
        }
        #endregion
	}
}
