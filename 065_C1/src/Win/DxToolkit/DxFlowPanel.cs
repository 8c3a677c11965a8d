/*
 * Arranges child elements one after another, either stacked in a single line or wrapped into
 * several rows or columns, emulating a stack panel and a wrap panel. Layout takes the available
 * size in its ref width and height: a value above zero is a fixed outer size, and zero or less
 * asks the panel to size itself to its content and write that size back. It first measures each
 * visible element at its preferred size, then optionally lays them out again at the widest width
 * or tallest height, and then positions them according to FlowDirection and RightToLeft. Changing
 * FlowDirection or either uniform flag calls SetDirty.
 */
using System.Collections.Generic;
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    internal class DxFlowPanel : DxBasePanel
    {
        /// <summary>
        /// Chooses columns (TopDown, BottomUp) or rows (any other value, with LeftToRight as the
        /// forward row order); read only by Layout.
        /// </summary>
        private DxFlowDirection _flowDirection;

        public DxFlowPanel()
        {
        }

        public DxFlowDirection FlowDirection
        {
            get
            {
                return _flowDirection;
            }
            set
            {
                // SetDirty is called only when the value actually changes.
                if (_flowDirection != value)
                {
                    _flowDirection = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// When true, Layout lays every sized element out again at the width of the widest one;
        /// SetDirty is called only when SetFlags reports a change.
        /// </summary>
        public bool UniformItemWidth
        {
            get
            {
                return GetFlags(FLAG_UniformItemWidth);
            }
            set
            {
                if (SetFlags(FLAG_UniformItemWidth, value))
                {
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// When true, Layout lays every sized element out again at the height of the tallest one;
        /// SetDirty is called only when SetFlags reports a change.
        /// </summary>
        public bool UniformItemHeight
        {
            get
            {
                return GetFlags(FLAG_UniformItemHeight);
            }
            set
            {
                if (SetFlags(FLAG_UniformItemHeight, value))
                {
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// k scales every unscaled quantity (padding, spacing, target sizes) into pixels; for an
        /// automatic dimension the panel starts from its padding and adds the content extent at the
        /// end.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
            {
                // all done
                return;
            }

            // layout flow panel
            bool hasInitWidth = width > 0f;
            bool hasInitHeight = height > 0f;
            bool isRightToLeft = RightToLeft;

            float paddingLeft, paddingTop, paddingRight, paddingBottom;
            Padding.Read(out paddingLeft, out paddingTop, out paddingRight, out paddingBottom, k, isRightToLeft);

            float paddingWidth = paddingLeft + paddingRight;
            float paddingHeight = paddingTop + paddingBottom;
            float innerWidth = 0f;
            float innerHeight = 0f;
            // allZero becomes true when a fixed dimension leaves less than half a pixel inside the
            // padding, e.g. width 10 with padding 5 + 5 gives innerWidth 0, and then every element
            // gets empty bounds.
            bool allZero = false;

            if (!hasInitWidth)
            {
                // Auto width: width starts as the padding total, and innerWidth (the content
                // extent) is added to it at the very end.
                width = paddingWidth;
            }
            else
            {
                innerWidth = width - paddingWidth;
                allZero |= innerWidth < 0.5f;
            }

            if (!hasInitHeight)
            {
                height = paddingHeight;
            }
            else
            {
                innerHeight = height - paddingHeight;
                allZero |= innerHeight < 0.5f;
            }

            IList<DxElement> ev = Elements.InnerList;
            // count is the last index, not the number of elements; every loop below runs i from 0
            // to count inclusive.
            int count = ev.Count - 1;

            if (allZero)
            {
                for (int i = 0; i <= count; ++i)
                {
                    ev[i].SetBoundsEmpty();
                }
                return;
            }

            // emulate StackPanel, WrapPanel
            float elementWidth = 0f;
            float elementHeight = 0f;
            float verticalSpacing = VerticalSpacing * k;
            float horizontalSpacing = HorizontalSpacing * k;
            float maxChildWidth = 0f;
            float maxChildHeight = 0f;

            // measure visible elements.
            for (int i = 0; i <= count; ++i)
            {
                DxElement e = ev[i];

                if (e.Visible)
                {
                    // allZero is reset for each element and from here on flags only this element
                    // as too small.
                    allZero = false;

                    // layout element with its preferred size
                    if (e.AutoWidth)
                    {
                        // A size of 0 handed to the element's Layout lets it measure that
                        // dimension itself; AutoSized records that at least one dimension is
                        // measured that way.
                        elementWidth = 0f;
                    }
                    else
                    {
                        elementWidth = e.TargetWidth * k;
                        // A fixed target below half a pixel after scaling empties the element
                        // without calling its Layout.
                        allZero |= elementWidth < 0.5f;
                    }

                    if (e.AutoHeight)
                    {
                        elementHeight = 0f;
                    }
                    else
                    {
                        elementHeight = e.TargetHeight * k;
                        allZero |= elementHeight < 0.5f;
                    }

                    if (!allZero)
                    {
                        e.AutoSized = elementWidth == 0f || elementHeight == 0f;
                        e.Layout(ref elementWidth, ref elementHeight, k);
                        // The element may return a different size; under half a pixel in either
                        // direction empties it.
                        allZero = elementWidth < 0.5f || elementHeight < 0.5f;
                    }

                    if (allZero)
                    {
                        e.SetBoundsEmpty();
                    }
                    else
                    {
                        // Only the size is set here; positions come from the SetPixelX and
                        // SetPixelY calls in the placement passes below.
                        e.Bounds = new RectF(elementWidth, elementHeight);

                        // update row / column size
                        if (maxChildWidth < elementWidth)
                        {
                            // The largest measured width and height feed the uniform pass.
                            maxChildWidth = elementWidth;
                        }

                        if (maxChildHeight < elementHeight)
                        {
                            maxChildHeight = elementHeight;
                        }
                    }
                }
            }

            // No visible element ended up with a size, so nothing is positioned and an automatic
            // width or height stays at the padding alone.
            if (maxChildWidth == 0f)
            {
                return;
            }

            // uniform size
            bool uniformX = GetFlags(FLAG_UniformItemWidth);
            bool uniformY = GetFlags(FLAG_UniformItemHeight);

            // Uniform pass: e.g. with UniformItemWidth and elements 40 and 60 wide, the 40-wide
            // one is laid out again at 60; the other dimension is passed as 0 for auto-sized
            // elements so it can be re-measured at the new width, or as the current pixel size
            // otherwise.
            if (uniformX | uniformY)
            {
                for (int i = 0; i <= count; ++i)
                {
                    DxElement e = ev[i];

                    if (e.EmptyBounds)
                    {
                        continue;
                    }

                    if (uniformX)
                    {
                        elementWidth = maxChildWidth;
                    }
                    else if (e.AutoWidth)
                    {
                        elementWidth = 0f;
                    }
                    else
                    {
                        elementWidth = e.PixelWidth;
                    }

                    if (uniformY)
                    {
                        elementHeight = maxChildHeight;
                    }
                    else if (e.AutoHeight)
                    {
                        elementHeight = 0f;
                    }
                    else
                    {
                        elementHeight = e.PixelHeight;
                    }

                    // Layout is repeated only when a uniform dimension actually differs, so the
                    // element that set the maximum is left as measured.
                    if ((uniformX && elementWidth != e.PixelWidth) ||
                        (uniformY && elementHeight != e.PixelHeight))
                    {
                        e.Layout(ref elementWidth, ref elementHeight, k);
                        e.Bounds = new RectF(elementWidth, elementHeight);
                    }
                }
            }

            // elementX and elementY are the running position of the next element, starting inside
            // the padding.
            float elementX = paddingLeft;
            float elementY = paddingTop;
            // Distinguishes the two column directions; the row branch later reuses the same
            // variable for its own order.
            bool topDown = _flowDirection == DxFlowDirection.TopDown;

            if (topDown || _flowDirection == DxFlowDirection.BottomUp)
            {
                // layout in columns
                if (!hasInitHeight)
                {
                    // fit column height to maximum element height
                    for (int i = 0; i <= count; ++i)
                    {
                        // Without a fixed height everything goes in one column; BottomUp walks the
                        // list from the end, so the last element ends up at the top. innerWidth
                        // grows to the widest element, starting from the fixed inner width if
                        // there is one.
                        DxElement e = ev[topDown ? i : count - i];

                        if (e.EmptyBounds)
                        {
                            continue;
                        }

                        e.SetPixelX(elementX);
                        e.SetPixelY(elementY);
                        elementY += e.PixelHeight + verticalSpacing;

                        elementWidth = e.PixelWidth;

                        if (innerWidth < elementWidth)
                        {
                            innerWidth = elementWidth;
                        }
                    }

                    // RightToLeft right-aligns each element within the column, e.g. paddingLeft 2,
                    // innerWidth 50 and an element 30 wide give X = 22.
                    if (isRightToLeft)
                    {
                        for (int i = 0; i <= count; ++i)
                        {
                            DxElement e = ev[i];

                            if (e.EmptyBounds)
                            {
                                continue;
                            }

                            e.SetPixelX(elementX + innerWidth - e.PixelWidth);
                        }
                    }

                    // Subtracting the spacing drops the gap added after the last element: heights
                    // 20 and 30 with spacing 4 and paddingTop 2 end at elementY 60, so innerHeight
                    // is 60 - 2 - 4 = 54.
                    innerHeight = elementY - paddingTop - verticalSpacing;
                }
                else if (!isRightToLeft)
                {
                    // fit all elements
                    float x = paddingLeft;
                    // innerHeight now becomes the Y of the bottom content edge, and x tracks the
                    // right edge of the widest element in the current column.
                    innerHeight += paddingTop;

                    if (topDown)
                    {
                        for (int i = 0; i <= count; ++i)
                        {
                            DxElement e = ev[i];

                            if (e.EmptyBounds)
                            {
                                continue;
                            }

                            elementWidth = e.PixelWidth;
                            elementHeight = e.PixelHeight;

                            // Start a new column when the element would pass the bottom edge,
                            // unless it is the first in its column (elementY still at paddingTop),
                            // so an element taller than the panel still gets a column of its own.
                            if (elementY + elementHeight > innerHeight && elementY > paddingTop)
                            {
                                elementY = paddingTop;
                                // The new column begins one spacing to the right of the widest
                                // element of the previous column.
                                x += horizontalSpacing;
                                elementX = x;
                                x += elementWidth;
                            }
                            else if (x < elementX + elementWidth)
                            {
                                x = elementX + elementWidth;
                            }

                            e.SetPixelX(elementX);
                            e.SetPixelY(elementY);

                            elementY += elementHeight + verticalSpacing;
                        }
                    }
                    else
                    {  // BottomUp
                        // BottomUp stacks upward from the bottom edge; each element's Y is the
                        // running edge minus its height.
                        elementY = innerHeight;

                        for (int i = 0; i <= count; ++i)
                        {
                            DxElement e = ev[i];

                            if (e.EmptyBounds)
                            {
                                continue;
                            }

                            elementWidth = e.PixelWidth;
                            elementHeight = e.PixelHeight;

                            // Wrap when the element's top would rise above paddingTop, unless the
                            // column is still empty (elementY still at the bottom edge).
                            if (elementY - elementHeight < paddingTop && elementY < innerHeight)
                            {
                                elementY = innerHeight;
                                x += horizontalSpacing;
                                elementX = x;
                                x += elementWidth;
                            }
                            else if (x < elementX + elementWidth)
                            {
                                x = elementX + elementWidth;
                            }

                            e.SetPixelX(elementX);
                            elementY -= elementHeight;
                            e.SetPixelY(elementY);

                            elementY -= verticalSpacing;
                        }
                    }

                    // Total width of all columns, added to width at the end only when the width is
                    // automatic.
                    innerWidth = x - paddingLeft;

                }
                else
                {
                    // fit all elements
                    elementX = 0f;
                    // For RightToLeft the columns are built leftward from X 0: elementX is the
                    // right edge of the current column and x2 the leftmost edge reached so far, so
                    // both stay zero or negative until the shift below.
                    float x2 = 0f; // negative x
                    innerHeight += paddingTop;

                    if (topDown)
                    {
                        for (int i = 0; i <= count; ++i)
                        {
                            DxElement e = ev[i];

                            if (e.EmptyBounds)
                            {
                                continue;
                            }

                            elementWidth = e.PixelWidth;
                            elementHeight = e.PixelHeight;

                            if (elementY + elementHeight > innerHeight && elementY > paddingTop)
                            {
                                elementY = paddingTop;
                                x2 -= horizontalSpacing;
                                elementX = x2;
                                x2 -= elementWidth;
                            }
                            else if (x2 > elementX - elementWidth)
                            {
                                x2 = elementX - elementWidth;
                            }

                            // Each element is right-aligned to its column's right edge.
                            e.SetPixelX(elementX - elementWidth);
                            e.SetPixelY(elementY);

                            elementY += elementHeight + verticalSpacing;
                        }
                    }
                    else
                    {  // BottomUp
                        elementY = innerHeight;

                        for (int i = 0; i <= count; ++i)
                        {
                            DxElement e = ev[i];

                            if (e.EmptyBounds)
                            {
                                continue;
                            }

                            elementWidth = e.PixelWidth;
                            elementHeight = e.PixelHeight;

                            if (elementY - elementHeight < paddingTop && elementY < innerHeight)
                            {
                                elementY = innerHeight;
                                x2 -= horizontalSpacing;
                                elementX = x2;
                                x2 -= elementWidth;
                            }
                            else if (x2 > elementX - elementWidth)
                            {
                                x2 = elementX - elementWidth;
                            }

                            e.SetPixelX(elementX - elementWidth);
                            elementY -= elementHeight;
                            e.SetPixelY(elementY);

                            elementY -= verticalSpacing;
                        }
                    }

                    // adjust x's to be positive
                    innerWidth = -x2;
                    // Shift every X by paddingLeft + innerWidth so the content starts at the left
                    // padding: e.g. columns 30 and 20 wide with spacing 5 reach x2 = -55, so
                    // innerWidth is 55 and each X moves right by paddingLeft + 55.
                    x2 = paddingLeft + innerWidth;
                    for (int i = 0; i <= count; ++i)
                    {
                        DxElement e = ev[i];

                        if (e.EmptyBounds)
                        {
                            continue;
                        }

                        e.SetPixelX(e.PixelLeft + x2);
                    }
                }
            }
            else
            {
                // layout in rows
                topDown = _flowDirection == DxFlowDirection.LeftToRight; // reuse topDown for leftToRight
                // With RightToLeft the row order is mirrored: LeftToRight runs backward and the
                // other row direction runs forward.
                if (isRightToLeft)
                {
                    topDown = !topDown;
                }

                if (!hasInitWidth)
                {
                    // fit row width to maximum element width
                    for (int i = 0; i <= count; ++i)
                    {
                        // Single row without a fixed width; running backward walks the list from
                        // the end so the first element ends up rightmost, and innerHeight grows to
                        // the tallest element.
                        DxElement e = ev[topDown ? i : count - i];

                        if (e.EmptyBounds)
                        {
                            continue;
                        }

                        e.SetPixelX(elementX);
                        e.SetPixelY(elementY);
                        elementX += e.PixelWidth + horizontalSpacing;

                        elementHeight = e.PixelHeight;

                        if (innerHeight < elementHeight)
                        {
                            innerHeight = elementHeight;
                        }
                    }

                    // Drops the trailing spacing after the last element, as in the single-column
                    // case.
                    innerWidth = elementX - paddingLeft - horizontalSpacing;
                }
                else
                {
                    // fit all elements
                    float y = paddingTop;
                    // innerWidth now becomes the X of the right content edge, and y tracks the
                    // bottom of the tallest element in the current row.
                    innerWidth += paddingLeft;

                    if (topDown)
                    {
                        for (int i = 0; i <= count; ++i)
                        {
                            DxElement e = ev[i];

                            if (e.EmptyBounds)
                            {
                                continue;
                            }

                            elementWidth = e.PixelWidth;
                            elementHeight = e.PixelHeight;

                            // Wrap to a new row when the element would cross the right edge,
                            // unless it is first in its row.
                            if (elementX + elementWidth > innerWidth && elementX > paddingLeft)
                            {
                                elementX = paddingLeft;
                                y += verticalSpacing;
                                elementY = y;
                                y += elementHeight;
                            }
                            else if (y < elementY + elementHeight)
                            {
                                y = elementY + elementHeight;
                            }

                            e.SetPixelX(elementX);
                            e.SetPixelY(elementY);

                            elementX += elementWidth + horizontalSpacing;
                        }
                    }
                    else
                    {
                        // Backward rows fill from the right edge leftward; each element's X is the
                        // running edge minus its width, and a row wraps when the left padding
                        // would be crossed.
                        elementX = innerWidth;

                        for (int i = 0; i <= count; ++i)
                        {
                            DxElement e = ev[i];

                            if (e.EmptyBounds)
                            {
                                continue;
                            }

                            elementWidth = e.PixelWidth;
                            elementHeight = e.PixelHeight;

                            if (elementX - elementWidth < paddingLeft && elementX < innerWidth)
                            {
                                elementX = innerWidth;
                                y += verticalSpacing;
                                elementY = y;
                                y += elementHeight;
                            }
                            else if (y < elementY + elementHeight)
                            {
                                y = elementY + elementHeight;
                            }

                            e.SetPixelY(elementY);
                            elementX -= elementWidth;
                            e.SetPixelX(elementX);

                            elementX -= horizontalSpacing;
                        }
                    }

                    // Total height of all rows, added to height at the end only when the height is
                    // automatic.
                    innerHeight = y - paddingTop;
                }
            }

            // Only automatic dimensions grow by the content extent; a fixed width or height is
            // returned unchanged.
            if (!hasInitWidth)
            {
                width += innerWidth;
            }

            if (!hasInitHeight)
            {
                height += innerHeight;
            }
        }
    }
}
