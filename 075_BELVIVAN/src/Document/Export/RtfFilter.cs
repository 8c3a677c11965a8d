/*
 * Converts laid-out report pages into an in-memory rich-text document model and saves it as RTF or
 * Open XML. CoreExport walks the chosen pages, sets page size and margins and inserts page breaks.
 * When Paged is false it runs an RtfConverter element tree through ElemExport and the converter
 * overrides, building flowing paragraphs, tables and canvases. When Paged is true it sends each
 * page fragment through ObjectExport, which places text boxes, pictures and drawing shapes at
 * absolute positions. All of these share mutable cursor state (_content, _paragraph, _paraBreak,
 * _paraTab, _left/_top, _headerFooter, _useCanvas), and methods that redirect that state save it
 * and put it back, mostly in finally blocks. The static RichTextMerge family at the end copies a
 * parsed RTF model into a GrapeCity.Documents.Word range instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;

using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Word;

using BELVIVAN.Word;
using BELVIVAN.Word.Canvas;
using BELVIVAN.Word.Objects;

using ColorEx = BELVIVAN.Core.ColorEx;

namespace BELVIVAN.Document.Export
{
  /// <summary>
  /// Exports laid-out pages into a ElbeLioDocument and saves it as RTF or Open XML. It keeps mutable
  /// cursor state (current content container, current paragraph, page offsets), so one instance
  /// must run one export at a time.
  /// </summary>
  public class RtfFilter : RtfStructureFilter
  {
    /// <summary>
    /// Target document. CoreExport creates a fresh one on every run and also makes it the first
    /// _content, so top-level objects are added straight into it.
    /// </summary>
    BELVIVAN.Word.ElbeLioDocument _doc;
    /// <summary>
    /// Drawing canvases keyed by parent fragment. AddCanvas reuses the entry, so sibling fragments
    /// of one parent land on one canvas, which grows to fit each of them.
    /// </summary>
    Dictionary<RenderFragment, BELVIVAN.Word.Objects.RtfDrawingCanvas> _canvases = new Dictionary<RenderFragment, BELVIVAN.Word.Objects.RtfDrawingCanvas>();

    /// <summary>
    /// Page being exported. TextSplit and TextReplaces read its index, number and count, and
    /// Register stores its index.
    /// </summary>
    C1Page _page;
    /// <summary>
    /// CoreExport sets these to minus the page margins times 20, so adding 20 times a fragment's
    /// page position gives a coordinate relative to the margin box. AreaExport and SectionExport
    /// shift them for their children and restore them afterwards.
    /// </summary>
    int _left;                 // Координаты выходной страницы
    int _top;
    /// <summary>
    /// Half the border line width, set by SetFragmentShape. AreaExport adds them to the child
    /// origin once and then zeroes them, so children of a bordered area start inside the line.
    /// </summary>
    int _deltaLeft;
    int _deltaTop;
    /// <summary>
    /// Paragraph that later inline objects may join. GetRtfParagraph(RenderObject) merges into it
    /// unless _paraBreak is set. The first Image, Text or Paragraph export of a run stores its
    /// paragraph here.
    /// </summary>
    BELVIVAN.Word.Objects.RtfParagraph _paragraph;
    /// <summary>
    /// Every Add in this class goes to this container. Code that points it at a section, text box,
    /// hyperlink or cell puts the previous value back afterwards.
    /// </summary>
    BELVIVAN.Word.Objects.IRtfContent _content;      // текущий контейнер
    /// <summary>
    /// Maps each exported render object to its page index. In flow mode ObjectExport skips objects
    /// already present, so an object spanning pages is written once. Register also uses it to emit
    /// bookmarks and hyperlinks once per object.
    /// </summary>
    Dictionary<RenderObject, int> _already;
    /// <summary>
    /// Watermark fragments of the current page, queued by ObjectExport for CanvasExport.
    /// </summary>
    List<RenderFragment> _alCanvas;
    Dictionary<int, int> _pages;
    /// <summary>
    /// Last object handed to ObjectExport or ElemExport. CoreExport checks whether it was a
    /// RenderPdf when choosing the argument for the next page break.
    /// </summary>
    RenderObject _roLast;
    /// <summary>
    /// When true, converter-path exports wrap their output in text box or picture shapes on
    /// _doc.CurrentCanvas instead of adding flowing paragraphs.
    /// </summary>
    bool _useCanvas;
    /// <summary>
    /// Set when a text ended with a real line break, so the next GetRtfParagraph(RenderObject)
    /// starts a new paragraph instead of joining _paragraph.
    /// </summary>
    bool _paraBreak;
    /// <summary>
    /// Once a watermark-like object is seen, watermark detection in ObjectExport stays off until
    /// CoreExport resets this at the next page break.
    /// </summary>
    bool _wasWatermark;
    /// <summary>
    /// Content index where TextExport inserts a single run after a tab that GetRtfParagraph added.
    /// A value of -1 turns tab joining off, and AreaExport resets it to 0 between siblings.
    /// </summary>
    int _paraTab = 0;
    /// <summary>
    /// Header or footer currently being filled. ElemExport sets it for PageHeader and PageFooter
    /// elements and restores the previous value afterwards.
    /// </summary>
    BELVIVAN.Word.Objects.RtfHeaderFooter _headerFooter;

    /// <summary>
    /// Builds the whole document first, then writes it to the main output stream in the format
    /// CoreExport returns.
    /// </summary>
    internal override void InternalExport(IExecutionContext context)
    {
      // CoreExport must run before Save because it creates _doc.
      BELVIVAN.Word.FileFormat fileFormat = CoreExport();
      _doc.Save(GetMainStream(), fileFormat);
    }

    /// <summary>
    /// Builds _doc from the pages in Range and returns the file format to save in. It does not
    /// write anything to a stream.
    /// </summary>
    internal BELVIVAN.Word.FileFormat CoreExport()
    {
      // pages is true in flow mode, where the RtfConverter tree is used. In Paged mode the page
      // fragments are placed as absolute shapes.
      bool pages = !Paged;
      // The document starts as both the target and the current container, so everything not
      // redirected lands in its main flow.
      _content = _doc = new ElbeLioDocument();
      _ = Document;
      // Per-run state is reset here so a second export on the same instance does not see objects
      // from the first.
      _already = new Dictionary<RenderObject, int>();
      _pages = new Dictionary<int, int>();
      _alCanvas = new List<RenderFragment>();
      _roLast = null;

      // first suppresses the page break before the first exported page. It is also set back to
      // true when the page size changes, so that page gets no explicit PageBreak call either.
      bool first = true;
      IC1WordInfo info = _doc.Info;
      info.Operator = "GrapeCity C1FlexReport";
      // A DocumentInfo set on the filter takes precedence over the one carried by the document.
      DocumentInfo documentInfo = DocumentInfo != null ? DocumentInfo : Document.DocumentInfo;
      if (documentInfo != null)
      {
        info.Title = documentInfo.Title;
        info.Author = documentInfo.Author;
        info.Subject = documentInfo.Subject;
        info.Keywords = documentInfo.Keywords;
        info.Manager = documentInfo.Manager;
        info.Operator = documentInfo.Operator;
        info.Company = documentInfo.Company;
        info.Comment = documentInfo.Comment;
        // DateTime.MinValue means no revision time was set, so the document keeps its own default.
        if (documentInfo.RevisionTime != DateTime.MinValue)
          info.RevisionTime = documentInfo.RevisionTime;
      }

      // Print settings apply to the main section before any page, and in flow mode they also take
      // precedence over page margins (see the PageSettings check below).
      SetPrintSettings(_doc.MainSection, PageSettings);

      OutputRange range = Range;

      for (int i = 0; i < Pages.Count; i++)
      {
        // With an inverted range the loop walks the pages backwards. For 5 pages, i = 0 gives
        // iPage 4 and i = 4 gives iPage 0.
        int iPage = range != null && range.Inverted ? (Pages.Count - (i + 1)) : i;
        _page = Pages[iPage];
        // Pages outside the range are skipped entirely and do not change first.
        if (range != null && !range.Contains(_page.PageNo))
          continue;

        Size sz = new Size(GetRtfValue(_page.FullWidth), GetRtfValue(_page.FullHeight));
        if (!pages)
        {
          // Paged mode only. The page size is changed only when width or height differs by more
          // than 25. For example, 600 against the current 590 keeps the current size.
          if (Math.Abs(sz.Width - _doc.PageSize.Width) > 25 || Math.Abs(sz.Height - _doc.PageSize.Height) > 25)
          {
            _doc.PageSize = sz;
            first = true;
          }
        }

        Thickness marg = _page.Margins;
        float left = GetRtfValue(marg.Left);
        float top = GetRtfValue(marg.Top);
        float right = GetRtfValue(marg.Right);
        float bottom = GetRtfValue(marg.Bottom);
        // Paged mode always takes margins from the page. Flow mode does so only when no
        // PageSettings were given, because SetPrintSettings has already set them otherwise.
        if (!pages)
        {
          _doc.LeftMargin = left;
          _doc.TopMargin = top;
          _doc.RightMargin = right;
          _doc.BottomMargin = bottom;
        }
        else if (PageSettings == null)
        {
          _doc.LeftMargin = left;
          _doc.TopMargin = top;
          _doc.RightMargin = right;
          _doc.BottomMargin = bottom;
        }

        // Margins are scaled by 20 and negated. For example, a left margin of 36 gives _left =
        // -720, so a fragment at page x = 36 ends up at shape x = 0.
        _left = -(int)Math.Round(left * 20);
        _top = -(int)Math.Round(top * 20);
        var cv = _doc.CurrentCanvas;

        if (!first)
        {
          // If the previous page ended with a PDF object that has a document, the break flag is
          // true when this page's height is within 5 of the PDF's first page height. Paged mode
          // with Word 2007 compatible shapes always uses false.
          RenderPdf single = _roLast as RenderPdf;
          if (!(!pages && _doc.ShapesWord2007Compatible) && single != null && single.Doc != null)
          {
            PageCollection pdfPages = single.Doc.Pages;
            _doc.PageBreak(Math.Abs(sz.Height - pdfPages[0].Size.Height) < 5);
          }
          else
            _doc.PageBreak(false);

          // A new page re-enables watermark detection, so each page can yield one watermark.
          _wasWatermark = false;
        }

        if (pages)
        {
          // The converter builds this page's element tree. A root with no object whose only child
          // is a RenderPdf forces the document page size to this page's size, in flow mode too.
          RtfConverter converter = RtfConverter.Convert(this, _page);
          if (converter.Root.Object == null && converter.Root.Children.Count == 1 && converter.Root.Children[0].Object is RenderPdf)
            _doc.PageSize = sz;

          // Parent wrappers are added to the tree before the walk, because ElemExport dispatches
          // on the finished tree.
          AddParentWrappers(converter.Root);
          ElemExport(converter.Root);
        }
        else
        {
          // Paged mode: each top-level fragment is placed using the _left/_top origin computed
          // above.
          foreach (RenderFragment rf in _page.Fragments)
              ObjectExport(rf);
        }

        first = false;
      }

      // The compatibility flag is copied to the document only after all pages are built, just
      // before the format is chosen.
      _doc.ShapesWord2007Compatible = ShapesWord2007Compatible;
      if (!OpenXml)
        return BELVIVAN.Word.FileFormat.Rtf;
      else
        return BELVIVAN.Word.FileFormat.OpenXml;
    }

    static float GetPixelValue(double value)
    {
      // Converts the value to twips at 96 dpi with Utils.ToTwips, then converts that twip value
      // back through Unit.Convert at 96 dpi.
      return (float)Unit.Convert(Utils.ToTwips(value, 96), UnitTypeEnum.Twip, 96);
    }

    static float GetUnitValue(UnitTypeEnum unitType, double value)
    {
      // Converts a value given in unitType through Unit.Convert at 96 dpi. CanvasExport calls it
      // with document units.
      return (float)Unit.Convert(value, unitType, 96);
    }

    static float GetUnitValue(Unit unit, double defaultValue)
    {
      // A missing Unit yields the caller's default. Callers pass 0 for positions and sizes, and 1
      // where the result is used as a divisor or height.
      if (unit != null)
        return (float)unit.Convert(UnitTypeEnum.Point);
      return (float)defaultValue;
    }

    /// <summary>
    /// Scales a fragment's page bounds through GetRtfValue. A null fragment gives Rect.Empty, which
    /// ImageExport and TextExport test with IsEmpty to fall back to other sizes.
    /// </summary>
    Rect GetRenderBounds(RenderFragment rf)
    {
      if (rf == null)
        return Rect.Empty;

      Rect rc = rf.Bounds;

      float left = GetRtfValue(rc.Left);
      float top = GetRtfValue(rc.Top);
      float width = GetRtfValue(rc.Width);
      float height = GetRtfValue(rc.Height);

      return new Rect(left, top, width, height);
    }

    /// <summary>
    /// Reads a C1Position as points, and any missing coordinate or size becomes 0.
    /// </summary>
    Rect GetRenderBounds(C1Position position)
    {
      if (position == null)
        return Rect.Empty;
      float left = GetUnitValue(position.X, 0d);
      float top = GetUnitValue(position.Y, 0d);
      float width = GetUnitValue(position.Width, 0d);
      float height = GetUnitValue(position.Height, 0d);
      return new Rect(left, top, width, height);
    }

    /// <summary>
    /// The fragment's laid-out bounds win over the object's declared position. With neither, the
    /// result is Rect.Empty.
    /// </summary>
    Rect GetRenderBounds(RenderObject ro, RenderFragment rf = null)
    {
      if (rf != null)
        return GetRenderBounds(rf);
      else if (ro != null)
        return GetRenderBounds(ro.Position as C1Position);
      return Rect.Empty;
    }

    /// <summary>
    /// Counts the items of a container while ignoring bookmarks. AreaExport uses this to decide
    /// whether the current section already holds real content, so a section containing only
    /// bookmarks is reused rather than followed by a new one.
    /// </summary>
    static int GetRealCount(IRtfContent content)
    {
      int nRet = 0;
      if (content != null)
      {
        foreach (object ro in content)
        {
          if (!(ro is RtfBookmark))
            nRet++;
        }
      }
      return nRet;
    }

    /// <summary>
    /// Replaces the placeholders still left after TextSplit with literal numbers from _page and
    /// with the current date and time. It runs after TextSplit's field-marker substitution, so only
    /// placeholders not turned into fields reach it.
    /// </summary>
    void TextReplaces(StringBuilder sb, C1Hyperlink link)
    {
      int iPage = _page.PageIndex;
      int nPageNo = _page.PageNo;
      int nPageCount = _page.PageCount;

      if (link != null)
      {
        int nHyperlinkPageNo = -1;
        C1LinkTarget ltgt = link.LinkTarget as C1LinkTarget;
        if (nHyperlinkPageNo != -1)
          sb.Replace("[HyperlinkPageNo]", nHyperlinkPageNo.ToString());
      }

      // The length before replacement shows whether [Page] or [Pages] was substituted. If so, the
      // text is treated as an expression and its joining characters are stripped. For example,
      // [Page] & " of " & [Pages] on page 3 of 10 becomes 3 & " of " & 10, and then 3 of 10.
      int nNoPageSize = sb.Length;

      string sPageNo = "[Page]";
      string sPages = "[Pages]";
      sb.Replace(sPages, nPageCount.ToString());
      sb.Replace(sPageNo, nPageNo.ToString());
      if (nNoPageSize != sb.Length)
      {
        sb.Replace(" & ", string.Empty);
        sb.Replace("&", string.Empty);
        sb.Replace("\"", string.Empty);
      }

      //Сейчас пока замена и на Page и на PageNo (при одинаковой нумерации)
      string sPageNo2 = "[PageNo]";
      string sPages2 = "[PageCount]";
      // [PageNo] and [PageCount] take the same number and count as [Page] and [Pages].
      sb.Replace(sPageNo2, nPageNo.ToString());
      sb.Replace(sPages2, nPageCount.ToString());

      // Both date placeholders get the current local date and time in the current culture's short
      // formats, joined by one space.
      sb.Replace("[GeneratedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
      sb.Replace("[PrintedDateTime]", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
    }

    /// <summary>
    /// Splits a text into RTF pieces. Plain stretches become RtfString runs, and page, page-count,
    /// date and time placeholders become field objects whose display values are filled in now. Line
    /// breaks become RtfLineBreak objects.
    /// </summary>
    RtfObject[] TextSplit(string text, Style style, C1Hyperlink link, double width)
    {
      // Placeholders are first collapsed to single control characters. Any character below a space
      // ends the current run, so each marker can then be swapped for one field object.
      const char RTF_PAGENO_CHAR1 = '\u0001';
      const char RTF_PAGENO_CHAR2 = '\u0002';
      const char RTF_DATE_CHAR1 = '\u0003';
      const char RTF_DATE_CHAR2 = '\u0004';
      const char RTF_LINE_CHAR = '\r';

      int iPage = _page.PageIndex;
      // Field display values use PageIndex + 1 here, while TextReplaces uses _page.PageNo for its
      // literal numbers.
      int nPageNo = 1 + iPage;
      int nPageCount = _page.PageCount;

      StringBuilder sb = new StringBuilder(text);
      // Tabs become eight spaces. CRLF and then lone LF become CR, so CR is the only line
      // separator the loop below has to handle.
      sb.Replace("\t", new string(' ', 8));
      sb.Replace(Environment.NewLine, "\r");
      sb.Replace('\n', '\r');

      // The expression form also consumes the ampersand and the quote before the placeholder, so
      // only the text before that quote remains as a run.
      sb.Replace("\" & [Page]", RTF_PAGENO_CHAR1.ToString());
      sb.Replace("\" & [Pages]", RTF_PAGENO_CHAR2.ToString());

      // Brace placeholders become fields only for text outside text boxes (width 0) or inside a
      // header or footer. Elsewhere they stay as literal text.
      if (width == 0 || _headerFooter != null)
      {
        sb.Replace("{Page}", RTF_PAGENO_CHAR1.ToString());
        sb.Replace("{Pages}", RTF_PAGENO_CHAR2.ToString());
      }

      string sPageNo = "[PageNo]";
      string sPages = "[PageCount]";
      string sDate = "[PrintedDateTime]";
      // [PrintedDateTime] becomes a date field, a space and a time field, so the literal
      // replacement of it in TextReplaces finds nothing left for this text.
      sb.Replace(sDate, RTF_DATE_CHAR1.ToString() + " " + RTF_DATE_CHAR2.ToString());
      sb.Replace(sPages, RTF_PAGENO_CHAR2.ToString());
      sb.Replace(sPageNo, RTF_PAGENO_CHAR1.ToString());

      // Placeholders not turned into markers get literal values before the scan.
      TextReplaces(sb, link);

      StringBuilder sbTemp = new StringBuilder();
      List<RtfObject> ar = new List<RtfObject>();
      for (int i = 0; i < sb.Length; i++)
      {
        // Pending text is flushed before any control character, so runs and fields keep their
        // original order.
        if (sbTemp.Length > 0 && sb[i] < ' ')
        {
          RtfString rtfStr = GetRtfText(sbTemp.ToString(), style, width);
          ar.Add(rtfStr);
          sbTemp.Remove(0, sbTemp.Length);
        }

        switch (sb[i])
        {
          case RTF_PAGENO_CHAR1:
            RtfPageField rtfPage = new RtfPageField();
            rtfPage.ValueText = nPageNo.ToString();
            ar.Add(rtfPage);
            continue;
          case RTF_PAGENO_CHAR2:
            RtfNumPagesField rtfPages = new RtfNumPagesField();
            rtfPages.ValueText = nPageCount.ToString();
            ar.Add(rtfPages);
            continue;
          case RTF_DATE_CHAR1:
            RtfDateField rtfDate = new RtfDateField();
            rtfDate.ValueText = DateTime.Now.ToShortDateString();
            ar.Add(rtfDate);
            continue;
          case RTF_DATE_CHAR2:
            RtfTimeField rtfTime = new RtfTimeField();
            rtfTime.ValueText = DateTime.Now.ToShortTimeString();
            ar.Add(rtfTime);
            continue;
          case RTF_LINE_CHAR:
            ar.Add(new RtfLineBreak());
            continue;
        }

        // Ordinary characters, and control characters that match no marker, join the pending run.
        sbTemp.Append(sb[i]);
      }

      // The trailing run is flushed here, so an empty input returns an empty array.
      if (sbTemp.Length > 0)
      {
        RtfString rtfStr = GetRtfText(sbTemp.ToString(), style, width);
        ar.Add(rtfStr);
      }

      return ar.ToArray();
    }

    RtfString GetRtfText(string text, Style style, double width)
    {
      // With no style, the document's current font is used and no colours or effects are applied.
      BELVIVAN.Word.Font f = style != null ? GetFontByStyle(style) : _doc.CurrentFont;
      RtfString rtfStr = new RtfString(text, f);

      if (style != null)
      {
        Color clr = style.ForeColor;
        // A fully transparent fore colour is not copied, so the run inherits the paragraph colour.
        if (clr.A > 0)
          rtfStr.ForeColor = style.ForeColor;

        // A run background is set only for text outside text boxes (width 0). Inside a text box
        // the shape fill provides the background.
        if (width == 0)
        {
          clr = style.BackColor;
          if (clr.A > 0)
            rtfStr.BackColor = style.BackColor;
          else if (style.Brush != null)
            rtfStr.BackColor = BrushToColor(style.Brush);
        }

        switch (style.TextPosition)
        {
          case TextPositionEnum.Subscript:
            rtfStr.Subscript = true;
            break;
          case TextPositionEnum.Superscript:
            rtfStr.Superscript = true;
            break;
        }

        // Fit modes adjust the run to the target width. AutoFontSize replaces the font with a
        // measured one, and AutoCharSpacing sets character expansion.
        switch (style.TextFitMode)
        {
          case TextFitMode.AutoFontSize:
            rtfStr.Font = BELVIVAN.Word.ElbeLioDocument.MeasureFontSize(text, f, width);
            break;
          case TextFitMode.AutoCharSpacing:
            rtfStr.Expand = ElbeLioDocument.MeasureExpand(text, f, width);
            break;
        }
      }

      return rtfStr;
    }

    /// <summary>
    /// Gives a run a single box border only when all four sides have the same positive width, using
    /// the left side's colour. Once Left is non-null, the other three sides are assumed non-null.
    /// </summary>
    void SetTextBorder(RtfString str, Style style)
    {
      if (style == null || style.Borders == null)
        return;

      ILine line = style.Borders.Left; if (line == null)
        return;
      if (line.Width == style.Borders.Top.Width &&
        line.Width == style.Borders.Right.Width &&
        line.Width == style.Borders.Bottom.Width)
      {
        if (line.Width <= 0)
          return;

        str.BorderColor = line.Color;
        str.BorderStyle = RtfBorderStyle.Single;
        str.BorderWidth = GetRtfValue(line.Width, 1d);
      }
    }

    /// <summary>
    /// DemiBold, Bold and ExtraBold all map to bold, and every other weight stays regular. The
    /// decoration bits are combined, so Underline together with Strikeout yields both flags.
    /// </summary>
    internal static BELVIVAN.Word.Font GetFontByStyle(Style style)
    {
      BELVIVAN.Word.RtfFontStyle fsAdd = BELVIVAN.Word.RtfFontStyle.Regular;
      if (style.FontWeight == C1FontWeight.Bold || style.FontWeight == C1FontWeight.ExtraBold ||
        style.FontWeight == C1FontWeight.DemiBold)
        fsAdd |= BELVIVAN.Word.RtfFontStyle.Bold;

      if (style.FontStyle == C1FontStyle.Italic)
        fsAdd |= BELVIVAN.Word.RtfFontStyle.Italic;

      C1TextDecoration td = style.TextDecoration;
      if ((td & C1TextDecoration.Strikeout) != 0)
        fsAdd |= RtfFontStyle.Strikeout;
      if ((td & C1TextDecoration.Underline) != 0)
        fsAdd |= RtfFontStyle.Underline;

      return new BELVIVAN.Word.Font(style.FontName, style.FontSize, fsAdd);
    }

    /// <summary>
    /// Copies page size and margins from print settings into a section. A null argument leaves the
    /// section untouched, and missing values become 0.
    /// </summary>
    void SetPrintSettings(RtfSection section, C1PageSettings ps)
    {
      if (ps == null)
        return;

      float w = GetUnitValue(ps.Width, 0d), h = GetUnitValue(ps.Height, 0d);
      Size sz = new Size(w, h);
      section.PageSize = sz;

      section.LeftMargin = GetUnitValue(ps.LeftMargin, 0d);
      section.TopMargin = GetUnitValue(ps.TopMargin, 0d);
      section.RightMargin = GetUnitValue(ps.RightMargin, 0d);
      section.BottomMargin = GetUnitValue(ps.BottomMargin, 0d);
    }

    /// <summary>
    /// Returns the paragraph that an inline object should write into. If _paragraph exists and no
    /// break is pending, the object's style is merged into it and positioned by a tab stop.
    /// Otherwise a new paragraph is created and appended to _content.
    /// </summary>
    RtfParagraph GetRtfParagraph(RenderObject ro, bool box = false)
    {
      RtfParagraph p;
      bool addInd = false;
      if (_paragraph != null && !_paraBreak)
      {
        p = GetRtfParagraph(ro.Style, _paragraph, box);
        addInd = true;
      }
      else
      {
        p = GetRtfParagraph(ro.Style, box);
        _content.Add(p);
        _paraBreak = false;
      }

      // Hyperlink state colours are applied to every run already in the paragraph, including runs
      // from earlier joined objects, and underline is added to the font if the state asks for it.
      if (ro.Hyperlink != null)
      {
        C1HyperlinkAttrs attrs = GetHyperlinkAttrs(ro.Style, ro.Hyperlink.State);
        if (attrs != null)
        {
          foreach (RtfObject ro2 in p.Content)
          {
            if (ro2 is RtfString)
              ((RtfString)ro2).ForeColor = attrs.ForeColor;
          }

          if (attrs.Underline.Value && !p.Font.Underline)
            p.Font = new BELVIVAN.Word.Font(p.Font.Name, p.Font.Size, p.Font.Style | RtfFontStyle.Underline);
        }
      }

      if (ro.Position is C1Position)
      {
        C1Position pos = ro.Position as C1Position;
        float iRight = GetUnitValue(pos.X, 0d);
        // Tab join: the object's X becomes a new tab stop and a tab run is inserted, at the end by
        // default. For example, with stops [100], X = 50 and content [tab, "A"], iContent becomes
        // 0, the new tab goes in front, the stops become [100, 50] and _paraTab = 1.
        if (addInd && _paraTab != -1)
        {
          List<float> ls = new List<float>(p.TabIndents);
          int iContent = p.Content.Count;
          for (int i = 0; i < ls.Count; i++)
          {
            if (iRight < ls[i])
            {
              for (int j = i; j < p.Content.Count; j++)
              {
                if (p.Content[j] is RtfString && ((RtfString)p.Content[j]).Text.Equals("\t"))
                {
                  iContent = j; // позиция иначе как попало встают строки
                  break;
                }
              }
              break;
            }
          }

          ls.Add((float)iRight);
          p.Content.Insert(iContent, new RtfString("\t"));
          p.TabIndents = ls.ToArray();
          // TextExport then inserts a single-piece text at _paraTab, directly after the tab just
          // added.
          _paraTab = iContent + 1;
        }
        else
        {
          // When not joining, the smallest positive X becomes the left indent. With indent 0 and X
          // = 36 the indent becomes 36, and a later X of 20 lowers it to 20.
          if (iRight > 0)
          {
            if (p.LeftIndent == 0 || iRight < p.LeftIndent)
              p.LeftIndent = (float)iRight;
          }
        }

        // Paragraph height only grows, so the tallest object placed into the paragraph decides it.
        float iHeight = GetUnitValue(pos.Height, 0d);
        if (iHeight > p.Height)
          p.Height = (float)iHeight;

        float iWidth = GetUnitValue(pos.Width, 0d);
        if (iWidth > 0)
        {
          _ = _doc.ClientRectangle.Width;
          _ = p.LeftIndent;
        }
      }

      return p;
    }

    /// <summary>
    /// Creates a paragraph owned by the current container's Current item and styles it. It does not
    /// add the paragraph anywhere; callers do that.
    /// </summary>
    RtfParagraph GetRtfParagraph(Style style, bool box = false)
    {
      RtfParagraph p = new RtfParagraph(_content.Current);
      return GetRtfParagraph(style, p, box);
    }

    /// <summary>
    /// Applies a render style to an existing paragraph and returns the same instance. A null style
    /// returns it unchanged.
    /// </summary>
    RtfParagraph GetRtfParagraph(Style style, RtfParagraph paragraph, bool box = false)
    {
      if (style == null)
        return paragraph;

      bool vert = false;
      // Vertical writing modes set the text flow and, further down, prefix the font name with "@".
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

      BELVIVAN.Word.Font f = GetFontByStyle(style);
      // The font is replaced only when it differs. The size is truncated to an integer with a
      // minimum of 1, so 10.5 becomes 10 and 0.4 becomes 1.
      if (f != null && !f.Equals(paragraph.Font))
      {
        int iSize = (int)f.Size;
        string sName = (vert ? "@" : string.Empty) + f.Name;
        paragraph.Font = new BELVIVAN.Word.Font(sName, Math.Max(iSize, 1), f.Style);
      }

      // Near leaves the alignment as it was, so a joined paragraph keeps the alignment of its
      // first object.
      switch (style.TextAlignHorz)
      {
        case AlignHorzEnum.Center:
          paragraph.Alignment = RtfHorizontalAlignment.Center;
          break;
        case AlignHorzEnum.Far:
          paragraph.Alignment = RtfHorizontalAlignment.Right;
          break;
        case AlignHorzEnum.Justify:
        case AlignHorzEnum.JustifyChars:
          paragraph.Alignment = RtfHorizontalAlignment.Justify;
          break;
        case AlignHorzEnum.Near:
          break;
      }

      // The paragraph's current indent and line spacing are passed as fallbacks for style values
      // that give none.
      paragraph.FirstLineIndent = GetRtfValue(style.TextIndent, paragraph.FirstLineIndent);

      paragraph.SpaceBetweenLines = GetRtfValue(style.LineSpacing, paragraph.SpaceBetweenLines);
      // Spacing takes the larger of the existing and the style value, and padding is then added on
      // top. For example, existing before 4, style spacing 6 and padding 2 give 8. Applying a
      // style again to the same paragraph adds the padding again.
      double top = style.Spacing.Top;
      if (top > 0)
        paragraph.SpacesBefore = (float)Math.Max(paragraph.SpacesBefore, GetRtfValue(top));

      double bottom = style.Spacing.Bottom;
      if (bottom > 0)
        paragraph.SpacesAfter = (float)Math.Max(paragraph.SpacesAfter, GetRtfValue(bottom));

      if (style.Padding.Top > 0)
        paragraph.SpacesBefore += GetRtfValue(style.Padding.Top);
      if (style.Padding.Left > 0)
        paragraph.LeftIndent += GetRtfValue(style.Padding.Left);
      if (style.Padding.Right > 0)
        paragraph.RightIndent += GetRtfValue(style.Padding.Right);
      if (style.Padding.Bottom > 0)
        paragraph.SpacesAfter += GetRtfValue(style.Padding.Bottom);

      // A transparent fore colour leaves the paragraph colour unchanged.
      if (!RtfColor.IsTransparent(style.ForeColor))
        paragraph.ForeColor = style.ForeColor;

      SetFillingPattern(paragraph, style, box);
      // A rotation within 0.5 degrees of 90 or 270 overrides the flow set from the writing mode,
      // and any other angle is ignored here.
      if (style.Rotation != 0)
      {
        if (Math.Abs(style.Rotation - 90) < 0.5)
          paragraph.TextFlow = RtfTextFlow.TopToBottom;
        if (Math.Abs(style.Rotation - 270) < 0.5)
          paragraph.TextFlow = RtfTextFlow.BottomToTop;
      }

      paragraph.WordWrap = style.WordWrap;

      return paragraph;
    }

    /// <summary>
    /// Builds or joins a paragraph as GetRtfParagraph(RenderObject) does, then copies fills into it
    /// from the cell and sets the cell alignment. Inside a text box (box true) the
    /// parent-background step at the end is skipped.
    /// </summary>
    RtfParagraph GetRtfParagraph(RtfCell cell, RenderObject ro, bool box = false)
    {
      RtfParagraph p = GetRtfParagraph(ro, box);

      AlignVertEnum align = ro.Style.TextAlignVert;
      if (cell != null)
      {
        // Cell fills only fill gaps: a paragraph with its own opaque fill keeps it.
        if (cell.BackFilling.A > 0)
        {
          if (p.BackFilling.A == 0)
            p.BackFilling = cell.BackFilling;
        }
        if (cell.ForeFilling.A > 0)
        {
          if (p.ForeFilling.A == 0)
            p.ForeFilling = cell.ForeFilling;
        }

        // The cell alignment combines the object's vertical alignment with the paragraph's
        // horizontal one. Left, Justify and Undefined all map to the left column. Each object
        // placed in the cell overwrites the cell alignment, so the last one decides it.
        switch (align)
        {
          case AlignVertEnum.Center:
            switch (p.Alignment)
            {
              default:
                cell.Alignment = ContentAlignment.MiddleLeft;
                break;
              case RtfHorizontalAlignment.Center:
                cell.Alignment = ContentAlignment.MiddleCenter;
                break;
              case RtfHorizontalAlignment.Right:
                cell.Alignment = ContentAlignment.MiddleRight;
                break;
            }
            break;
          case AlignVertEnum.Bottom:
            switch (p.Alignment)
            {
              default:
                cell.Alignment = ContentAlignment.BottomLeft;
                break;
              case RtfHorizontalAlignment.Center:
                cell.Alignment = ContentAlignment.BottomCenter;
                break;
              case RtfHorizontalAlignment.Right:
                cell.Alignment = ContentAlignment.BottomRight;
                break;
            }
            break;

          case AlignVertEnum.Top:
          default:
            switch (p.Alignment)
            {
              default:
                cell.Alignment = ContentAlignment.TopLeft;
                break;
              case RtfHorizontalAlignment.Center:
                cell.Alignment = ContentAlignment.TopCenter;
                break;
              case RtfHorizontalAlignment.Right:
                cell.Alignment = ContentAlignment.TopRight;
                break;
            }
            break;
        }
      }

      // если это box-рамка для текста, а текстовый объект без фона - проставить ему фон
      if (!box && ro.Parent != null && ro.Parent.Style != null)
      {
        // Only a transparent paragraph background is replaced, first by the parent's back colour
        // and otherwise by its brush colour.
        if (p.BackFilling.A == 0)
        {
          Color clr = ro.Parent.Style.BackColor;
          if (clr.A > 0)
            p.BackFilling = clr;
          else if (ro.Parent.Style.Brush != null)
            p.BackFilling = BrushToColor(ro.Parent.Style.Brush);
        }
      }
      return p;
    }

    /// <summary>
    /// Makes an inline picture in the current container, applies the image alignment to the picture
    /// and to its cell, and shrinks it to the document's client rectangle when it is too big.
    /// </summary>
    RtfPicture GetRtfPicture(C1Image image, Style style)
    {
      RtfPicture p = new RtfPicture(_content.Current, GetBitmap(image));
      if (style == null || style.ImageAlign == null)
        return p;

      IImageAlign ia = style.ImageAlign;
      switch (ia.AlignHorz)
      {
        case ImageAlignHorzEnum.Left:
        default:
          p.Alignment = RtfHorizontalAlignment.Left;
          break;
        case ImageAlignHorzEnum.Center:
          p.Alignment = RtfHorizontalAlignment.Center;
          break;
        case ImageAlignHorzEnum.Right:
          p.Alignment = RtfHorizontalAlignment.Right;
          break;
      }

      // The cell alignment is changed only when the current container item lies inside a table
      // cell.
      RtfCell cell = _content.Current.CellOwner;
      if (cell != null)
      {
        switch (ia.AlignVert)
        {
          case ImageAlignVertEnum.Top:
          default:
            switch (p.Alignment)
            {
              case RtfHorizontalAlignment.Left:
              default:
                cell.Alignment = ContentAlignment.TopLeft;
                break;
              case RtfHorizontalAlignment.Center:
                cell.Alignment = ContentAlignment.TopCenter;
                break;
              case RtfHorizontalAlignment.Right:
                cell.Alignment = ContentAlignment.TopRight;
                break;
            }
            break;
          case ImageAlignVertEnum.Center:
            switch (p.Alignment)
            {
              case RtfHorizontalAlignment.Left:
              default:
                cell.Alignment = ContentAlignment.MiddleLeft;
                break;
              case RtfHorizontalAlignment.Center:
                cell.Alignment = ContentAlignment.MiddleCenter;
                break;
              case RtfHorizontalAlignment.Right:
                cell.Alignment = ContentAlignment.MiddleRight;
                break;
            }
            break;
          case ImageAlignVertEnum.Bottom:
            switch (p.Alignment)
            {
              case RtfHorizontalAlignment.Left:
              default:
                cell.Alignment = ContentAlignment.BottomLeft;
                break;
              case RtfHorizontalAlignment.Center:
                cell.Alignment = ContentAlignment.BottomCenter;
                break;
              case RtfHorizontalAlignment.Right:
                cell.Alignment = ContentAlignment.BottomRight;
                break;
            }
            break;
        }
      }

      // Pictures larger than the client area are shrunk. With aspect kept, width is fixed first
      // and then height. For example, 800x400 in a 600x700 area becomes 600x300. Without it, both
      // sides are set to the client size even if only one was too large.
      Rect rc = _doc.ClientRectangle;
      if (p.Width > rc.Width || p.Height > rc.Height)
      {
        if (ia.KeepAspectRatio)
        {
          float asp = p.Width / p.Height;
          if (p.Width > rc.Width)
          {
            p.Width = (float)rc.Width;
            p.Height = p.Width / asp;
          }
          if (p.Height > rc.Height)
          {
            p.Height = (float)rc.Height;
            p.Width = p.Height * asp;
          }
        }
        else
        {
          p.Height = (float)rc.Height;
          p.Width = (float)rc.Width;
        }
      }

      return p;
    }

    /// <summary>
    /// Builds a picture for a background image. A non-empty rc gives its size directly. Otherwise
    /// the image's own size is clamped to the client area and may then be stretched to the cell.
    /// </summary>
    RtfPicture GetRtfPicture(RtfCell cell, C1Image image, IImageAlign ia, Rect rc)
    {
      GcBitmap bitmap = LoadImage(image.Data);
      RtfPicture picture = new RtfPicture(_content.Current, bitmap);
      if (!rc.IsEmpty)
      {
        picture.Width = (float)rc.Width;
        picture.Height = (float)rc.Height;
      }

      if (ia == null)
        return picture;

      switch (ia.AlignHorz)
      {
        case ImageAlignHorzEnum.Center:
          picture.Alignment = RtfHorizontalAlignment.Center;
          break;
        case ImageAlignHorzEnum.Right:
          picture.Alignment = RtfHorizontalAlignment.Right;
          break;
      }

      Rect rcClient = _doc.ClientRectangle;
      if (picture.Width > rcClient.Width || picture.Height > rcClient.Height)
      {
        // The clamp sets both sides to the client size and turns on ProportionalScale for the
        // picture.
        picture.ProportionalScale = true;
        picture.Height = (float)rcClient.Height;
        picture.Width = (float)rcClient.Width;
      }

      // Without a cell only the horizontal alignment is applied. Vertical alignment needs the
      // cell.
      if (cell == null)
        return picture;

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

      // Stretching to the cell happens only when no explicit rectangle was given, and after the
      // clamp. With aspect kept, a 100x50 picture in a cell 200 wide becomes 200x100.
      if (rc.IsEmpty && ia.StretchHorz)
      {
        if (ia.KeepAspectRatio)
          picture.Height = cell.Width / picture.Width * picture.Height;
        picture.Width = cell.Width;
      }

      if (rc.IsEmpty && ia.StretchVert)
      {
        if (ia.KeepAspectRatio)
          picture.Width = cell.Row.Height / picture.Height * picture.Width;
        picture.Height = cell.Row.Height;
      }

      return picture;
    }

    /// <summary>
    /// Picks the hyperlink attributes for the given state, with the normal attributes for any other
    /// state.
    /// </summary>
    static C1HyperlinkAttrs GetHyperlinkAttrs(Style style, C1HyperlinkStateEnum state)
    {
      switch (state)
      {
        case C1HyperlinkStateEnum.Active:
          return style.ActiveHyperlinkAttrs;
        case C1HyperlinkStateEnum.Hover:
          return style.HoverHyperlinkAttrs;
        case C1HyperlinkStateEnum.Visited:
          return style.VisitedHyperlinkAttrs;
        default:
          return style.HyperlinkAttrs;
      }
    }

    /// <summary>
    /// Turns a link target into a URL string, or null for target types it does not handle, which
    /// makes GetRtfHyperlink drop the link.
    /// </summary>
    string BuildLinkURL(C1Hyperlink hlink)
    {
      if (hlink.LinkTarget is C1LinkTarget)
      {
        C1LinkTarget target = (C1LinkTarget)hlink.LinkTarget;
        // Internal links point to a bookmark with spaces replaced by underscores. For example,
        // "Sales Q1" becomes "#Sales_Q1". A null bookmark gives "#".
        string bookmark = target.Bookmark == null ? "" : target.Bookmark.Replace(" ", "_");
        string destination = string.Format("#{0}", bookmark);
        return destination;
      }
      else if (hlink.LinkTarget is C1LinkTargetFile)
      {
        string file = ((C1LinkTargetFile)hlink.LinkTarget).FileName;
        // File targets are checked with their '#' characters trimmed. URL-like text is returned
        // untrimmed, an existing file path gets a file prefix, and a domain-like name gets an http
        // prefix on the trimmed text. Anything else is returned as given.
        string link = file.Trim('#');
        if (IsUrlLink(link))
          return file;
        else if (IsFileLink(link))
          return @"file:\\" + link;
        else if (IsHttpLink(file))
          return @"http:\\" + link;
        return file;
      }
      return null;
    }

    internal static bool IsUrlLink(string link)
    {
      if (link != null && link.Length > 0)
      {
        if (link.StartsWith("http:")
          || link.StartsWith("https:")
          || link.StartsWith("mailto:")
          || link.StartsWith("ftp:")
          || link.StartsWith("file:"))
          return true;

        if (link.EndsWith("/")
          || link.EndsWith(".htm") || link.EndsWith(".html")
          || link.EndsWith(".asp") || link.EndsWith(".aspx"))
          return true;
      }
      return false;
    }

    internal static bool IsHttpLink(string link)
    {
      if (link != null && link.Length > 0)
      {
        if (link.StartsWith("www."))
          return true;

        if (link.EndsWith(".com") || link.EndsWith(".net") || link.EndsWith(".biz") || link.EndsWith(".info")
          || link.EndsWith(".gov") || link.EndsWith(".org")
          || link.EndsWith(".de") || link.EndsWith(".ru") || link.EndsWith(".it") || link.EndsWith(".tw")
          || link.EndsWith(".fr") || link.EndsWith(".jp"))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Consults the file system, so the result depends on the machine and on the current directory
    /// for relative paths. Bookmark-style text starting with '#' never counts as a file.
    /// </summary>
    internal static bool IsFileLink(string link)
    {
      if (link != null && link.Length > 0 && !link.StartsWith("#") && File.Exists(link))
        return true;
      return false;
    }

    /// <summary>
    /// Creates a hyperlink object, or null when there is no link or its URL is empty. Colours
    /// always come from the style's normal hyperlink attributes, whatever the link state.
    /// </summary>
    RtfHyperlink GetRtfHyperlink(Style style, C1Hyperlink hlink)
    {
      if (hlink == null)
        return null;

      string url = BuildLinkURL(hlink);
      if (!string.IsNullOrEmpty(url))
      {
        C1HyperlinkAttrs attrs = style.HyperlinkAttrs;
        RtfHyperlink h = new RtfHyperlink(url);
        if (attrs != null)
        {
          h.ForeColor = attrs.ForeColor;
          h.BackColor = attrs.BackColor;
          // A transparent link colour also turns off the underline. Otherwise the underline
          // follows the attributes.
          if (IsColorTransparent(h.ForeColor))
            h.Underline = RtfUnderlineStyle.None;
          else
            h.Underline = attrs.Underline.Value ? RtfUnderlineStyle.Single : RtfUnderlineStyle.None;
        }
        return h;
      }

      return null;
    }

    /// <summary>
    /// Runs once per render object. It records the object's page, adds an empty bookmark pair and,
    /// if the object has a link, adds a paragraph holding the hyperlink and points _content into
    /// it. The caller must restore _content afterwards.
    /// </summary>
    void Register(RenderObject ro)
    {
      if (ro != null)
      {
        if (!_already.ContainsKey(ro))
        {
          _already.Add(ro, _page.PageIndex);

          if (!string.IsNullOrEmpty(ro.Bookmark))
          {
            RtfBookmark bookm = new RtfBookmarkStart(ro.Bookmark);
            _content.Add(bookm);

            bookm = new RtfBookmarkEnd(ro.Bookmark);
            _content.Add(bookm);
          }

          RtfHyperlink hlink = GetRtfHyperlink(ro.Style, ro.Hyperlink);
          if (hlink != null)
          {
            RtfParagraph p = GetRtfParagraph(ro.Style);
            p.Add(hlink);

            _content.Add(p);
            _content = hlink.Content;
          }
        }
      }
    }

    /// <summary>
    /// Dash styles with no direct equivalent are drawn solid.
    /// </summary>
    ShapeDashedLineStyle GetDashedLineStyle(DashStyle s)
    {
      switch (s)
      {
        case DashStyle.Dash:
          return ShapeDashedLineStyle.Dash;
        case DashStyle.DashDot:
          return ShapeDashedLineStyle.DashDot;
        case DashStyle.DashDotDot:
          return ShapeDashedLineStyle.DashDotDot;
        case DashStyle.Dot:
          return ShapeDashedLineStyle.Dot;
        default:
          return ShapeDashedLineStyle.Solid;
      }
    }

    /// <summary>
    /// Creates a text box at the fragment's position and points _content into it. Register runs
    /// after that, so the object's bookmark and hyperlink paragraph land inside the box. Callers
    /// restore _content themselves.
    /// </summary>
    TextBoxShape GetTextBoxShape(RenderFragment rf)
    {
      TextBoxShape shape = new TextBoxShape();
      SetFragmentShape(shape, rf.RenderObject, rf.Bounds);
      _content = shape.Content;
      Register(rf.RenderObject);
      return shape;
    }

    /// <summary>
    /// Places the fragment as a picture of its rendered image at the fragment's position, then
    /// registers the object.
    /// </summary>
    PictureShape GetPictureShape(RenderFragment rf)
    {
      PictureShape shape = new PictureShape(GetBitmap(GetFragmentImage(rf, new Point(96, 96))));
      SetFragmentShape(shape, rf.RenderObject, rf.Bounds);
      Register(rf.RenderObject);
      return shape;
    }
    /// <summary>
    /// Chooses one outline for the shape. A visible ShapeLine wins. Otherwise all four borders must
    /// be visible, and the widest one is used, with ties kept in top, left, right, bottom order.
    /// For example, widths 1, 2, 2, 1 pick the left side.
    /// </summary>
    void SetFragmentShape(DrawingShape shape, Style style)
    {
      ILine chosen = null;

      if (style.ShapeLine != null && style.ShapeLine.Style != DashStyle.None &&
        !IsColorTransparent(style.ShapeLine.Color) && style.ShapeLine.Width > 0)
        chosen = style.ShapeLine;
      else
      {
        IBorder borders = style.Borders;

        if (borders.Top.Style != DashStyle.None && !IsColorTransparent(borders.Top.Color) &&
          borders.Top.Width > 0 &&
          borders.Left.Style != DashStyle.None && !IsColorTransparent(borders.Left.Color) &&
          borders.Left.Width > 0 &&
          borders.Right.Style != DashStyle.None && !IsColorTransparent(borders.Right.Color) &&
          borders.Right.Width > 0 &&
          borders.Bottom.Style != DashStyle.None && !IsColorTransparent(borders.Bottom.Color) &&
          borders.Bottom.Width > 0)
        {

          chosen = borders.Top;
          if (chosen.Width < borders.Left.Width)
            chosen = borders.Left;
          if (chosen.Width < borders.Right.Width)
            chosen = borders.Right;
          if (chosen.Width < borders.Bottom.Width)
            chosen = borders.Bottom;
        }
      }

      if (chosen != null && chosen.Style != DashStyle.None && !IsColorTransparent(chosen.Color) && chosen.Width > 0)
      {
        shape.LineColor = chosen.Color;
        shape.LineStyle = ShapeLineStyle.Simple;
        shape.DashedLineStyle = GetDashedLineStyle(chosen.Style);
        // The line width is scaled by 20 and rounded, and half of it, by integer division, is kept
        // for AreaExport's inset. For example, 0.75 gives 15 and a delta of 7.
        shape.LineWidth = (int)Math.Round(20 * GetRtfValue(chosen.Width, 1d));
        _deltaLeft = shape.LineWidth / 2;
        _deltaTop = shape.LineWidth / 2;
      }
      else
        shape.LineColor = System.Windows.Media.Color.FromArgb(0, 0xFF, 0xFF, 0xFF);

      if (style.Rotation != 0)
        shape.Rotation = style.Rotation;
      // Filled shapes use the back colour, or the brush colour when the back colour is
      // transparent. Partial alpha becomes an opacity, for example alpha 128 gives 128 * 65536 /
      // 255 = 32896.
      if (shape is FilledShape)
      {
        Color clrBack = style.BackColor;
        if (IsColorTransparent(clrBack) && style.Brush != null)
          clrBack = BrushToColor(style.Brush);

        if (!IsColorTransparent(clrBack))
        {
          ((FilledShape)shape).Fill.FillType = FillType.Solid;
          ((FilledShape)shape).Fill.Color = clrBack;
          if (clrBack.A < 255)
            ((FilledShape)shape).Fill.Opacity = clrBack.A * 65536 / 255;
        }

        // A background image is added to the fill next to any colour, under its style name.
        if (style.BackgroundImage != null)
        {
          ((FilledShape)shape).Fill.Title = style.BackgroundImageName;
          ((FilledShape)shape).Fill.Image = GetBitmap(style.BackgroundImage);
        }
      }
    }

    /// <summary>
    /// Positions a shape from page bounds, applies its line and fill, and for text boxes sets the
    /// text margins and the emulated vertical alignment.
    /// </summary>
    void SetFragmentShape(DrawingShape shape, RenderObject renderObject, Rect originalBounds)
    {
      Rect rcPage = originalBounds;
      RenderObject ro = renderObject;

      // The rectangle is the running origin plus 20 times the scaled bounds, rounded. For example,
      // _left = -720 and a left of 50 give 280.
      int left = _left + (int)Math.Round(20.0 * GetRtfValue(rcPage.Left));
      int top = _top + (int)Math.Round(20.0 * GetRtfValue(rcPage.Top));
      int width = (int)Math.Round(20.0 * GetRtfValue(rcPage.Width));
      int height = (int)Math.Round(20.0 * GetRtfValue(rcPage.Height));
      shape.Rectangle = new Rect(left, top, width, height);
      SetFragmentShape(shape, ro.Style);

      if (shape is TextBoxShape)
      {
        TextBoxShape tb = (TextBoxShape)shape;
        // Text margins are the style padding values, rounded, without the ×20 factor used for the
        // rectangle.
        tb.TextMarginLeft = (int)Math.Round(ro.Style.Padding.Left);
        tb.TextMarginTop = (int)Math.Round(ro.Style.Padding.Top);
        tb.TextMarginRight = (int)Math.Round(ro.Style.Padding.Right);
        tb.TextMarginBottom = (int)Math.Round(ro.Style.Padding.Bottom);

        // For value text, vertical alignment is emulated through the top margin. The free space
        // left after the measured text and both margins, clamped at 0, is added in full for
        // Bottom, halved for Center, and not at all for Top.
        if (ro is RenderValue)
        {
          string sOutput = ((RenderValue)ro).Text;
          BELVIVAN.Word.Font f = GetFontByStyle(ro.Style);
          var size = BELVIVAN.Word.ElbeLioDocument.MeasureString(sOutput, f, width / 20);

          // 32.5 и 650 откуда-то эмпирически появились и пошло - поехало
          const double c_VertOffset = 32.5;
          int maxPadding = (int)Math.Round(c_VertOffset * shape.Rectangle.Height) - (int)Math.Round(650 * size.Height) - tb.TextMarginTop - tb.TextMarginBottom;

          int delta = Math.Max(0, maxPadding);
          // Right-to-left text is pushed right by the horizontal free space computed the same way.
          if (ro.Style.RightToLeft)
          {
            const double c_HorOffset = 32.5;
            int maxHorPadding = (int)Math.Round(c_HorOffset * shape.Rectangle.Width) - (int)Math.Round(650 * size.Width * 96 / 72) - tb.TextMarginLeft - tb.TextMarginRight;
            int maxX = Math.Max(0, maxHorPadding);
            tb.TextMarginLeft += maxX;
          }

          switch (ro.Style.TextAlignVert)
          {
            case AlignVertEnum.Center:
              tb.TextMarginTop += delta / 2;
              break;
            case AlignVertEnum.Bottom:
              tb.TextMarginTop += delta;
              break;
          }

          if (ro.Style.TextAngle != 0)
          {
            // Angles within 10 degrees of 90 or -270 give bottom-to-top flow, and angles near 270
            // or -90 give top-to-bottom. C# % keeps the sign, so 450 becomes 90 and -450 becomes
            // -90.
            float num = ro.Style.TextAngle % 360;
            if (Math.Abs(num - 90) < 10 || Math.Abs(num + 270) < 10)
              tb.TextFlow = RtfTextFlow.BottomToTop;
            else if (Math.Abs(num - 270) < 10 || Math.Abs(num + 90) < 10)
              tb.TextFlow = RtfTextFlow.TopToBottom;
          }
        }
      }
    }


    /// <summary>
    /// Only triangle shapes carry flips. Their own angle is added to any rotation that the style
    /// already set.
    /// </summary>
    void ApplyFlipsIfNeed(RtfShape shape, RenderShape rs)
    {
      if (rs.Shape is TriangleShapeBase)
      {
        TriangleShapeBase rss = (TriangleShapeBase)rs.Shape;
        shape.IsFlipHorizontal = rss.FlipHorizontal;
        shape.IsFlipVertical = rss.FlipVertical;
        if (rss.Angle != 0)
          shape.DrawingShape.Rotation += rss.Angle;
      }
    }

    /// <summary>
    /// Adds a rectangle behind a shape when the style has any border or an opaque background. It
    /// goes on the canvas before the shape itself, and its fill copies the back colour even when
    /// only borders triggered it.
    /// </summary>
    void AddRectIfNeed(Style style, Rect rc)
    {
      if (IsBorders(style) || !IsColorTransparent(style.BackColor))
      {
        BELVIVAN.Word.Canvas.RectangleShape shape = new BELVIVAN.Word.Canvas.RectangleShape();
        SetRectShape(shape, style, rc);
        shape.Fill.FillType = FillType.Solid;
        shape.Fill.Color = style.BackColor;
        if (style.BackColor.A < 255)
          shape.Fill.Opacity = style.BackColor.A * 65536 / 255;
        _doc.CurrentCanvas.AddShape(shape);
      }
    }

    /// <summary>
    /// Positions the rectangle and picks the widest of four visible borders, as SetFragmentShape
    /// does. It ignores ShapeLine and leaves the _deltaLeft/_deltaTop inset untouched.
    /// </summary>
    void SetRectShape(BELVIVAN.Word.Canvas.RectangleShape shape, Style style, Rect rc)
    {
      int left = _left + (int)Math.Round(20.0 * GetRtfValue(rc.Left));
      int top = _top + (int)Math.Round(20.0 * GetRtfValue(rc.Top));
      int width = (int)Math.Round(20.0 * GetRtfValue(rc.Width));
      int height = (int)Math.Round(20.0 * GetRtfValue(rc.Height));
      shape.Rectangle = new Rect(left, top, width, height);

      ILine line = null;
      IBorder borders = style.Borders;
      if (borders.Top.Style != DashStyle.None && !IsColorTransparent(borders.Top.Color) &&
        borders.Top.Width > 0 &&
        borders.Left.Style != DashStyle.None && !IsColorTransparent(borders.Left.Color) &&
        borders.Left.Width > 0 &&
        borders.Right.Style != DashStyle.None && !IsColorTransparent(borders.Right.Color) &&
        borders.Right.Width > 0 &&
        borders.Bottom.Style != DashStyle.None && !IsColorTransparent(borders.Bottom.Color) &&
        borders.Bottom.Width > 0)
      {
        line = borders.Top;
        if (line.Width < borders.Left.Width)
          line = borders.Left;
        if (line.Width < borders.Right.Width)
          line = borders.Right;
        if (line.Width < borders.Bottom.Width)
          line = borders.Bottom;
      }

      if (line != null && line.Style != DashStyle.None && !IsColorTransparent(line.Color) && line.Width > 0)
      {
        shape.LineColor = line.Color;
        shape.LineStyle = ShapeLineStyle.Simple;
        shape.DashedLineStyle = GetDashedLineStyle(line.Style);
        shape.LineWidth = (int)Math.Round(20 * GetRtfValue(line.Width, 1d));
        return;
      }
      shape.LineColor = System.Windows.Media.Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
    }

    /// <summary>
    /// True when any side has a positive width, whatever its colour or dash style.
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
    /// None maps to Undefined, and any style not listed maps to Single.
    /// </summary>
    RtfBorderStyle DashStyleToRtfBorderStyle(DashStyle dashStyle)
    {
      if (dashStyle == DashStyle.Dash)
        return RtfBorderStyle.Dashed;
      else if (dashStyle == DashStyle.DashDot)
        return RtfBorderStyle.DotDash;
      else if (dashStyle == DashStyle.DashDotDot)
        return RtfBorderStyle.DotDotDash;
      else if (dashStyle == DashStyle.Dot)
        return RtfBorderStyle.Dotted;
      else if (dashStyle == DashStyle.None)
        return RtfBorderStyle.Undefined;
      else
        return RtfBorderStyle.Single;
    }

    /// <summary>
    /// Copies each visible side (positive width, non-zero alpha) onto the object only when it is
    /// wider than the border already there. Repeated calls on a joined paragraph therefore keep the
    /// widest line per side.
    /// </summary>
    void SetBorders(RtfBorderObject bo, Style style)
    {
      if (style == null || style.Borders == null)
        return;

      ILine line = style.Borders.Left;
      if (line != null && line.Width > 0)
      {
        if (line.Color.A > 0)
        {
          if (GetRtfValue(line.Width) > bo.LeftBorderWidth)
          {
            bo.LeftBorderColor = line.Color;
            bo.LeftBorderStyle = DashStyleToRtfBorderStyle(line.Style);
            bo.LeftBorderWidth = GetRtfValue(line.Width, 1d);
          }
        }
      }

      line = style.Borders.Top;
      if (line != null && line.Width > 0)
      {
        if (line.Color.A > 0)
        {
          if (GetRtfValue(line.Width) > bo.TopBorderWidth)
          {
            bo.TopBorderColor = line.Color;
            bo.TopBorderStyle = DashStyleToRtfBorderStyle(line.Style);
            bo.TopBorderWidth = GetRtfValue(line.Width, 1d);
          }
        }
      }

      line = style.Borders.Right;
      if (line != null && line.Width > 0)
      {
        if (line.Color.A > 0)
        {
          if (GetRtfValue(line.Width) > bo.RightBorderWidth)
          {
            bo.RightBorderColor = line.Color;
            bo.RightBorderStyle = DashStyleToRtfBorderStyle(line.Style);
            bo.RightBorderWidth = GetRtfValue(line.Width, 1d);
          }
        }
      }

      line = style.Borders.Bottom;
      if (line != null && line.Width > 0)
      {
        if (line.Color.A > 0)
        {
          if (GetRtfValue(line.Width) > bo.BottomBorderWidth)
          {
            bo.BottomBorderColor = line.Color;
            bo.BottomBorderStyle = DashStyleToRtfBorderStyle(line.Style);
            bo.BottomBorderWidth = GetRtfValue(line.Width, 1d);
          }
        }
      }
    }

    /// <summary>
    /// Copies only an opaque back colour. Brushes are ignored in this overload.
    /// </summary>
    void SetFillingPattern(RtfFilledObject bo, Style style, bool box)
    {
      if (style == null)
        return;

      Color clr = style.BackColor;
      if (!RtfColor.IsTransparent(clr))
        bo.BackFilling = clr;
    }

    /// <summary>
    /// Like the overload above, but falls back to the brush colour when the back colour is
    /// transparent. Table rows and tables use this one.
    /// </summary>
    void SetFillingPattern(RtfFilledObject bo, Style style)
    {
      if (style == null)
        return;

      var clr = style.BackColor;
      if (RtfColor.IsTransparent(clr) && style.Brush != null)
        clr = BrushToColor(style.Brush);

      if (!RtfColor.IsTransparent(clr))
        bo.BackFilling = clr;
    }

    /// <summary>
    /// Exports an area and its children. The container and origin are saved first and restored in
    /// finally, so whatever the children do to them is undone when the area ends.
    /// </summary>
    void AreaExport(RenderArea ra, RenderFragment rf = null)
    {
      // A fragment must belong to the object passed with it. c_MismatchObjects is the shared
      // message for that check.
      if (rf != null && ra != rf.RenderObject)
        throw new Exception(c_MismatchObjects);

      IRtfContent old = _content;
      int oldLeft = _left;
      int oldTop = _top;

      // doc is non-null only when the current container is the document itself, meaning the area
      // is at top level in flow mode.
      ElbeLioDocument doc = _content as ElbeLioDocument;

      // Joining state is cleared so the area's content does not merge into a paragraph from before
      // it.
      _paraBreak = false;
      _paragraph = null;

      // Paged: the area becomes a text box, children are positioned relative to its corner, and
      // the half-border inset is applied once and then cleared.
      if (Paged && rf != null)
      {
        TextBoxShape shape = GetTextBoxShape(rf);
        _doc.CurrentCanvas.AddShape(shape);

        _left = _deltaLeft + (int)shape.Rectangle.Left;
        _top = _deltaTop + (int)shape.Rectangle.Top;
        _deltaLeft = _deltaTop = 0;
      }
      else if (doc != null)
      {
        // Top-level flow: a section with no break is added when the current section already holds
        // real content, cloning its columns. Otherwise the current section is reused. The area's
        // borders go on that section.
        RtfSection sc = null;
        if (GetRealCount(doc.CurrentSection) > 0)
        {
          sc = new RtfSection();
          sc.SectionBreak = RtfSectionBreak.None;
          doc.CurrentSection.Columns.Clone(sc);
          _content.Add(sc);
        }
        if (sc == null)
          sc = doc.CurrentSection;
        SetBorders(sc, ra.Style);
        _content = sc.Content;
      }

      try
      {
        if (rf != null)
        {
          if (rf.ChildFragments != null)
          {
            foreach (RenderFragment child in rf.ChildFragments)
                ObjectExport(child);
          }
        }
        else
        {
          RenderObject rcc = null;
          foreach (RenderObject ro in ra.ChildObjects)
          {
            Rect rc = GetRenderBounds(ro);
            // From the second child on, the break flag is cleared and _paraTab is set to 0, so
            // GetRtfParagraph joins each sibling onto the previous paragraph with a tab stop.
            if (rcc != null)
            {
              Rect oldrc = GetRenderBounds(rcc);
              _paraBreak = false;
              _paraTab = 0;
            }
            else
            {
              // A first child at or below the area top starts a fresh paragraph.
              if (rc.Y < 0)
              {
                int count = GetRealCount(_content);
                RtfParagraph p = _content.Current as RtfParagraph;
                if (p != null)
                {
                  bool last = (p.BreakLine == RtfBreakLine.TextWrap);
                }
              }
              else
                _paragraph = null;
            }

            ObjectExport(ro);
            // If the next child starts below the end of the previous one, the gap becomes
            // SpacesBefore of the current paragraph. For example, previous Y 0 with height 12 and
            // current Y 20 give at least 8.
            if (rcc != null && rcc.Position is C1Position)
            {
              C1Position ppCurr = ro.Position as C1Position;
              C1Position ppPrev = rcc.Position as C1Position;
              float prevHeight = GetUnitValue(ppPrev.Height, 1d);
              if (ppCurr != null)
              {
                float top = GetUnitValue(ppCurr.Y, 0.0D) - GetUnitValue(ppPrev.Y, 0.0D);
                if (_paragraph != null && top > prevHeight)
                  _paragraph.SpacesBefore = (float)Math.Max(_paragraph.SpacesBefore, top - prevHeight);
              }
            }

            // Tab joining stays off until the loop resets it for the next sibling, so anything
            // exported in between cannot join by tab.
            _paraTab = -1;
            rcc = ro;
          }
        }
      }
      finally
      {
        _content = old;
        _left = oldLeft;
        _top = oldTop;
      }
    }

    /// <summary>
    /// Exports a section. Paged, its children are shifted by the section's position. Otherwise the
    /// children are exported in order and spacing between them is applied here.
    /// </summary>
    void SectionExport(RenderSection rs, RenderFragment rf = null)
    {
      if (rf != null && rs != rf.RenderObject)
        throw new Exception(c_MismatchObjects);

      IRtfContent old = _content;
      int oldLeft = _left;
      int oldTop = _top;

      RtfDrawingCanvas cv = _content as RtfDrawingCanvas;

      _paraBreak = false;
      _paragraph = null;

      try
      {
        if (rf != null)
        {
          Rect rc = GetRenderBounds(rf);
          // Paged: the origin moves by the section's scaled position times 20, so child fragments
          // are placed relative to the section.
          _left += (int)Math.Round(20 * rc.Left);
          _top += (int)Math.Round(20 * rc.Top);
          if (rf.ChildFragments != null)
          {
            foreach (RenderFragment child in rf.ChildFragments)
                ObjectExport(child);
          }
        }
        else
        {
          RenderObject rcc = null;
          foreach (RenderObject ro in rs.ChildObjects)
          {
            // Unlike AreaExport, _paraTab is not reset to 0 here, so after the first child it
            // stays -1 and children never join by tab. The vertical gap rule is the same.
            ObjectExport(ro);
            if (rcc != null && rcc.Position is C1Position)
            {
              C1Position ppCurr = ro.Position as C1Position;
              C1Position ppPrev = rcc.Position as C1Position;
              float prevHeight = GetUnitValue(ppPrev.Height, 1d);
              if (ppCurr != null)
              {
                float top = GetUnitValue(ppCurr.Y, 0) - GetUnitValue(ppPrev.Y, 0);
                if (_paragraph != null && top > prevHeight)
                  _paragraph.SpacesBefore = (float)Math.Max(_paragraph.SpacesBefore, top - prevHeight);
              }
            }

            _paraTab = -1;
            rcc = ro;
          }
        }
      }
      finally
      {
        _content = old;
        _left = oldLeft;
        _top = oldTop;
      }
    }

    /// <summary>
    /// Draws the fragment as a picture on the current canvas.
    /// </summary>
    void FragmentExport(RenderFragment rf)
    {
      PictureShape shape = GetPictureShape(rf);
      _doc.CurrentCanvas.AddShape(shape);
    }

    void ImageExport(RenderImage ri, RenderFragment rf = null)
    {
      ImageExport(ri.Image, ri, rf);
    }

    /// <summary>
    /// Paged fragments become picture shapes. Otherwise the picture goes inline into a paragraph
    /// and is sized from the fragment, from the object's position box, or from the bitmap. A null
    /// image exports nothing.
    /// </summary>
    void ImageExport(C1Image image, RenderObject ro, RenderFragment rf = null)
    {
      if (image == null)
        return ;

      if (Paged && rf != null)
      {
        FragmentExport(rf);
      }
      else
      {
        int oldCount = _content.Count;
        RtfParagraph p = GetRtfParagraph(ro);
        RtfPicture rp = GetRtfPicture(image, ro.Style);
        var bitmap = rp.Image;
        // Proportional scaling is switched off while the size is set and restored afterwards.
        bool prop = rp.ProportionalScale;
        rp.ProportionalScale = false;
        Rect bounds = GetRenderBounds(rf);
        double width, height;
        if (bounds.IsEmpty)
        {
          // The picture is fitted into the position box with its aspect kept. For example, a
          // 200x100 picture in a 100x100 box gives ratios 2 and 1, so the height becomes 100 * 100
          // / 200 = 50.
          if (ro is RenderImage && ro.Position is C1Position)
          {
            C1Position pos = ro.Position as C1Position;
            width = GetUnitValue(pos.Width, 1d);
            height = GetUnitValue(pos.Height, 1d);
            if (rp.Width / width > rp.Height / height)
              height = rp.Height * width / rp.Width;
            else
              width = rp.Width * height / rp.Height;
          }
          else
          {
            width = bitmap.PixelWidth;
            height = bitmap.PixelHeight;
          }
        }
        else
        {
          width = bounds.Width;
          height = bounds.Height;
        }
        // The target size is applied only when its aspect nearly matches the picture's (ratios
        // within 0.1). Otherwise the picture keeps the size GetRtfPicture gave it.
        if (Math.Abs(rp.Width / width - rp.Height / height) < 0.1)
        {
          rp.Width = (float)width;
          rp.Height = (float)height;
        }
        rp.ProportionalScale = prop;
        SetBorders(rp, ro.Style);
        p.Add(rp);

        // The first inline object becomes the joinable paragraph. It is added unless
        // GetRtfParagraph already placed it as the current item.
        if (_paragraph == null)
        {
          _paragraph = p;
          if (_content.Current != p)
            _content.Add(p);
        }
      }
    }

    /// <summary>
    /// Exports a rich paragraph run by run. A paged fragment goes into a text box, and a fragment
    /// continuing a split paragraph skips the characters before its first index.
    /// </summary>
    void ParagraphExport(RenderParagraph rp, RenderFragment rf = null)
    {
      double width = 0;

      int oldCount = _content.Count;
      IRtfContent old = _content;
      TextBoxShape shape = null;

      _paragraph = null;
      int idxChar = 0;
      if (rf is RenderParagraphFragment)
        idxChar = ((RenderParagraphFragment)rf).FirstCharIndex;
      if (Paged && rf != null)
      {
        shape = GetTextBoxShape(rf);
        // The added shape's width is scaled back by 20. Any width above 0 marks text-box mode for
        // the rest of the method.
        width = (_doc.CurrentCanvas.AddShape(shape).DrawingShape.Width) / 20;
      }

      try
      {
        RtfCell cell = _content is RtfObject ? ((RtfObject)_content).CellOwner : null;
        RtfParagraph p = GetRtfParagraph(cell, rp, width > 0);
        SetBorders(p, rp.Style);

        // Vertical flow inside a box: top-to-bottom text is pushed across by SpacesBefore = box
        // width / 20 - 4/3 of the font size (width 1440 and font 12 give 72 - 16 = 56), and
        // bottom-to-top text is right-aligned.
        if (width > 0 && p.TextFlow != RtfTextFlow.LeftToRightTopToBottom)
        {
          switch (p.TextFlow)
          {
            case RtfTextFlow.TopToBottom:
              p.SpacesBefore = (float)(shape.Width / 20 - 4d * p.Font.Size / 3d);
              break;
            case RtfTextFlow.BottomToTop:
              p.Alignment = RtfHorizontalAlignment.Right;
              break;
          }
          shape.TextFlow = p.TextFlow;
        }

        // Right-to-left text is right-aligned only when no alignment was set.
        if (rp.Style.RightToLeft && p.Alignment == RtfHorizontalAlignment.Undefined)
          p.Alignment = RtfHorizontalAlignment.Right;

        int curIdx = 0;
        foreach (RenderParagraphObject po in rp.Content)
        {
          // Each run's pieces go into the paragraph, or into a hyperlink when the run has its own
          // link.
          IRtfContent old2 = p.Content;
          
          RtfHyperlink hlink = GetRtfHyperlink(po.Style, po.Hyperlink);
          if (hlink != null)
          {
            p.Add(hlink);
            old2 = hlink.Content;
          }

          if (po is RenderParagraphValue || po is RenderParagraphText)
          {
            C1Hyperlink hyperlink;
            Style style;
            string sText = string.Empty;
            if (po is RenderParagraphValue)
            {
              hyperlink = ((RenderParagraphValue)po).Hyperlink;
              style = ((RenderParagraphValue)po).Style;
              sText = ((RenderParagraphValue)po).Text;
            }
            else
            {
              hyperlink = ((RenderParagraphText)po).Hyperlink;
              style = ((RenderParagraphText)po).Style;
              sText = ((RenderParagraphText)po).Text;
            }

            // curIdx is the running character total. With first index 7 and runs "Hello" and
            // "World!", the first run is skipped (7 > 5) and the second is cut to "rld!".
            if (!string.IsNullOrEmpty(sText))
            {
              int oldCurIdx = curIdx;
              curIdx += sText.Length;
              if (idxChar <= curIdx)
              {
                if (idxChar > oldCurIdx)
                {
                  sText = sText.Substring(idxChar - oldCurIdx);
                }
                RtfObject[] ar = TextSplit(sText, style, hyperlink, width);
                for (int iSplit = 0; iSplit < ar.Length; iSplit++)
                {
                  // An empty final piece ends the loop. If a non-empty piece came before it, the
                  // text ended in a line break and _paraBreak makes the next object start a new
                  // paragraph.
                  if (iSplit == ar.Length - 1 && ar[iSplit].IsEmpty)
                  {
                    if (iSplit <= 0 || ar[iSplit - 1].IsEmpty)
                      break;

                    _paraBreak = true;
                    break;
                  }

                  // Runs get a box border only when their style differs from the paragraph's,
                  // which has its own borders.
                  if (style != rp.Style && ar[iSplit] is RtfString && !ar[iSplit].IsEmpty)
                    SetTextBorder((RtfString)ar[iSplit], style);
                  old2.Add(ar[iSplit]);

                  _paraBreak = false;
                }
              }
            }
          }
        }

        if (_paragraph == null)
        {
          _paragraph = p;
          if (_content.Current != p)
            _content.Add(p);
        }
      }
      finally
      {
        // Restores the container that GetTextBoxShape redirected into the box.
        _content = old;
      }
    }

    void TextExport(RenderTextBase rt, RenderFragment rf = null)
    {
      // Only value text is exported. Other text kinds produce nothing here.
      if (rt is RenderValue)
        TextExport(((RenderValue)rt).Text, rt, rf);
    }

    /// <summary>
    /// Exports a plain text object as a paragraph, inside a text box for paged fragments. It
    /// handles trailing newlines, background images, page-number formats and tab joining.
    /// </summary>
    void TextExport(string text, RenderObject ro, RenderFragment rf = null)
    {
      double width = 0;

      int oldCount = _content.Count;
      IRtfContent old = _content;
      RtfCell cell = null;
      if (_content is RtfObject)
        cell = ((RtfObject)_content).CellOwner;
      if (Paged && rf != null)
      {
        TextBoxShape shape = GetTextBoxShape(rf);
        width = (_doc.CurrentCanvas.AddShape(shape).DrawingShape.Width) / 20;
      }

      try
      {
        RtfParagraph p = GetRtfParagraph(cell, ro, width > 0);
        // Borders go on the paragraph only outside text boxes, where the shape itself draws the
        // line.
        if (width == 0)
          SetBorders(p, ro.Style);

        if (text == null)
          text = string.Empty;
        // One trailing CRLF is dropped so it does not add an empty line. "x\r\n" becomes "x", but
        // "\r\n" alone is kept and becomes a line break.
        if (text.Length > 2 && text.Substring(text.Length - 2, 2) == Environment.NewLine)
          text = text.Substring(0, text.Length - 2);

        // Outside boxes, a style background image is placed as a picture before the text.
        if (width == 0 && ro.Style.BackgroundImage != null)
        {
          Rect rcBounds = GetRenderBounds(rf);
          var img = ro.Style.BackgroundImage;
          RtfPicture rp = GetRtfPicture(cell, ro.Style.BackgroundImage, ro.Style.BackgroundImageAlign, rcBounds);
          p.Add(rp);
        }

        if (text.Length > 0)
        {
          // In a header or footer, a page-numbering format string replaces the value so its
          // placeholders become live fields.
          if (_headerFooter != null && ro.SpecialInfo is PageNumberingInfo)
          {
            var pni = (PageNumberingInfo)ro.SpecialInfo;
            var fs = pni.FormatString;
            if (!string.IsNullOrEmpty(fs))
              text = fs;
          }
          RtfObject[] ar = TextSplit(text, ro.Style, ro.Hyperlink, width);
          // A single piece is inserted at _paraTab when the paragraph already holds more items
          // than that index, right after the tab from GetRtfParagraph. Otherwise every piece is
          // appended.
          if (ar.Length == 1 && _paraTab != -1 && p.Content.Count > _paraTab)
            p.Content.Insert(_paraTab, ar[0]);
          else
          {
            foreach (RtfObject r2 in ar)
                p.Add(r2);
          }
        }

        if (_paragraph == null)
        {
          _paragraph = p;
          if (_content.Current != p)
            _content.Add(p);
        }
      }
      finally
      {
        _content = old;
      }
    }

    /// <summary>
    /// Parses an RTF string into a temporary document and merges it into the current container. In
    /// paged mode GetTextBoxShape has pointed _content at a new box first, so the merge lands
    /// inside it.
    /// </summary>
    void RichTextExport(string rtf, Style style, RenderFragment rf = null)
    {
      if (Paged && rf != null)
      {
        TextBoxShape shape = GetTextBoxShape(rf);
        _doc.CurrentCanvas.AddShape(shape);
      }
      ElbeLioDocument doc = new ElbeLioDocument();
      doc.ParseRtfText(rtf);

      _paraBreak = false;
      _paragraph = null;

      // The style's borders are set on the parsed main section before the merge.
      SetBorders(doc.MainSection, style);
      _doc.Merging(doc, _content);
    }

    /// <summary>
    /// Parses RTF and appends each top-level object of its main section to a Word range in order.
    /// </summary>
    internal static void RichTextMerge(string rtf, GrapeCity.Documents.Word.Range range, Style style, UnitTypeEnum unitType)
    {
      ElbeLioDocument doc = new ElbeLioDocument();
      doc.ParseRtfText(rtf);

      foreach (var obj in doc.MainSection.Content)
        RichTextObject(obj, range, style, unitType);
    }

    /// <summary>
    /// Copies one parsed object into a Word range, recursing into paragraphs, tables and nested
    /// RTF. It returns the range that following content should use, which differs only for list
    /// items.
    /// </summary>
    static GrapeCity.Documents.Word.Range RichTextObject(object obj, GrapeCity.Documents.Word.Range range, Style style, UnitTypeEnum unitType)
    {
      if (obj is RtfString)
      {
        RtfString rt = obj as RtfString;
        // Run fonts are copied field by field. The colour is set only when it is not transparent,
        // so Word's default applies otherwise.
        Run run = range.Runs.Add(rt.Text);
        run.Font.Name = rt.Font.Name;
        run.Font.Size = (float)rt.Font.Size;
        run.Font.Italic = rt.Font.Italic;
        run.Font.Bold = rt.Font.Bold;
        run.Font.Underline = GetUnderline(rt.Underline);
        run.Font.StrikeThrough = rt.Font.Strikeout;
        if (!StructureFilter.IsColorTransparent(rt.ForeColor))
          run.Font.Color.RGB = BELVIVAN.Core.ColorEx.ToDrawingColor(rt.ForeColor);
      }
      else if (obj is RtfPicture)
      {
        RtfPicture rt = obj as RtfPicture;
        var bitmap = rt.Image;
        float w = bitmap.Width, h = bitmap.Height;
        var format = rt.ImageFormat;
        byte[] data;
        // The picture is re-encoded in its own format, as PNG for formats not listed, and JPEG
        // with quality 95. The content type is built from the enum name, for example "image/Jpeg".
        using (MemoryStream ms = new MemoryStream())
        {
          switch (format)
          {
            case BELVIVAN.Word.ImageFormat.Bmp:
              bitmap.SaveAsBmp(ms);
              break;
            case BELVIVAN.Word.ImageFormat.Gif:
              bitmap.SaveAsGif(ms);
              break;
            case BELVIVAN.Word.ImageFormat.Jpeg:
              bitmap.SaveAsJpeg(ms, null, 95);
              break;
            case BELVIVAN.Word.ImageFormat.Png:
              bitmap.SaveAsPng(ms);
              break;
            default:
              bitmap.SaveAsPng(ms);
              break;
          }
          ms.Flush();
          data = ms.ToArray();
        }
        Picture rstPic = range.Pictures.Add(data, $"image/{format}", w, h);
        // The picture is inline, and its final size comes from the RTF picture's Width and Height,
        // not from the bitmap.
        rstPic.WrapFormat.Type = GrapeCity.Documents.Word.WrapType.Inline;
        rstPic.Size.Width.Value = rt.Width;
        rstPic.Size.Height.Value = rt.Height;
      }
      else if (obj is RtfParagraph)
      {
        RtfParagraph rt = obj as RtfParagraph;
        Paragraph para;
        // When the range already has text frames and paragraphs, content goes into the last
        // paragraph instead of a new one.
        if (range.TextFrames.Count > 0 && range.Paragraphs.Count > 0)
        {
          para = range.Paragraphs.Last;
        }
        else
        {
          para = range.Paragraphs.Add();
        }
        MergeParagraph(rt, para, style, unitType);
        // List text is indented 20 per level, so level 2 adds 40 to the first-line indent.
        if (obj is RtfListText)
          para.Format.Indentation.FirstLineIndent += ((RtfListText)obj).ListLevel * 20;
        var ranep = para.GetRange();
        // A list-text child is merged into the outer range, and the paragraph range it returns
        // receives the pieces after it.
        foreach (var po in rt.Content)
        {
          if (po is RtfListText) //устанавливать child перед списком
            ranep = RichTextObject(po, range, style, unitType);
          else
            RichTextObject(po, ranep, style, unitType);
        }
        if (obj is RtfListText)
        {
          return ranep;
        }
      }
      else if (obj is RtfTable)
      {
        RtfTable table = obj as RtfTable;
        int rows = table.Rows.Count;
        int cols = table.ColumnCount;
        // Columns are passed before rows, matching the Tables.Add call. Each cell gets a width in
        // points, fill, borders and recursively merged content.
        GrapeCity.Documents.Word.Table rsttable = range.Tables.Add(cols, rows);
        MergeBorders(table, rsttable.Format.Borders);
        for (int ir = 0; ir < rows; ir++)
        {
          RtfRow row = table.Rows[ir];
          GrapeCity.Documents.Word.Row rstrow = rsttable.Rows[ir];
          for (int ic = 0; ic < row.Cells.Count; ic++)
          {
            RtfCell cell = row.Cells[ic];
            GrapeCity.Documents.Word.Cell rstcell = rstrow.Cells[ic];
            rstcell.Format.PreferredWidth.Type = GrapeCity.Documents.Word.PreferredWidthType.Point;
            rstcell.Format.PreferredWidth.Value = cell.Width;
            MergeFill(cell, rstcell.Format.Shading);
            MergeBorders(cell, rstcell.Format.Borders);
            var rstcellrange = rstcell.GetRange();
            foreach (var po in cell.Content)
            {
              RichTextObject(po, rstcellrange, style, unitType);
            }
          }
        }
      }
      else
      {
        // Other objects go through ToString. A nested RTF string is merged recursively, and other
        // text becomes a paragraph formatted by GsWordFilter.SetParagraph.
        string str = obj.ToString();
        if (str.StartsWith("{\\rtf"))
        {
          RichTextMerge(str, range, style, unitType);
        }
        else
        {
          Paragraph para = range.Paragraphs.Add(str);
          GsWordFilter.SetParagraph(unitType, style, para, false);
        }
      }
      return range;
    }

    /// <summary>
    /// Maps an RTF paragraph's flow, alignment, indents, spacing, shading, wrap and borders onto a
    /// Word paragraph. An Undefined alignment keeps Word's default.
    /// </summary>
    static void MergeParagraph(RtfParagraph p, Paragraph paragraph, Style style, UnitTypeEnum unitType)
    {
      RtfTextFlow flow = p.TextFlow;
      switch (flow)
      {
        case RtfTextFlow.TopToBottom:
          paragraph.Format.TextFlowDirection = TextFlowDirection.TopToBottomRightToLeft;
          break;
        case RtfTextFlow.BottomToTop:
          paragraph.Format.TextFlowDirection = TextFlowDirection.BottomToTopLeftToRight;
          break;
      }
      switch (p.Alignment)
      {
        case RtfHorizontalAlignment.Center:
          paragraph.Format.Alignment = ParagraphAlignment.Center;
          break;
        case RtfHorizontalAlignment.Justify:
          paragraph.Format.Alignment = ParagraphAlignment.Both;
          break;
        case RtfHorizontalAlignment.Left:
          paragraph.Format.Alignment = ParagraphAlignment.Left;
          break;
        case RtfHorizontalAlignment.Right:
          paragraph.Format.Alignment = ParagraphAlignment.Right;
          break;
      }

      paragraph.Format.Indentation.FirstLineIndent = p.FirstLineIndent;
      paragraph.Format.Indentation.LeftIndent = p.LeftIndent;
      paragraph.Format.Indentation.RightIndent = p.RightIndent;
      // Line spacing of 12 is left to Word's default. Any other value becomes exact spacing.
      if (p.SpaceBetweenLines != 12f)
      {
        paragraph.Format.Spacing.LineSpacing = p.SpaceBetweenLines;
        paragraph.Format.Spacing.LineSpacingRule = LineSpacingRule.Exact;
      }

      // Spacing of 0.1 or less is left automatic, and larger values turn off automatic spacing.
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

      MergeFill(p, paragraph.Format.Shading);
      paragraph.Format.WordWrap = p.WordWrap;
      MergeBorders(p, paragraph.Format.Borders);
    }

    /// <summary>
    /// Pattern colours are copied only when opaque. A texture is set only when a pattern exists.
    /// </summary>
    static void MergeFill(RtfFilledObject bo, Shading shading)
    {
      if (bo.BackFilling.A > 0)
        shading.BackgroundPatternColor.RGB = ColorEx.ToDrawingColor(bo.BackFilling);
      if (bo.ForeFilling.A > 0)
        shading.ForegroundPatternColor.RGB = ColorEx.ToDrawingColor(bo.ForeFilling);
      if (bo.Pattern != RtfPatternType.None)
        shading.Texture = GetTexture(bo.Pattern);
    }

    /// <summary>
    /// Copies each side whose style is not None. Inside grid lines apply only to table border
    /// collections, and diagonals only when both source and target support them.
    /// </summary>
    static void MergeBorders(RtfBorderObject bo, BorderCollection borders)
    {
      if (bo.LeftBorderStyle != RtfBorderStyle.None)
      {
        borders.Left.Color.RGB = ColorEx.ToDrawingColor(bo.LeftBorderColor);
        borders.Left.LineStyle = GetLineStyle(bo.LeftBorderStyle);
        borders.Left.LineWidth = bo.LeftBorderWidth;
      }
      if (bo.TopBorderStyle != RtfBorderStyle.None)
      {
        borders.Top.Color.RGB = ColorEx.ToDrawingColor(bo.TopBorderColor);
        borders.Top.LineStyle = GetLineStyle(bo.TopBorderStyle);
        borders.Top.LineWidth = bo.TopBorderWidth;
      }
      if (bo.RightBorderStyle != RtfBorderStyle.None)
      {
        borders.Right.Color.RGB = ColorEx.ToDrawingColor(bo.RightBorderColor);
        borders.Right.LineStyle = GetLineStyle(bo.RightBorderStyle);
        borders.Right.LineWidth = bo.RightBorderWidth;
      }
      if (bo.BottomBorderStyle != RtfBorderStyle.None)
      {
        borders.Bottom.Color.RGB = ColorEx.ToDrawingColor(bo.BottomBorderColor);
        borders.Bottom.LineStyle = GetLineStyle(bo.BottomBorderStyle);
        borders.Bottom.LineWidth = bo.BottomBorderWidth;
      }
      if (borders is TableBorderCollection)
      {
        TableBorderCollection tbo = borders as TableBorderCollection;
        if (bo.HorizontalGridStyle != RtfBorderStyle.None)
        {
          tbo.InsideHorizontal.Color.RGB = ColorEx.ToDrawingColor(bo.HorizontalGridColor);
          tbo.InsideHorizontal.LineStyle = GetLineStyle(bo.HorizontalGridStyle);
          tbo.InsideHorizontal.LineWidth = bo.HorizontalGridWidth;
        }
        if (bo.VerticalGridStyle != RtfBorderStyle.None)
        {
          tbo.InsideVertical.Color.RGB = ColorEx.ToDrawingColor(bo.VerticalGridColor);
          tbo.InsideVertical.LineStyle = GetLineStyle(bo.VerticalGridStyle);
          tbo.InsideVertical.LineWidth = bo.VerticalGridWidth;
        }
      }

      if (bo is RtfDiagonalObject && borders is CellBorderCollection)
      {
        CellBorderCollection cellBorders = borders as CellBorderCollection;
        if (((RtfDiagonalObject)bo).BackwardDiagonalStyle != RtfBorderStyle.None)
        {
          cellBorders.TopRightToBottomLeft.Color.RGB = ColorEx.ToDrawingColor(((RtfDiagonalObject)bo).BackwardDiagonalColor);
          cellBorders.TopRightToBottomLeft.LineStyle = GetLineStyle(((RtfDiagonalObject)bo).BackwardDiagonalStyle);
          cellBorders.TopRightToBottomLeft.LineWidth = ((RtfDiagonalObject)bo).BackwardDiagonalWidth;
        }
        if (((RtfDiagonalObject)bo).ForwardDiagonalStyle != RtfBorderStyle.None)
        {
          cellBorders.TopLeftToBottomRight.Color.RGB = ColorEx.ToDrawingColor(((RtfDiagonalObject)bo).ForwardDiagonalColor);
          cellBorders.TopLeftToBottomRight.LineStyle = GetLineStyle(((RtfDiagonalObject)bo).ForwardDiagonalStyle);
          cellBorders.TopLeftToBottomRight.LineWidth = ((RtfDiagonalObject)bo).ForwardDiagonalWidth;
        }
      }
    }

    /// <summary>
    /// Intermediate percentages map to a nearby Word texture. For example, 17.5 gives 20, 12.5
    /// gives 12 and 97.5 gives Solid. Unknown patterns are Clear.
    /// </summary>
    static TexturePattern GetTexture(RtfPatternType pt)
    {
      switch (pt)
      {
        case RtfPatternType.BackwardDiagonal:
          return TexturePattern.DiagonalStripe;
        case RtfPatternType.Cross:
          return TexturePattern.DiagonalCross;
        case RtfPatternType.DarkBackwardDiagonal:
          return TexturePattern.DiagonalStripe;
        case RtfPatternType.DarkCross:
          return TexturePattern.ThinDiagonalCross;
        case RtfPatternType.DarkForwardDiagonal:
          return TexturePattern.ThinDiagonalStripe;
        case RtfPatternType.DarkHorizontal:
          return TexturePattern.ThinHorizontalStripe;
        case RtfPatternType.DarkVertical:
          return TexturePattern.ThinVerticalStripe;
        case RtfPatternType.DiagonalCross:
          return TexturePattern.DiagonalCross;
        case RtfPatternType.ForwardDiagonal:
          return TexturePattern.DiagonalCross;
        case RtfPatternType.Horizontal:
          return TexturePattern.HorizontalCross;
        case RtfPatternType.Percent10:
          return TexturePattern.Percent10;
        case RtfPatternType.Percent12_5:
          return TexturePattern.Percent12;
        case RtfPatternType.Percent15:
          return TexturePattern.Percent15;
        case RtfPatternType.Percent17_5:
          return TexturePattern.Percent20;
        case RtfPatternType.Percent20:
          return TexturePattern.Percent20;
        case RtfPatternType.Percent22_5:
          return TexturePattern.Percent25;
        case RtfPatternType.Percent25:
          return TexturePattern.Percent25;
        case RtfPatternType.Percent27_5:
          return TexturePattern.Percent30;
        case RtfPatternType.Percent2_5:
          return TexturePattern.Percent5;
        case RtfPatternType.Percent30:
          return TexturePattern.Percent30;
        case RtfPatternType.Percent32_5:
          return TexturePattern.Percent35;
        case RtfPatternType.Percent35:
          return TexturePattern.Percent35;
        case RtfPatternType.Percent37_5:
          return TexturePattern.Percent37;
        case RtfPatternType.Percent40:
          return TexturePattern.Percent40;
        case RtfPatternType.Percent42_5:
          return TexturePattern.Percent45;
        case RtfPatternType.Percent45:
          return TexturePattern.Percent45;
        case RtfPatternType.Percent47_5:
          return TexturePattern.Percent50;
        case RtfPatternType.Percent5:
          return TexturePattern.Percent5;
        case RtfPatternType.Percent50:
          return TexturePattern.Percent50;
        case RtfPatternType.Percent52_5:
          return TexturePattern.Percent55;
        case RtfPatternType.Percent55:
          return TexturePattern.Percent55;
        case RtfPatternType.Percent57_5:
          return TexturePattern.Percent60;
        case RtfPatternType.Percent60:
          return TexturePattern.Percent60;
        case RtfPatternType.Percent62_5:
          return TexturePattern.Percent62;
        case RtfPatternType.Percent65:
          return TexturePattern.Percent65;
        case RtfPatternType.Percent67_5:
          return TexturePattern.Percent70;
        case RtfPatternType.Percent7_5:
          return TexturePattern.Percent10;
        case RtfPatternType.Percent70:
          return TexturePattern.Percent70;
        case RtfPatternType.Percent72_5:
          return TexturePattern.Percent75;
        case RtfPatternType.Percent75:
          return TexturePattern.Percent75;
        case RtfPatternType.Percent77_5:
          return TexturePattern.Percent80;
        case RtfPatternType.Percent80:
          return TexturePattern.Percent80;
        case RtfPatternType.Percent82_5:
          return TexturePattern.Percent85;
        case RtfPatternType.Percent85:
          return TexturePattern.Percent85;
        case RtfPatternType.Percent87_5:
          return TexturePattern.Percent87;
        case RtfPatternType.Percent90:
          return TexturePattern.Percent90;
        case RtfPatternType.Percent92_5:
          return TexturePattern.Percent95;
        case RtfPatternType.Percent95:
          return TexturePattern.Percent95;
        case RtfPatternType.Percent97_5:
          return TexturePattern.Solid;
        case RtfPatternType.Solid:
          return TexturePattern.Solid;
        case RtfPatternType.Vertical:
          return TexturePattern.VerticalStripe;
        default:
          return TexturePattern.Clear;
      }
    }

    /// <summary>
    /// Shadowed borders become Single, and unknown styles become None.
    /// </summary>
    static LineStyle GetLineStyle(RtfBorderStyle bs)
    {
      switch (bs)
      {
        case RtfBorderStyle.DashDotStroked:
          return LineStyle.DashDotStroked;
        case RtfBorderStyle.Dashed:
          return LineStyle.Dashed;
        case RtfBorderStyle.DashSmall:
          return LineStyle.DashSmallGap;
        case RtfBorderStyle.DotDash:
          return LineStyle.DotDash;
        case RtfBorderStyle.DotDotDash:
          return LineStyle.DotDotDash;
        case RtfBorderStyle.Dotted:
          return LineStyle.Dotted;
        case RtfBorderStyle.Double:
          return LineStyle.Double;
        case RtfBorderStyle.DoubleThick:
          return LineStyle.DoubleD;
        case RtfBorderStyle.DoubleWavy:
          return LineStyle.DoubleWave;
        case RtfBorderStyle.Emboss:
          return LineStyle.ThreeDEmboss;
        case RtfBorderStyle.Engrave:
          return LineStyle.ThreeDEngrave;
        case RtfBorderStyle.Hairline:
          return LineStyle.BasicThinLines;
        case RtfBorderStyle.Single:
        case RtfBorderStyle.Shadowed:
          return LineStyle.Single;
        case RtfBorderStyle.ThickThin:
          return LineStyle.ThickThinSmallGap;
        case RtfBorderStyle.ThickThinLarge:
          return LineStyle.ThickThinLargeGap;
        case RtfBorderStyle.ThickThinMedium:
          return LineStyle.ThickThinMediumGap;
        case RtfBorderStyle.ThinThick:
          return LineStyle.ThinThickSmallGap;
        case RtfBorderStyle.ThinThickLarge:
          return LineStyle.ThinThickThinLargeGap;
        case RtfBorderStyle.ThinThickMedium:
          return LineStyle.DashDotStroked;
        case RtfBorderStyle.ThinThickThin:
          return LineStyle.ThinThickThinSmallGap;
        case RtfBorderStyle.ThinThickThinLarge:
          return LineStyle.ThinThickThinLargeGap;
        case RtfBorderStyle.ThinThickThinMedium:
          return LineStyle.ThinThickThinMediumGap;
        case RtfBorderStyle.Triple:
          return LineStyle.Triple;
        case RtfBorderStyle.Wavy:
          return LineStyle.Wave;
        default:
          return LineStyle.None;
      }
    }

    /// <summary>
    /// Styles not listed become no underline.
    /// </summary>
    static Underline GetUnderline(RtfUnderlineStyle underlineStyle)
    {
      switch (underlineStyle)
      {
        case RtfUnderlineStyle.ByWord:
          return Underline.WordsOnly;
        case RtfUnderlineStyle.Dash:
          return Underline.Dash;
        case RtfUnderlineStyle.DashedHeavy:
          return Underline.DashHeavy;
        case RtfUnderlineStyle.DashLong:
          return Underline.DashLong;
        case RtfUnderlineStyle.DashLongHeavy:
          return Underline.DashLongHeavy;
        case RtfUnderlineStyle.Dot:
          return Underline.Dotted;
        case RtfUnderlineStyle.DotDash:
          return Underline.DotDash;
        case RtfUnderlineStyle.DotDashHeavy:
          return Underline.DotDashHeavy;
        case RtfUnderlineStyle.DotDotDash:
          return Underline.DotDotDash;
        case RtfUnderlineStyle.DotDotDashHeavy:
          return Underline.DottedHeavy;
        case RtfUnderlineStyle.Dotted:
          return Underline.Dotted;
        case RtfUnderlineStyle.DottedHeavy:
          return Underline.DottedHeavy;
        case RtfUnderlineStyle.Double:
          return Underline.Double;
        case RtfUnderlineStyle.Single:
          return Underline.Single;
        case RtfUnderlineStyle.Thick:
          return Underline.Thick;
        case RtfUnderlineStyle.Wave:
          return Underline.Wavy;
        case RtfUnderlineStyle.WavyDouble:
          return Underline.WavyDouble;
        case RtfUnderlineStyle.WavyHeavy:
          return Underline.WavyHeavy;
        default:
          return Underline.None;
      }
    }

    /// <summary>
    /// Draws a shape natively where possible. Otherwise it falls back to a picture of its fragment,
    /// if one is available.
    /// </summary>
    internal override void ShapeExport(RenderShape rs, Rect originalBounds, RenderFragment rf = null)
    {
      // Laid-out fragment bounds override the bounds passed in.
      if (rf != null)
        originalBounds = rf.Bounds;

      int oldCount = _content.Count;
      DrawingShape shape = null;
      // Ellipse, line and rectangle are always drawn natively. Arc, pie, unrotated triangles and
      // unedited, unrotated polygons are drawn natively only in flow mode.
      switch (rs.ShapeType)
      {
        case ShapeType.Ellipse:
          _ = (EllipseShape)rs.Shape;
          shape = new BELVIVAN.Word.Canvas.EllipseShape();
          break;
        case ShapeType.Line:
          _ = (LineShape)rs.Shape;
          shape = new BELVIVAN.Word.Canvas.LineShape();
          break;
        case ShapeType.Rectangle:
          _ = (RectangleShape)rs.Shape;
          shape = new BELVIVAN.Word.Canvas.RectangleShape();
          break;
        case ShapeType.Arc:
          if (!Paged)
          {
            ArcShape arc = (ArcShape)rs.Shape;
            shape = new BELVIVAN.Word.Canvas.ArcShape()
            {
              Adjust = (arc.StartAngle - arc.SweepAngle)
            };
          }
          break;
        case ShapeType.IsoscelesTriangle:
          if (!Paged && ((IsoscelesTriangleShape)rs.Shape).Angle == 0)
          {
            shape = new BELVIVAN.Word.Canvas.IsoscelesTriangleShape();
          }
          break;
        case ShapeType.Pie:
          if (!Paged)
          {
            _ = (PieShape)rs.Shape;
            shape = new BELVIVAN.Word.Canvas.BlockArcShape();
          }
          break;
        case ShapeType.RightTriangle:
          if (!Paged && ((RightTriangleShape)rs.Shape).Angle == 0)
          {
            shape = new BELVIVAN.Word.Canvas.RightTriangleShape();
          }
          break;
        case ShapeType.Polygon:
          if (!Paged)
          {
            Style style = rs.Style;
            AddRectIfNeed(style, originalBounds);
            PolygonShape pgs = (PolygonShape)rs.Shape;
            // Polygon points are computed in the scaled box and stretched by box size over
            // PointsBounds. With width 100, PointsBounds width 50 and x = 25, the point lands at
            // 50.
            if (pgs.Angle == 0 && pgs.EditMode == PolygonEditMode.None)
            {
              float width = GetRtfValue(originalBounds.Width);
              float height = GetRtfValue(originalBounds.Height);
              Size pnts = pgs.PointsBounds;
              Point[] pnt = pgs.GetPoints(new Rect(0, 0, width, height));
              Point[] pn2 = new Point[pnt.Length];
              for (int i = 0; i < pnt.Length; i++)
              {
                float x = (float)(pnt[i].X * width / pnts.Width);
                float y = (float)(pnt[i].Y * height / pnts.Height);
                pn2[i] = new Point(x, y);
              }
              RtfShape ss = _doc.CurrentCanvas.GetPolygon(pn2);
              SetFragmentShape(ss.DrawingShape, rs, originalBounds);
              if (!IsColorTransparent(style.ShapeFillColor))
                ((FilledShape)ss.DrawingShape).Fill.Color = style.ShapeFillColor;
              // Clearing rf stops the picture fallback below, because the polygon is already
              // drawn.
              rf = null;
              ApplyFlipsIfNeed(ss, rs);
            }
          }
          break;
        default:
          break;
      }

      // Native shapes get a backdrop rectangle first, then position and style. An opaque shape
      // fill colour then overrides the back colour fill, which assumes the shape is a FilledShape.
      if (shape != null)
      {
        Style style = rs.Style;
        AddRectIfNeed(style, originalBounds);
        SetFragmentShape(shape, rs, originalBounds);

        var shp = _doc.CurrentCanvas.AddShape(shape);

        if (!IsColorTransparent(style.ShapeFillColor))
          ((FilledShape)shp.DrawingShape).Fill.Color = style.ShapeFillColor;

        ApplyFlipsIfNeed(shp, rs);
      }
      else if (rf != null)
        FragmentExport(rf);

      // Line endpoints come from the placed rectangle. Without slant, a taller-than-wide line runs
      // down the left edge and a wider one along the top edge. Down runs from top-left to
      // bottom-right, and Up from bottom-left to top-right.
      if (shape is BELVIVAN.Word.Canvas.LineShape)
      {
        LineShape lineShape = (LineShape)rs.Shape;
        BELVIVAN.Word.Canvas.LineShape line = (BELVIVAN.Word.Canvas.LineShape)shape;
        switch (lineShape.LineSlant)
        {
          case LineSlantEnum.NoSlant:
            if (originalBounds.Height > originalBounds.Width)
            {
              line.StartPoint = new Point(shape.Left, shape.Top);
              line.EndPoint = new Point(shape.Left, shape.Bottom);
            }
            else
            {
              line.StartPoint = new Point(shape.Left, shape.Top);
              line.EndPoint = new Point(shape.Right, shape.Top);
            }
            break;
          case LineSlantEnum.Down:
            line.StartPoint = new Point(shape.Left, shape.Top);
            line.EndPoint = new Point(shape.Right, shape.Bottom);
            break;
          case LineSlantEnum.Up:
            int left = shape.Top;
            line.StartPoint = new Point(shape.Left, shape.Bottom);
            line.EndPoint = new Point(shape.Right, left);
            break;
        }
      }
    }

    /// <summary>
    /// Computes the union of the queued watermark fragments' bounds. If it has no area the queue is
    /// kept, otherwise the queue is cleared.
    /// </summary>
    void CanvasExport(bool behind)
    {
      UnitTypeEnum docUnit = UnitTypeEnum.Document;

      Rect rcAll = Rect.Empty;
      Rect overRect = Rect.Empty;
      foreach (var rf in _alCanvas)
      {
        Rect bounds = GetRenderBounds(rf);
        if (rcAll.IsEmpty)
          overRect = bounds;
        else
        {
          var left = Math.Min(overRect.Left, bounds.Left);
          var top = Math.Min(overRect.Top, bounds.Top);
          var right = Math.Max(overRect.Right, bounds.Right);
          var bottom = Math.Max(overRect.Bottom, bounds.Bottom);
          overRect = new Rect(left, top, right - left, bottom - top);
        }
        float left2 = (float)GetUnitValue(docUnit, bounds.X) - (float)_doc.LeftMargin;
        float top2 = (float)GetUnitValue(docUnit, bounds.Y) - (float)_doc.TopMargin;
        float width = (float)GetUnitValue(docUnit, bounds.Width);
        float height = (float)GetUnitValue(docUnit, bounds.Height);
        var rrc = new Rect(left2, top2, width, height);
        rcAll = rcAll.IsEmpty ? rrc : new Rect(Math.Min(rrc.X, rcAll.X), Math.Min(rrc.Y, rcAll.Y),
      Math.Max(rrc.Right, rcAll.Right), Math.Max(rrc.Bottom, rcAll.Bottom));
      }
      if (overRect.Width <= 0 || overRect.Height <= 0)
        return;

      _alCanvas.Clear();
    }

    void ObjectExport(RenderFragment rf)
    {
      ObjectExport(rf.RenderObject, rf);
    }

    /// <summary>
    /// Central dispatch for one render object or fragment. It handles one-time export, bookmarks,
    /// hyperlink wrapping and watermark detection, then calls the matching exporter.
    /// </summary>
    void ObjectExport(RenderObject ro, RenderFragment rf = null)
    {
      // The last object is recorded even when it is null.
      _roLast = ro;

      if (ro == null)
        return;

      if (rf != null && ro != rf.RenderObject)
        throw new Exception(c_MismatchObjects);

      bool insideHeaderFooter = false;
      // The owner chain of the current container is walked to find out whether export is inside a
      // header or footer.
      RtfObject rparent = _content as RtfObject;
      while (rparent != null && rparent.Owner != null)
      {
        if (rparent.Owner is RtfHeaderFooter)
        {
          insideHeaderFooter = true;
          break;
        }
        rparent = rparent.Owner;
      }

      // In flow mode each object is exported at most once across all pages.
      if (!Paged)
      {
        if (_already.ContainsKey(ro))
          return;

        _already.Add(ro, _page.PageIndex);
      }

      // In paged mode objects never join an earlier paragraph.
      if (Paged)
        _paragraph = null;

      // Outside paged fragments the bookmark starts here. Paged fragments get theirs through
      // Register in GetTextBoxShape or GetPictureShape.
      if (!Paged || rf == null)
      {
        if (!string.IsNullOrEmpty(ro.Bookmark))
        {
          var bookimp = new RtfBookmarkStart(ro.Bookmark);
          _content.Add(bookimp);
        }
      }

      bool changeContent = false;
      IRtfContent oldContent = null;
      RtfParagraph oldParagraph = null;

      if (!Paged || rf == null)
      {
        // A linked object is exported into a new paragraph's hyperlink, and the previous container
        // and paragraph are restored after dispatch.
        RtfHyperlink hlink = GetRtfHyperlink(ro.Style, ro.Hyperlink);
        if (hlink != null)
        {
          RtfParagraph p = GetRtfParagraph(ro.Style);
          p.Add(hlink);

          _content.Add(p);
          oldParagraph = _paragraph;
          oldContent = _content;

          _content = hlink.Content;
          _paragraph = null;
          changeContent = true;
        }
      }

      Style style = ro.Style;
      // Watermark heuristic, active until the first hit on the page: a ZOrder 0 text or image
      // centred both ways. Such objects skip the normal exporters and take the last branch. Areas,
      // sections and shapes are never affected.
      bool isWatermark = false;
      if (!_wasWatermark)
      {
        if (style != null && ro.ZOrder == 0)
        {
          if (ro is RenderTextBase)
            isWatermark = style.TextAlignHorz == AlignHorzEnum.Center
              && style.TextAlignVert == AlignVertEnum.Center;
          if (ro is RenderImage && style.ImageAlign != null)
            isWatermark = style.ImageAlign.AlignHorz == ImageAlignHorzEnum.Center
              && style.ImageAlign.AlignVert == ImageAlignVertEnum.Center;
        }
      }
      
      if (ro is RenderArea)
        AreaExport((RenderArea)ro, rf);
      else if (ro is RenderSection)
        SectionExport((RenderSection)ro, rf);
      else if (ro is RenderParagraph && !isWatermark)
        ParagraphExport((RenderParagraph)ro, rf);
      else if (ro is RenderTextBase && !isWatermark)
        TextExport((RenderTextBase)ro, rf);
      else if (ro is RenderImage && !isWatermark)
        ImageExport((RenderImage)ro, rf);
      else if (ro is RenderShape)
        ShapeExport((RenderShape)ro, Rect.Empty, rf);
      else
      {
        // Objects of any type not listed above also set the flag and take this branch.
        _wasWatermark = true;
        if (Paged && rf != null)
          FragmentExport(rf);
        else
        {
          // Only fragments of the current page are queued.
          if (rf != null && rf.Page == _page)
            _alCanvas.Add(rf);

          if (!insideHeaderFooter)
          {
            // Outside headers and footers, a host paragraph is added and CanvasExport runs with
            // the container inside it and canvas mode off. Joining state is reset afterwards.
            if (_alCanvas.Count > 0)
            {
              RtfParagraph p = GetRtfParagraph(ro.Style);
              _content.Add(p);

              var iold = _content;
              var bold = _useCanvas;
              try
              {
                _content = p.Content;
                _useCanvas = false;
                CanvasExport(false);
              }
              finally
              {
                _content = iold;
                _useCanvas = bold;
              }

              _paraBreak = false;
              _paragraph = null;
            }
          }
        }
      }

      // Restoring the redirect first places the bookmark end after the hyperlink paragraph, not
      // inside it.
      if (changeContent)
      {
        _paragraph = oldParagraph;
        _content = oldContent;
      }

      if (!Paged || rf == null)
      {
        if (!string.IsNullOrEmpty(ro.Bookmark))
        {
          RtfBookmark bookm = new RtfBookmarkEnd(ro.Bookmark);
          _content.Add(bookm);
        }
      }
    }

    /// <summary>
    /// Adds a bookmark start to the current container. It should be paired with EndBookmark around
    /// the content it marks.
    /// </summary>
    internal override void StartBookmark(string mark)
    {
      {
        RtfBookmark bookm = new RtfBookmarkStart(mark);
        _content.Add(bookm);
      }
    }

    internal override void EndBookmark(string mark)
    {
      {
        RtfBookmark bookm = new RtfBookmarkEnd(mark);
        _content.Add(bookm);
      }
    }

    internal override void PageBreak()
    {
      _doc.PageBreak(false);
    }

    internal override void AreaExport(RtfConverter.Elem elem)
    {
    }

    internal override void SectionExport(RtfConverter.Elem elem)
    {
    }

    /// <summary>
    /// Converter-path text: a paragraph built from the element, in a text box when on a canvas,
    /// split with width 0 so brace page placeholders become fields.
    /// </summary>
    internal override void TextExport(RtfConverter.Elem elem)
    {
      RenderValue rtf = elem.Object as RenderValue;
      if (rtf == null)
        return;
      IRtfContent out2 = _content;
      TextBoxShape shape = null;
      if (_useCanvas)
      {
        shape = new TextBoxShape();
        SetFragmentShape(shape, elem.Object, elem.Bounds);
        _doc.CurrentCanvas.AddShape(shape);
        out2 = shape.Content;
      }

      RtfParagraph p = CreateParagraph(elem, out2.Current);
      if (_useCanvas)
      {
        if (p.TextFlow != RtfTextFlow.LeftToRightTopToBottom)
          shape.TextFlow = p.TextFlow;
      }

      // A pending header or footer takes precedence over out2 as the target of the paragraph.
      if (_headerFooter != null)
        _headerFooter.Add(p);
      else
        out2.Add(p);
      out2 = p.Content;

      RtfHyperlink hlink = GetRtfHyperlink(elem.Object.Style, elem.Object.Hyperlink);
      if (hlink != null)
      {
        p.Add(hlink);
        out2 = hlink.Content;
      }

      string sOutput = rtf.Text;
      PageNumberingInfo spi = elem.Object.SpecialInfo as PageNumberingInfo;
      RtfObject[] ar = TextSplit((spi != null && !string.IsNullOrEmpty(spi.FormatString)) ? spi.FormatString : sOutput, elem.Object.Style, elem.Object.Hyperlink, 0);
      for (int j = 0; j < ar.Length; j++)
          out2.Add(ar[j]);
    }

    /// <summary>
    /// Converter-path rich paragraph. It works like the fragment version but has no character
    /// skipping and no header routing. A per-run page-numbering format replaces that run's text,
    /// and the paragraph is added after all runs.
    /// </summary>
    internal override void ParagraphExport(RtfConverter.Elem elem)
    {
      RenderParagraph rp = elem.Object as RenderParagraph;

      int oldCount = _content.Count;
      IRtfContent out2 = _content;
      TextBoxShape shape = null;
      _paragraph = null;

      if (_useCanvas)
      {
        shape = new TextBoxShape();
        SetFragmentShape(shape, elem.Object, elem.Bounds);
        _doc.CurrentCanvas.AddShape(shape);
        out2 = shape.Content;
      }

      RtfParagraph p = CreateParagraph(elem);
      if (_useCanvas)
      {
        if (p.TextFlow != RtfTextFlow.LeftToRightTopToBottom)
          shape.TextFlow = p.TextFlow;
      }

      if (rp.Style.RightToLeft && p.Alignment == RtfHorizontalAlignment.Undefined)
        p.Alignment = RtfHorizontalAlignment.Right;

      foreach (RenderParagraphObject po in rp.Content)
      {
        IRtfContent old2 = p.Content;
        
        RtfHyperlink hlink = GetRtfHyperlink(po.Style, po.Hyperlink);
        if (hlink != null)
        {
          p.Add(hlink);
          old2 = hlink.Content;
        }

        PageNumberingInfo spi = po.SpecialInfo as PageNumberingInfo;
        if (po is RenderParagraphValue || po is RenderParagraphText)
        {
          C1Hyperlink hyperlink;
          Style style;
          string sText = string.Empty;
          if (po is RenderParagraphValue)
          {
            hyperlink = ((RenderParagraphValue)po).Hyperlink;
            style = ((RenderParagraphValue)po).Style;
            sText = ((RenderParagraphValue)po).Text;
          }
          else
          {
            hyperlink = ((RenderParagraphText)po).Hyperlink;
            style = ((RenderParagraphText)po).Style;
            sText = ((RenderParagraphText)po).Text;
          }
          if (spi != null && !string.IsNullOrEmpty(spi.FormatString))
            sText = spi.FormatString;

          if (!string.IsNullOrEmpty(sText))
          {
            RtfObject[] ar = TextSplit(sText, style, hyperlink, 0);
            for (int iSplit = 0; iSplit < ar.Length; iSplit++)
            {
              if (iSplit == ar.Length - 1 && ar[iSplit].IsEmpty)
              {
                if (iSplit <= 0 || ar[iSplit - 1].IsEmpty)
                  break;

                _paraBreak = true;
                break;
              }

              if (style != rp.Style && ar[iSplit] is RtfString && !ar[iSplit].IsEmpty)
                SetTextBorder((RtfString)ar[iSplit], style);

              old2.Add(ar[iSplit]);
              _paraBreak = false;
            }
          }
        }
      }
      out2.Add(p);
    }

    /// <summary>
    /// Adds a tiny empty paragraph to keep vertical structure. It walks up while each element is
    /// the last child of its parent, and skips adding when that chain reaches a cell.
    /// </summary>
    internal override void EmptyParagraphExport(RtfConverter.Elem elem)
    {
      var el = elem;
      while (el != null && el.Parent != null)
      {
        if (!IsLastChild(el))
          break;
        if (el.Parent.Type == RtfConverter.ElemType.Cell)
          return;
        el = el.Parent;
      }

      RtfParagraph p = new RtfParagraph();
      // The font size is 1 so the paragraph takes as little height as possible.
      p.Font = new BELVIVAN.Word.Font(p.Font.Name, 1);
      p.Add(new RtfString(String.Empty));
      _content.Add(p);
    }

    internal override void ImageExport(RtfConverter.Elem elem)
    {
      RenderImage ri = elem.Object as RenderImage;

      // Header or footer images without a fragment are placed behind the text. Outside canvas
      // mode, a centred picture is centred on the page, so a 612x792 page and a 200x100 picture
      // give a corner at 206, 346.
      if (elem.Fragment == null && _headerFooter != null)
      {
        if (_useCanvas)
        {
          var shape = new PictureShape(GetBitmap(ri.Image));
          shape.ZIndex = ZIndexType.Back;
          shape.Wrap = ShapeWrapType.Through;
          shape.IsWrapText = true;
          _doc.CurrentCanvas.AddShape(shape);
        }
        else
        { 
          RtfPicture ss = GetRtfPicture(ri.Image, elem.Object.Style);
          RtfPictureShape shape = new RtfPictureShape(ss.Image, -1, -1);
          shape.DrawingShape.Wrap = ShapeWrapType.Through;
          shape.DrawingShape.ZIndex = ZIndexType.Back;
          if (ss.Alignment == RtfHorizontalAlignment.Center)
            shape.DrawingShape.Rectangle = new Rect((_doc.PageSize.Width - ss.Width) / 2, (_doc.PageSize.Height - ss.Height) / 2, ss.Width, ss.Height);
          _headerFooter.Add(shape);
        }
        return;
      }

      // Other images use the fragment's rendered image, and nothing is exported when none is
      // available.
      C1Image value = GetFragmentImage(elem.Fragment, new Point(96, 96));
      if (value == null)
        return;

      IRtfContent out2 = _content;
      out2 = CreateShapeIfNecessary(elem, out2);
      Style style = elem.Object.Style;

      RtfPicture ss2 = new RtfPicture(GetBitmap(value));
      RtfCell cell = out2.Current as RtfCell;
      if (style != null)
      {
        if (cell != null)
          cell.Alignment = ImageAlignToContentAlignment(style.ImageAlign);
        ss2.Alignment = ImageAlignToRtfHorizontalAlignment(style.ImageAlign);
        SetFillingPattern(ss2, style, false);
      }

      // The width follows the element and the height keeps the aspect. For example, 300x150 at
      // element width 100 becomes 100x50.
      float ratio = ss2.Width / ss2.Height;
      ss2.Width = GetRtfValue(elem.Bounds.Width);
      ss2.Height = ss2.Width / ratio;

      SetBorders(ss2, elem.Object.Style);
      out2.Add(ss2);
    }

    /// <summary>
    /// Exports an element as a picture of its fragment, filled with the style's colours, on the
    /// current canvas.
    /// </summary>
    internal override void ExportAsImage(RtfConverter.Elem elem)
    {
      if (elem != null && elem.Fragment != null)
      {
        PictureShape shape = GetPictureShape(elem.Fragment);
        FillShape(shape, elem.Object.Style);
        _doc.CurrentCanvas.AddShape(shape);
      }
    }

    /// <summary>
    /// Canvas mode is on only while the children export, and the current canvas is cleared
    /// afterwards so later objects do not draw on it.
    /// </summary>
    internal override void CanvasExport(RtfConverter.Elem elem)
    {
      AddCanvas(elem);

      _useCanvas = true;
      base.ChildrenExport(elem);
      _useCanvas = false;

      _doc.CurrentCanvas = null;
    }

    internal override void TableExport(RtfConverter.Elem elem)
    {
      // Inside a header or footer, the table goes into it directly and _headerFooter is cleared,
      // so its cells are not routed back to the header or footer. ElemExport restores both
      // afterwards.
      if (_headerFooter != null)
      {
        _content = _headerFooter;
        _headerFooter = null;
      }
      RtfConverter.Table rt = (RtfConverter.Table)elem;
      // The target is a section if the current container is one, otherwise the current container,
      // and the document when that is null.
      IRtfContent out2 = _content is RtfSection ? _content : _content ?? _doc;
      CreateTable(rt, out2);
    }

    /// <summary>
    /// Dispatches one converter element and tracks header and footer context around it, restoring
    /// the container and header or footer in finally.
    /// </summary>
    internal override void ElemExport(RtfConverter.Elem elem)
    {
      _roLast = elem.Object;

      IRtfContent oldContent = _content;
      RtfHeaderFooter oldHeaderFooter = _headerFooter;
      if (elem.Type == RtfConverter.ElemType.PageHeader)
      {
        // The header position is the top margin plus the header height, so a margin of 36 and a
        // height of 50 give 86. The footer is handled the same way.
        _doc.MainSection.HeaderY = _doc.MainSection.TopMargin + GetRtfValue(elem.Bounds.Height);
        _headerFooter = _doc.MainSection.Header;
      }
      else if (elem.Type == RtfConverter.ElemType.PageFooter)
      {
        _doc.MainSection.FooterY = _doc.MainSection.BottomMargin + GetRtfValue(elem.Bounds.Height);
        _headerFooter = _doc.MainSection.Footer;
      }

      try
      {
        base.ElemExport(elem);
      }
      finally
      {
        _content = oldContent;
        _headerFooter = oldHeaderFooter;
      }
    }

    internal override void ChildrenExport(RtfConverter.Elem elem)
    {
      // Children of a header or footer are drawn on a canvas inside it instead of flowing.
      if (_headerFooter != null)
        ExportAsCanvas(elem, _headerFooter);
      else
        base.ChildrenExport(elem);
    }

    /// <summary>
    /// Creates an RTF table for a converter table, sets column widths, moves any common top offset
    /// of the cells into padding, then styles the rows and the table and fills the cells.
    /// </summary>
    void CreateTable(RtfConverter.Table t, IRtfContent content)
    {
      RtfTable table = new RtfTable(t.Rows, t.Columns);
      content.Add(table);
      // start is the smallest top of any cell's first child. If the first cell is empty it begins
      // at 0, and only smaller tops could lower it, so no padding is applied.
      double start = t.Children[0].Children.Count > 0
        ? t.Children[0].Children[0].Bounds.Top : 0;

      for (int i = 0; i < t.Rows; i++)
      {
        for (int j = 0; j < t.Columns; j++)
          table.Rows[i].Cells[j].Width = GetRtfValue(t.ColumnWidths[j]);
      }

      for (int i = 0; i < t.Children.Count; i++)
      {
        if (t.Children[i].Children.Count > 0)
        {
          if (t.Children[i].Children[0].Bounds.Top < start)
            start = t.Children[i].Children[0].Bounds.Top;
        }
      }

      // A common top offset of 4 moves every cell child up by 4, becomes top padding of the first
      // cell, and shrinks the first row height by 4.
      if (start > 0)
      {
        table.Rows[0].Cells[0].TopPadding = GetRtfValue(start);
        for (int i = 0; i < t.Children.Count; i++)
        {
          for (int j = 0; j < t.Children[i].Children.Count; j++)
              Offset(t.Children[i].Children[j], 0, -start);
        }

        t.RowHeights[0] -= start;
      }

      for (int i = 0; i < t.Rows; i++)
      {
        table.Rows[i].Height = GetRtfValue(t.RowHeights[i]);
        if (t.RowStyles[i] != null)
        {
          SetFillingPattern(table.Rows[i], t.RowStyles[i]);
          SetBorders(table.Rows[i], t.RowStyles[i]);
        }
      }

      if (t.Style != null)
      {
        SetFillingPattern(table, t.Style);
        SetBorders(table, t.Style);
      }

      ExportTable(t, table);
    }

    /// <summary>
    /// Fills the table cells in row-major order from the converter cells. With row and col given, a
    /// nested table's content is flattened into that single outer cell.
    /// </summary>
    void ExportTable(RtfConverter.Table t, RtfTable table, int row = -1, int col = -1)
    {
      bool rowExists = (row != -1 && col != -1);
      // When flattening, the outer row height is a quarter of its current value plus the nested
      // row heights, and at the end takes the larger of that and the old height. An old height of
      // 40 with rows 10 and 20 gives max(40, 40).
      float height = rowExists ? table.Rows[row].Height / 4.0f : 0;
      for (int i = 0; i < t.Rows; i++)
      {
        if (rowExists)
          height += GetRtfValue(t.RowHeights[i]);

        for (int j = 0; j < t.Columns; j++)
        {
          IRtfContent oldContent = _content;
          RtfConverter.Cell c = (RtfConverter.Cell)t.Children[i * t.Columns + j];

          // Cell merges are set only for the top-level table.
          if (!rowExists)
          {
            if (c.RowSpan > 1 || c.ColSpan > 1)
              table.Rows[i].Cells[j].SetMerged(c.RowSpan, c.ColSpan);
          }

          _content = rowExists ? table.Rows[row].Cells[col].Content : table.Rows[i].Cells[j].Content;
          for (int k = 0; k < c.Children.Count; k++)
          {
            RtfConverter.Elem ce = c.Children[k];
            if (ce is RtfConverter.Table)
            {
              // Decor tables become real nested tables. Others are flattened into the current
              // cell.
              if (((RtfConverter.Table)ce).Decor)
                CreateTable(ce as RtfConverter.Table, _content);
              else
                ExportTable(ce as RtfConverter.Table, table, i, j);
            }
            else
              ElemExport(ce);
          }
          // Canvas mode and the container are reset after every cell so one cell's canvas does not
          // leak into the next.
          _useCanvas = false;
          _content = oldContent;
        }
      }
      if (rowExists)
        table.Rows[row].Height = Math.Max(height, table.Rows[row].Height);
    }

    /// <summary>
    /// Draws a header or footer element as a canvas of shapes. Paged is switched on temporarily so
    /// ObjectExport takes the shape path, and everything is restored at the end.
    /// </summary>
    void ExportAsCanvas(RtfConverter.Elem elem, IRtfContent content)
    {
      IRtfContent oldContent = _content;
      RtfDrawingCanvas oldCanvas = _doc.CurrentCanvas;

      _useCanvas = true;
      _content = content;
      Paged = true;
      RtfDrawingCanvas cv = new RtfDrawingCanvas(content.Current);

      cv.Left = 0;
      // The header canvas is shifted up by HeaderY minus TopMargin, which is the header's height.
      // The footer canvas starts at 0.
      if (elem.Type == RtfConverter.ElemType.PageHeader)
        cv.Top = -(_doc.MainSection.HeaderY - _doc.MainSection.TopMargin);
      else if (elem.Type == RtfConverter.ElemType.PageFooter)
        cv.Top = 0;

      cv.Right = cv.Left + GetRtfValue(elem.Bounds.Width);
      cv.Bottom = cv.Top + GetRtfValue(elem.Bounds.Height);

      content.Add(cv);

      _doc.CurrentCanvas = cv;

      if (elem.Fragment != null)
      {
        foreach (RenderFragment fragment in elem.Fragment.ChildFragments)
            ObjectExport(fragment);
      }

      Paged = false;
      _useCanvas = false;
      _doc.CurrentCanvas = oldCanvas;
      _content = oldContent;
    }

    /// <summary>
    /// Makes or reuses the drawing canvas for an element and makes it current. It uses the
    /// element's fragment, or the first child fragment when the element has none.
    /// </summary>
    void AddCanvas(RtfConverter.Elem elem)
    {
      IRtfContent content = _content;

      RtfDrawingCanvas canvas = null;
      RenderFragment fragment = elem.Fragment;
      if (fragment == null && elem.Children.Count > 0)
      {
        foreach (RtfConverter.Elem cElem in elem.Children)
        {
          if (cElem.Fragment != null)
          {
            fragment = cElem.Fragment;
            break;
          }
        }
      }

      if (fragment != null && fragment.ParentFragment != null)
      {
        if (!_canvases.TryGetValue(fragment.ParentFragment, out canvas))
        {
          // добавить новый RtfDrawingCanvas
          canvas = new RtfDrawingCanvas(content.Current);

          canvas.Left = 0;
          canvas.Top = 0;

          _canvases.Add(fragment.ParentFragment, canvas);
          content.Add(canvas);
        }

        // canvas - обновить canvas.Right / rc.Bottom в связи с появившейся новой фигурой
        int nDelta = 5;
        // The canvas grows to the fragment's extent plus 5. A fragment ending at 100 gives at
        // least 105.
        canvas.Right = Math.Max(canvas.Right, nDelta + GetRtfValue(fragment.Bounds.Right));
        canvas.Bottom = Math.Max(canvas.Bottom, nDelta + GetRtfValue(fragment.Bounds.Bottom));
      }
      else
      {
        // добавить новый RtfDrawingCanvas
        canvas = new RtfDrawingCanvas(content.Current);

        canvas.Left = 0;
        canvas.Top = 0;
        canvas.Right = GetRtfValue(elem.Bounds.Width);
        canvas.Bottom = GetRtfValue(elem.Bounds.Height);

        // Outside a table cell, the new canvas is wrapped in a 1x1 table sized to the element.
        if (_content.Current.CellOwner == null)
        {
          RtfTable table = new RtfTable(1, 1);
          _content.Add(table);
          table.Rows[0].Height = GetRtfValue(elem.Bounds.Height);
          table.Rows[0].Cells[0].Width = GetRtfValue(elem.Bounds.Width);
          content = table.Rows[0].Cells[0].Content;
        }

        content.Add(canvas);
      }

      _doc.CurrentCanvas = canvas;
    }

    /// <summary>
    /// Applies the back colour or brush, then the shape fill colour or brush, which overrides the
    /// first when opaque. A background image is added last.
    /// </summary>
    static void FillShape(FilledShape shape, Style style)
    {
      if (shape != null)
      {
        FillShape(shape, style.BackColor, style.Brush);
        FillShape(shape, style.ShapeFillColor, style.ShapeFillBrush);
        if (style.BackgroundImage != null)
        {
          shape.Fill.Title = style.BackgroundImageName;
          shape.Fill.Image = GetBitmap(style.BackgroundImage);
        }
      }
    }

    /// <summary>
    /// The brush colour is used only when the colour is transparent. Partial alpha becomes an
    /// opacity on the same 65536 scale used elsewhere in this class.
    /// </summary>
    static void FillShape(FilledShape shape, Color color, C1Brush brush)
    {
      if (IsColorTransparent(color) && brush != null)
        color = BrushToColor(brush);

      if (!IsColorTransparent(color))
      {
        shape.Fill.FillType = FillType.Solid;
        shape.Fill.Color = color;
        if (color.A < 255)
          shape.Fill.Opacity = color.A * 65536 / 255;
      }
    }

    /// <summary>
    /// Builds a styled paragraph for a converter element. The font is then replaced by one built
    /// from the style's name and size only.
    /// </summary>
    RtfParagraph CreateParagraph(RtfConverter.Elem elem, RtfObject owner = null)
    {
      Style style = elem.Object.Style;
      RtfParagraph p = GetRtfParagraph(style, new RtfParagraph(owner));
      p.Font = new BELVIVAN.Word.Font(style.FontName, (double)style.FontSize);

      if (!_useCanvas)
      {
        // In flow mode indents and the space before come from the element's bounds and the offsets
        // computed by the base class, and borders are set on the paragraph. On a canvas, the text
        // box carries the position instead.
        p.LeftIndent = GetRtfValue(elem.Bounds.Left + style.Padding.Left);
        double right = RtfStructureFilter.GetRightOffset(elem);
        p.RightIndent = GetRtfValue(right + style.Padding.Right);
        double top = RtfStructureFilter.GetTopOffset(elem);
        p.SpacesBefore = (float)Math.Max(p.SpacesBefore, GetRtfValue(top));
        SetBorders(p, style);
      }

      switch (style.WritingMode)
      {
        case WritingMode.VerticalRightToLeft:
          p.TextFlow = RtfTextFlow.TopToBottom;
          break;
        case WritingMode.VerticalLeftToRight:
          p.TextFlow = RtfTextFlow.BottomToTop;
          break;
      }

      SetFillingPattern(p, style, _useCanvas);

      // The alignment is always overwritten here, with Near mapped to Left explicitly.
      p.Alignment = AlignToRtfHorizontalAlignment(style.TextAlignHorz);

      return p;
    }

    /// <summary>
    /// Returns a new text box's content in canvas mode, otherwise the content it was given.
    /// </summary>
    IRtfContent CreateShapeIfNecessary(RtfConverter.Elem elem, IRtfContent content)
    {
      if (_useCanvas)
      {
        TextBoxShape shape = new TextBoxShape();
        SetFragmentShape(shape, elem.Object, elem.Bounds);
        _doc.CurrentCanvas.AddShape(shape);
        content = shape.Content;
      }

      return content;
    }
    
    static RtfHorizontalAlignment AlignToRtfHorizontalAlignment(AlignHorzEnum align)
    {
      if (align == AlignHorzEnum.Center)
        return RtfHorizontalAlignment.Center;
      else if (align == AlignHorzEnum.Justify || align == AlignHorzEnum.JustifyChars)
        return RtfHorizontalAlignment.Justify;
      else if (align == AlignHorzEnum.Far)
        return RtfHorizontalAlignment.Right;
      // Near and any other value map to Left.
      return RtfHorizontalAlignment.Left;
    }

    static RtfHorizontalAlignment ImageAlignToRtfHorizontalAlignment(IImageAlign imageAlign)
    {
      if (imageAlign.AlignHorz == ImageAlignHorzEnum.Center)
        return RtfHorizontalAlignment.Center;
      else if (imageAlign.AlignHorz == ImageAlignHorzEnum.Right)
        return RtfHorizontalAlignment.Right;
      return RtfHorizontalAlignment.Left;
    }

    /// <summary>
    /// Any vertical alignment other than Top or Bottom maps to the middle row, and any horizontal
    /// value other than Center or Right maps to the left column.
    /// </summary>
    static ContentAlignment ImageAlignToContentAlignment(IImageAlign imageAlign)
    {
      ContentAlignment align;
      switch (imageAlign.AlignHorz)
      {
        case ImageAlignHorzEnum.Center:
          if (imageAlign.AlignVert == ImageAlignVertEnum.Top)
            align = ContentAlignment.TopCenter;
          else if (imageAlign.AlignVert == ImageAlignVertEnum.Bottom)
            align = ContentAlignment.BottomCenter;
          else
            align = ContentAlignment.MiddleCenter;
          break;
        case ImageAlignHorzEnum.Right:
          if (imageAlign.AlignVert == ImageAlignVertEnum.Top)
            align = ContentAlignment.TopRight;
          else if (imageAlign.AlignVert == ImageAlignVertEnum.Bottom)
            align = ContentAlignment.BottomRight;
          else
            align = ContentAlignment.MiddleRight;
          break;
        case ImageAlignHorzEnum.Left:
        default:
          if (imageAlign.AlignVert == ImageAlignVertEnum.Top)
            align = ContentAlignment.TopLeft;
          else if (imageAlign.AlignVert == ImageAlignVertEnum.Bottom)
            align = ContentAlignment.BottomLeft;
          else
            align = ContentAlignment.MiddleLeft;
          break;
      }

      return align;
    }
  }
}
