/*
 * Lays out visible children in one horizontal line, left to right or right to left. When Wrap is
 * set, it places them in rows that break when the next child would pass the content edge. The
 * single-line path lays out, aligns and clears the dirty flag itself, while the wrapping path
 * hands over to BasePanel.Layout. Alignment works per child vertically and over the whole group
 * horizontally in single-line mode. In wrapping mode, rows are recovered from the children's Top
 * values and each row is aligned horizontally on its own.
 */
using C1.Framework;
using System;
using System.Drawing;

namespace C1.Win.Input
{
  internal class StackWrapPanel : BasePanel
  {
    private bool _wrap;

    public StackWrapPanel(Style style, bool wrap)
    {
      this.Style = style;
      this._wrap = wrap;
    }

    public StackWrapPanel(Style style)
      : this(style, false)
    {

    }

    public StackWrapPanel(bool wrap)
      : this(null, wrap)
    {
    }

    public StackWrapPanel()
      : this(null, false)
    {
    }

    #region Object Model

    // Gets or sets whether this object wraps its content (true) or not (false. By default, objects don't wrap.
    public bool Wrap
    {
      get
      {
        return this._wrap;
      }
      set
      {
        if (value != this._wrap)
        {
          this._wrap = value;
          // Changing the mode marks the panel dirty so the next Layout rearranges the children.
          this.SetDirty();
        }
      }
    }
    #endregion

    /// <summary>
    /// The single-line path does nothing unless the panel is dirty.
    /// </summary>
    public override void Layout(Graphics g)
    {
      if (!this._wrap)
      {
        if (base.IsDirty)
        {
          LayoutChildren(g);
          AlignChildren(g);
          SetDirty(false);
        }
      }
      else
      {
        base.Layout(g);
      }
    }

