/*
 * Lays out a render object's text with C1TextLayout and uses that same layout for drawing, hit
 * testing, caret positions, word and range selection, and text search; RenderValueFragment
 * supplies the text and its single format from a RenderValue. Each operation calls BuildTextLayout
 * with the fragment's content size in pixels, then MeasureAutoSize and MeasureLayout, before it
 * queries the layout, so the layout held by the context is rebuilt every time. Positions are
 * wrapped in C1TextFragmentTextPosition and converted back to document units at page coordinates.
 * DocumentRange and FoundPosition pair two such positions into a range within one fragment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.Interop;
using C1.Win.Document.Util;

namespace C1.Win.Document
{
  /// <summary>
  /// A caret position inside one text fragment: the layout's text position, the hit length, the
  /// page coordinates, and whether the hit fell on the trailing side.
  /// </summary>
  internal class C1TextFragmentTextPosition : C1DocumentTextPosition
  {
    IC1TextFragment  _textFragment;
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

    public override bool Equals(object obj)
    {
      C1TextFragmentTextPosition tp = obj as C1TextFragmentTextPosition;
      if (tp == null)
      {
        return false;
      }

      // Equality ignores the page coordinates, so hits on the same character and side compare
      // equal even when they are measured at different points.
      return
        _textFragment == tp._textFragment &&
        _textPosition == tp._textPosition &&
        _length == tp._length &&
        _isTrailing == tp._isTrailing;
    }

    public override int GetHashCode()
    {
      // Combines the same fields that Equals uses; page coordinates are left out for the same
      // reason.
      return
        _textFragment.GetHashCode() ^ _textPosition ^
        _length ^ (_isTrailing ? 1 : 0);
    }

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

    public int TextIndex
    {
      // A leading hit gives the start index and a trailing hit gives the index just past the hit;
      // for example, position 4 with length 1 on the trailing side gives 5. Ranges are built from
      // these indexes.
      get { return _isTrailing ? _textPosition + _length : _textPosition; }
    }

    public override C1CaretCoords PageCoords
    {
      get { return _pageCoords; }
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract partial class RenderTextFragment : RenderFragment, IC1TextFragment
  {
    private const int c_DefFirstCharIndex = 0;
    private const int c_DefLength = -1;
    
    /// <summary>
    /// Flag bits are stored through the base GetFlag and SetFlag; c_flgMax is protected and gives
    /// derived classes the highest bit used here.
    /// </summary>
    private const int c_flgNewParagraph = 0x10;
    private const int c_flgJustifyLastLine = 0x20;
    private const int c_flgVerticalLines = 0x40;
    private const int c_flgVerticalLinesSpecified = 0x80;
    protected const int c_flgMax = 0x80;

    private int _firstCharIndex;
    /// <summary>
    /// The default is -1; RenderValueFragment.GetText treats any negative length as running to the
    /// end of the text.
    /// </summary>
    private int _length = c_DefLength;

    protected abstract void InternalBuildTextLayout(C1TextLayout tl);
    protected abstract void CalcHitTest(HitTestInfo hti, C1TextLayout.HitTestInfo tlht);
    public abstract string GetText();
    public abstract bool HasText();

    

    public RenderTextFragment(RenderTextBase renderObject)
      : base(renderObject)
    {
      // A new fragment starts a paragraph by default; BuildTextLayout passes this flag on to the
      // layout.
      NewParagraph = true;
    }

    /// <summary>
    /// Hit-tests the text only when the fragment has text and the point lies in both the clip
    /// rectangle and the offset content bounds; in every other case the base hit test runs. Inside,
    /// the layout is rebuilt at the content size in pixels and is hit with the point measured from
    /// the content's top-left pixel corner.
    /// </summary>
    protected internal override void CalcHitTest(IC1TextMeasurementContext tmc, HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
    {
      if (HasText())
      {
        Rect cb = GetContentBounds();
        cb.X += xOffs;
        cb.Y += yOffs;
        Rect r = clipRectPage;
        r.Intersect(cb);
        if (r.Contains(ptPage))
        {
          UnitTypeEnum mu = Document.MeasurementUnits;
          Rect rt = tmc.ToPixels(cb, mu);
          Point pt = tmc.ToPixels(ptPage, mu);

          C1TextLayout tl = tmc.TextLayout;
          BuildTextLayout(tmc, tl, rt.Width, rt.Height, null, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, mu);
          tl.MeasureAutoSize();
          tl.MeasureLayout();
          C1TextLayout.HitTestInfo htl = tl.HitTest(pt.X - rt.X, pt.Y - rt.Y);
          hti.IsInsideText = htl.IsInside;
          // The layout returns caret coordinates in pixels relative to the content box; converting
          // them to document units and adding the shifted content origin gives page coordinates.
          C1CaretCoords cc = tmc.FromPixels(htl.CaretCoords, mu);
          cc.Offset(cb.X, cb.Y);
          hti.TextPosition = new C1TextFragmentTextPosition(this, htl.TextPosition, htl.Length, cc, htl.IsTrailingHit);
          hti.Hyperlink = this.RenderObject.Hyperlink;
          hti.Fragment = this;

          // Derived classes add detail only for hits that land on the text itself.
          if (hti.IsInsideText)
          {
            this.CalcHitTest(hti, htl);
          }
          // Returning here keeps the base hit test from overwriting the filled result.
          return;
        }
      }
      base.CalcHitTest(tmc, hti, ptPage, clipRectPage, xOffs, yOffs);
    }
    
    protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
    {
      // Nothing is laid out when the content box is empty or there is no text; otherwise the
      // layout is drawn at the content box's top-left pixel corner.
      if (fdp.ContentBoundsPx.IsEmpty || !HasText())
        return;
      C1TextLayout tl = graphics.TextLayout;
      
      BuildTextLayout(graphics, tl, fdp.ContentBoundsPx.Width, fdp.ContentBoundsPx.Height, fdp.HighlightingManager, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, Document.MeasurementUnits);
      tl.MeasureAutoSize();
      tl.MeasureLayout();
      tl.Draw(graphics, fdp.ContentBoundsPx.Left, fdp.ContentBoundsPx.Top);
    }

    /// <summary>
    /// Resets the shared layout, copies the fragment flags and style settings into it, and then
    /// lets the derived class add the text runs. Clear must come first because the layout object
    /// belongs to the graphics or measurement context and is reused from call to call. A null
    /// highlighting manager means no highlight.
    /// </summary>
    public void BuildTextLayout(IC1TextMeasurementContext tmc, C1TextLayout tl, double? widthPx, double? heightPx, IC1HighlightingManager hm, bool gdiCompatible, UnitTypeEnum du)
    {
      tl.Clear();
      tl.MaxWidth = widthPx;
      tl.MaxHeight = heightPx;
      tl.GdiCompatible = gdiCompatible;
      tl.Highlight = hm == null ? null : hm.GetFragmentHighlight(this);
      tl.VerticalLines = VerticalLines;
      Style s = RenderObject.Style;
      tl.WordWrap = s.WordWrap;
      tl.RightToLeft = s.RightToLeft;
      tl.NewParagraph = NewParagraph;
      tl.JustifyLastLine = JustifyLastLine;
      tl.LinesAlign = s.TextAlignVert;
      // The style stores line spacing as a percentage, so 150 becomes 1.5.
      tl.LineSpacing = ((double)s.LineSpacing) / 100.0;
      tl.TextAlign = s.TextAlignHorz;
      tl.TextAngle = s.Rotation;
      // The text indent is converted from document units to pixels along X.
      tl.TextIndent = tmc.ToPixelsX(s.TextIndent, du);
      tl.WritingMode = s.WritingMode;
      // Adds the style's TextAngle to the Rotation set above, so a rotation of 90 with a text
      // angle of 15 gives 105.
      tl.TextAngle += s.TextAngle;
      tl.TextFitMode = s.TextFitMode;
      
      InternalBuildTextLayout(tl);
    }

    #region ** class FoundPosition

    /// <summary>
    /// A search hit given by its start and end positions in one fragment. The range runs from the
    /// start's TextIndex to the end's: a match of length 3 at 10 has a leading start at 10 and a
    /// trailing end at 12, so it covers index 10 with length 3.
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

        _range = new C1TextBlockRange(new C1TextRange(_start.TextIndex, _end.TextIndex - _start.TextIndex));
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

      public override object GetFragmentRange(RenderFragment fragment)
      {
        // Only the fragment that holds the match gets a range; every other fragment gets null.
        if (_start.TextFragment != fragment)
        {
          return null;
        }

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
    /// A selection between two positions in the same text fragment; Create orders the start and end
    /// by text index.
    /// </summary>
    private class DocumentRange : C1DocumentRange
    {
      RenderTextFragment _fragment;
      C1TextBlockRange _range;
      C1TextFragmentTextPosition _startPosition;
      C1TextFragmentTextPosition _endPosition;

      private DocumentRange() { }

      public override object GetFragmentRange(RenderFragment fragment)
      {
        if (_fragment != fragment)
        {
          return null;
        }

        return _range;
      }

      public override string GetText()
      {
        // Cuts the selected text from the fragment's current text using the single range that
        // Create stores.
        return _fragment.GetText().Substring(_range[0].StartPosition, _range[0].Length);
      }

      public override void GetPositions(out C1DocumentTextPosition start, out C1DocumentTextPosition end)
      {
        start = _startPosition;
        end = _endPosition;
      }

      public static DocumentRange Create(C1TextFragmentTextPosition sp, C1TextFragmentTextPosition ep)
      {
        // Orders the two positions so the range length is never negative; for example, indexes 8
        // and 3 give start 3 with length 5. Equal indexes take the else branch and give an empty
        // range.
        int p1 = sp.TextIndex;
        int p2 = ep.TextIndex;

        DocumentRange dr = new DocumentRange();
        dr._fragment = (RenderTextFragment)sp.RenderFragment;
        if (p1 < p2)
        {
          dr._startPosition = sp;
          dr._endPosition = ep;
          dr._range = new C1TextBlockRange(new C1TextRange(p1, p2 - p1));
        }
        else
        {
          dr._startPosition = ep;
          dr._endPosition = sp;
          dr._range = new C1TextBlockRange(new C1TextRange(p2, p1 - p2));
        }

        return dr;
      }
    }
    #endregion

    #region ** auxiliary properties
    public new RenderTextBase RenderObject
    {
      get { return (RenderTextBase) base.RenderObject; }
    }

    public bool NewParagraph
    {
      get { return GetFlag(c_flgNewParagraph); }
      set {  SetFlag(c_flgNewParagraph, value); }
    }

    public bool JustifyLastLine
    {
      get { return GetFlag(c_flgJustifyLastLine); }
      set { SetFlag(c_flgJustifyLastLine, value); }
    }

    public bool? VerticalLines
    {
      // A three-state value packed into two bits: the specified bit says whether a value exists
      // and the other bit holds it. Setting null clears only the specified bit, so the old value
      // bit stays but the getter ignores it.
      get { return GetFlag(c_flgVerticalLinesSpecified) ? GetFlag(c_flgVerticalLines) : (bool?) null; }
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
      // Together with Length, this marks the slice of the render object's text that GetText
      // returns.
      get { return _firstCharIndex; }
      set { _firstCharIndex = value; }
    }

    public int Length
    {
      get { return _length; }
      set { _length = value; }
    }
    #endregion

    #region IC1TextFragment Members

    RenderFragment IC1TextFragment.Fragment
    {
      get { return this; }
    }

    bool IC1TextFragment.HasText(IC1TextMeasurementContext tmc)
    {
      return HasText();
    }

    C1DocumentRange IC1TextFragment.GetDocumentRange(C1DocumentTextPosition start, C1DocumentTextPosition end, IC1TextMeasurementContext tmc)
    {
      C1TextFragmentTextPosition sp = start as C1TextFragmentTextPosition;
      C1TextFragmentTextPosition ep = end as C1TextFragmentTextPosition;

      // Returns null unless both positions are text positions from the same RenderTextFragment.
      if (sp == null ||
        ep == null ||
        sp.RenderFragment != ep.RenderFragment ||
        !(sp.RenderFragment is RenderTextFragment))
      {
        return null;
      }

      return DocumentRange.Create(sp, ep);
    }

    C1DocumentRange IC1TextFragment.GetWordDocumentRange(C1DocumentTextPosition position, IC1TextMeasurementContext tmc)
    {
      // Finds the word around the position in GetText's text, then lays out the text to get the
      // caret coordinates of the word's first and last characters at page coordinates. A word
      // length of 0 or less means there is no word.
      C1TextFragmentTextPosition sp = position as C1TextFragmentTextPosition;
      if (sp == null ||
          sp.RenderFragment != this)
      {
        return null;
      }

      int index, length;
      Utils.GetWord(GetText(), sp.TextPosition, out index, out length);
      if (length <= 0)
      {
        return null;
      }

      Rect cb = GetContentBounds();
      UnitTypeEnum mu = Document.MeasurementUnits;
      Rect rt = tmc.ToPixels(cb, mu);

      C1TextLayout tl = tmc.TextLayout;
      BuildTextLayout(tmc, tl, rt.Width, rt.Height, null, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, mu);
      tl.MeasureAutoSize();
      tl.MeasureLayout();

      Point po = GetTopLeftChildrenOffsetRelativeToPage();
      C1CaretCoords cc = tmc.FromPixels(tl.GetCaretCoords(index, false), mu);
      cc.Offset(po.X, po.Y);
      // The end caret is the trailing edge of the last character, at index + length - 1, so its
      // TextIndex is index + length.
      C1CaretCoords ce = tmc.FromPixels(tl.GetCaretCoords(index + length - 1, true), mu);
      ce.Offset(po.X, po.Y);

      return DocumentRange.Create(new C1TextFragmentTextPosition(this, index, 1, cc, false), new C1TextFragmentTextPosition(this, index + length - 1, 1, ce, true));
    }

    void IC1TextFragment.SelectAllText(IC1TextSelectionBuilder selectionBuilder)
    {
      // Selecting everything needs no layout: the whole text is added as one block over the
      // fragment's full pixel size and then fully highlighted.
      string text = GetText();
      if (string.IsNullOrEmpty(text))
      {
        return;
      }

      selectionBuilder.AddTextBlock(text, new Rect(Utils.ZeroPoint, selectionBuilder.FragmentSizePx));
      selectionBuilder.AddHighlight(C1TextBlockRange.Full);
    }

    void IC1TextFragment.SelectText(IC1TextSelectionBuilder selectionBuilder)
    {
      // Rebuilds the layout at the fragment's pixel size and lets it emit the selection blocks.
      C1TextLayout tl = selectionBuilder.TextMeasurementContext.TextLayout;
      BuildTextLayout(selectionBuilder.TextMeasurementContext, tl, selectionBuilder.FragmentSizePx.Width, selectionBuilder.FragmentSizePx.Height, null, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, Document.MeasurementUnits);
      tl.MeasureAutoSize();
      tl.MeasureLayout();
      tl.BuildSelection(selectionBuilder);
    }

   

    public C1DocumentTextPosition GetNearestTextPosition(IC1TextMeasurementContext tmc, Point ptPage, double xOffs, double yOffs)
    {
      // Unlike CalcHitTest, this returns a position for a point inside or outside the text, and it
      // picks the caret before or after the hit by the trailing flag. It returns null when there
      // is no text or the content box has zero size.
      if (!HasText())
      {
        return null;
      }
      Rect cb = GetContentBounds();
      if (cb.Width <= 0 || cb.Height <= 0)
      {
        return null;
      }
      cb.X += xOffs;
      cb.Y += yOffs;

      UnitTypeEnum mu = Document.MeasurementUnits;
      Rect rt = tmc.ToPixels(cb, mu);
      Point pt = tmc.ToPixels(ptPage, mu);

      C1TextLayout tl = tmc.TextLayout;
      BuildTextLayout(tmc, tl, rt.Width, rt.Height, null, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, mu);
      tl.MeasureAutoSize();
      tl.MeasureLayout();
      C1TextLayout.HitTestInfo htl = tl.HitTest(pt.X - rt.X, pt.Y - rt.Y);
      C1CaretCoords cc = tmc.FromPixels(htl.IsTrailingHit ? htl.CaretCoordsAfter : htl.CaretCoordsBefore, mu);
      cc.Offset(cb.X, cb.Y);
      
      return new C1TextFragmentTextPosition(this, htl.TextPosition, htl.Length, cc, htl.IsTrailingHit);
    }

    public object FindText(IC1TextMeasurementContext tmc, C1FindTextParams findTextParams, FindTextCallback callback)
    {
      // Finds every occurrence of the search text in GetText's text and reports each one to the
      // callback with its page positions and surrounding text. It returns all matches as one block
      // range, or null when there are none. The layout is built only after a match is found.
      string text = GetText();
      if (string.IsNullOrEmpty(text))
      {
        return null;
      }
      IList<int> indexes = Utils.FindTextInstances(findTextParams.Text, text, 0, text.Length, int.MaxValue, true, findTextParams.MatchCase, findTextParams.WholeWord);
      if (indexes == null || indexes.Count <= 0)
      {
        return null;
      }
      Rect cb = GetContentBounds();
      UnitTypeEnum mu = Document.MeasurementUnits;
      Rect rt = tmc.ToPixels(cb, mu);

      C1TextLayout tl = tmc.TextLayout;
      BuildTextLayout(tmc, tl, rt.Width, rt.Height, null, Document.CompatibilityOptions.UseGdiCompatibleTextLayout, mu);
      tl.MeasureAutoSize();
      tl.MeasureLayout();
      Point po = GetTopLeftChildrenOffsetRelativeToPage();

      C1TextRange[] ranges = new C1TextRange[indexes.Count];

      for (int i = 0; i < indexes.Count; i++)
      {
        int index = indexes[i];
        // Each range covers the match length from its start index; for example, "abc" found at 7
        // gives (7, 3).
        ranges[i] = new C1TextRange(index, findTextParams.Text.Length);
        C1CaretCoords c1 = tl.GetCaretCoords(index, false);
        c1 = tmc.FromPixels(c1, mu);
        c1.Offset(po.X, po.Y);
        C1CaretCoords c2 = tl.GetCaretCoords(index + findTextParams.Text.Length - 1, true);
        c2 = tmc.FromPixels(c2, mu);
        c2.Offset(po.X, po.Y);
        string nearText;
        int posInNearText;
        // Gets the surrounding text for display, with the match's offset inside it.
        Utils.GetNearText(text, index, findTextParams.Text.Length, out nearText, out posInNearText);

        C1FoundPosition fp = new FoundPosition(new C1TextFragmentTextPosition(this, index, 1, c1, false), new C1TextFragmentTextPosition(this, index + findTextParams.Text.Length - 1, 1, c2, true), nearText, posInNearText);
        callback(fp);
      }

      return new C1TextBlockRange(ranges);
    }

    public override void AssignFrom(RenderFragment source)
    {
      // After the base copy, carries over the slice bounds so that a duplicate fragment shows the
      // same characters.
      base.AssignFrom(source);
      RenderTextFragment s = source as RenderTextFragment;
      if (s != null)
      {
        _firstCharIndex = s._firstCharIndex;
        _length = s._length;
      }
    }
    #endregion
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  public partial class RenderValueFragment : RenderTextFragment
  {
    #region ** constructors & destructor


    public RenderValueFragment(RenderValue renderObject)
      : base(renderObject)
    { }

    #endregion

    /// <summary>
    /// Value fragments add nothing to the hit-test result beyond what the base method fills in.
    /// </summary>
    protected override void CalcHitTest(HitTestInfo hti, C1TextLayout.HitTestInfo tlht)
    {

    }

    protected override void InternalBuildTextLayout(C1TextLayout tl)
    {
      // Adds the fragment's text as a single run formatted from the style on a transparent
      // background; empty text adds no run.
      string text = GetText();
      if (string.IsNullOrEmpty(text))
      {
        return;
      }

      C1TextFormat tf = new C1TextFormat();
      tf.BackColor = C1Colors.Transparent;
      Style s = RenderObject.Style;
      tf.Culture = s.Culture;
      tf.FontName = s.FontName;
      tf.FontSize = s.FontSize;
      tf.FontStretch = s.FontStretch;
      tf.FontStyle = s.FontStyle;
      tf.FontWeight = s.FontWeight;
      tf.ForeColor = s.ForeColor;
      tf.TextDecoration = s.TextDecoration;
     
      tl.AddText(text, tf);
    }

    public override bool HasText()
    {
      // Text exists only when Length is not 0, the object's text is non-empty and the slice starts
      // inside it; for example, "abc" with FirstCharIndex 3 has no text.
      return Length != 0 && !string.IsNullOrEmpty(RenderObject.Text) && FirstCharIndex < RenderObject.Text.Length;
    }

    // auxiliary properties
    public new RenderValue RenderObject
    {
      get { return (RenderValue) base.RenderObject; }
    }

    #region ** overrides
    public override RenderFragment CreateSame()
    {
      return new RenderValueFragment(RenderObject);
    }

    public override string GetText()
    {
      if (!HasText())
      {
        return string.Empty;
      }

      // A negative Length, such as the default -1, takes everything from FirstCharIndex onward;
      // otherwise exactly Length characters are taken, so "hello" with 1 and 3 gives "ell".
      return Length < 0 ?
        RenderObject.Text.Substring(FirstCharIndex) :
        RenderObject.Text.Substring(FirstCharIndex, Length);
    }

    #endregion
  }
}
