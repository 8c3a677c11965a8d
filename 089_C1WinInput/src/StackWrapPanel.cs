/*
 * Lays out child elements in a single row, or in rows that wrap when the next child no longer
 * fits, in either left-to-right or right-to-left order. Without wrapping, Layout runs
 * LayoutChildren then AlignChildren, and only when the panel is dirty; with wrapping it hands off
 * to the base panel layout. LayoutChildren sizes dirty children and assigns positions from the
 * content bounds and the style's child spacing. AlignChildren then shifts or stretches them
 * according to the style's alignments, row by row when wrapping. Changing Wrap marks the panel
 * dirty, so the next pass uses the other mode.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.Input
{
	/// <summary>
	/// A panel element that layouts its children in a row, optionally wrapping them to new rows.
	/// </summary>
	internal class StackWrapPanel : BasePanel
	{
        #region ** fields

        /// <summary>
        /// Chooses between the single-row and the wrapping code paths in Layout, LayoutChildren and
        /// AlignChildren.
        /// </summary>
        bool _wrap;

        #endregion

        #region object model

        /// <summary>
        /// Initializes a new instance of the <see cref="StackWrapPanel"/> class.
        /// </summary>
        /// <param name="style">style</param>
        /// <param name="wrap">wrap</param>
        public StackWrapPanel(Style style, bool wrap)
        {
            Style = style;
            _wrap = wrap;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StackWrapPanel"/> class.
        /// </summary>
        /// <param name="style">style</param>
        public StackWrapPanel(Style style)
            : this(style, false)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="StackWrapPanel"/> class.
        /// </summary>
        /// <param name="wrap">wrap content</param>
        public StackWrapPanel(bool wrap)
            : this(null, wrap)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="StackWrapPanel"/> class. 
        /// </summary>
        public StackWrapPanel()
            : this(null, false)
        { }

        #endregion

        #region public
        /// <summary>
        /// Wrap content.
        /// </summary>
        public bool Wrap
        {
            get
            {
                return _wrap;
            }
            set
            {
                // Only a real change marks the panel dirty, so setting the same value causes no
                // relayout.
                if (value != _wrap)
                {
                    _wrap = value;
                    SetDirty();
                }
            }
        }

        /// <see cref="BasePanel.Layout"/>
        public override void Layout(Graphics g)
        {
            // In single-row mode nothing is redone while the panel is clean; after sizing and
            // aligning, the dirty flag is cleared.
            if (!_wrap)
            {
                if (IsDirty)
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

        #endregion

        #region internal

        /// <see cref="BasePanel.LayoutChildren"/>
        protected override void LayoutChildren(Graphics g)
        {
            // Single row. Zero-width children get a position but take no width and no spacing. The
            // sum of widths plus the spacing between non-empty children becomes the width passed
            // to SizeToContent, and the height is that of the tallest visible child.
            if (!_wrap)
            {
                Rectangle content = ContentBounds;
                Point point = content.Location;
                Size totalSize = Size.Empty;
                Style style = RenderStyle;
                int hSpace = style.ChildSpacing.Width;
                int vSpace = style.ChildSpacing.Height;

                // initialize children's VerticalAlignment to Stretch, if needed
                if (style.VerticalAlignment == Alignment.Stretch)
                {
                    foreach (Element t in Children)
                        t.SetFlags(ElementFlags.NoVerticalAlignment, true);
                }

                // arrange children
                bool canAdjust = true;
                // canAdjust stays true until a child with positive width is placed, so the
                // trailing spacing is removed only if some was added. For example, with content X
                // 0, spacing 4 and widths 10, 0 and 20, the children land at 0, 14 and 14, the
                // point ends at 38, the trailing spacing is removed and the width is 34.
                if (!RightToLeft)
                {
                    foreach (Element child in Children)
                    {
                        if (child.Visible)
                        {
                            // layout
                            if (child.IsDirty)
                            {
                                // Remember we've stretched child's height, set child's AutoHeight dirty flag to true,
                                // so the child may be able to layout correctly when calling child.Layout().
                                bool childHStretched = false;
                                if (style.VerticalAlignment == Alignment.Stretch)
                                {
                                    // Only a fixed-height panel stretches an auto-height child.
                                    if (!AutoHeight && child.AutoHeight)
                                    {
                                        childHStretched = true;
                                        child.Height = content.Height;
                                    }
                                    child.Layout(g);
                                    if (childHStretched)
                                    {
                                        child.SetFlags(ElementFlags.HeightAuto, true, false);
                                    }
                                }
                                else
                                {
                                    child.Layout(g);
                                }
                            }

                            // position
                            child.Location = point;
                            if (child.Width > 0)
                            {
                                canAdjust = false;
                                point.X += child.Width + hSpace;
                            }
                            if (child.Height > totalSize.Height)
                                totalSize.Height = child.Height;
                        }
                    }
                    if (!canAdjust)
                        point.X -= hSpace;
                    totalSize.Width = point.X - content.X;
                }
                else
                {
                    // RightToLeft
                    point.X += content.Width;
                    // Right to left, each child's right edge sits at the running point, which
                    // starts at the content's right edge and moves left; minX records the leftmost
                    // left edge, which can fall before the content. For example, content X 0,
                    // width 30, spacing 4 and widths 10 and 20 give lefts 20 and -4, a final point
                    // of -8 raised to -4, and a width of 34.
                    int minX = point.X;
                    foreach (Element child in Children)
                    {
                        if (child.Visible)
                        {
                            // layout
                            if (child.IsDirty)
                            {
                                // Rember we've stretched child's height, set child's AutoHeight dirty flag to true,
                                // so the child may be able to layout correctly when calling child.Layout().
                                bool childHStretched = false;
                                if (style.VerticalAlignment == Alignment.Stretch)
                                {
                                    if (!AutoHeight && child.AutoHeight)
                                    {
                                        childHStretched = true;
                                        child.Height = content.Height;
                                    }
                                    child.Layout(g);
                                    if (childHStretched)
                                    {
                                        child.SetFlags(ElementFlags.HeightAuto, true, false);
                                    }
                                }
                                else
                                {
                                    child.Layout(g);
                                }
                            }

                            // position
                            int xx = point.X - child.Width;
                            child.Location = new Point(xx, point.Y);
                            if (xx < minX)
                                minX = xx;
                            if (child.Width > 0)
                            {
                                canAdjust = false;
                                point.X -= child.Width + hSpace;
                            }
                            if (child.Height > totalSize.Height)
                                totalSize.Height = child.Height;
                        }
                    }
                    if (!canAdjust)
                        point.X += hSpace;
                    totalSize.Width = content.Right - point.X;
                    // With automatic width, children that start left of the content are shifted
                    // right by the overflow; in the example above delta is 4, which moves them to
                    // 24 and 0.
                    if (AutoWidth)
                    {
                        int delta = content.X - minX;
                        if (delta > 0)
                        {
                            // need to adjust all children's bounds
                            foreach (Element child in Children)
                            {
                                if (child.Visible)
                                    child.Location = new Point(child.Left + delta, child.Top);
                            }
                        }
                    }
                }

                SizeToContent(g, false, totalSize);
            }
            else
            {
                // Wrapping mode. Rows fill until the next child would cross the content edge; then
                // the point moves down by the tallest child in the row plus the vertical spacing
                // and returns to the start edge. start is true at the beginning of each row, so
                // the first non-empty child of a row never moves to a new row, even when it is
                // wider than the content.
                if (IsDirty)
                {
                    Rectangle content = ContentBounds;
                    Point point = content.Location;
                    bool first = true;	// first child in an arrangement
                    Style style = RenderStyle;
                    int hSpace = style.ChildSpacing.Width;
                    int vSpace = style.ChildSpacing.Height;

                    bool rightToLeft = RightToLeft;

                    // maximum height of children in an arrangement
                    int maxHeight = 0;

                    bool start = true;

                    if (rightToLeft)
                        point.X += content.Width;

                    // arrange children
                    foreach (Element child in Children)
                    {
                        if (child.Visible)
                        {
                            // layout
                            if (child.IsDirty)
                                child.Layout(g);

                            // position
                            if (!rightToLeft)
                            {
                                // For example, with content width 50, spacing 5 and two children
                                // of width 30, the first sits at X 0 and moves the point to 35; 35
                                // + 30 exceeds 50, so the second starts a new row at X 0.
                                if (first)
                                {
                                    if (!start && point.X + child.Width > content.Right)
                                    {
                                        start = true;
                                        point.Y += maxHeight + vSpace;
                                        point.X = content.X;
                                        maxHeight = 0;
                                    }
                                    child.Location = point;
                                    if (child.Width > 0)
                                    {
                                        start = false;
                                        maxHeight = Math.Max(maxHeight, child.Height);
                                        point.X += child.Width + hSpace;
                                    }
                                }
                            }
                            else
                            {
                                // Mirror of the left-to-right case: a row breaks when the child's
                                // left edge would pass the content's left edge, and each child is
                                // placed with its right edge at the point.
                                if (!start && point.X - child.Width < content.X)
                                {
                                    start = true;
                                    point.Y += maxHeight + vSpace;
                                    point.X = content.Right;
                                    maxHeight = 0;
                                }
                                child.Location = new Point(point.X - child.Width, point.Y);
                                if (child.Width > 0)
                                {
                                    start = false;
                                    maxHeight = Math.Max(maxHeight, child.Height);
                                    point.X -= child.Width + hSpace;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Aligns children that belongs to the same row.
        /// </summary>
        /// <param name="g"></param>
        protected override void AlignChildren(Graphics g)
        {
            // Single row: vertical Stretch spreads each child to the content height, and other
            // non-near values align each child on its own. Horizontal Stretch with one child
            // widens it, while several children go together to AlignHorizontally.
            if (!_wrap)
            {
                if (HasChildren)
                {
                    Style style = RenderStyle;
                    Rectangle content = ContentBounds;
                    bool rightToLeft = RightToLeft;
                    switch (style.VerticalAlignment)
                    {
                        case Alignment.Default:
                        case Alignment.Near:
                            // no further processing needed
                            break;
                        case Alignment.Stretch:
                            AlignSpread(g, false);
                            break;
                        default:
                            for (int i = 0; i < Children.Count; i++)
                                AlignVertically(content, style.VerticalAlignment, i, 1);
                            break;
                    }
                    switch (style.HorizontalAlignment)
                    {
                        case Alignment.Default:
                        case Alignment.Near:
                            // no further processing needed
                            break;
                        case Alignment.Stretch:
                            if (Children.Count == 1)
                            {
                                // special case: align a single child
                                AlignSpread(g, true);
                            }
                            else
                            {
                                AlignHorizontally(content, style.HorizontalAlignment, 0, Children.Count);
                            }
                            break;
                        default:
                            AlignHorizontally(content, style.HorizontalAlignment, 0, Children.Count);
                            break;
                    }
                }
            }
            else
            {
                // Wrapping: only horizontal alignment is applied, one row at a time.
                if (HasChildren)
                {
                    Style style = RenderStyle;
                    Rectangle content = ContentBounds;
                    switch (style.HorizontalAlignment)
                    {
                        case Alignment.Default:
                        case Alignment.Near:
                            // no further processing needed
                            break;
                        default:
                            // Rows are found from positions: a visible child whose Top is greater
                            // than the current row's starts a new row. For example, tops 0, 0, 25,
                            // 25 give rows starting at indexes 0 and 2, each with two children;
                            // hidden children in between are counted in the row they fall in.
                            int from = 0;
                            // find first visible child
                            while (from < Children.Count && !Children[from].Visible)
                                from++;
                            // With no visible child, nothing is aligned.
                            if (from < Children.Count)
                            {
                                int top = Children[from].Top;
                                for (int i = from + 1; i < Children.Count; i++)
                                {
                                    Element child = Children[i];
                                    if (child.Visible && child.Top > top)
                                    {
                                        AlignHorizontally(content, style.HorizontalAlignment, from, i - from);
                                        from = i;
                                        top = child.Top;
                                    }
                                }
                                AlignHorizontally(content, style.HorizontalAlignment, from, Children.Count - from);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Vertically/horizontally stretches a row (a group) of elements.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="horizontal"></param>
        void AlignSpread(Graphics g, bool horizontal)
        {
            // Vertical spreading sets each visible child's height to the content height without
            // changing its top. Horizontal spreading sets its width to the content width, and
            // right to left it keeps the right edge fixed by moving the left edge. For example, a
            // child at X 40 with width 10 in content 50 wide gets d 40, width 50 and X 0.
            Size size = ContentBounds.Size;
            bool rightToLeft = RightToLeft;

            foreach (Element child in Children)
            {
                if (child.Visible)
                {
                    Rectangle r = child.Bounds;
                    if (!horizontal)
                        r.Height = size.Height;
                    else
                    {
                        if (!rightToLeft)
                            r.Width = size.Width;
                        else
                        {
                            int d = size.Width - r.Width;
                            r.Width += d;
                            r.X -= d;
                        }
                    }
                    child.SetBounds(g, r);
                }
            }
        }

        #endregion
    }
}