    protected override void LayoutChildren(Graphics g)
    {
      // If _wrap is false, use C1FlexPanel's standard layout.
      // If _wrap is true, perform the same logic but wrap content in the proper direction.

      if (!this._wrap)
      {
        Rectangle r = this.ContentBounds;
        Point p = r.Location;

        Size maxChildSize = Size.Empty;
        var s = this.RenderStyle;
        int childSpacingX = s.ChildSpacing.Width, childSpacingY = s.ChildSpacing.Height;

        // Vertical Stretch makes every child fill, not just the visible ones.
        if (s.VerticalAlignment == Alignment.Stretch)
        {
          // set ForceFill to True
          foreach (C1.Framework.Element child in (System.Collections.IEnumerable)this.Children)
            child.SetFlags(ElementFlags.ForceFill, true);
        }

        // Stays true while every visible child has zero width; then no trailing spacing is
        // removed.
        bool zeroWidth = true;
        if (!RightToLeft)
        {
          foreach (C1.Framework.Element child in (System.Collections.IEnumerable)this.Children)
          {
            if (child.Visible)
            {
              if (child.IsDirty)
              {
                bool setAutoHeight = false;
                if (s.VerticalAlignment == Alignment.Stretch)
                {
                  // An auto-height child in a fixed-height panel gets the content height before
                  // layout, and its AutoHeight flag is set back on afterwards.
                  if (!AutoHeight && child.AutoHeight)
                  {
                    setAutoHeight = true;
                    child.Height = r.Height;
                  }


                  child.Layout(g);

                  if (setAutoHeight)
                    child.SetFlags(ElementFlags.AutoHeight, true, false);
                }
                else
                  child.Layout(g);
              }

              // Example: content X 10, widths 20 and 30, spacing 4. The children go at 10 and 34,
              // p.X reaches 68, the last spacing is taken off to give 64, and the measured width
              // is 54.
              child.Location = p;
              if (child.Width > 0)
              {
                zeroWidth = false;
                p.X += child.Width + childSpacingX;
              }
              if (child.Height > maxChildSize.Height)
                maxChildSize.Height = child.Height;
            }
          }
          if (!zeroWidth)
            p.X = p.X - childSpacingX;

          maxChildSize.Width = p.X - r.X;
        }
        else
        {
          // Right to left starts at the content's right edge and places each child with its right
          // edge at p.X. maxX tracks the leftmost child position.
          p.X += r.Width;
          int maxX = p.X;
          foreach (C1.Framework.Element child in (System.Collections.IEnumerable)this.Children)
          {
            if (child.Visible)
            {
              if (child.IsDirty)
              {
                bool setAutoHeight = false;
                if (s.VerticalAlignment == Alignment.Stretch)
                {
                  if (!AutoHeight && child.AutoHeight)
                  {
                    setAutoHeight = true;
                    child.Height = r.Height;
                  }


                  child.Layout(g);

                  if (setAutoHeight)
                    child.SetFlags(ElementFlags.AutoHeight, true, false);
                }
                else
                  child.Layout(g);
              }

              int cx = p.X - child.Width;
              child.Location = new Point(cx, p.Y);
              if (cx < maxX)
                maxX = cx;
              if (child.Width > 0)
              {
                zeroWidth = false;
                p.X -= child.Width + childSpacingX;
              }
              if (child.Height > maxChildSize.Height)
                maxChildSize.Height = child.Height;
            }
          }
          if (!zeroWidth)
            p.X = p.X + childSpacingX;


          maxChildSize.Width = r.Right - p.X;
          // With AutoWidth, children that run past the content's left edge are shifted right by
          // the overflow. Example: content X 10, width 40, widths 30 and 20 with no spacing give
          // lefts 20 and -10, so dx = 20 and they move to 40 and 10.
          if (this.AutoWidth)
          {
            // right aligned
            int dx = r.X - maxX;
            if (dx > 0)
            {
              foreach (C1.Framework.Element child in (System.Collections.IEnumerable)this.Children)
              {
                if (child.Visible)
                  child.Location = new Point(child.Left + dx, child.Top);
              }
            }
          }
        }

        // Sizes the panel to the measured row: total width, and height of the tallest visible
        // child.
        SizeToContent(g, false, maxChildSize);
      }
      else
      {
        // The wrapping layout only runs when the panel is dirty.
        if (IsDirty)
        {
          Rectangle r = ContentBounds;
          Point p = r.Location;
          bool zeroWidth = true;

          Style s = RenderStyle;
          int childSpacingX = s.ChildSpacing.Width, childSpacingY = s.ChildSpacing.Height;

          bool rta = RightToLeft;

          int maxChildHeight = 0;
          bool newRow = true;

          if (rta)
            p.X += r.Width;

          foreach (C1.Framework.Element child in (System.Collections.IEnumerable)this.Children)
          {
            if (child.Visible)
            {
              // Layout children
              if (child.IsDirty)
                child.Layout(g);

              // Position children
              if (!rta)
              {
                // Left to right
                if (zeroWidth)
                {
                  // A row breaks only when it already holds a child and the next one would pass
                  // r.Right, so a child wider than the row still gets a row of its own. Example:
                  // content 0..100, spacing 5, widths 60 and 50: the second would end at 115, so
                  // it starts a new row below the first.
                  if (!newRow && p.X + child.Width > r.Right)
                  {
                    // New row, this doesn't fit in the current row
                    newRow = true;
                    p.Y += maxChildHeight + childSpacingY;
                    p.X = r.X;
                    maxChildHeight = 0;
                  }

                  child.Location = p;
                  if (child.Width > 0)
                  {
                    newRow = false;
                    maxChildHeight = Math.Max(maxChildHeight, child.Height);
                    p.X += child.Width + childSpacingX;
                  }
                }

              }
              else
              {
                // Right to left
                if (zeroWidth)
                {
                  // Mirror of the left-to-right rule: a new row starts when the child would cross
                  // the left edge r.X.
                  if (!newRow && p.X - child.Width < r.X)
                  {
                    // New row, this doesn't fit in the current row
                    newRow = true;
                    p.Y += maxChildHeight + childSpacingY;
                    p.X = r.Right;
                    maxChildHeight = 0;
                  }

                  child.Location = new Point(p.X - child.Width, p.Y);
                  if (child.Width > 0)
                  {
                    newRow = false;
                    maxChildHeight = Math.Max(maxChildHeight, child.Height);
                    p.X -= child.Width + childSpacingX;
                  }
                }
              }

            }
          }
        }
      }
    }

