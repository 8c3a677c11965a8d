/*
 * Lays out, draws, hit-tests, searches and selects the text of a text render fragment. Every one
 * of these paths calls BuildTextLayout, which resets a text layout taken from the graphics or
 * measurement context, copies style and flag settings onto it and lets the subclass add its text.
 * MeasureAutoSize and MeasureLayout then run before the layout is drawn, hit-tested or asked for
 * caret coordinates. Pixel caret results are converted back to document units, moved to page
 * coordinates and wrapped in C1TextFragmentTextPosition objects, which FoundPosition and
 * DocumentRange pair into search hits and selections.
 */
using System;
using System.Windows;

using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
  #region C1TextFragmentTextPosition

  /// <summary>
  /// A position inside one text fragment: a character position, the length of the hit run, caret
  /// coordinates on the page and whether the hit fell on the trailing edge.
  /// </summary>
  class C1TextFragmentTextPosition : C1DocumentTextPosition
  {
    IC1TextFragment _textFragment;
    int _textPosition;
    int _length;
    C1CaretCoords _pageCoords;
    bool _isTrailing;

    public C1TextFragmentTextPosition(IC1TextFragment textFragment, int textPosition, int length, C1CaretCoords pageCoords, bool isTraling)
    {
      _textFragment = textFragment;
      _textPosition = textPosition;
      _length = length;
      _pageCoords = pageCoords;
      _isTrailing = isTraling;
    }

    /// <summary>
    /// Equality needs the same fragment instance and equal position, length and trailing flag; page
    /// coordinates are ignored, and GetHashCode leaves them out too so equal positions hash alike.
    /// </summary>
    public override bool Equals(object obj)
    {
      var pm = obj as C1TextFragmentTextPosition;
      if (pm == null)
      {
        return false;
      }
      return ReferenceEquals(_textFragment, pm._textFragment) &&
        _textPosition == pm._textPosition && _length == pm._length && _isTrailing == pm._isTrailing;
    }

    public override int GetHashCode()
    {
      return _textFragment.GetHashCode() ^ _textPosition ^ _length ^ (_isTrailing ? 1 : 0);
    }

    #region object model

    public override RenderFragment RenderFragment
    {
      get { return _textFragment.Fragment; }
    }

    public IC1TextFragment TextFragment
    {
      get { return _textFragment; }
    }

    public int TextPosition
    {
      get { return _textPosition; }
    }

    public int Length
    {
      get { return _length; }
    }

    public bool IsTraling
    {
      get { return _isTrailing; }
    }

    /// <summary>
    /// A trailing hit points past the run: position 5 with length 1 and trailing set gives index 6,
    /// while a leading hit gives 5.
    /// </summary>
    public int TextIndex
    {
      get { return _isTrailing ? _textPosition + _length : _textPosition; }
    }

    public override C1CaretCoords PageCoords
    {
      get { return _pageCoords; }
    }
    #endregion
  }
  #endregion

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  public abstract partial class RenderTextFragment : RenderFragment, IC1TextFragment
  {
    #region fields

    /// <summary>
    /// Flag bits 4 to 7, read and written through GetFlag and SetFlag; c_flgMax is the highest of
    /// them, 1 &lt;&lt; 7 = 128.
    /// </summary>
    const int c_flgNewParagraph = 1 << 4;
    const int c_flgJustifyLastLine = 1 << 5;
    const int c_flgVerticalLines = 1 << 6;
    const int c_flgVerticalLinesSpecified = 1 << 7;
    protected const int c_flgMax = c_flgVerticalLinesSpecified;
    /// <summary>Default value for FirstCharIndex.</summary>
    const int c_DefFirstCharIndex = 0;
    /// <summary>Default value for Length.</summary>
    const int c_DefLength = -1;

    int _firstCharIndex = c_DefFirstCharIndex;
    int _length = c_DefLength;
    #endregion
    #region object model

    public RenderTextFragment(RenderTextBase renderObject)
      : base(renderObject)
    {
      NewParagraph = true;
    }

    /// <summary>
    /// Handles the point here only when the fragment has text and the point lies in the content
    /// bounds, shifted by the offsets and intersected with the clip rectangle; otherwise the base
    /// handles it.
    /// </summary>
    protected internal override void CalcHitTest(IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
    {
      if (HasText())
      {
        Rect rcContent = GetContentBounds();
        rcContent.X += xOffs;
        rcContent.Y += yOffs;
        Rect rcClip = clipRectPage;
        // If the rectangles do not overlap, Intersect leaves rcClip empty, Contains returns false
        // and the base hit test runs.
        rcClip.Intersect(rcContent);
        if (rcClip.Contains(ptPage))
        {
          var du = Document.MeasurementUnits;
          var rcContentPx = tmc.ToPixels(rcContent, du);
          var ptPagePx = tmc.ToPixels(ptPage, du);
          var tl = tmc.TextLayout;
          BuildTextLayout(tmc, tl, (double)rcContentPx.Width, (double)rcContentPx.Height, null, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, du);
          tl.MeasureAutoSize();
          tl.MeasureLayout();
          // The hit point is made relative to the content's top-left pixel, the origin the layout
          // was measured from.
          var tlht = tl.HitTest(ptPagePx.X - rcContentPx.X, ptPagePx.Y - rcContentPx.Y);
          hti.IsInsideText = tlht.IsInside;

          // Caret coordinates come back in pixels relative to the content, so they are converted
          // to document units and shifted by the content origin to become page coordinates.
          var cc = tmc.FromPixels(tlht.CaretCoords, du);
          cc.Offset(rcContent.X, rcContent.Y);
          hti.TextPosition = new C1TextFragmentTextPosition(this, tlht.TextPosition, tlht.Length, cc, tlht.IsTrailingHit);
          hti.Hyperlink = RenderObject.Hyperlink;
          hti.Fragment = this;
          // The subclass hook runs only for hits inside the text, while the position, hyperlink
          // and fragment are set on hti either way.
          if (hti.IsInsideText)
          {
            CalcHitTest(hti, tlht);
          }
          return;
        }
      }
      base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
    }

    protected abstract void InternalBuildTextLayout(C1TextLayout tl);

    /// <summary>
    /// Draws fragment content, if any, using specified graphics context.
    /// </summary>
    protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
    {

      if (fdp.ContentBoundsPx.IsEmpty)
        return;

      if (!HasText())
        return;

      // The layout is built in the graphics context's own layout at the content's pixel size, with
      // the highlighting manager from the draw parameters, then measured and drawn at the
      // content's top-left.
      var tl = graphics.TextLayout;
      BuildTextLayout(graphics, tl, (double)fdp.ContentBoundsPx.Width, (double)fdp.ContentBoundsPx.Height, fdp.HighlightingManager,
        Document.CompatibilityOptions.UseGdiCompatibleTextLayout, Document.MeasurementUnits);

      tl.MeasureAutoSize();
      tl.MeasureLayout();
      tl.Draw(graphics, fdp.ContentBoundsPx.Left, fdp.ContentBoundsPx.Top);
    }
    #endregion
    #region busines logic
    /// <param name="hm">Can be null.</param>
    public void BuildTextLayout(IC1TextMeasurementContext tmc, C1TextLayout tl,
      double? widthPx, double? heightPx, IC1HighlightingManager hm, bool gdiCompatible,
      UnitTypeEnum du)
    {
      // The layout is taken from the caller's context rather than created here, so Clear drops
      // whatever an earlier build left before the new settings go on.
      tl.Clear();
      tl.MaxWidth = widthPx;
      tl.MaxHeight = heightPx;
      tl.GdiCompatible = gdiCompatible;
      // Highlighting is looked up only when a manager is passed; hit testing, search and selection
      // all pass null.
      tl.Highlight = (hm == null) ? null : hm.GetFragmentHighlight(this);
      tl.VerticalLines = VerticalLines;
      var style = RenderObject.Style;
      tl.WordWrap = style.WordWrap;
      tl.RightToLeft = style.RightToLeft;
      tl.NewParagraph = NewParagraph;
      tl.JustifyLastLine = JustifyLastLine;
      tl.LinesAlign = style.TextAlignVert;
      // Style line spacing is a percentage turned into a factor, so 150 becomes 1.5.
      tl.LineSpacing = style.LineSpacing / 100d;
      tl.TextAlign = style.TextAlignHorz;
      tl.TextAngle = style.Rotation;
      tl.TextIndent = tmc.ToPixelsX(style.TextIndent, du);
      tl.WritingMode = style.WritingMode;
      // TextAngle adds to the Rotation set above.
      tl.TextAngle += style.TextAngle;
      tl.TextFitMode = style.TextFitMode;

      // The subclass adds its text last, once every layout setting is in place.
      InternalBuildTextLayout(tl);
    }

    public override void AssignFrom(RenderFragment source)
    {
      base.AssignFrom(source);
      var trfSource = source as RenderTextFragment;
      if (trfSource != null)
      {
        _firstCharIndex = trfSource._firstCharIndex;
        _length = trfSource._length;
      }
    }

    /// <summary>
    /// Returns the text position nearest a page point, or null when there is no text or the content
    /// has no width or height; unlike CalcHitTest there is no check that the point lies inside the
    /// bounds.
    /// </summary>
    public C1DocumentTextPosition GetNearestTextPosition(IC1TextMeasurementContext tmc, Point ptPage, double xOffs, double yOffs)
    {
      if (!HasText())
      {
        return null;
      }
      Rect rcContent = GetContentBounds();
      if (rcContent.Width <= 0 || rcContent.Height <= 0)
      {
        return null;
      }
      rcContent.X += xOffs;
      rcContent.Y += yOffs;
      var du = Document.MeasurementUnits;
      var rcContentPx = tmc.ToPixels(rcContent, du);
      var ptPagePx = tmc.ToPixels(ptPage, du);
      var tl = tmc.TextLayout;
      BuildTextLayout(tmc, tl, (double)rcContentPx.Width, (double)rcContentPx.Height, null, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, du);
      tl.MeasureAutoSize();
      tl.MeasureLayout();
      var htTest = tl.HitTest(ptPagePx.X - rcContentPx.X, ptPagePx.Y - rcContentPx.Y);
      // Caret coordinates are taken after the hit character for a trailing hit and before it
      // otherwise.
      C1CaretCoords cc = tmc.FromPixels(htTest.IsTrailingHit ? htTest.CaretCoordsAfter : htTest.CaretCoordsBefore, du);
      cc.Offset(rcContent.X, rcContent.Y);
      return new C1TextFragmentTextPosition(this, (int)htTest.TextPosition, htTest.Length, cc, htTest.IsTrailingHit);
    }

    /// <summary>
    /// A search hit in one fragment, from its start position to its end position, with the
    /// surrounding text and the hit's place in it.
    /// </summary>
    private class FoundPosition : C1FoundPosition
    {
      C1TextFragmentTextPosition _start;
      C1TextFragmentTextPosition _end;
      string _nearText;
      int _positionInNearText;

      C1TextBlockRange _range;

      public FoundPosition(C1TextFragmentTextPosition start, C1TextFragmentTextPosition end, string nearText, int positionInNearText)
      {
        _start = start;
        _end = end;
        _nearText = nearText;
        _positionInNearText = positionInNearText;

        // The range runs from the start's text index to the end's: a three-character match at 4
        // has start index 4 and a trailing end at position 6, index 7, giving the range (4, 3).
        _range = new C1TextBlockRange(new C1TextRange[] { new C1TextRange(_start.TextIndex, _end.TextIndex - _start.TextIndex) });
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
      /// The range applies only to the fragment the start position belongs to; any other fragment
      /// gets null.
      /// </summary>
      public override object GetFragmentRange(RenderFragment fragment)
      {
        if (!ReferenceEquals(_start.TextFragment, fragment))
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
    /// A selection between two positions in the same fragment, kept in text order together with a
    /// one-item text block range.
    /// </summary>
    private class DocumentRange : C1DocumentRange
    {
      RenderTextFragment _fragment;
      C1TextBlockRange _range;
      C1TextFragmentTextPosition _startPosition;
      C1TextFragmentTextPosition _endPosition;

      DocumentRange()
      {
      }

      public static DocumentRange Create(C1TextFragmentTextPosition sp, C1TextFragmentTextPosition ep)
      {
        var fs = sp.TextIndex;
        var fe = ep.TextIndex;

        var range = new DocumentRange();
        range._fragment = (RenderTextFragment)sp.RenderFragment;
        // Positions are swapped when the selection runs backwards: start index 10 and end index 3
        // store ep first with the range (3, 7); equal indexes take the else branch and give a
        // zero-length range.
        if (fs < fe)
        {
          range._startPosition = sp;
          range._endPosition = ep;
          range._range = new C1TextBlockRange(new C1TextRange[] { new C1TextRange(fs, fe - fs) });
        }
        else
        {
          range._startPosition = ep;
          range._endPosition = sp;
          range._range = new C1TextBlockRange(new C1TextRange[] { new C1TextRange(fe, fs - fe) });
        }
        return range;
      }

      public override object GetFragmentRange(RenderFragment fragment)
      {
        if (!ReferenceEquals(fragment, _fragment))
          return null;
        return _range;
      }

      public override string GetText()
      {
        return _fragment.GetText().Substring(_range[0].StartPosition, _range[0].Length);
      }

      public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
      {
        start = _startPosition;
        end = _endPosition;
      }
    }

    /// <summary>
    /// Finds each match of the search text in GetText, reports each through the callback as a
    /// FoundPosition, and returns all matches as one text block range, or null when the text is
    /// empty or nothing matches.
    /// </summary>
    public object FindText(IC1TextMeasurementContext tmc, C1FindTextParams findTextParams, FindTextCallback callback)
    {
      string _text = GetText();

      if (String.IsNullOrEmpty(_text))
        return null;

      var instances = Utils.FindTextInstances(findTextParams.Text, _text, 0, _text.Length, int.MaxValue, true, findTextParams.MatchCase, findTextParams.WholeWord);
      if (instances == null || instances.Count <= 0)
        return null;

      Rect rcContent = GetContentBounds();

      var du = Document.MeasurementUnits;
      var rcContentPx = tmc.ToPixels(rcContent, du);
      var tl = tmc.TextLayout;
      BuildTextLayout(tmc, tl, (double)rcContentPx.Width, (double)rcContentPx.Height, null,
        Document.CompatibilityOptions.UseGdiCompatibleTextLayout, du);
      tl.MeasureAutoSize();
      tl.MeasureLayout();
      // This method takes no offsets; page placement of the caret coordinates comes from the
      // fragment's children offset relative to the page.
      var offset = GetTopLeftChildrenOffsetRelativeToPage();
      var textBlockRangeArray = new C1TextRange[instances.Count];
      for(int i = 0; i < instances.Count; i++)
      {
        int index = instances[i];
        textBlockRangeArray[i] = new C1TextRange(index, findTextParams.Text.Length);
        // The match is bounded by the leading edge of its first character and the trailing edge of
        // its last, at index plus length minus one.
        var cc1 = tl.GetCaretCoords(index, false);
        cc1 = tmc.FromPixels(cc1, du);
        cc1.Offset(offset.X, offset.Y);
        var cc2 = tl.GetCaretCoords(index + findTextParams.Text.Length - 1, true);
        cc2 = tmc.FromPixels(cc2, du);
        cc2.Offset(offset.X, offset.Y);

        Utils.GetNearText(_text, index, findTextParams.Text.Length, out var nearText, out var positionInNearText);

        // Both ends are one-character positions, so the end's trailing TextIndex equals index plus
        // the search text length.
        var found = new FoundPosition(
          new C1TextFragmentTextPosition(this, index, 1, cc1, false),
          new C1TextFragmentTextPosition(this, index + findTextParams.Text.Length - 1, 1, cc2, true),
          nearText,
          positionInNearText);
        callback(found);
      }
      return new C1TextBlockRange(textBlockRangeArray);
    }

    #endregion
    #region protected
    protected abstract void CalcHitTest(HitTestInfo hti, C1TextLayout.HitTestInfo tlht);
    #endregion

    #region object model
    public new RenderTextBase RenderObject { get { return (RenderTextBase)base.RenderObject; } }

    public bool NewParagraph
    {
      get { return GetFlag(c_flgNewParagraph); }
      set { SetFlag(c_flgNewParagraph, value); }
    }

    public bool JustifyLastLine
    {
      get { return GetFlag(c_flgJustifyLastLine); }
      set { SetFlag(c_flgJustifyLastLine, value); }
    }

    /// <summary>
    /// Three states over two bits: the specified bit says whether a value exists and the value bit
    /// holds it; setting null clears only the specified bit, and the getter then returns null
    /// whatever the value bit holds.
    /// </summary>
    public bool? VerticalLines
    {
      get { return GetFlag(c_flgVerticalLinesSpecified) ? (bool?)GetFlag(c_flgVerticalLines) : null; }
      set
      {
        SetFlag(c_flgVerticalLinesSpecified, value.HasValue);
        if (value.HasValue)
        {
          SetFlag(c_flgVerticalLines, value.Value);
        }
      }
    }

    public int FirstCharIndex
    {
      get { return _firstCharIndex; }
      set { _firstCharIndex = value; }
    }

    /// <summary>
    /// Not validated here; subclasses interpret it, and RenderValueFragment reads a negative Length
    /// as the rest of the text.
    /// </summary>
    public int Length
    {
      get { return _length; }
      set { _length = value; }
    }

    #endregion

    #region IC1TextFragment
    RenderFragment IC1TextFragment.Fragment
    {
      get { return this; }
    }

    bool IC1TextFragment.HasText(IC1TextMeasurementContext tmc)
    {
      return this.HasText();
    }

    /// <summary>
    /// Returns null unless both positions are text positions of the same text fragment; otherwise
    /// builds a DocumentRange in text order.
    /// </summary>
    C1DocumentRange IC1TextFragment.GetDocumentRange(C1DocumentTextPosition start, C1DocumentTextPosition end, IC1TextMeasurementContext tmc)
    {
      var sp = start as C1TextFragmentTextPosition;
      var ep = end as C1TextFragmentTextPosition;

      if (sp == null || ep == null ||
        !ReferenceEquals(sp.RenderFragment, ep.RenderFragment) ||
        !(sp.RenderFragment is RenderTextFragment))
      {
        return null;
      }
      return DocumentRange.Create(sp, ep);
    }

    /// <summary>
    /// Selects the word around a position in this fragment, returning null for a position in
    /// another fragment or when no word is found.
    /// </summary>
    C1DocumentRange IC1TextFragment.GetWordDocumentRange(C1DocumentTextPosition position, IC1TextMeasurementContext tmc)
    {
      var pos = position as C1TextFragmentTextPosition;
      if (pos == null || !ReferenceEquals(pos.RenderFragment, this))
      {
        return null;
      }
      var text = GetText();

      int start, length;
      // The word is looked up from TextPosition, without the trailing flag that TextIndex would
      // add.
      Utils.GetWord(text, pos.TextPosition, out start, out length);
      if (length <= 0)
        return null;
      Rect rcContent = GetContentBounds();

      var du = Document.MeasurementUnits;
      var rcContentPx = tmc.ToPixels(rcContent, du);

      var tl = tmc.TextLayout;
      BuildTextLayout(tmc, tl, (double)rcContentPx.Width, (double)rcContentPx.Height, null, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, du);
      tl.MeasureAutoSize();
      tl.MeasureLayout();

      var offset = GetTopLeftChildrenOffsetRelativeToPage();

      var cc1 = tmc.FromPixels(tl.GetCaretCoords(start, false), du);
      cc1.Offset(offset.X, offset.Y);
      // The end caret is the trailing edge of the word's last character, so the range covers start
      // to start plus length.
      var cc2 = tmc.FromPixels(tl.GetCaretCoords(start + length - 1, true), du);
      cc2.Offset(offset.X, offset.Y);

      return DocumentRange.Create(new C1TextFragmentTextPosition(this, start, 1, cc1, false), new C1TextFragmentTextPosition(this, start + length - 1, 1, cc2, true));
    }

    /// <summary>
    /// Selects the whole text as one block sized to the fragment in pixels and highlights all of
    /// it, without building a layout.
    /// </summary>
    void IC1TextFragment.SelectAllText(IC1TextSelectionBuilder selectionBuilder)
    {
      string text = GetText();

      if (String.IsNullOrEmpty(text))
        return;

      selectionBuilder.AddTextBlock(text, new Rect(Utils.ZeroPoint, selectionBuilder.FragmentSizePx));
      selectionBuilder.AddHighlight(C1TextBlockRange.Full);
    }

    /// <summary>
    /// The layout is built at the fragment's pixel size, measured, and then adds the selection to
    /// the builder itself.
    /// </summary>
    void IC1TextFragment.SelectText(IC1TextSelectionBuilder selectionBuilder)
    {
      var tl = selectionBuilder.TextMeasurementContext.TextLayout;
      BuildTextLayout(selectionBuilder.TextMeasurementContext, tl, selectionBuilder.FragmentSizePx.Width, selectionBuilder.FragmentSizePx.Height, null, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, Document.MeasurementUnits);
      tl.MeasureAutoSize();
      tl.MeasureLayout();
      tl.BuildSelection(selectionBuilder);
    }
    #endregion

    public abstract string GetText();
    public abstract bool HasText();
  }
}
