/*
 * Draws a barcode's content and makes its human-readable text hit-testable, selectable and
 * searchable. Every text operation builds a fresh set of text blocks from BarcodeExRenderer for
 * the current content size and disposes it when done. Block-local pixel coordinates are mapped to
 * the page by adding the block's X/Y, converting to page units with the measurement context, then
 * adding the fragment's page offset. Positions carry their block index and a snapshot of all block
 * strings, so TextRange.Create can cut text across blocks without a new layout, and ranges are
 * reported keyed by block index.
 */
using System;
using System.ComponentModel;
using System.Windows;
using BELVIVAN.Document.Util;
using System.Collections.Generic;

#nullable disable
namespace BELVIVAN.Document
{
  /// <summary>
  /// Represents a <see cref="RenderFragment"/> that contains a <see cref="RenderBarCode"/>.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class RenderBarCodeFragment : RenderFragment, IC1TextFragment
  {
    #region object model

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderBarCodeFragment"/> class.
    /// </summary>
    /// <param name="renderObject">The <see cref="RenderBarCode"/> that contains this instance.</param>
    public RenderBarCodeFragment(RenderBarCode renderObject)
      : base(renderObject)
    {
    }

    /// <summary>
    /// Maps Top, Center and Bottom to Near, Center and Far; any other value falls back to Near, the
    /// same as Top.
    /// </summary>
    private static BarcodeAlign ImageAlignVertToBarcodeAlign(ImageAlignVertEnum ia)
    {
      switch (ia)
      {
        case ImageAlignVertEnum.Top: return BarcodeAlign.Near;
        case ImageAlignVertEnum.Center: return BarcodeAlign.Center;
        case ImageAlignVertEnum.Bottom: return BarcodeAlign.Far;
        default: return BarcodeAlign.Near;
      }
    }

    /// <summary>
    /// Maps Left, Center and Right to Near, Center and Far; any other value falls back to Near, the
    /// same as Left.
    /// </summary>
    private static BarcodeAlign ImageAlignHorzToBarcodeAlign(ImageAlignHorzEnum ia)
    {
      switch (ia)
      {
        case ImageAlignHorzEnum.Left: return BarcodeAlign.Near;
        case ImageAlignHorzEnum.Center: return BarcodeAlign.Center;
        case ImageAlignHorzEnum.Right: return BarcodeAlign.Far;
        default: return BarcodeAlign.Near;
      }
    }

    #endregion object model

    #region hit test
    /// <summary>
    /// Resolves a page point to a text position only when the barcode has text, the point lies in
    /// both the clip rectangle and the offset content bounds, and layout yields at least one block;
    /// every other case falls through to the base hit test.
    /// </summary>
    internal protected override void CalcHitTest(IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
    {
      if (!String.IsNullOrEmpty(RenderObject.Text))
      {
        Rect rect = GetContentBounds();
        rect.X += xOffs;
        rect.Y += yOffs;

        Rect clipBounds = clipRectPage;
        // Intersecting with the clip keeps points in clipped-away parts of the content from
        // hitting text.
        clipBounds.Intersect(rect);

        if (clipBounds.Contains(ptPage))
        {
          UnitTypeEnum pageUnits = Document.MeasurementUnits;
          Rect r = tmc.ToPixels(rect, pageUnits);
          Point pt = tmc.ToPixels(ptPage, pageUnits);
          
          using (var tbs = GetTextBlocks(tmc, r.Width, r.Height))
          {
            if (tbs.Count > 0)
            {
              // Block hit testing works in pixels relative to the content's top-left. For example,
              // a point at pixel (150, 80) over content at (100, 50) is tested at (50, 30).
              var info = tbs.HitTest(pt.X - r.X, pt.Y - r.Y);
              hti.IsInsideText = info.Hti.IsInside;

              // A trailing hit uses the caret after the character, otherwise the one before; it is
              // converted back to page units and shifted by the offset content origin.
              var coords = tmc.FromPixels(info.Hti.IsTrailingHit ? info.Hti.CaretCoordsAfter : info.Hti.CaretCoordsBefore, pageUnits);
              coords.Offset(rect.X, rect.Y);
              
              hti.TextPosition = new TextPosition(this, info.Hti.TextPosition, info.Hti.Length, coords, info.Hti.IsTrailingHit, info.TextBlockIndex, tbs.GetTextBlocks());

              // Returning here skips the base hit test.
              return;
            }
          }
        }
      }

      base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
    }
    #endregion hit test

    #region rendering
    protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
    {
      // Nothing is drawn when the content area is empty.
      if (fdp.ContentBoundsPx.IsEmpty)
        return;

      using (graphics.SetClip(fdp.DrawingBoundsPx, fdp.ContentBoundsPx))
      {
        IImageAlign align = RenderObject.Style.ImageAlign;

        // A new renderer is built on each draw from the current options, style, units, text layout
        // compatibility flag and right-to-left setting.
        BarcodeExRenderer renderer = new BarcodeExRenderer(graphics, RenderObject.Options, RenderObject.Style, Document.MeasurementUnits,
          Document.CompatibilityOptions.UseGdiCompatibleTextLayout, RenderObject.Style.RightToLeft);

        // The fragment's highlight is passed only when a highlighting manager exists; otherwise
        // null is passed.
        renderer.Draw(fdp.ContentBoundsPx, RenderObject.Text,
          Utils.BarCodeEnumToCodeType(RenderObject.BarCodeType),
          ImageAlignHorzToBarcodeAlign(align.AlignHorz),
          ImageAlignVertToBarcodeAlign(align.AlignVert),
          fdp.HighlightingManager == null ? null : fdp.HighlightingManager.GetFragmentHighlight(this)
        );
      }
    }

    #endregion rendering

    /// <summary>
    /// Returns a new fragment over the same render object rather than a copy of this fragment's
    /// state.
    /// </summary>
    public override RenderFragment CreateSame()
    {
      return new RenderBarCodeFragment(RenderObject);
    }

    #region IC1TextFragment

    /// <summary>Gets the <see cref="RenderBarCode"/> that contains this instance.</summary>
    public new RenderBarCode RenderObject
    {
      // Casts the base render object, which the constructor receives as a RenderBarCode.
      get { return (RenderBarCode)base.RenderObject; }
    }

    RenderFragment IC1TextFragment.Fragment
    {
      get { return this; }
    }

    /// <summary>
    /// Lays out the barcode text for a content area of the given pixel size, using the same
    /// options, style, units and alignment mapping as DrawContent. The result is disposable, and
    /// every caller here disposes it with using.
    /// </summary>
    private BarcodeExRenderer.TextBlocks GetTextBlocks(IC1TextMeasurementContext tmc, double widthPx, double heightPx)
    {
      Style style = RenderObject.Style;
      IImageAlign align = style.ImageAlign;

      BarcodeExRenderer renderer = new BarcodeExRenderer(tmc, RenderObject.Options, style,
        Document.MeasurementUnits, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, RenderObject.Style.RightToLeft);
      return renderer.GetTextBlocks(widthPx, heightPx, RenderObject.Text,
        Utils.BarCodeEnumToCodeType(RenderObject.BarCodeType),
        ImageAlignHorzToBarcodeAlign(align.AlignHorz),
        ImageAlignVertToBarcodeAlign(align.AlignVert));
    }

    /// <summary>
    /// Text exists only when the barcode has text, the content bounds have positive width and
    /// height, and layout yields at least one block.
    /// </summary>
    bool IC1TextFragment.HasText(IC1TextMeasurementContext tmc)
    {

      if (String.IsNullOrEmpty(RenderObject.Text))
        return false;

      Rect rect = GetContentBounds();
      if (rect.Width <= 0 || rect.Height <= 0)
      {
        return false;
      }

      UnitTypeEnum pageUnits = Document.MeasurementUnits;
      Rect r = tmc.ToPixels(rect, pageUnits);

      using (var tbs = GetTextBlocks(tmc, r.Width, r.Height))
        return tbs.Count > 0;
    }

    /// <summary>
    /// Builds a range only when both positions belong to this barcode fragment type and share one
    /// fragment, which need not be this one; otherwise null.
    /// </summary>
    C1DocumentRange IC1TextFragment.GetDocumentRange(C1DocumentTextPosition start, C1DocumentTextPosition end, IC1TextMeasurementContext tmc)
    {
      TextPosition start2 = start as TextPosition;
      TextPosition end2 = end as TextPosition;
      if (start2 == null || end2 == null || start2.RenderFragment != end2.RenderFragment)
      {
        return null;
      }

      return TextRange.Create(start2, end2);
    }

    /// <summary>
    /// Expands a position to the word around it. Utils.GetWord finds the word in the block text
    /// stored on the position, then caret coordinates for the word's first and last characters are
    /// measured in that block's fresh layout.
    /// </summary>
    C1DocumentRange IC1TextFragment.GetWordDocumentRange(C1DocumentTextPosition position, IC1TextMeasurementContext tmc)
    {
      TextPosition p = position as TextPosition;
      if (p == null || p.RenderFragment != this)
      {
        return null;
      }

      Rect contentBoundsPx = GetContentBounds();
      if (contentBoundsPx.Width <= 0 || contentBoundsPx.Height <= 0)
      {
        return null;
      }

      UnitTypeEnum pageUnits = Document.MeasurementUnits;
      Rect r = tmc.ToPixels(contentBoundsPx, pageUnits);
      // Offset in page units, added only after the block coordinates have been converted from
      // pixels.
      Point childrenOffset = GetTopLeftChildrenOffsetRelativeToPage();

      using (BarcodeExRenderer.TextBlocks tbs = GetTextBlocks(tmc, r.Width, r.Height))
      {
        if (tbs.Count <= 0)
          return null;

        // The position's stored block index selects a block in the freshly built layout.
        BarcodeExRenderer.TextBlock textBlock = tbs[p.TextBlockIndex];

        int wordStart, wordLength;
        // The word is looked up in the text snapshot carried by the position, not in the new
        // layout.
        Utils.GetWord(p.TextBlocks[p.TextBlockIndex], p.TextIndex, out wordStart, out wordLength);

        if (wordLength <= 0)
          return null;

        // Layout is measured before caret coordinates are read, as FindText and SelectText also
        // do.
        textBlock.TextLayout.MeasureLayout();

        // The order matters: the block offset is in pixels, so it is applied before converting to
        // page units, and the children offset is in page units, so it is applied after.
        C1CaretCoords coords = textBlock.TextLayout.GetCaretCoords(wordStart, false);

        coords.Offset(textBlock.X, textBlock.Y);
        coords = tmc.FromPixels(coords, pageUnits);
        coords.Offset(childrenOffset.X, childrenOffset.Y);

        // The end caret is the trailing edge of the word's last character. For example, wordStart
        // 4 and wordLength 3 measure after index 6.
        C1CaretCoords coords2 = textBlock.TextLayout.GetCaretCoords(wordStart + wordLength - 1, true);
        coords2.Offset(textBlock.X, textBlock.Y);
        coords2 = tmc.FromPixels(coords2, pageUnits);
        coords2.Offset(childrenOffset.X, childrenOffset.Y);

        // Both positions lie in the same block, so TextRange.Create takes its single-block path,
        // and the end position is marked trailing.
        return TextRange.Create(new TextPosition(this, wordStart, 1, coords, false, p.TextBlockIndex, p.TextBlocks),
          new TextPosition(this, wordStart + wordLength - 1, 1, coords2, true, p.TextBlockIndex, p.TextBlocks));
      }
    }

    /// <summary>
    /// A search hit handed to the FindText callback, holding its start and end positions,
    /// surrounding text, and a range built from them.
    /// </summary>
    private class FoundPosition : C1FoundPosition
    {
      private TextPosition _start;
      private TextPosition _end;
      private string _nearText;
      private int _positionInNearText;
      private BarcodeExRenderer.TextRanges _range;

      public FoundPosition(TextPosition start, TextPosition end, string nearText, int positionInNearText)
      {
        _start = start;
        _end = end;
        _nearText = nearText;
        _positionInNearText = positionInNearText;

        _range = new BarcodeExRenderer.TextRanges();
        // The range lies in the start position's block and runs from the start's TextIndex up to
        // the end's TextIndex.
        _range.Add(start.TextBlockIndex, new C1TextBlockRange(new[] { new C1TextRange(start.TextIndex, end.TextIndex - start.TextIndex) }));
      }

      public override C1Page GetPage()
      {
        return _start.RenderFragment.Page;
      }

      public override C1DocumentTextPosition GetStart()
      {
        return _start;
      }

      public override C1DocumentTextPosition GetEnd()
      {
        return _end;
      }

      /// <summary>
      /// Only the fragment the hit was found in gets the range; other fragments get null.
      /// </summary>
      public override object GetFragmentRange(RenderFragment fragment)
      {
        if (_start.RenderFragment != fragment)
          return null;

        return _range;
      }

      public override string NearText
      {
        get { return _nearText; }
      }

      public override int PositionInNearText
      {
        get { return _positionInNearText; }
      }
    }

    /// <summary>
    /// Maps a page point to a text position the same way as CalcHitTest, but without the clip and
    /// containment checks, so any point is passed to the block hit test. Returns null when there is
    /// no text, no content area, or no blocks.
    /// </summary>
    public C1DocumentTextPosition GetNearestTextPosition(IC1TextMeasurementContext tmc, Point ptPage, double xOffs, double yOffs)
    {
      if (String.IsNullOrEmpty(RenderObject.Text))
      {
        return null;
      }

      Rect contentBoundsPx = GetContentBounds();
      if (contentBoundsPx.Width <= 0 || contentBoundsPx.Height <= 0)
      {
        return null;
      }

      // The offsets are added in page units before conversion, so both the pixel rect and the
      // returned coordinates include them.
      contentBoundsPx.X += xOffs;
      contentBoundsPx.Y += yOffs;

      UnitTypeEnum pageUnits = Document.MeasurementUnits;
      Rect r = tmc.ToPixels(contentBoundsPx, pageUnits);
      Point pt = tmc.ToPixels(ptPage, pageUnits);

      using (BarcodeExRenderer.TextBlocks tbs = GetTextBlocks(tmc, r.Width, r.Height))
      {
        if (tbs.Count <= 0)
          return null;

        var info = tbs.HitTest(pt.X - r.X, pt.Y - r.Y);

        var coords = tmc.FromPixels(info.Hti.IsTrailingHit ? info.Hti.CaretCoordsAfter : info.Hti.CaretCoordsBefore, pageUnits);
        coords.Offset(contentBoundsPx.X, contentBoundsPx.Y);

        return new TextPosition(this, info.Hti.TextPosition, info.Hti.Length, coords, info.Hti.IsTrailingHit, info.TextBlockIndex, tbs.GetTextBlocks());
      }
    }

    C1DocumentTextPosition IC1TextFragment.GetNearestTextPosition(IC1TextMeasurementContext tmc, Point ptPage, double xOffs, double yOffs)
    {
      return GetNearestTextPosition(tmc, ptPage, xOffs, yOffs);
    }

    /// <summary>
    /// A text position that also records its block index and the text of every block at the time it
    /// was made.
    /// </summary>
    class TextPosition : C1TextFragmentTextPosition
    {
      public int TextBlockIndex;
      public string[] TextBlocks;

      public TextPosition(RenderBarCodeFragment fragment, int textPosition, int length, C1CaretCoords pageCoords, bool isTraling, int textFragmentIndex, string[] textBlocks)
        : base(fragment, textPosition, length, pageCoords, isTraling)
      {
        TextBlockIndex = textFragmentIndex;
        TextBlocks = textBlocks;
      }

      public override bool Equals(object obj)
      {
        TextPosition position = obj as TextPosition;
        if (position == null)
          return false;

        // The block index is added to the base comparison, so equal indexes in two blocks are
        // different positions, and the hash XORs it in to stay consistent with Equals.
        return base.Equals(obj) && TextBlockIndex == position.TextBlockIndex;
      }

      public override int GetHashCode()
      {
        return base.GetHashCode() ^ TextBlockIndex;
      }

      /// <summary>
      /// Hides the base property with the concrete type, which the constructor requires.
      /// </summary>
      public RenderBarCodeFragment RenderFragment
      {
        get { return (RenderBarCodeFragment)base.RenderFragment; }
      }
    }

    /// <summary>
    /// A selected span that keeps its text, its per-block ranges and its two positions, and gives
    /// its range only to its own fragment.
    /// </summary>
    class TextRange : C1DocumentRange
    {
      public RenderBarCodeFragment Fragment;
      public BarcodeExRenderer.TextRanges Range;
      public string Text;
      public TextPosition StartPosition;
      public TextPosition EndPosition;

      private TextRange()
      { }

      public override object GetFragmentRange(RenderFragment fragment)
      {
        if (fragment != Fragment)
          return null;

        return Range;
      }

      public override string GetText()
      {
        return Text;
      }

      public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
      {
        start = StartPosition;
        end = EndPosition;
      }

      /// <summary>
      /// Orders two positions and builds the text and block ranges between them. Within one block,
      /// the span is the substring between the indexes, swapped if reversed, and equal indexes give
      /// null. Across blocks, it takes the tail of the first block, every whole block in between,
      /// and the head of the last block. For example, index 3 in "ABCDE", a middle block "FG", and
      /// index 2 in "HIJ" give "DE"+"FG"+"HI".
      /// </summary>
      public static TextRange Create(TextPosition sp, TextPosition ep)
      {
        int start;
        int end;

        BarcodeExRenderer.TextRanges tr;

        if (sp.TextBlockIndex == ep.TextBlockIndex)
        {
          start = sp.TextIndex;
          end = ep.TextIndex;

          if (start == end)
            return null;

          if (start > end)
          {
            Utils.Swap(ref start, ref end);
            // The positions are swapped together with the indexes, so StartPosition holds the
            // earlier one.
            Utils.Swap(ref sp, ref ep);
          }

          tr = new BarcodeExRenderer.TextRanges();
          tr.Add(sp.TextBlockIndex, new C1TextBlockRange(new[] { new C1TextRange(start, end - start) }));

          return new TextRange()
          {
            Fragment = sp.RenderFragment,
            Range = tr,
            Text = sp.TextBlocks[sp.TextBlockIndex].Substring(start, end - start),
            StartPosition = sp,
            EndPosition = ep,
          };
        }

        // Across blocks, the swap depends only on block order.
        if (sp.TextBlockIndex > ep.TextBlockIndex)
        {
          Utils.Swap(ref sp, ref ep);
        }

        // Start and end are read after the swap, so they match the ordered positions.
        start = sp.TextIndex;
        end = ep.TextIndex;

        string s = String.Empty;

        tr = new BarcodeExRenderer.TextRanges();

        // A start at the very end of its block adds nothing from that block.
        if (sp.TextIndex < sp.TextBlocks[sp.TextBlockIndex].Length)
        {
          s += sp.TextBlocks[sp.TextBlockIndex].Substring(start);
          tr.Add(sp.TextBlockIndex, new C1TextBlockRange(new[] { new C1TextRange(start, sp.TextBlocks[sp.TextBlockIndex].Length - start) }));
        }

        for (int i = sp.TextBlockIndex + 1; i < ep.TextBlockIndex; i++)
        {
          // Middle blocks come from the start position's snapshot and are marked full.
          s += sp.TextBlocks[i];
          tr.Add(i, C1TextBlockRange.Full);
        }

        // An end index of zero adds nothing from the last block.
        if (end > 0)
        {
          s += sp.TextBlocks[ep.TextBlockIndex].Substring(0, end);
          tr.Add(ep.TextBlockIndex, new C1TextBlockRange(new[] { new C1TextRange(0, end) }));
        }

        return new TextRange()
        {
          Fragment = sp.RenderFragment,
          Range = tr,
          Text = s,
          StartPosition = sp,
          EndPosition = ep,
        };
      }
    }

    /// <summary>Finds texts in the fragment. Can be null is nothing is found.</summary>
    public object FindText(IC1TextMeasurementContext tmc, C1FindTextParams findTextParams, FindTextCallback callback)
    {
      // Searches a fresh layout block by block. Each hit is sent to the callback as soon as it is
      // built, and the combined per-block ranges are returned, or null when nothing matched.
      if (String.IsNullOrEmpty(RenderObject.Text))
        return null;

      Rect contentctBoundsPx = GetContentBounds();
      if (contentctBoundsPx.Width <= 0 || contentctBoundsPx.Height <= 0)
      {
        return null;
      }

      UnitTypeEnum pageUnits = Document.MeasurementUnits;
      Rect r = tmc.ToPixels(contentctBoundsPx, pageUnits);
        
      Point childrenOffset = GetTopLeftChildrenOffsetRelativeToPage();

      // The block text snapshot is taken on the first hit and shared by every position created
      // afterwards.
      string[] tbText = null;

      using (BarcodeExRenderer.TextBlocks tbs = GetTextBlocks(tmc, r.Width, r.Height))
      {
        if (tbs.Count <= 0)
          return null;

        BarcodeExRenderer.TextRanges range = new BarcodeExRenderer.TextRanges();

        for (int tbIndex = 0; tbIndex < tbs.Count; tbIndex++)
        {
          BarcodeExRenderer.TextBlock textBlock = tbs[tbIndex];

          string txt = textBlock.TextLayout.GetText();

          // Searches the whole block text with no limit on the number of hits, using the case and
          // whole-word options from the parameters.
          IList<int> found = Utils.FindTextInstances(findTextParams.Text, txt, 0, txt.Length, int.MaxValue, true, findTextParams.MatchCase, findTextParams.WholeWord);

          var iFound = new List<C1TextRange>();
          if (found != null && found.Count > 0)
          {
            textBlock.TextLayout.MeasureLayout();

            if (tbText == null)
            {
              tbText = tbs.GetTextBlocks();
            }

            for (int f = 0; f < found.Count; f++)
            {
              int fs = found[f];
              // Each hit covers the search text's length from its start index.
              iFound.Add(new C1TextRange(fs, findTextParams.Text.Length));

              C1CaretCoords coords = textBlock.TextLayout.GetCaretCoords(fs, false);

              coords.Offset(textBlock.X, textBlock.Y);
              coords = tmc.FromPixels(coords, pageUnits);
              coords.Offset(childrenOffset.X, childrenOffset.Y);

              // The end caret is the trailing edge of the last matched character. For example, a
              // 3-character match at 10 measures index 12.
              C1CaretCoords coords2 = textBlock.TextLayout.GetCaretCoords(fs + findTextParams.Text.Length - 1, true);
              coords2.Offset(textBlock.X, textBlock.Y);
              coords2 = tmc.FromPixels(coords2, pageUnits);
              coords2.Offset(childrenOffset.X, childrenOffset.Y);

              string nearText;
              int posInNearText;
              // Fills in the surrounding text and the match's place within it, both kept on the
              // found position.
              Utils.GetNearText(txt, fs, findTextParams.Text.Length, out nearText, out posInNearText);

              FoundPosition found1 = new FoundPosition(
                new TextPosition(this, fs, 1, coords, false, tbIndex, tbText), 
                new TextPosition(this, fs + findTextParams.Text.Length - 1, 1, coords2, true, tbIndex, tbText),
                nearText, posInNearText
                );

              callback(found1);
            }

            // Only blocks with at least one hit get an entry in the returned range.
            range.Add(tbIndex, new C1TextBlockRange(iFound));
          }
        }

        return range.Count > 0 ? range : null;
      }
    }

    object IC1TextFragment.FindText(IC1TextMeasurementContext tmc, C1FindTextParams findTextParams, FindTextCallback callback)
    {
      return FindText(tmc, findTextParams, callback);
    }

    /// <summary>
    /// Wraps the caller's selection builder so each block's layout can build its selection in
    /// block-local pixels. Every coordinate passed through is shifted by the current block's
    /// offset, and highlights are collected per block index and handed on once at the end.
    /// </summary>
    class SelectionBuilder : IC1TextSelectionBuilder
    {
      private int _textBlockIndex;
      private BarcodeExRenderer.TextBlock _textBlock;
      private BarcodeExRenderer.TextRanges _highlight = new BarcodeExRenderer.TextRanges();

      public IC1TextSelectionBuilder Builder;
      public BarcodeExRenderer.TextBlocks TextBlocks;

      public void SelectText()
      {
        // _textBlock and _textBlockIndex are set before BuildSelection, because its callbacks into
        // this object read them.
        _textBlockIndex = 0;
        while (_textBlockIndex < TextBlocks.Count)
        {
          _textBlock = TextBlocks[_textBlockIndex];

          _textBlock.TextLayout.MeasureLayout();

          _textBlock.TextLayout.BuildSelection(this);
          _textBlockIndex++;
        }

        Builder.AddHighlight(_highlight);
      }

      public IC1TextMeasurementContext TextMeasurementContext
      {
        get { return Builder.TextMeasurementContext; }
      }

      public Size FragmentSizePx
      {
        get { return Builder.FragmentSizePx; }
      }

      public bool ContainsChar(Rect rectPx)
      {
        rectPx.X += _textBlock.X;
        rectPx.Y += _textBlock.Y;

        return Builder.ContainsChar(rectPx);
      }

      public bool Contains(ref C1TextBlockCoords tbcPx)
      {
        // The offset is applied to the local o, not to tbcPx.
        C1TextBlockCoords o = tbcPx;
        o.Offset(_textBlock.X, _textBlock.Y);

        return Builder.Contains(ref o);
      }

      public bool IntersectsWith(ref C1TextBlockCoords tbcPx)
      {
        C1TextBlockCoords o = tbcPx;
        o.Offset(_textBlock.X, _textBlock.Y);

        return Builder.IntersectsWith(ref o);
      }

      public void AddTextBlock(string text, Rect boundsInFragmentContentAreaPx)
      {
        boundsInFragmentContentAreaPx.X += _textBlock.X;
        boundsInFragmentContentAreaPx.Y += _textBlock.Y;
        Builder.AddTextBlock(text, boundsInFragmentContentAreaPx);
      }

      public void AddHighlight(object highlightInfo)
      {
        // Highlights are keyed by the block currently being built.
        _highlight.Add(_textBlockIndex, (C1TextBlockRange)highlightInfo);
      }
    }

    /// <summary>
    /// Adds every block's text and its bounds in fragment pixels, then one highlight marking all
    /// blocks full.
    /// </summary>
    void IC1TextFragment.SelectAllText(IC1TextSelectionBuilder selectionBuilder)
    {
      if (String.IsNullOrEmpty(RenderObject.Text))
        return;

      // Layout size comes from the builder's fragment size, not from the content bounds.
      using (BarcodeExRenderer.TextBlocks tbs = GetTextBlocks(selectionBuilder.TextMeasurementContext, selectionBuilder.FragmentSizePx.Width, selectionBuilder.FragmentSizePx.Height))
      {
        if (tbs.Count <= 0)
          return;

        BarcodeExRenderer.TextRanges tr = new BarcodeExRenderer.TextRanges();

        for (int i = 0; i < tbs.Count; i++)
        {
          BarcodeExRenderer.TextBlock tb = tbs[i];
          selectionBuilder.AddTextBlock(tb.TextLayout.GetText(), new Rect(tb.X, tb.Y, tb.TextLayout.Width, tb.TextLayout.Height));
          tr.Add(i, C1TextBlockRange.Full);
        }

        selectionBuilder.AddHighlight(tr);
      }
    }

    /// <summary>
    /// Lets each block's layout decide what is selected through the SelectionBuilder wrapper, while
    /// the using block keeps the blocks alive.
    /// </summary>
    void IC1TextFragment.SelectText(IC1TextSelectionBuilder selectionBuilder)
    {
      if (String.IsNullOrEmpty(RenderObject.Text))
        return;

      using (BarcodeExRenderer.TextBlocks tbs = GetTextBlocks(selectionBuilder.TextMeasurementContext, selectionBuilder.FragmentSizePx.Width, selectionBuilder.FragmentSizePx.Height))
      {
        if (tbs.Count <= 0)
          return;

        var sb = new SelectionBuilder 
        {
          Builder = selectionBuilder,
          TextBlocks = tbs
        };

        sb.SelectText();
      }
    }
    #endregion IC1TextFragment
  }
}