    protected override void AlignChildren(Graphics g)
    {
      if (!this._wrap)
      {
        if (base.HasChildren)
        {
          Style s = RenderStyle;
          Rectangle containerBounds = ContentBounds;
          bool rightToLeft = RightToLeft;

          // Align vertically
          Alignment a = s.VerticalAlignment;
          // Near and Default keep the positions from layout. Stretch sets every visible child to
          // the content height. Other values align each child on its own.
          if (a != Alignment.Near && a != Alignment.Default)
          {
            if (a == Alignment.Stretch)
              this.AlignSpread(g, false);
            else
            {
              for (int i = 0; i < this.Children.Count; i++)
              {
                AlignVertically(containerBounds, a, i, 1);
              }
            }
          }

          // Align horizontally
          a = s.HorizontalAlignment;
          if (a != Alignment.Near && a != Alignment.Default)
          {
            // Horizontal Stretch spreads only a lone child; otherwise all children are aligned as
            // one group.
            if (a == Alignment.Stretch && this.Children.Count == 1)
              AlignSpread(g, true);
            else
              AlignHorizontally(containerBounds, a, 0, this.Children.Count);
          }
        }
      }
      else
      {
        if (base.HasChildren)
        {
          Style s = RenderStyle;
          Rectangle containerBounds = ContentBounds;

          // Skip invisible children (designer may set extra Hide() call causing weird arrangement)
          int firstVisibleChild = 0;
          // Finds the first visible child, so an all-hidden panel is not aligned at all.
          while (firstVisibleChild < this.Children.Count && !this.Children[firstVisibleChild].Visible)
            firstVisibleChild++;

          if (firstVisibleChild < this.Children.Count)
          {
            // Align horizontally
            Alignment a = s.HorizontalAlignment;
            if (a != Alignment.Near && a != Alignment.Default)
            {
              // First, break down rows
              int firstOfRow = firstVisibleChild;
              // A visible child whose Top is below the current row's Top starts a new row. Hidden
              // children stay inside the index ranges passed to AlignHorizontally.
              int currentRow = this.Children[firstVisibleChild].Top;

              for (int i = firstOfRow + 1; i < this.Children.Count; i++)
              {
                C1.Framework.Element child = this.Children[i];

                if (child.Visible && child.Top > currentRow)
                {
                  // This child is in a new row. Align children before it, then move to the new row.
                  AlignHorizontally(containerBounds, a, firstOfRow, i - firstOfRow);

                  firstOfRow = i;
                  currentRow = child.Top;
                }
              }

              // Align the last row
              AlignHorizontally(containerBounds, a, firstOfRow, this.Children.Count - firstOfRow);
            }
          }
        }
      }
    }

    /// <summary>
    /// Vertical spread sets each visible child's height to the content height. Horizontal spread
    /// sets its width to the content width, and in right to left it grows leftward keeping the
    /// right edge. Example: content width 100, child at X 70 with width 30: dx = 70, so width
    /// becomes 100 and X becomes 0.
    /// </summary>
    private void AlignSpread(Graphics g, bool horizontal)
    {
      Size size = ContentBounds.Size;
      bool rtl = RightToLeft;
      foreach (C1.Framework.Element child in (System.Collections.IEnumerable)this.Children)
      {
        if (child.Visible)
        {
          Rectangle childBounds = child.Bounds;
          if (!horizontal)
            childBounds.Height = size.Height;
          else if (!rtl)
            childBounds.Width = size.Width;
          else
          {
            int dx = size.Width - childBounds.Width;
            childBounds.Width += dx;
            childBounds.X -= dx;
          }
          child.SetBounds(g, childBounds);
        }
      }
    }
  }
}
