/*
 * Builds the text runs for table-of-contents entries and for vertically drawn text and paragraphs.
 * A table-of-contents fragment first lets its paragraph base add the entry text. It then may add a
 * right-aligned tab stop with the table's fill character, and append a delimiter plus the target's
 * page number. GetAdditionalHyperlinks and FindAdditionalHyperlink compute the same character
 * range that InternalBuildC1Text linked, so collected links and hit tests agree. The two vertical
 * fragments only switch the text object to vertical mode before handing over to their bases.
 */
using System.Collections.Generic;
using C1.FenleVel.Util;

namespace C1.FenleVel
{
  /// <summary>
  /// Represents a table of contents item fragment.
  /// </summary>
  public class RenderTocItemFragment : RenderParagraphFragment
  {
    internal RenderTocItemFragment() : base()
    {
    }
    internal RenderTocItemFragment(RenderObject ro) : base(ro)
    {
    }

    /// Gets a <see cref="RenderTocItem"/> associated with this object.
    public new RenderTocItem RenderObject
    {
      // The cast throws if the underlying render object is not a RenderTocItem.
      get { return (RenderTocItem)base.RenderObject; }
    }

    /// Gets an associated <see cref="RenderToc"/> object that this instance belongs to.
    public RenderToc RenderToc
    {
      // This can be null, so each flag property below checks it before reading table settings.
      get { return RenderObject.RenderToc; }
    }

    /// Determines whether to show page numbers or not.
    bool ShowPageNumbers
    {
      get
      {
        RenderToc renderToc = RenderToc;
        return renderToc != null && renderToc.ShowPageNumbers;
      }
    }

    /// Determines where page numbers should be located: at left or at right
    bool PageNumbersAtRight
    {
      get
      {
        RenderToc renderToc = RenderToc;
        // This is also false when page numbers are hidden, so no tab stop is added for an entry
        // without a number.
        return renderToc != null && renderToc.ShowPageNumbers && renderToc.PageNumbersAtRight;
      }
    }

    bool LinksOnPageNumbersOnly
    {
      get
      {
        var renderToc = RenderToc;
        return renderToc != null && renderToc.LinksOnPageNumbersOnly;
      }
    }

    //----------------------------------------------------------------------------

    string GetPageNumberDelimiter()
    {
      // Left-placed numbers follow the text after a space; right-placed ones follow a tab that the
      // right-aligned tab stop pushes to the edge. Both delimiters are one character long, which
      // the pos + 1 offsets rely on.
      if (!PageNumbersAtRight)
        return " ";
	  return "\t";
    }

    string GetPageNumberText()
    {
      // The page stays 0 when there is no hyperlink or target, or when GetPageNo returns 0, and is
      // then shown as "???"; a target on page 12 yields "12".
      int pageNo = 0;
      if (RenderObject.Hyperlink != null && RenderObject.Hyperlink.LinkTarget != null)
        pageNo = RenderObject.Hyperlink.LinkTarget.GetPageNo(Page, Document);

      return pageNo != 0 ? pageNo.ToString() : "???";
    }

    internal override void InternalBuildC1Text(C1TextBase c1Text, bool drawing)
    {
      base.InternalBuildC1Text(c1Text, drawing);

      if (PageNumbersAtRight)
      {
        double width;
        // During generation the tab stop comes from the resolved child width, or sits at 0 if the
        // ChildRight dimension is not yet resolved; otherwise it uses the fragment's InnerWidth.
        if (Document.BusyState == BusyStateEnum.Generating)
        {
          if (RenderObject.ResolvedInfo.HasDim(RefDim.ChildRight))
            width = RenderObject.ResolvedInfo.ChildWidth;
          else
            width = 0;
        }
        else
        {
          width = InnerWidth;
        }
        // RenderToc is not null here because PageNumbersAtRight is only true when it exists; the
        // number ends at the tab position and the gap is filled with FillChar.
        c1Text.TabPositions.Add(new C1TextBase.TabPosition(width, TabAlignmentEnum.Right, RenderToc.FillChar));
      }

      if (ShowPageNumbers)
      {
        // The delimiter is added without a link, so only the page number is clickable. This
        // matches the pos + 1 offset in GetAdditionalHyperlinks and FindAdditionalHyperlink.
        if (LinksOnPageNumbersOnly)
        {
          c1Text.AddText(Document, GetPageNumberDelimiter(), RenderObject.Style, null, int.MinValue, null, null, drawing);
          c1Text.AddText(Document, GetPageNumberText(), RenderObject.Style, null, int.MinValue, RenderObject.Hyperlink, RenderObject.Hyperlink != null ? RenderObject.Hyperlink.LinkTarget : null, drawing);
        }
        else
        {
          // Here the delimiter and number form one linked run, so the clickable range starts at
          // the delimiter.
          c1Text.AddText(Document, GetPageNumberDelimiter() + GetPageNumberText() ,
            RenderObject.Style, null, int.MinValue, RenderObject.Hyperlink, RenderObject.Hyperlink != null ? RenderObject.Hyperlink.LinkTarget : null, drawing);
        }
      }
    }

