using System;
using System.Linq;
using BELVIVAN.Document;

using C1.Report.Rendering;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Report.Rendering
{
  /// <summary>
  /// Represents a text brick in the report.
  /// </summary>
  internal class TextBrick : FieldBrickBase
  {
    protected const int c_flgMax           = 0x0010;

    /// <summary>
    /// Allows you to set the minimum amount of lines to split by.
    /// </summary>
    public int MinOrphanLines;

    private const int c_flgVSplitAsImage   = 0x0004;
    private const int c_flgHSplitAsImage   = 0x0008;

    /// <summary>
    /// Creates an instance of the <see cref="TextBrick"/> with the specified <see cref="FieldBase"/>.
    /// </summary>
    /// <param name="field">Specified <see cref="FieldBase"/>.</param>
    public TextBrick(FieldBase field)
      : base(field)
    {
    }

    /// <summary>
    /// Character ranges for the leading fragment (New) and the remaining fragment (Remaining). The
    /// indexes are absolute within the text, not relative to this fragment.
    /// </summary>
    public class SplitPosition : FieldSplitPositionBase
    {
      public int NewFirstCharIndex;
      public int NewLength;
      public int RemainingFirstCharIndex;
      public int RemainingLength;
    }

    /// <summary>
    /// Works out a content split. When splitting as an image, or when there is no text, only the
    /// pixel position is kept. Otherwise the text is laid out and the split snaps to a line
    /// boundary. Returns null when there are too few lines or the layout finds no valid break.
    /// </summary>
    private FieldSplitPositionBase FindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext, bool splitAsImage, Direction dir)
    {
      if (splitAsImage)
      {
        var res = new TextBrick.SplitPosition();
        res.ContentSplitPosition = splitPosition;
        return res;
      }
      
      RenderTextFragment text = RenderFragment;
      if (!text.HasText())
      {
        var res = new TextBrick.SplitPosition();
        res.ContentSplitPosition = splitPosition;
        return res;
      }

      using (C1DXTextMeasurementContext context = splitContext.Report.MeasureContext)
      {
        C1TextLayout layout = context.TextLayout;
        Double? w, h;
        // The layout is constrained only across the split direction. Width is fixed for vertical
        // splits and height for horizontal ones. The split position is converted to pixels along
        // the split axis.
        if (dir == Direction.V)
        {
          w = context.ToPixelsX(ClientWidth);
          h = null;
          splitPosition = context.ToPixelsY(splitPosition);
        }
        else
        {
          w = null;
          h = context.ToPixelsY(ClientHeight);
          splitPosition = context.ToPixelsX(splitPosition);
        }
        text.BuildTextLayout(context, layout, w, h, null, false);
        layout.MeasureAutoSize();
        text.VerticalLines = ((layout.LinesFlowDirection & FlowDirections.OnVerticalAxis) == 0);

        // Each side needs at least MinOrphanLines lines. Example: with MinOrphanLines set to 2,
        // fewer than 4 lines means the text cannot be split.
        if (layout.Lines.Count <= 0 || (layout.Lines.Count < MinOrphanLines * 2))
          return null;

        // there are lines in the text - get split info
        C1TextLayout.SplitPositionInfo sp;
        sp = default(C1TextLayout.SplitPositionInfo);
        if (!layout.GetSplitPosition(splitPosition, MinOrphanLines, out sp))
          return null;

        // split text
        var res = new TextBrick.SplitPosition();
        // Adds the fragment's own start so the indexes stay absolute across repeated splits.
        res.NewFirstCharIndex = sp.Before.FirstCharIndex + text.FirstCharIndex;
        res.NewLength = sp.Before.Length;
        res.RemainingFirstCharIndex = sp.After.FirstCharIndex + text.FirstCharIndex;
        res.RemainingLength = sp.After.Length;
        // A length of -1 means there is no line-based size, so the requested position is used as
        // it is.
        if (sp.Before.Length == -1)
        {
          res.ContentSplitPosition = dir == Direction.V ? context.FromPixelsY(splitPosition) : context.FromPixelsX(splitPosition);
        }
        else
        {
          if (dir == Direction.V)
            res.ContentSplitPosition = context.FromPixelsY(sp.Before.Size);
          else
            res.ContentSplitPosition = context.FromPixelsX(sp.Before.Size);
        }
        return res;
      }
    }

    /// <summary>
    /// Returns the leading fragment and trims this brick to the rest. An image split copies the
    /// full text range into both parts and shows them through content offsets instead.
    /// </summary>
    private FieldBrickBase SplitContent(FieldSplitPositionBase sp, bool splitAsImage, Direction dir)
    {
      var tsp = (TextBrick.SplitPosition)sp;

      var res = new TextBrick(Field);
      res.RenderObject = this.RenderObject;
      res.RenderFragment = (RenderTextFragment)RenderFragment.CreateSame();
      res.VerticalLines = VerticalLines;
      res.HSplitAsImage = HSplitAsImage;
      res.VSplitAsImage = VSplitAsImage;

      if (splitAsImage)
      {
        dir.Opposite.SetUseContentOffset(res, dir.Opposite.GetUseContentOffset(this));

        dir.SetUseContentOffset(res, true);
        dir.SetUseContentOffset(this, true);
        res.RenderFragment.FirstCharIndex = RenderFragment.FirstCharIndex;
        res.RenderFragment.Length = RenderFragment.Length;
      }
      else
      {
        dir.SetUseContentOffset(res, false);
        dir.SetUseContentOffset(this, false);
        res.RenderFragment.FirstCharIndex = tsp.NewFirstCharIndex;
        res.RenderFragment.Length = tsp.NewLength;
        RenderFragment.FirstCharIndex = tsp.RemainingFirstCharIndex;
        RenderFragment.Length = tsp.RemainingLength;
      }

      return res;
    }

    /// <inheritdoc />
    protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
    {
      return SplitContent(sp, VSplitAsImage, Direction.V);
    }

    /// <inheritdoc />
    protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
    {
      return FindSplitPositionContent(splitPosition, rsp, splitContext, VSplitAsImage, Direction.V);
    }

    /// <inheritdoc />
    protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
    {
      return SplitContent(sp, HSplitAsImage, Direction.H);
    }

    /// <inheritdoc />
    protected internal override FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
    {
      return FindSplitPositionContent(splitPosition, rsp, splitContext, HSplitAsImage, Direction.H);
    }

    /// <inheritdoc />
    public override BrickBase CreateSame()
    {
      return new TextBrick(Field);
    }

    /// <inheritdoc />
    public override void AssignFrom(BrickBase source)
    {
      base.AssignFrom(source);
      TextBrick b = source as TextBrick;

      if (b != null)
      {
        MinOrphanLines = b.MinOrphanLines;
      }
    }

    /// <summary>
    /// Indicates whether it is better to split the content vertically as image or as text.
    /// </summary>
    /// <param name="align">The alignment.</param>
    /// <param name="sizeAutoCalculated">Indicates  whether text height is auto-calculated by the engine.</param>
    /// <param name="writingMode">The layout direction of the text.</param>
    public void SetVSplitAsImage(FieldAlignEnum align, bool sizeAutoCalculated, WritingMode writingMode)
    {
      // Text that does not flow left to right and top to bottom is always split as an image.
      // Auto-sized text is split by lines. Otherwise top-aligned text is split by lines and any
      // other alignment as an image.
      if (writingMode != WritingMode.LeftToRightTopToBottom)
      {
        VSplitAsImage = true;
      }
      else if (sizeAutoCalculated)
      {
        VSplitAsImage = false;
      }
      else
      {
        VSplitAsImage = !(align == FieldAlignEnum.General || align == FieldAlignEnum.LeftTop || 
          align == FieldAlignEnum.CenterTop || align == FieldAlignEnum.RightTop);
      }
    }

    /// <summary>
    /// Indicates whether it is better to split the content horizontally as image or as text.
    /// </summary>
    /// <param name="align">The alignment.</param>
    /// <param name="sizeAutoCalculated">Indicates  whether text height is auto-calculated by the engine.</param>
    /// <param name="writingMode">The layout direction of the text.</param>
    public void SetHSplitAsImage(FieldAlignEnum align, bool sizeAutoCalculated, WritingMode writingMode)
    {
      // Standard horizontal text is always split as an image horizontally. For other writing
      // modes, auto-sized text is split by lines, and the alignment chooses otherwise.
      if (writingMode == WritingMode.LeftToRightTopToBottom)
      {
        HSplitAsImage = true;
      }
      else if (sizeAutoCalculated)
      {
        HSplitAsImage = false;
      }
      else
      {
        if (writingMode == WritingMode.RightToLeftTopToBottom)
          HSplitAsImage = (align == FieldAlignEnum.General || align == FieldAlignEnum.LeftTop ||
          align == FieldAlignEnum.CenterTop || align == FieldAlignEnum.RightTop);
        else
          HSplitAsImage = (align == FieldAlignEnum.LeftBottom || align == FieldAlignEnum.CenterBottom || align == FieldAlignEnum.RightBottom);
      }
    }


    /// <summary>
    /// Gets or sets the <see cref="RenderTextBase"/> associated with this brick.
    /// </summary>
    public new RenderTextBase RenderObject
    {
      get { return (RenderTextBase)base.RenderObject; }
      set { base.RenderObject = value; }
    }

    public new RenderTextFragment RenderFragment
    {
      get { return (RenderTextFragment)base.RenderFragment; }
      set { base.RenderFragment = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating that it is better to split the content vertically as image (only true if content height can change and text flow is standard).
    /// </summary>
    public bool VSplitAsImage
    {
      get { return GetFlag(c_flgVSplitAsImage); }
      set { SetFlag(c_flgVSplitAsImage, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating that it is better to split the content horizontally as image (only true if content width can change and text flow is standard).
    /// </summary>
    public bool HSplitAsImage
    {
      get { return GetFlag(c_flgHSplitAsImage); }
      set { SetFlag(c_flgHSplitAsImage, value); }
    }

    public Boolean? VerticalLines
    {
      get { return RenderFragment.VerticalLines; }
      set { RenderFragment.VerticalLines = value; }
    }
  }
}
