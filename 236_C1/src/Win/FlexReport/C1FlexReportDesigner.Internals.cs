/*
 * Internal helpers of the report designer: keyboard navigation between bands and bricks through
 * the selector, brick lookup and in-place field editing, conversion between band, absolute and
 * client coordinates, edge scrolling, hit-testing of move and resize handles, and temporary dummy
 * bricks. Vertical positions come from summing each band's caption-plus-body height scaled by
 * ZoomFactor and adding the scroll offset _tlOffset. Visibility tests, coordinate conversion and
 * drawing share this scheme and must stay consistent with each other. DrawContent paints the
 * design surface in layered passes, each walking the bands through DrawBandsLoop with a running
 * vertical offset. The Direct2D resources required by IRenderResourcesProvider are exposed from
 * the base control and from private fields.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.WIC;
using C1.Win.FlexReport.Design;
using C1.Win.FlexReport.FlexDesigner;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.FlexReport
{
  /// <summary>
  /// Direct2D report designer control.
  /// </summary>
  public partial class C1FlexReportDesigner : DxControlBase, IRenderResourcesProvider
  {
    #region private members
    // select next (forward) or previous band or brick
    private bool SelectNextInternal(bool forward, out int bandIdx, out bool collapsed)
    {
      // Stays false unless a band or brick, rather than a section, ends up selected.
      collapsed = false;
      int brickIdx;
      _selector.PrimarySelection.FindBandBrick(this, out bandIdx, out brickIdx);
      // Navigation works in section mode when sections are selected and the primary selection maps
      // to no band or to a band whose Id is itself a selected section.
      bool primaryIsSection = _selector.SelectedSectionsCount > 0 && (bandIdx < 0 || _selector.IsSectionSelected(_bands[bandIdx].Id));
      // If the primary selection resolves to no band while sections are selected, navigation
      // starts from the first selected section instead.
      if (bandIdx < 0 && primaryIsSection)
      {
        _selector.SelectedSections.First().FindBandBrick(this, out bandIdx, out brickIdx);
      }
      // The starting indices are kept so the return value can report whether navigation actually
      // moved.
      int bInitial = bandIdx;
      int biInitial = brickIdx;

      // MoveForward and MoveBack update both indices in place and may also switch
      // primaryIsSection.
      if (forward)
      {
        MoveForward(ref bandIdx, ref brickIdx, ref primaryIsSection);
      }
      else
      {
        MoveBack(ref bandIdx, ref brickIdx, ref primaryIsSection);
      }

      var bbId = BBId.FromBandBrick(this, bandIdx, brickIdx);
      // A zero id means navigation ran past anything selectable, so the selection is emptied
      // rather than left on the old item.
      if (bbId.IsZero)
      {
        _selector.Clear();
      }
      else
      {
        if (primaryIsSection)
        {
          _selector.SelectSection(bbId, allowMultiple: true);
        }
        else
        {
          _selector.SelectBb(BBId.FromBandBrick(this, bandIdx, brickIdx), allowMultiple: true);
          // Collapsed is reported only for band or brick selection, read from the band that now
          // holds the selection.
          collapsed = _bands[bandIdx].Collapsed;
        }
      }
      // Returns false when both indices are unchanged, for example when moving forward from an
      // item that MoveForward leaves in place.
      return bInitial != bandIdx || !(biInitial == brickIdx);
    }

    private void SelectFirstBand()
    {
      // With no bands nothing is selected; the same guard applies in SelectLastBand.
      if (_bands.Count > 0)
      {
        _selector.SelectBb(_bands[0].Id, allowMultiple: true);
      }
    }

    private void SelectLastBand()
    {
      if (_bands.Count > 0)
      {
        _selector.SelectBb(_bands.Last().Id, allowMultiple: true);
      }
    }
    #endregion

    #region internals
    // mapping visual report objects to their designers
    internal Dictionary<VisualReportObject, VisualObjectDesigner> ObjectDesigners => _objectDesigners;

    /// <summary>
    /// Linear scan over every band in display order; returns the first brick whose model field
    /// wraps the given field, or null when no band contains it.
    /// </summary>
    internal Brick FindBrick(FieldBase field)
    {
      foreach (Band b in _bands)
      {
        Brick result = b.Bricks.Find(b_ => b_.Field.Field == field);
        if (result != null)
        {
          return result;
        }
      }
      return null;
    }

    internal Grid Grid => _grid;

    internal void StartEditingField()
    {
      // The null character means no initial keystroke is passed to the editor.
      StartEditingField('\0');
    }

    // check if specified brick contains paragraph field
    private bool IsParagraph(BBId id)
    {
      int bandIdx;
      int brickIdx;
      if (!id.FindBandBrick(this, out bandIdx, out brickIdx))
      {
        return false;
      }
      // The brick's field is cast to ModelField, so this assumes every brick found here carries a
      // ModelField.
      return ((ModelField)Bands[bandIdx].Bricks[brickIdx].Field).Designer is ParagraphFieldDesigner;
    }

    internal void StartEditingField(char key)
    {
      // Only a brick can be edited in place; a band or section primary selection is ignored.
      if (_selector.PrimarySelection.IsBrick)
      {
        if (_tooltipService != null)
        {
          // Any visible tooltip is cleared first so it does not overlap the editor.
          _tooltipService.ClearToolTip(this);
        }
        // Paragraph fields get their own editor; every other field uses the general field editor.
        if (IsParagraph(_selector.PrimarySelection))
        {
          _paragraphFieldEditor.StartEditing(_selector.PrimarySelection, key);
        }
        else
        {
          _fieldEditor.StartEditing(_selector.PrimarySelection, key);
        }
      }
    }

    internal float GetMaxWidth()
    {
      if (Report != null)
      {
        var layout = Report.Layout;
        // Layout width is in twips and covers one column, so it is multiplied by the column count,
        // converted to DIPs and then zoomed; with two columns the result doubles. Without a report
        // the width is 0.
        return DesignerUtil.TwipsToDips(layout.Width * layout.Columns) * ZoomFactor;
      }
      return 0f;
    }

    internal float GetBandsHeight(int count = -1)
    {
      // -1 means all bands. Summing the first count bands gives the top of band count relative to
      // the content start; with total heights 20, 30 and 40, GetBandsHeight(2) is 50.
      if (count == -1)
      {
        count = _bands.Count;
      }
      return
        _bands.Take(count).Aggregate(0f, ((s, b) => s += b.GetTotalHeight(ZoomFactor)));
    }

    internal float GetBandsBodyHeight(int count = -1)
    {
      if (count == -1)
      {
        count = _bands.Count;
      }
      // Same as GetBandsHeight but excludes captions, so it measures only report space and feeds
      // the vertical ruler.
      return
        _bands.Take(count).Aggregate(0f, ((s, b) => s += b.BodyHeight * ZoomFactor));
    }
    
    internal bool IsBandVisible(int index)
    {
      // Out-of-range indices are treated as not visible instead of throwing.
      if (index < 0 || index >= _bands.Count)
      {
        return false;
      }
      // test if in visibile y extent
      float topY = GetBandsHeight(index);
      // The visible absolute range is from -_tlOffset.Y to ContentRect.Height - _tlOffset.Y; with
      // _tlOffset.Y = -100 and height 300 it spans 100 to 400, so a band whose top is 410 is
      // hidden.
      if (topY > ContentRect.Height - _tlOffset.Y)
      {
        return false;
      }
      var bandBottom = topY + _bands[index].GetTotalHeight(ZoomFactor);
      // check if not scrolled up off visible region
      if (bandBottom <= -_tlOffset.Y)
      {
        return false;
      }
      return true;
    }

    public float GetBandStartVertRulerMeasurement(int bandIdx)
    {
      // Returns the ruler value at the top of the band's body. None keeps counting from the first
      // band; Section restarts at the band returned by GetSectionBandIdx; SubSection and unknown
      // modes restart at 0 for every band.
      switch (VerticalRulerResetMode)
      {
        case VerticalRulerResetMode.None:
          return GetBandsBodyHeight(bandIdx);
        case VerticalRulerResetMode.Section:
          {
            int sectionBandIdx = _bands[bandIdx].GetSectionBandIdx(this);
            if (sectionBandIdx == bandIdx)
            {
              return 0;
            }
            else
            {
              // Example: body heights 100, 50 and 70 with the section starting at band 0 give 150
              // - 0 = 150 for band 2.
              return GetBandsBodyHeight(bandIdx) - GetBandsBodyHeight(sectionBandIdx);
            }
          }
        case VerticalRulerResetMode.SubSection:
          {
            return 0;
          }
        default:
          return 0;
      }
    }

    internal Point2F ClientToAbs(int clientX, int clientY)
    {
      // Only the scroll offset is removed here; ContentRect's origin is not subtracted, unlike
      // BandPointToClient, which adds it.
      float clientRelX = clientX - _tlOffset.X;
      float clientRelY = clientY - _tlOffset.Y;
      return new Point2F(clientRelX, clientRelY);
    }

    internal SelectionHelper Selector => _selector;

    internal List<Band> Bands => _bands;

    internal Point2F BandPointToClient(BandPoint bp)
    {
      // An invalid band index yields Point2F.Empty rather than an exception.
      if (bp.BandIndex < 0 || bp.BandIndex >= _bands.Count)
      {
        return Point2F.Empty;
      }
      float x = ContentRect.X + _tlOffset.X + bp.Point.X * ZoomFactor;
      var bandHeight = GetBandsHeight(bp.BandIndex);
      // The band point is unzoomed and relative to the band body, so the result stacks the content
      // top, the scroll offset, the heights of all earlier bands, this band's caption height and
      // the zoomed point.
      float y = ContentRect.Y + _tlOffset.Y + bandHeight + _bands[bp.BandIndex].CaptionHeight + bp.Point.Y * ZoomFactor;
      return new Point2F(x, y);
    }

    internal bool ScrollIfNearEdge(int x, int y)
    {
      var scrollInc = new Size(0, 0);
      // An 8-pixel margin inside the content rectangle triggers scrolling, by the distance the
      // point lies inside that margin; with Left 0 and x 3 the width increment is +5, and past the
      // right margin it is negative.
      if (x < ContentRect.Left + 8)
      {
        scrollInc.Width = ContentRect.Left + 8 - x;
      }
      else if (x > ContentRect.Right - 8)
      {
        scrollInc.Width = ContentRect.Right - 8 - x;
      }

      if (y < ContentRect.Top + 8)
      {
        scrollInc.Height = ContentRect.Top + 8 - y;
      }
      else if (y > ContentRect.Bottom - 8)
      {
        scrollInc.Height = ContentRect.Bottom - 8 - y;
      }
      // Scroll is called only when some increment is non-zero; otherwise the method returns false
      // without scrolling.
      return (scrollInc.Width != 0 || scrollInc.Height != 0) && Scroll(scrollInc.Width, scrollInc.Height);
    }

    internal bool ScrollToBB(BBId id)
    {
      int bandIdx;
      int brickIdx;
      if (!id.FindBandBrick(this, out bandIdx, out brickIdx))
      {
        return false;
      }
      // Horizontal scrolling is needed unless the rect starts inside the left edge and either fits
      // on the right or is at least as wide as the content, in which case showing its left edge is
      // enough; scrollV applies the same rule vertically.
      Func<RectF, bool> scrollH = r_ => (r_.Left >= ContentRect.Left && (r_.Right <= ContentRect.Right || r_.Width >= ContentRect.Width)) == false;
      Func<RectF, bool> scrollV = r_ => (r_.Top >= ContentRect.Top && (r_.Bottom <= ContentRect.Bottom || r_.Height >= ContentRect.Height)) == false;
      // An off-screen left edge is brought in with a 32-pixel margin; otherwise the right edge is
      // placed 32 pixels inside. The vertical delta uses a 16-pixel margin.
      Func<RectF, float> calcScrollDeltaH = r_ => r_.Left < ContentRect.Left ? ContentRect.Left - r_.Left + 32 : ContentRect.Right - (r_.Left + r_.Width) - 32;
      Func<RectF, float> calcScrollDeltaV = r_ => r_.Top < ContentRect.Top ? ContentRect.Top - r_.Top + 16 : ContentRect.Bottom - (r_.Top + r_.Height) - 16;
      float h = 0f;
      float v = 0f;
      if (id.IsBrick)
      {
        var r = BrickToClient(bandIdx, brickIdx);
        // A brick that is already fully visible causes no scrolling and returns false.
        if (ContentRect.Contains(r.Round()))
        {
          return false;
        }
        if (scrollH(r))
        {
          h = calcScrollDeltaH(r);
        }
        if (scrollV(r))
        {
          v = calcScrollDeltaV(r);
        }
      }
      else
      {
        var r = BandToClient(bandIdx, inflate: true);
        // Narrowing the band to 1 pixel wide means only its left edge and vertical extent decide
        // whether it is visible.
        r.Width = 1;
        if (ContentRect.Contains(r.Round()))
        {
          return false;
        }
        // Bands are always aligned so their left edge meets the content's left edge.
        h = ContentRect.Left - r.Left;

        if (scrollV(r))
        {
          v = calcScrollDeltaV(r);
        }
      }

      Scroll(h, v);
      return true;
    }

    internal MouseMoveAction HitTestSizeHandle(int clientX, int clientY, BBId id, bool testInPlaceTextEditing = false)
    {
      int bandIdx;
      int brickIdx;
      if (!id.FindBandBrick(this, out bandIdx, out brickIdx))
      {
        return MouseMoveAction.None;
      }

      RectF r;
      // Bands use their inflated client rectangle; bricks first check their 14x14 move grip, which
      // sits just above the top-left corner.
      if (id.IsBand)
      {
        r = BandToClient(bandIdx, inflate: true);
      }
      else
      {
        r = BrickToClient(bandIdx, brickIdx);
        var moveRect = new RectF(r.X + 5, r.Y - 6, 14, 14);
        if (moveRect.Contains(clientX, clientY))
        {
          return MouseMoveAction.Move;
        }
      }
      var r1 = r;
      r1.Inflate(4, 4);
      // Points more than 4 pixels outside the rectangle hit nothing.
      if (!r1.Contains(clientX, clientY))
      {
        return MouseMoveAction.None;
      }
      // if we are here, make r0 smaller to simplify tests below
      var r0 = r;
      r0.Inflate(-4, -4);

      // The order of tests matters: the inner rect r0 yields Move first, and corner zones are
      // tested before edge strips so that corners win where they overlap.
      if (id.IsBrick)
      {
        if (testInPlaceTextEditing)
        {
          ModelFieldBase field = _bands[bandIdx].Bricks[brickIdx].Field;
          if (field != null && field.Designer != null && field.Designer.SupportsInPlaceTextEditing)
          {
            // if mouse in the field area - do not resize but rather show text cursor
            var fieldArea = r;
            // When in-place editing is allowed, the interior inset by 12 horizontally and 8
            // vertically returns None so a text cursor can be shown instead of the move cursor.
            fieldArea.Inflate(-12, -8);
            if (fieldArea.Contains(clientX, clientY))
            {
              return MouseMoveAction.None;
            }
          }
        }
        // test if mouse pointer is near the field's border
        if (r0.Contains(clientX, clientY))
        {
          return MouseMoveAction.Move;
        }
        if (RectF.FromLTRB(r.Right - 4, r.Bottom - 4, r.Right + 4, r.Bottom + 4).Contains(clientX, clientY))
        {
          return MouseMoveAction.ResizeBottomRight;
        }
        if (RectF.FromLTRB(r.Left - 4, r.Bottom - 4, r.Left + 4, r.Bottom + 4).Contains(clientX, clientY))
        {
          return MouseMoveAction.ResizeBottomLeft;
        }
        if (RectF.FromLTRB(r.Right - 4, r.Top - 4, r.Right + 4, r.Top + 4).Contains(clientX, clientY))
        {
          return MouseMoveAction.ResizeTopRight;
        }
        if (RectF.FromLTRB(r.Left - 4, r.Top - 4, r.Left + 4, r.Top + 4).Contains(clientX, clientY))
        {
          return MouseMoveAction.ResizeTopLeft;
        }
        if (RectF.FromLTRB(r.Left, r.Bottom - 4, r.Right, r.Bottom + 4).Contains(clientX, clientY))
        {
          return MouseMoveAction.ResizeBottom;
        }
        if (RectF.FromLTRB(r.Right - 4, r.Top, r.Right + 4, r.Bottom).Contains(clientX, clientY))
        {
          return MouseMoveAction.ResizeRight;
        }
        if (RectF.FromLTRB(r.Left, r.Top - 4, r.Right, r.Top + 4).Contains(clientX, clientY))
        {
          return MouseMoveAction.ResizeTop;
        }
        if (RectF.FromLTRB(r.Left - 4, r.Top, r.Left + 4, r.Bottom).Contains(clientX, clientY))
        {
          return MouseMoveAction.ResizeLeft;
        }
        return MouseMoveAction.None;
      }
      else
      {
        // check if band's bottom is hit - for resize
        if (RectF.FromLTRB(r.Left, r.Bottom - 4, r.Right, r.Bottom + 4).Contains(clientX, clientY))
        {
          return MouseMoveAction.ResizeBottom;
        }
        // check if band's right border is hit - for resize
        if (RectF.FromLTRB(r.Right - 4, r.Top, r.Right + 4, r.Bottom).Contains(clientX, clientY))
        {
          return MouseMoveAction.ResizeRight;
        }
        return MouseMoveAction.None;
      }
    }

    // create dummy field brick, add both field and brick to designer's lists
    internal Brick NewDummyBrick(int bandIdx, RectF bounds, ModelField prototype)
    {
      var band = _bands[bandIdx];
      var dummyField = new ModelFieldDummy(band.SubSection, bounds, prototype);
      var brick = new Brick(dummyField);
      band.Bricks.Add(brick);
      band.SubSection.Fields.Add(dummyField);
      return brick;
    }

    internal void RemoveDummyBrick(int bandIdx, int brickIdx)
    {
      var brick = _bands[bandIdx].Bricks[brickIdx];
      var band = _bands[bandIdx];
      var field = brick.Field;
      // The brick is deselected before removal so the selector keeps no id of a brick that no
      // longer exists.
      _selector.DeselectBb(brick.Id);
      band.SubSection.Fields.Remove(field);
      band.Bricks.Remove(brick);
    }

    internal void RemoveDummyBricks()
    {
      // All removals happen inside one BeginUpdate/EndUpdate pair on the selector.
      _selector.BeginUpdate();
      for (int i = 0; i < _bands.Count; ++i)
      {
        for (int j = 0; j < _bands[i].Bricks.Count; ++j)
        {
          if (_bands[i].Bricks[j].Field.IsDummy)
          {
            RemoveDummyBrick(i, j);
            // Removal shifts later bricks down by one, so j is stepped back to re-examine the same
            // index.
            --j;
          }
        }
      }
      _selector.EndUpdate();
    }
    #endregion

    #region IRenderResourcesProvider implementation
    /// <summary>
    /// Device used by options and all drawn elements.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Device D2DDevice => base.D2DDevice;

    /// <summary>
    /// Factory to render text using Direct2D.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public C1.Util.DX.DirectWrite.Factory DWFactory => base.DWFactory;

    /// <summary>
    /// Factory to render graphical elements using Direct2D.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public C1.Util.DX.Direct2D.Factory D2DFactory => base.D2DFactory;

    /// <summary>
    /// Factory to render an image using Direct2D.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public ImagingFactory2 ImagingFactory => WICImagingFactory2;

    /// <summary>
    /// Solid color brush used for drawing.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public SolidColorBrush SolidBrush => _solidBrush;

    /// <summary>
    /// Stroke style properties.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public StrokeStyleProperties D2DStrokeStyleProperties => _strokeStyleProperties;

    /// <summary>
    /// Stroke style object.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public StrokeStyle D2DStrokeStyle => _strokeStyle;

    /// <summary>
    /// Stores images to draw.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public ImageStore ImageStore => _imageStore;

    /// <summary>
    /// Device context with context to draw.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    DeviceContext IRenderResourcesProvider.D2DDeviceContext => D2DDeviceContext;
    #endregion IRenderResourcesProvider implementation

    /// <summary>
    /// Offset of the top left corner of the content.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Point2F TopLeftOffset => _tlOffset;

    /// <summary>
    /// Content width.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public float ContentWidth => ContentRect.Width;

    protected override bool DrawContent(DeviceContext dc)
    {
      // Returns false without drawing when the content area has no size.
      if (ContentRect.Width <= 0 || ContentRect.Height <= 0)
      {
        return false;
      }
      // Passes are layered in order: backgrounds, grid, unselected bricks, adornments, selected
      // bricks on top, rubber band, selection marks and guides, all clipped to the content
      // rectangle.
      dc.Transform = Matrix3x2.Identity;
      dc.PushAxisAlignedClip(ContentRect.ToRectF(), C1.Util.DX.Direct2D.AntialiasMode.Aliased);
      dc.Clear(Theme.DesignBackColor);

      var baseTransform = Matrix3x2.Identity;
      
      DrawBandsLoop(
        dc, 
        baseTransform,
        (dc_, tr_, i_, oy_, d_) => DrawBandBody(dc_, tr_, i_, oy_, d_),
        (dc_, i_) => _bands[i_].DrawBackground(dc_, this));

      // The grid pass uses fromTop, so every band is drawn, not only visible ones.
      if (_grid.Visible)
      {
        DrawBandsLoop(
          dc, 
          baseTransform,
          (dc_, tr_, i_, oy_, d_) => DrawBandBody(dc_, tr_, i_, oy_, d_),
          (dc_, i_) => _grid.DrawBandGrid(i_, dc_, this),
          fromTop: true);
      }

      DrawBandsLoop(
        dc, 
        baseTransform,
        (dc_, tr_, i_, oy_, d_) => DrawBandBody(dc_, tr_, i_, oy_, d_),
        (dc_, i_) =>
        {
          _bands[i_].Bricks.ForEach(b_ =>
          {
            if (!_selector.IsBbSelected(b_.Id))
            {
              b_.Draw(dc_, false, this);
            }
          });
        });

      // The adornments pass supplies its own band drawer and no per-band drawer callback.
      DrawBandsLoop(
        dc,
        baseTransform,
        (dc_, tr_, i_, oy_, d_) => DrawBandAdornments(dc_, tr_, i_, oy_, this));

      DrawBandsLoop(
        dc,
        baseTransform,
        (dc_, tr_, i_, oy_, d_) => DrawBandBody(dc_, tr_, i_, oy_, d_),
        (dc_, i_) =>
        {
          _bands[i_].Bricks.ForEach(b_ =>
          {
            if (_selector.IsBbSelected(b_.Id))
            {
              b_.Draw(dc_, true, this);
            }
          });
        });

      if (_currentMouseOp is MouseOpRubberBandSelect)
      {
        dc.SetTransform(ref baseTransform);
        var pt1 = BandPointToClient(_currentMouseOp._opStart);
        var pt2 = BandPointToClient(_currentMouseOp._opCursor);
        // The rubber band runs from the drag start to the cursor, so its width or height is
        // negative when dragged up or left.
        var rr = new RectF(pt1.X, pt1.Y, pt2.X - pt1.X, pt2.Y - pt1.Y);
        _solidBrush.SetColor(Theme.RubberBandBackColor);
        dc.FillRectangle(rr, _solidBrush);
        _solidBrush.SetColor(Theme.RubberBandBorderColor);
        dc.DrawRectangle(rr, _solidBrush);
      }

      DrawBandsLoop(
        dc,
        baseTransform,
        (dc_, tr_, i_, oy_, d_) => DrawBandBody(dc_, tr_, i_, oy_, d_),
        (dc_, i_) => _selector.DrawBandSelection(dc_, i_, _bands, this));

      if (_currentMouseOp is MouseOpSelectionMoveOrResize)
      {
        DrawMouseOpGuides(dc, baseTransform);
      }
      // The clip is removed before the left indicator strip, rulers and borders so they can draw
      // outside the content area.
      dc.PopAxisAlignedClip();
      if (_geometry._leftIndicatorVisible)
      {
        DrawLeftIndicatorStrip(dc, baseTransform);
      }

      DrawRulers(dc, baseTransform, MetricRulers);
      DrawControlBordersAndReportSelector(dc);

      return true;
    }

    private void DrawBandsLoop(
      DeviceContext dc, 
      Matrix3x2 baseTransform, 
      Action<DeviceContext, Matrix3x2, int, float, Action<DeviceContext, int>> drawBand,
      Action<DeviceContext, int> drawer = null,
      bool fromTop = false)
    {
      // The offset starts at the content top plus scroll and grows by every band's height,
      // including skipped bands, so the bands that are drawn land at their correct y.
      float offsetY = ContentRect.Top + _tlOffset.Y;
      bool isBandVisible = false;
      for (int i = 0; i < _bands.Count; ++i)
      {
        isBandVisible = IsBandVisible(i);
        if (isBandVisible || fromTop)
        {
          drawBand(dc, baseTransform, i, offsetY, drawer);
        }
        offsetY += _bands[i].GetTotalHeight(_zoomFactor);
      }
    }

    private void DrawPadSnapGuideLine(
      DeviceContext dc,
      RectF curr,
      RectF target,
      SidesEnum side,
      bool targetIsBand = false)
    {
      Point2F pt1;
      Point2F pt2;
      var intersect = curr;
      intersect.IntersectFast(ref target);
      // The guide runs through the centre of the overlap between curr and target on the crossing
      // axis, or through the target's centre when they do not overlap on that axis.
      var vertCenter = intersect.Height > 0 ? intersect.Center.Y : target.Center.Y;
      var horzCenter = intersect.Width > 0 ? intersect.Center.X : target.Center.X;

      // For a brick target the line spans the gap to the target's facing side, for example from
      // curr.Left 100 to target.Right 60. For a band target it reaches the band's same-named side,
      // the distance to its inner edge. An unknown side draws a zero-length line at Point2F.Empty.
      switch (side)
      {
        case SidesEnum.Left:
          pt1 = new Point2F(curr.Left, vertCenter);
          pt2 = new Point2F(targetIsBand ? target.Left : target.Right, vertCenter);
          break;
        case SidesEnum.Top:
          pt1 = new Point2F(horzCenter, curr.Top);
          pt2 = new Point2F(horzCenter, targetIsBand ? target.Top : target.Bottom);
          break;
        case SidesEnum.Right:
          pt1 = new Point2F(curr.Right, vertCenter);
          pt2 = new Point2F(targetIsBand ? target.Right : target.Left, vertCenter);
          break;
        case SidesEnum.Bottom:
          pt1 = new Point2F(horzCenter, curr.Bottom);
          pt2 = new Point2F(horzCenter, targetIsBand ? target.Bottom : target.Top);
          break;
        default:
          pt1 = pt2 = Point2F.Empty;
          break;
      }
      dc.DrawLine(pt1, pt2, _solidBrush);
    }
  }
}