    //----------------------------------------------------------------------------

    internal override void GetAdditionalHyperlinks(C1HyperlinkInfoCollection hyperlinks, Dictionary<RenderFragment, C1TextBase> c1Texts, int pos)
    {
      // The range starts at pos, the delimiter's position. For page 12 with links on numbers only,
      // it covers pos + 1 for 2 characters; otherwise it covers pos for 3.
      if (ShowPageNumbers && RenderObject.Hyperlink != null)
      {
        // The target comes from GetLinkTarget(this), whereas InternalBuildC1Text passes
        // Hyperlink.LinkTarget directly.
        var linkTarget = RenderObject.GetLinkTarget(this);

        if (LinksOnPageNumbersOnly)
          AddHyperlinkInfo(hyperlinks, c1Texts, RenderObject.Hyperlink, linkTarget, pos + 1, GetPageNumberText().Length);
        else
          AddHyperlinkInfo(hyperlinks, c1Texts, RenderObject.Hyperlink, linkTarget, pos, (GetPageNumberDelimiter() + GetPageNumberText()).Length);
      }
    }

    internal override C1HyperlinkInfo FindAdditionalHyperlink(PointD pt, ref C1TextBase c1Text, int pos)
    {
      // These offsets and lengths must stay identical to GetAdditionalHyperlinks, or clicks would
      // hit a different span than the one reported.
      if (ShowPageNumbers && RenderObject.Hyperlink != null)
      {
        if (LinksOnPageNumbersOnly)
          return CheckHyperlink(pt, RenderObject.Hyperlink, pos + 1, GetPageNumberText().Length, ref c1Text);
        else
          return CheckHyperlink(pt, RenderObject.Hyperlink, pos, (GetPageNumberDelimiter() + GetPageNumberText()).Length, ref c1Text);
      }

      // An entry without page numbers or without a hyperlink has no extra link area.
      return null;
    }

  }

  //----------------------------------------------------------------------------

  /// <summary>
  /// Represents a vertical text fragment.
  /// </summary>
  public class RenderVerticalTextFragment : RenderTextFragment
  {
    internal RenderVerticalTextFragment() : base()
    {
    }
    internal RenderVerticalTextFragment(RenderObject ro) : base(ro)
    {
    }

    /// Gets a <see cref="RenderVerticalText"/> associated with this object.
    public new RenderVerticalText RenderObject
    {
      get { return (RenderVerticalText)base.RenderObject; }
    }

    internal override void InternalBuildC1Text(C1TextBase c1Text, bool drawing)
    {
      // The flag is set before the base builds the runs, so the whole text is laid out vertically.
      c1Text.VerticalText = true;
      base.InternalBuildC1Text(c1Text, drawing);
    }
  }

  //----------------------------------------------------------------------------

  /// <summary>
  /// Represents a vertical paragraph fragment
  /// </summary>
  public class RenderVerticalParagraphFragment : RenderParagraphFragment
  {
    internal RenderVerticalParagraphFragment() : base()
    {
    }
    internal RenderVerticalParagraphFragment(RenderObject ro) : base(ro)
    {
    }

    /// Gets a <see cref="RenderVerticalParagraph"/> associated with this object.
    public new RenderVerticalParagraph RenderObject
    {
      get { return (RenderVerticalParagraph)base.RenderObject; }
    }

    internal override void InternalBuildC1Text(C1TextBase c1Text, bool drawing)
    {
      // As with the vertical text fragment, the flag must be in place before the base paragraph
      // adds its runs.
      c1Text.VerticalText = true;
      base.InternalBuildC1Text(c1Text, drawing);
    }
  }
}
