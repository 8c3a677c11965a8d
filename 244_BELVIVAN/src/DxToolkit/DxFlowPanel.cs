/*
 * Arranges visible children in wrapping columns or rows along one of the flow directions. Layout
 * first measures each visible child at its fixed target scaled by k, or 0 for auto, then, when
 * uniform sizing is on, lays children out again at the largest measured width or height. It then
 * positions them, starting a new column or row when the requested inner size runs out. When the
 * caller passes 0 for the flow axis nothing wraps, and each unrequested dimension is reported as
 * padding plus content extent.
 */
namespace BELVIVAN.DxToolkit
{
  using System.Collections.Generic;

  internal class DxFlowPanel : DxBasePanel
  {
    private DxFlowDirection _flowDirection;

    public DxFlowPanel()
    {
    }

    /// <summary>
    /// Changing direction or uniform sizing re-lays out this panel itself through SetDirty.
    /// </summary>
    public DxFlowDirection FlowDirection
    {
      get { return _flowDirection; }
      set
      {
        if (_flowDirection != value)
        {
          _flowDirection = value;
          SetDirty();
        }
      }
    }

    public bool UniformItemWidth
    {
      get { return GetFlags(FLAG_UniformItemWidth); }
      set
      {
        if (SetFlags(FLAG_UniformItemWidth, value))
        {
          SetDirty();
        }
      }
    }

    public bool UniformItemHeight
    {
      get { return GetFlags(FLAG_UniformItemHeight); }
      set
      {
        if (SetFlags(FLAG_UniformItemHeight, value))
        {
          SetDirty();
        }
      }
    }

