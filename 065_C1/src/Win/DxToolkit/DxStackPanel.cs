/*
 * Lays out child elements one after another along one axis, with the axis picked by the 64u flag.
 * Children are stacked top to bottom or left to right, and InverseFlow (and, for rows,
 * RightToLeft) reverses the order. Every property setter calls SetDirty only when its value
 * changes, and the work happens in Layout. Layout first measures each visible child and sets its
 * size through Bounds. It can then retry with the full inner extent, redistribute leftover space
 * in proportion, stretch children across the panel, and finally assign pixel positions. Main-axis
 * gaps come from the spacing or, with JustifyToSpread, from dividing the free space evenly.
 */
using System;
using System.Collections.Generic;
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    internal class DxStackPanel : DxBasePanel
    {
        /// <summary>
        /// Alignments used by Layout. _alignH is passed through DxTool.AdjustRtl with RightToLeft
        /// before use, while _alignV is used as stored.
        /// </summary>
        DxAlignment _alignH;
        DxAlignment _alignV;

        public DxStackPanel() : base()
        {
        }

        /// <summary>
        /// Stored in the 64u flag: set means vertical stacking, clear means horizontal. Layout
        /// reads the same flag directly.
        /// </summary>
        public DxOrientation Orientation
        {
            get
            {
                return GetFlags(64u) ? DxOrientation.Vertical : DxOrientation.Horizontal;
            }
            set
            {
                if (SetFlags(64u, value == DxOrientation.Vertical))
                {
                    SetDirty();
                }
            }
        }
        /// <summary>
        /// When set, Layout places children from the last element to the first. In a horizontal
        /// stack it is combined with RightToLeft by XOR, so setting both restores the forward
        /// order.
        /// </summary>
        public bool InverseFlow
        {
            get { return GetFlags(128u); }
            set { if (SetFlags(128u, value)) SetDirty(); }
        }
        /// <summary>
        /// Layout only honours this flag when the main-axis alignment is Spread and that axis has a
        /// given size. The setter therefore marks the panel dirty only when the current
        /// orientation's alignment is Spread.
        /// </summary>
        public bool JustifyToSpread
        {
            get { return GetFlags(FLAG_JustifyToSpread); }
            set
            {
                if (SetFlags(FLAG_JustifyToSpread, value))
                {
                    if ((!GetFlags(64u) && _alignH == DxAlignment.Spread)
                        || (GetFlags(64u) && _alignV == DxAlignment.Spread))
                    {
                        SetDirty();
                    }
                }
            }
        }
        public DxAlignment HorizontalAlignment
        {
            get { return _alignH; }
            set
            {
                if (_alignH != value)
                {
                    _alignH = value;
                    SetDirty();
                }
            }
        }
        public DxAlignment VerticalAlignment
        {
            get { return _alignV; }
            set
            {
                if (_alignV != value)
                {
                    _alignV = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// On entry, a positive width or height is a size the panel must fit into. Zero or less
        /// means that size is measured, starting from the padding and growing by the content. On
        /// return both hold the panel's size. k scales every target, minimum and spacing value into
        /// pixels.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            // When CheckLayout returns true, the method leaves without touching any child.
            if (CheckLayout(ref width, ref height, k))
                return;

            // These are true only when the caller supplies a positive size on that axis, not when
            // the size is to be measured.
            bool isAutoWidth = width > 0;
            bool isAutorHeight = height > 0;
            bool isRTL = RightToLeft;
            float paddingLeft, paddingTop, paddingRight, paddingBottom;
            // Padding is read already scaled by k and for the current direction, so the left/right
            // values are the ones to use on screen.
            Padding.Read(out paddingLeft, out paddingTop, out paddingRight, out paddingBottom, k, isRTL);

            float paddingH = paddingLeft + paddingRight;
            float paddingV = paddingTop + paddingBottom;
            if (!isAutoWidth)
                width = paddingH;
            if (!isAutorHeight)
                height = paddingV;

            // len is the last index, so every loop runs 0..len inclusive. count tracks how many
            // children received non-empty bounds.
            IList<DxElement> children = Elements.InnerList;
            int len = children.Count - 1;
            int count = 0;
            float fullHeight = 0;
            float maxWidth = 0;
            float curWidth = 0;
            float curHeight = 0;
            // The RTL-adjusted horizontal alignment drives both the stretch decision and the X
            // placement.
            DxAlignment alignH = DxTool.AdjustRtl(_alignH, isRTL);
            bool inverseFlow = GetFlags(128u);
            bool justifyToSpread = GetFlags(FLAG_JustifyToSpread);

            // In a vertical stack, fullHeight sums child heights along the stack and maxWidth
            // holds the widest child across it.
            if (GetFlags(64u))                  // vertical stack
            {
                bool stretchByWidth = false;
                // Justification needs a given height with Spread vertical alignment; otherwise the
                // plain VerticalSpacing gap is used.
                justifyToSpread &= isAutorHeight && _alignV == DxAlignment.Spread;

                // With a given width and Spread alignment, children are offered the inner width
                // instead of their own, and maxWidth is fixed at that width.
                if (isAutoWidth && alignH == DxAlignment.Spread)
                {
                    maxWidth = width - paddingH;
                    curWidth = maxWidth;
                    stretchByWidth = true;
                }

                // First pass: each visible child is measured. A requested size of 0 lets the child
                // size itself on that axis. A fixed target under half a pixel, or an offered
                // stretch width under the child's scaled MinWidth, empties the child without
                // calling its Layout.
                for (int i = 0; i <= len; i++)
                {
                    DxElement nextItem = children[i];
                    if (nextItem.Visible)
                    {
                        bool empty = false;

                        // get item width
                        if (stretchByWidth)
                        {
                            empty |= curWidth < DxTool.FixTo1(nextItem.MinWidth * k);
                        }
                        else
                        {
                            if (nextItem.AutoWidth)
                                curWidth = 0;
                            else
                            {
                                curWidth = nextItem.TargetWidth * k;
                                empty |= curWidth < 0.5f;
                            }
                        }
                        // get item height
                        if (nextItem.AutoHeight)
                            curHeight = 0;
                        else
                        {
                            curHeight = nextItem.TargetHeight * k;
                            empty |= curHeight < 0.5f;
                        }

                        if (!empty)
                        {
                            // AutoSized tells the child that at least one axis is left to it.
                            // After its Layout, a result under 0.5 px on either axis still empties
                            // it.
                            nextItem.AutoSized = curWidth == 0 || curHeight == 0;
                            nextItem.Layout(ref curWidth, ref curHeight, k);
                            empty = curWidth < 0.5f || curHeight < 0.5f;
                        }
                        if (empty)
                        {
                            nextItem.SetBoundsEmpty();
                        }
                        else
                        {
                            // Only the size is set here; positions are assigned in the final
                            // placement loop.
                            nextItem.Bounds = new RectF(curWidth, curHeight);
                            if (!stretchByWidth && curWidth > maxWidth)
                                maxWidth = curWidth;
                            fullHeight += curHeight;
                            count++;
                        }
                    }
                }
                // No child fit. Only with a given height, Spread vertical alignment and no
                // justification does a second pass retry, offering each visible child the whole
                // inner height. Otherwise the panel returns without placing any child.
                if (count == 0)
                {
                    if (justifyToSpread || !isAutorHeight || _alignV != DxAlignment.Spread)
                        return;

                    for (int i = 0; i <= len; i++)
                    {
                        DxElement nextItem = children[i];
                        if (nextItem.Visible)
                        {
                            bool empty = false;

                            // get item width
                            if (stretchByWidth)
                            {
                                empty |= curWidth < DxTool.FixTo1(nextItem.MinWidth * k);
                            }
                            else
                            {
                                if (nextItem.AutoWidth)
                                    curWidth = 0;
                                else
                                {
                                    curWidth = nextItem.TargetWidth * k;
                                    empty |= curWidth < 0.5f;
                                }
                            }
                            // get item height
                            curHeight = height - paddingV;
                            // Here a child is empty when the inner height does not exceed its
                            // scaled MinHeight.
                            empty |= curHeight <= DxTool.FixTo1(nextItem.MinHeight * k);

                            if (!empty)
                            {
                                nextItem.AutoSized = curWidth == 0;
                                nextItem.Layout(ref curWidth, ref curHeight, k);
                                empty = curWidth < 0.5f || curHeight < 0.5f;
                            }
                            if (empty)
                            {
                                // Children that stay empty already got SetBoundsEmpty in the first
                                // pass, since every visible child was empty there, so only
                                // AutoSized is cleared.
                                nextItem.AutoSized = false;
                            }
                            else
                            {
                                nextItem.Bounds = new RectF(curWidth, curHeight);
                                if (!stretchByWidth && curWidth > maxWidth)
                                    maxWidth = curWidth;
                                fullHeight += curHeight;
                                count++;
                            }
                        }
                    }
                    if (count == 0)
                        return;
                }

                // With justification, spaceV is all the leftover inner height, handed out gap by
                // gap during placement. Otherwise each gap is VerticalSpacing times k; for
                // example, spacing 4 at k 1.5 with 3 children gives gap 6 and spaceV 12.
                float gap = 0;
                float spaceV;
                if (justifyToSpread)
                {
                    spaceV = height - paddingV - fullHeight;
                }
                else
                {
                    gap = VerticalSpacing * k;
                    spaceV = gap * (count - 1);
                }

                // Without a given height the panel grows to fit: padding plus child heights plus
                // gaps.
                if (!isAutorHeight)
                {
                    height += (fullHeight + spaceV);
                }
                else if (_alignV == DxAlignment.Spread && !justifyToSpread)
                {
                    // Inner height left for children once the fixed gaps are taken. If nothing is
                    // left, every laid-out child is emptied and the method returns.
                    float newHeight = height - paddingV - spaceV;
                    if (newHeight <= 0)                 // no height available
                    {
                        for (int i = 0; i <= len; i++)
                        {
                            DxElement nextItem = children[i];
                            if (!nextItem.EmptyBounds)
                                nextItem.SetBoundsEmpty();  // hide element
                        }
                        return;
                    }
                    // newHeight becomes the surplus (positive) or shortage (negative) against the
                    // measured heights. Differences under 0.7 px keep the first-pass sizes.
                    newHeight -= fullHeight;
                    if (Math.Abs(newHeight) >= 0.7f)
                    {
                        if (!stretchByWidth)
                            maxWidth = 0;
                        float fullHeightClear = fullHeight;
                        fullHeight = 0;
                        // Walks from the last child to the first. Each child gets a share of the
                        // remaining difference in proportion to its height among the heights not
                        // yet handled, so the last one processed takes the rest. Example: heights
                        // 20 and 30 with a surplus of 50; the 30 child gets 30*50/50=30 (to 60),
                        // leaving 20 for the 20 child (to 40), for a total of 100.
                        for (int i = len; i >= 0; i--)
                        {
                            DxElement nextItem = children[i];
                            if (!nextItem.EmptyBounds)
                            {
                                if (!stretchByWidth)
                                {
                                    // Auto-width children are offered 0 again so they can
                                    // re-measure; others keep their current pixel width.
                                    curWidth = nextItem.AutoWidth ? 0 : nextItem.PixelWidth;
                                }
                                curHeight = nextItem.PixelHeight;

                                float addH = curHeight * newHeight / fullHeightClear;

                                fullHeightClear -= curHeight;
                                newHeight -= addH;
                                curHeight += addH;

                                if (curHeight < DxTool.FixTo1(nextItem.MinHeight * k))
                                {
                                    // A child squeezed below its scaled MinHeight is only marked
                                    // with X = -1 and left out of fullHeight and maxWidth. The
                                    // placement loop empties it.
                                    nextItem.SetPixelX(-1); // hide element
                                }
                                else
                                {
                                    nextItem.Layout(ref curWidth, ref curHeight, k);    // re-layout only height within new space
                                    nextItem.Bounds = new RectF(curWidth, curHeight);
                                    if (!stretchByWidth && curWidth > maxWidth)
                                        maxWidth = curWidth;
                                    fullHeight += curHeight;
                                }
                            }
                        }
                        // A maxWidth of 0 means no redistributed child kept a width, so placement
                        // is skipped.
                        if (maxWidth == 0)
                            return;
                    }
                }

                // set width
                if (!stretchByWidth)
                {
                    if (!isAutoWidth)
                        width += maxWidth;
                    if (alignH == DxAlignment.Spread)
                    {
                        for (int i = 0; i <= len; i++)
                        {
                            DxElement nextItem = children[i];
                            if (!nextItem.EmptyBounds && nextItem.PixelLeft == 0 && nextItem.PixelWidth != maxWidth)
                            {
                                // stretch to max width
                                curWidth = maxWidth;
                                curHeight = nextItem.PixelHeight;
                                nextItem.Layout(ref curWidth, ref curHeight, k);
                                nextItem.Bounds = new RectF(curWidth, curHeight);
                            }
                        }
                    }
                }

                // set Y
                float nextTop = paddingTop;
                if (isAutorHeight)
                {
                    if (_alignV == DxAlignment.Center)
                        nextTop += (height - paddingV - fullHeight - spaceV) / 2;
                    else if (_alignV == DxAlignment.Far)
                        nextTop += height - paddingV - fullHeight - spaceV;
                }

                for (int i = 0; i <= len; i++)
                {
                    // With InverseFlow, the first element in the list ends up lowest.
                    DxElement nextItem = children[inverseFlow ? len - i : i];
                    if (!nextItem.EmptyBounds)
                    {
                        if (nextItem.PixelLeft < 0)
                        {
                            // Children marked -1 during redistribution are emptied here instead of
                            // placed.
                            nextItem.SetBoundsEmpty();  // hide element
                        }
                        else
                        {
                            nextItem.SetPixelY(nextTop);
                            nextTop += nextItem.PixelHeight;

                            // set X
                            switch (alignH)
                            {
                                case DxAlignment.Near:
                                case DxAlignment.Spread:
                                    nextItem.SetPixelX(paddingLeft);
                                    break;
                                case DxAlignment.Center:
                                    // Example: width 100, padding 10 and 10, child width 40 gives
                                    // X = (100-20-40)/2+10 = 30.
                                    nextItem.SetPixelX((width - paddingH - nextItem.PixelWidth) / 2 + paddingLeft);
                                    break;
                                case DxAlignment.Far:
                                    nextItem.SetPixelX(width - paddingRight - nextItem.PixelWidth);
                                    break;
                            }
                        }

                        // Each gap is the remaining justified space divided by the children still
                        // to place. For 30 px among 3 children the gaps are 15, 15, then 0 after
                        // the last, so the last child ends at the bottom padding.
                        if (justifyToSpread)
                        {
                            count--;
                            gap = count > 0
                                ? spaceV / count
                                : 0;
                            spaceV -= gap;
                        }
                        nextTop += gap;
                    }
                }
            }
            else                                        // horizontal stack
            {
                // Horizontal stack, mirroring the vertical branch. maxWidth sums child widths
                // along the row and fullHeight holds the tallest child. The horizontal alignment
                // and HorizontalSpacing take the place of the vertical ones.
                bool stretchByHeight = false;
                // Justification needs a given width with Spread horizontal alignment, after RTL
                // adjustment.
                justifyToSpread &= isAutoWidth && alignH == DxAlignment.Spread;

                // With a given height and Spread vertical alignment, children are offered the
                // inner height, and fullHeight is fixed at that height.
                if (isAutorHeight && _alignV == DxAlignment.Spread)
                {
                    fullHeight = height - paddingV;
                    curHeight = fullHeight;
                    stretchByHeight = true;
                }
                for (int i = 0; i <= len; i++)
                {
                    DxElement nextItem = children[i];
                    if (nextItem.Visible)
                    {
                        bool empty = false;

                        // get item height
                        if (stretchByHeight)
                        {
                            empty |= curHeight < DxTool.FixTo1(nextItem.MinHeight * k);
                        }
                        else
                        {
                            if (nextItem.AutoHeight)
                                curHeight = 0;
                            else
                            {
                                curHeight = nextItem.TargetHeight * k;
                                empty |= curHeight < 0.5f;
                            }
                        }
                        // get item width
                        if (nextItem.AutoWidth)
                            curWidth = 0;
                        else
                        {
                            curWidth = nextItem.TargetWidth * k;
                            empty |= curWidth < 0.5f;
                        }

                        if (!empty)
                        {
                            // As in the vertical pass, AutoSized marks a child that sizes at least
                            // one axis itself.
                            nextItem.AutoSized = curWidth == 0 || curHeight == 0;
                            nextItem.Layout(ref curWidth, ref curHeight, k);
                            empty = curWidth < 0.5f || curHeight < 0.5f;
                        }
                        if (empty)
                        {
                            nextItem.SetBoundsEmpty();
                        }
                        else
                        {
                            nextItem.Bounds = new RectF(curWidth, curHeight);
                            if (!stretchByHeight && curHeight > fullHeight)
                                fullHeight = curHeight;
                            maxWidth += curWidth;
                            count++;
                        }
                    }
                }
                // The retry runs only with a given width, Spread alignment and no justification,
                // and it offers each visible child the whole inner width.
                if (count == 0)
                {
                    if (justifyToSpread || !isAutoWidth || alignH != DxAlignment.Spread)
                        return;

                    for (int i = 0; i <= len; i++)
                    {
                        DxElement nextItem = children[i];
                        if (nextItem.Visible)
                        {
                            bool empty = false;

                            if (stretchByHeight)
                            {
                                empty |= curHeight < DxTool.FixTo1(nextItem.MinHeight * k);
                            }
                            else
                            {
                                // get item height
                                if (nextItem.AutoHeight)
                                    curHeight = 0;
                                else
                                {
                                    curHeight = nextItem.TargetHeight * k;
                                    // In this retry a fixed target height empties the child only
                                    // at 0 or below, not under 0.5.
                                    empty |= curHeight <= 0;
                                }
                            }
                            // get item width
                            curWidth = width - paddingH;
                            // The child is empty when the inner width does not exceed its scaled
                            // MinWidth.
                            empty |= curWidth <= DxTool.FixTo1(nextItem.MinWidth * k);

                            if (!empty)
                            {
                                nextItem.AutoSized = curHeight == 0;
                                nextItem.Layout(ref curWidth, ref curHeight, k);
                                empty = curWidth < 0.5f || curHeight < 0.5f;
                            }
                            if (empty)
                            {
                                // These children were already emptied in the first pass; only
                                // AutoSized is cleared.
                                nextItem.AutoSized = false;
                            }
                            else
                            {
                                nextItem.Bounds = new RectF(curWidth, curHeight);
                                if (!stretchByHeight && curHeight > fullHeight)
                                    fullHeight = curHeight;
                                maxWidth += curWidth;
                                count++;
                            }
                        }
                    }
                    if (count == 0)
                        return;
                }

                float gap = 0;
                float spaceH;
                if (justifyToSpread)
                {
                    // Justified: all leftover inner width is shared out as gaps in the placement
                    // loop. Otherwise the gaps are HorizontalSpacing scaled by k.
                    spaceH = width - paddingH - maxWidth;
                }
                else
                {
                    gap = HorizontalSpacing * k;
                    spaceH = gap * (count - 1);
                }

                // A measured width grows by the child widths plus the gaps.
                if (!isAutoWidth)
                {
                    width += (maxWidth + spaceH);
                }
                else if (alignH == DxAlignment.Spread && !justifyToSpread)
                {
                    // Inner width left after the fixed gaps; with none left, every laid-out child
                    // is emptied.
                    float newWidth = width - paddingH - spaceH;
                    if (newWidth <= 0)                 // no width available
                    {
                        for (int i = 0; i <= len; i++)
                        {
                            DxElement nextItem = children[i];
                            if (!nextItem.EmptyBounds)
                                nextItem.SetBoundsEmpty();  // hide element
                        }
                        return;
                    }
                    newWidth -= maxWidth;
                    // Differences under 0.7 px keep the measured widths; larger ones are
                    // redistributed.
                    if (Math.Abs(newWidth) >= 0.7f)
                    {
                        if (!stretchByHeight)
                            fullHeight = 0;
                        float maxWidthClear = maxWidth;
                        maxWidth = 0;
                        // Proportional redistribution from the last child to the first, as in the
                        // vertical branch. For example, widths 10 and 40 sharing a shortage of -25
                        // give the 40 child -20 (to 20) and the 10 child -5 (to 5).
                        for (int i = len; i >= 0; i--)
                        {
                            DxElement nextItem = children[i];
                            if (!nextItem.EmptyBounds)
                            {
                                if (!stretchByHeight)
                                {
                                    curHeight = nextItem.AutoHeight ? 0 : nextItem.PixelHeight;
                                }
                                curWidth = nextItem.PixelWidth;

                                float addW = curWidth * newWidth / maxWidthClear;

                                maxWidthClear -= curWidth;
                                newWidth -= addW;
                                curWidth += addW;

                                if (curWidth < DxTool.FixTo1(nextItem.MinWidth * k))
                                {
                                    // A child below its scaled MinWidth is marked with X = -1 and
                                    // emptied during placement.
                                    nextItem.SetPixelX(-1); // hide element
                                }
                                else
                                {
                                    nextItem.Layout(ref curWidth, ref curHeight, k);    // re-layout only width within new space
                                    nextItem.Bounds = new RectF(curWidth, curHeight);
                                    if (!stretchByHeight && curHeight > fullHeight)
                                        fullHeight = curHeight;
                                    maxWidth += curWidth;
                                }
                            }
                        }
                        // fullHeight of 0 means no child survived with a height, so nothing is
                        // placed.
                        if (fullHeight == 0)
                            return;
                    }
                }

                // set height
                if (!stretchByHeight)
                {
                    if (!isAutorHeight)
                        height += fullHeight;
                    if (_alignV == DxAlignment.Spread)
                    {
                        for (int i = 0; i <= len; i++)
                        {
                            DxElement nextItem = children[i];
                            if (!nextItem.EmptyBounds && nextItem.PixelLeft == 0 && nextItem.PixelHeight != fullHeight)
                            {
                                // stretch to max height
                                curHeight = fullHeight;
                                curWidth = nextItem.PixelWidth;
                                nextItem.Layout(ref curWidth, ref curHeight, k);
                                nextItem.Bounds = new RectF(curWidth, curHeight);
                            }
                        }
                    }
                }

                // set X
                float nextLeft = paddingLeft;
                if (isAutoWidth)
                {
                    if (alignH == DxAlignment.Center)
                        nextLeft += (width - paddingH - maxWidth - spaceH) / 2;
                    else if (alignH == DxAlignment.Far)
                        nextLeft += width - paddingH - maxWidth - spaceH;
                }

                for (int i = 0; i <= len; i++)
                {
                    // The order is reversed when exactly one of InverseFlow and RightToLeft is
                    // set, so under RightToLeft alone the first child ends up rightmost.
                    DxElement nextItem = children[inverseFlow ^ isRTL ? len - i : i];
                    if (!nextItem.EmptyBounds)
                    {
                        if (nextItem.PixelLeft < 0)
                        {
                            nextItem.SetBoundsEmpty();  // hide element
                        }
                        else
                        {
                            nextItem.SetPixelX(nextLeft);
                            nextLeft += nextItem.PixelWidth;

                            // set Y
                            switch (_alignV)
                            {
                                case DxAlignment.Near:
                                case DxAlignment.Spread:
                                    nextItem.SetPixelY(paddingTop);
                                    break;
                                case DxAlignment.Center:
                                    // Example: height 50, padding 5 and 5, child height 20 gives Y
                                    // = (50-10-20)/2+5 = 15.
                                    nextItem.SetPixelY((height - paddingV - nextItem.PixelHeight) / 2 + paddingTop);
                                    break;
                                case DxAlignment.Far:
                                    nextItem.SetPixelY(height - paddingBottom - nextItem.PixelHeight);
                                    break;
                            }
                        }

                        // The justified gaps are recomputed per child as the remaining space over
                        // the remaining count, so the last child ends at the right padding.
                        if (justifyToSpread)
                        {
                            count--;
                            gap = count > 0
                                ? spaceH / count
                                : 0;
                            spaceH -= gap;
                        }
                        nextLeft += gap;
                    }
                }
            }
        }
    }
}