    /// <summary>
    /// width and height come in as requested pixel sizes, 0 meaning size to content, and go out as
    /// the size used.
    /// </summary>
    internal override void Layout(ref float width, ref float height, float k)
    {
      if (CheckLayout(ref width, ref height, k))
      {
        return;
      }
      // A positive request fixes that dimension; otherwise it starts at the padding total and
      // grows by the content extent at the end.
      bool needWidth = width > 0;
      bool needHeight = height > 0;
      bool rtl = RightToLeft;
      float paddingLeft, paddingTop, paddingRight, paddingBottom;
      Padding.Read(out paddingLeft, out paddingTop, out paddingRight, out paddingBottom, k, rtl);
      float paddingW = paddingLeft + paddingRight;
      float paddingH = paddingTop + paddingBottom;
      float innerWidth = 0;
      float innerHeight = 0;
      bool empty = false;
      if (!needWidth)
      {
        width = paddingW;
      }
      else
      {
        innerWidth = width - paddingW;
        empty |= (innerWidth < 0.5f);
      }
      if (!needHeight)
      {
        height = paddingH;
      }
      else
      {
        innerHeight = height - paddingH;
        empty |= (innerHeight < 0.5f);
      }
      IList<DxElement> items = this.Elements.InnerList;
      int ih1 = items.Count - 1;
      // With under half a pixel of inner space on a requested axis, every child is emptied so
      // HitTest skips it, and the panel keeps the requested size.
      if (empty)
      {
        for (int ih2 = 0; ih2 <= ih1; ih2++)
        {
          items[ih2].SetBoundsEmpty();
        }
        return;
      }
      float targetW = 0;
      float targetH = 0;
      // Spacing is scaled by k like the child targets.
      float verticalSpacing = VerticalSpacing * k;
      float horizontalSpacing = HorizontalSpacing * k;
      float maxW = 0;
      float maxH = 0;

      // pass 1 - measure
      for (int ih2 = 0; ih2 <= ih1; ih2++)
      {
        var child = items[ih2];
        if (child.Visible)
        {
          // empty is reused per child: a fixed target or a measured result under half a pixel
          // empties the child.
          empty = false;
          // determine size to be requested
          if (child.AutoWidth)
          {
            targetW = 0;
          }
          else
          {
            targetW = child.TargetWidth * k;
            empty |= (targetW < 0.5f);
          }
          if (child.AutoHeight)
          {
            targetH = 0;
          }
          else
          {
            targetH = child.TargetHeight * k;
            empty |= (targetH < 0.5f);
          }
          if (!empty)
          {
            // Flagging the child when either axis is auto lets SetDirty in that child climb to
            // this panel.
            child.AutoSized = (targetW == 0 || targetH == 0);
            child.Layout(ref targetW, ref targetH, k);
            empty = (targetW < 0.5f || targetH < 0.5f);
          }
          if (empty)
          {
            child.SetBoundsEmpty();
          }
          else
          {
            // Bounds is set at the origin with the measured size; positions come later through
            // SetPixelX and SetPixelY, while maxW and maxH track the largest child.
            child.Bounds = new C1.Util.DX.RectF(targetW, targetH);
            if (maxW < targetW) maxW = targetW;
            if (maxH < targetH) maxH = targetH;
          }
        }
      }
      // maxW stays 0 when no visible child got space; auto dimensions then report padding only.
      if (maxW == 0)
      {
        return;
      }
      // Each non-empty child is laid out again at the largest width and/or height, keeping its own
      // size (or 0 if auto) on the other axis, but only when a uniform dimension actually changes.
      // E.g. children 40 and 60 wide with UniformItemWidth are redone at 60.
      bool uniformItemWidth = GetFlags(FLAG_UniformItemWidth);
      bool uniformItemHeight = GetFlags(FLAG_UniformItemHeight);
      if (uniformItemWidth || uniformItemHeight)
      {
        // pass 2 - with normalized item size
        for (int ih2 = 0; ih2 <= ih1; ih2++)
        {
          var child = items[ih2];
          if (!child.EmptyBounds)
          {
            if (uniformItemWidth)
            {
              targetW = maxW;
            }
            else
            {
              if (child.AutoWidth)
              {
                targetW = 0;
              }
              else
              {
                targetW = child.PixelWidth;
              }
            }
            if (uniformItemHeight)
            {
              targetH = maxH;
            }
            else
            {
              if (child.AutoHeight)
              {
                targetH = 0;
              }
              else
              {
                targetH = child.PixelHeight;
              }
            }
            if ((uniformItemWidth && (targetW != child.PixelWidth)) || (uniformItemHeight && (targetH != child.PixelHeight)))
            {
              child.Layout(ref targetW, ref targetH, k);
              child.Bounds = new C1.Util.DX.RectF(targetW, targetH);
            }
          }
        }
      }
      // get actual arrange
      float x = paddingLeft;
      float y= paddingTop;
      // BottomUp takes the same column branch as TopDown, with reversed order.
      bool vertical = (_flowDirection == DxFlowDirection.TopDown);
      if (vertical || (_flowDirection == DxFlowDirection.BottomUp))
      {
        // With no height requested, children form one column; BottomUp visits them from the last
        // index, and innerWidth grows to at least the widest child.
        if (!needHeight)
        {
          for (int i = 0; i <= ih1; i++)
        {
          var child = items[vertical ? i : ih1 - i];
          if (!child.EmptyBounds)
          {
            child.SetPixelX(x);
            child.SetPixelY(y);
            y += child.PixelHeight + verticalSpacing;
            targetW = child.PixelWidth;
            if (innerWidth < targetW) innerWidth = targetW;
          }
        }
          // Right-to-left aligns each child to the right edge of that column.
          if (rtl)
          {
            for (int i = 0; i <= ih1; i++)
            {
              var child = items[i];
              if (!child.EmptyBounds)
              {
                child.SetPixelX(x + innerWidth - child.PixelWidth);
              }
            }
          }
          // The spacing added after the last child is taken back.
          innerHeight = y - paddingTop - verticalSpacing;
        }
        else if (!rtl)
        {
          // w is the right edge of the current column, and innerHeight is turned into the bottom
          // coordinate. A child that would pass the bottom starts a new column unless it is first
          // in its column, so an oversized child is still placed.
          float w = paddingLeft;
          innerHeight += paddingTop; // bottom
          if (vertical)
          {
            for (int i = 0; i <= ih1; i++)
            {
              var child = items[i];
              if (!child.EmptyBounds)
              {
                targetW = child.PixelWidth;
                targetH = child.PixelHeight;
                // E.g. top padding 0, bottom 100, children 60 high, spacing 10: the first sits at
                // 0, the second would end at 130, so it starts a new column.
                if (y + targetH > innerHeight && y > paddingTop)
                {
                  y = paddingTop;
                  w += horizontalSpacing;
                  x = w;
                  w += targetW;
                }
                else if (w < x + targetW)
                {
                  w = x + targetW;
                }
                child.SetPixelX(x);
                child.SetPixelY(y);
                y += targetH + verticalSpacing;
              }
            }
          }
          else
          {
            // BottomUp fills each column from the bottom upward, wrapping when a child would pass
            // the top padding.
            y = innerHeight;
            for (int i = 0; i <= ih1; i++)
            {
              var child = items[i];
              if (!child.EmptyBounds)
              {
                targetW = child.PixelWidth;
                targetH = child.PixelHeight;
                if (y - targetH < paddingTop && y < innerHeight)
                {
                  y = innerHeight;
                  w += horizontalSpacing;
                  x = w;
                  w += targetW;
                }
                else if (w < x + targetW)
                {
                  w = x + targetW;
                }
                child.SetPixelX(x);
                y -= targetH;
                child.SetPixelY(y);
                y -= verticalSpacing;
              }
            }
          }
          innerWidth = w - paddingLeft;
        }
        else
        {
          // Right-to-left columns are built leftward from x = 0 in negative coordinates, then
          // shifted right by the total width so the first column meets the right edge of the
          // content area.
          x = 0;
          float w = 0;
          innerHeight += paddingTop; // bottom
          if (vertical)
          {
            for (int i = 0; i <= ih1; i++)
            {
              var child = items[i];
              if (!child.EmptyBounds)
              {
                targetW = child.PixelWidth;
                targetH = child.PixelHeight;
                if (y + targetH > innerHeight && y > paddingTop)
                {
                  y = paddingTop;
                  w -= horizontalSpacing;
                  x = w;
                  w -= targetW;
                }
                else if (w > x - targetW)
                {
                  w = x - targetW;
                }
                child.SetPixelX(x - targetW);
                child.SetPixelY(y);
                y += targetH + verticalSpacing;
              }
            }
          }
          else
          {
            y = innerHeight;
            for (int i = 0; i <= ih1; i++)
            {
              var child = items[i];
              if (!child.EmptyBounds)
              {
                targetW = child.PixelWidth;
                targetH = child.PixelHeight;
                if (y - targetH < paddingTop && y < innerHeight)
                {
                  y = innerHeight;
                  w -= horizontalSpacing;
                  x = w;
                  w -= targetW;
                }
                else if (w > x - targetW)
                {
                  w = x - targetW;
                }
                child.SetPixelX(x - targetW);
                y -= targetH;
                child.SetPixelY(y);
                y -= verticalSpacing;
              }
            }
          }
          innerWidth = -w;
          float sx = paddingLeft + innerWidth;
          for (int i = 0; i <= ih1; i++)
          {
            var child = items[i];
            if (!child.EmptyBounds)
            {
              child.SetPixelX(child.PixelLeft + sx);
            }
          }
        }
      }
      else
      {
        // Right-to-left swaps the row direction, so horizontal means filling from the left and
        // otherwise from the right.
        bool horizontal = (_flowDirection == DxFlowDirection.LeftToRight);
        if (rtl) horizontal = !horizontal;
        // With no width requested, children form one row; filling from the right visits them in
        // reverse, so the first item ends rightmost.
        if (!needWidth)
        {
          for (int i = 0; i <= ih1; i++)
          {
            var child = items[horizontal ? i : ih1 - i];
            if (!child.EmptyBounds)
            {
              child.SetPixelX(x);
              child.SetPixelY(y);
              x += child.PixelWidth + horizontalSpacing;
              targetH = child.PixelHeight;
              if (innerHeight < targetH) innerHeight = targetH;
            }
          }
          innerWidth = x - paddingLeft - horizontalSpacing;
        }
        else
        {
          float h = paddingTop;
          // innerWidth becomes the right edge and h is the bottom of the current row; a child that
          // would pass the right edge starts a new row below, unless it is first in its row.
          innerWidth += paddingLeft; // right
          if (horizontal)
          {
            for (int i = 0; i <= ih1; i++)
            {
              var child = items[i];
              if (!child.EmptyBounds)
              {
                targetW = child.PixelWidth;
                targetH = child.PixelHeight;
                if (x + targetW > innerWidth && x > paddingLeft)
                {
                  x = paddingLeft;
                  h += verticalSpacing;
                  y = h;
                  h += targetH;
                }
                else if (h < y + targetH)
                {
                  h = y + targetH;
                }
                child.SetPixelX(x);
                child.SetPixelY(y);
                x += targetW + horizontalSpacing;
              }
            }
          }
          else
          {
            // Filling from the right, each row starts at the right edge and moves left.
            x = innerWidth;
            for (int i = 0; i <= ih1; i++)
            {
              var child = items[i];
              if (!child.EmptyBounds)
              {
                targetW = child.PixelWidth;
                targetH = child.PixelHeight;
                if (x - targetW < paddingLeft && x < innerWidth)
                {
                  x = innerWidth;
                  h += verticalSpacing;
                  y = h;
                  h += targetH;
                }
                else if (h < y + targetH)
                {
                  h = y + targetH;
                }
                child.SetPixelY(y);
                x -= targetW;
                child.SetPixelX(x);
                x -= horizontalSpacing;
              }
            }
          }
          // Total height from the top padding to the bottom of the last row.
          innerHeight = h - paddingTop;
        }
      }
      // Only dimensions that were not requested grow by the content extent; a requested one stays
      // as given.
      if (!needWidth) width += innerWidth;
      if (!needHeight) height += innerHeight;
    }
  }
}
