/*
 * Stacks the visible children one after another along a single axis and sizes the panel to fit
 * them unless its size is fixed. Bits in the shared flag word choose vertical or horizontal
 * stacking, reversed order, and whether leftover space is shared out between children. Layout runs
 * in stages. It first measures each visible child at its target size, or lets the child size
 * itself, and hides any child whose result is under half a pixel. It then sizes the panel, or
 * stretches the children to fill a fixed extent, and finally places them with padding, spacing and
 * cross-axis alignment. Property setters call SetDirty only when SetFlags reports a change or the
 * stored alignment differs, so the next layout pass picks up the new settings.
 */
using System.Collections.Generic;
using C1.Util.DX;

namespace BELVIVAN.DxToolkit
{
    internal class DxStackPanel : DxBasePanel
    {
        /// <summary>
        /// Flag bit that, when set, makes the stack vertical; when cleared, the stack is
        /// horizontal.
        /// </summary>
        private const uint StackOrientationFlag = 64u;
        /// <summary>
        /// Flag bit that, when set, makes the placing loops walk the children from last to first.
        /// </summary>
        private const uint InverseFlowFlag = 128u;

        private DxAlignment _alignH;
        private DxAlignment _alignV;

        public DxStackPanel()
        {
        }

        public DxOrientation Orientation
        {
            get { return GetFlags(StackOrientationFlag) ? DxOrientation.Vertical : DxOrientation.Horizontal; }
            set { if (SetFlags(StackOrientationFlag, value == DxOrientation.Vertical)) SetDirty(); }
        }

        public bool InverseFlow
        {
            get { return GetFlags(InverseFlowFlag); }
            set { if (SetFlags(InverseFlowFlag, value)) SetDirty(); }
        }

        public bool JustifyToSpread
        {
            get { return GetFlags(FLAG_JustifyToSpread); }
            set
            {
                // Layout reads this flag only when the stacking axis uses Spread alignment, so in
                // any other case a change needs no new layout.
                if (SetFlags(FLAG_JustifyToSpread, value))
                {
                    bool vert = GetFlags(StackOrientationFlag);
                    if ((!vert && _alignH == DxAlignment.Spread) || (vert && _alignV == DxAlignment.Spread))
                        SetDirty();
                }
            }
        }

        public DxAlignment HorizontalAlignment
        {
            get { return _alignH; }
            set { if (_alignH != value) { _alignH = value; SetDirty(); } }
        }

        public DxAlignment VerticalAlignment
        {
            get { return _alignV; }
            set { if (_alignV != value) { _alignV = value; SetDirty(); } }
        }

        /// <summary>
        /// A positive width or height on entry is a fixed extent; otherwise the panel measures its
        /// content and returns the size through the same refs. Padding, spacing and each child's
        /// target and minimum sizes are multiplied by k.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
                return;

            // Sizes that are not fixed start from the padding alone and grow as children are
            // measured.
            bool forcedWidth = width > 0;
            bool forcedHeight = height > 0;
            bool rtl = RightToLeft;

            Padding.Read(out float pl, out float pt, out float pr, out float pb, k, rtl);
            float spaceH = pl + pr;
            float spaceV = pt + pb;

            if (!forcedWidth)
                width = spaceH;
            if (!forcedHeight)
                height = spaceV;

            // index is the last child's position, and every loop runs from 0 to index inclusive;
            // with no children index is -1, so the loops do nothing and n stays 0.
            IList<DxElement> children = Elements.InnerList;
            int index = children.Count - 1;

            int n = 0;
            float max = 0;
            float sum = 0;
            float width1 = 0, height1 = 0;

            // Only the horizontal alignment is adjusted for right-to-left, and the vertical one is
            // used as stored.
            DxAlignment alignH = DxTool.AdjustRtl(_alignH, rtl);

            bool inv = GetFlags(InverseFlowFlag);
            bool spread = GetFlags(FLAG_JustifyToSpread);

            if (GetFlags(StackOrientationFlag))
            {
                bool spreadH = false;
                // Spare space is shared out between children only when the height is fixed and the
                // vertical alignment is Spread, in addition to the JustifyToSpread flag.
                spread &= forcedHeight && _alignV == DxAlignment.Spread;
                // With a fixed width and horizontal Spread, every child is offered the full inner
                // width, and max is pinned to that width instead of tracking the widest child.
                if (forcedWidth && alignH == DxAlignment.Spread)
                {
                    max = width - spaceH;
                    width1 = max;
                    spreadH = true;
                }

                for (int i = 0; i <= index; i++)
                {
                    DxElement e = children[i];
                    if (!e.Visible)
                        continue;

                    // sizeError marks a child that cannot be shown. That is either a child
                    // narrower than its scaled minimum under spread width, or a fixed target that
                    // scales below half a pixel. A width1 or height1 of 0 asks the child to size
                    // itself on that axis, and AutoSized records that.
                    bool sizeError = false;
                    if (spreadH)
                    {
                        sizeError |= width1 < DxTool.FixTo1(e.MinWidth * k);
                    }
                    else if (e.AutoWidth)
                    {
                        width1 = 0;
                    }
                    else
                    {
                        width1 = e.TargetWidth * k;
                        sizeError |= width1 < 0.5f;
                    }
                    if (e.AutoHeight)
                    {
                        height1 = 0;
                    }
                    else
                    {
                        height1 = e.TargetHeight * k;
                        sizeError |= height1 < 0.5f;
                    }

                    if (!sizeError)
                    {
                        e.AutoSized = width1 == 0 || height1 == 0;
                        e.Layout(ref width1, ref height1, k);
                        // After the child's own Layout, a result under half a pixel on either axis
                        // still hides the child.
                        sizeError = width1 < 0.5f || height1 < 0.5f;
                    }

                    if (sizeError)
                    {
                        e.SetBoundsEmpty();
                        continue;
                    }

                    // Only the size is stored here; each position is set later by SetPixelX and
                    // SetPixelY in the placing loop.
                    e.Bounds = new RectF(width1, height1);
                    if (!spreadH && width1 > max)
                        max = width1;
                    sum += height1;
                    n++;
                }

                // If no child survived, a second pass runs only for a fixed height with vertical
                // Spread and spacing not justified. In that pass each child is offered the whole
                // inner height, and it must be strictly taller than its minimum.
                if (n == 0)
                {
                    if (spread || !forcedHeight || _alignV != DxAlignment.Spread)
                        return;

                    for (int i = 0; i <= index; i++)
                    {
                        DxElement e = children[i];
                        if (!e.Visible)
                            continue;

                        bool sizeError = false;
                        if (spreadH)
                        {
                            sizeError |= width1 < DxTool.FixTo1(e.MinWidth * k);
                        }
                        else if (e.AutoWidth)
                        {
                            width1 = 0;
                        }
                        else
                        {
                            width1 = e.TargetWidth * k;
                            sizeError |= width1 < 0.5f;
                        }
                        height1 = height - spaceV;
                        sizeError |= height1 <= DxTool.FixTo1(e.MinHeight * k);

                        if (!sizeError)
                        {
                            e.AutoSized = width1 == 0;
                            e.Layout(ref width1, ref height1, k);
                            sizeError = width1 < 0.5f || height1 < 0.5f;
                        }

                        if (sizeError)
                        {
                            e.AutoSized = false;
                            continue;
                        }

                        e.Bounds = new RectF(width1, height1);
                        if (!spreadH && width1 > max)
                            max = width1;
                        sum += height1;
                        n++;
                    }

                    if (n == 0)
                        return;
                }

                // In justified mode all remaining inner height becomes free space to share between
                // children. Otherwise it is the fixed gap times the gap count. For example, 3
                // children with VerticalSpacing 4 and k 1.5 give spacingV 6 and freeSpaceV 12.
                float freeSpaceV;
                float spacingV = 0;
                if (spread)
                {
                    freeSpaceV = height - spaceV - sum;
                }
                else
                {
                    spacingV = VerticalSpacing * k;
                    freeSpaceV = spacingV * (n - 1);
                }

                // With no fixed height, the panel grows by the children's heights plus the gaps,
                // on top of the padding it already holds.
                if (!forcedHeight)
                {
                    height += (sum + freeSpaceV);
                }
                else if (_alignV == DxAlignment.Spread && !spread)
                {
                    // Vertical Spread without justified spacing stretches or shrinks the children
                    // to fill the fixed height. If the gaps alone use up the inner height, every
                    // child is emptied and layout stops.
                    float freeSpaceVDone = height - spaceV - freeSpaceV;
                    if (freeSpaceVDone <= 0)
                    {
                        for (int i = 0; i <= index; i++)
                        {
                            DxElement e = children[i];
                            if (!e.EmptyBounds)
                                e.SetBoundsEmpty();
                        }
                        return;
                    }

                    freeSpaceVDone -= sum;
                    // Children are resized only when the mismatch is at least 0.7 pixels. Walking
                    // from last to first, each child gets a share of the remaining mismatch in
                    // proportion to its height, and both sum and the mismatch shrink as it goes,
                    // so the first child absorbs exactly what is left. Example: inner height 100,
                    // no gaps, heights 20 and 30. The last child gets 30*50/50 = 30 and becomes
                    // 60; then 20*20/20 = 20 makes the first child 40, for a total of 100.
                    if (System.Math.Abs(freeSpaceVDone) >= 0.7f)
                    {
                        if (!spreadH)
                            max = 0;
                        for (int i = index; i >= 0; i--)
                        {
                            DxElement e = children[i];
                            if (e.EmptyBounds)
                                continue;
                            if (!spreadH)
                                width1 = e.AutoWidth ? 0 : e.PixelWidth;
                            height1 = e.PixelHeight;
                            float delta = height1 * freeSpaceVDone / sum;
                            sum -= height1;
                            freeSpaceVDone -= delta;
                            height1 += delta;
                            if (height1 < DxTool.FixTo1(e.MinHeight * k))
                            {
                                // A child that falls under its minimum height is marked with an X
                                // of -1 and emptied in the placing loop.
                                e.SetPixelX(-1);
                            }
                            else
                            {
                                e.Layout(ref width1, ref height1, k);
                                e.Bounds = new RectF(width1, height1);
                                if (!spreadH && width1 > max)
                                    max = width1;
                            }
                        }

                        // When no child was laid out again with a width, nothing remains to place.
                        if (max == 0)
                            return;
                    }
                }

                // Without spread width the panel grows by the widest child. Horizontal Spread can
                // only reach here with a width that is not fixed, so children narrower than max
                // are laid out again at max. The PixelLeft check of 0 leaves out children marked
                // -1.
                if (!spreadH)
                {
                    width += max;
                    if (alignH == DxAlignment.Spread)
                    {
                        for (int i = 0; i <= index; i++)
                        {
                            DxElement e = children[i];
                            if (!e.EmptyBounds && e.PixelLeft == 0 && e.PixelWidth != max)
                            {
                                width1 = max;
                                height1 = e.PixelHeight;
                                e.Layout(ref width1, ref height1, k);
                                e.Bounds = new RectF(width1, height1);
                            }
                        }
                    }
                }

                // With a fixed height, Center and Far shift the start by half or all of the
                // leftover height. Near and Spread start at the top padding. In justified mode
                // freeSpaceV already covers the leftover, so the shift is 0.
                float top = pt;
                if (forcedHeight)
                {
                    if (_alignV == DxAlignment.Center)
                    {
                        top += (height - spaceV - sum - freeSpaceV) / 2;
                    }
                    else if (_alignV == DxAlignment.Far)
                    {
                        top += height - spaceV - sum - freeSpaceV;
                    }
                }

                // The placing loop emits children in order, or in reverse when the stack is
                // inverted, skipping empty ones and emptying those marked -1.
                for (int i = 0; i <= index; i++)
                {
                    DxElement e = children[inv ? index - i : i];
                    if (e.EmptyBounds)
                        continue;
                    if (e.PixelLeft < 0)
                    {
                        e.SetBoundsEmpty();
                        continue;
                    }

                    e.SetPixelY(top);
                    top += e.PixelHeight;

                    switch (alignH)
                    {
                        case DxAlignment.Near:
                        case DxAlignment.Spread:
                            e.SetPixelX(pl);
                            break;
                        case DxAlignment.Center:
                            e.SetPixelX((width - spaceH - e.PixelWidth) / 2 + pl);
                            break;
                        case DxAlignment.Far:
                            e.SetPixelX(width - pr - e.PixelWidth);
                            break;
                    }

                    // In justified mode the remaining free space is split evenly over the
                    // remaining gaps. Example: with 30 free and n 4, the gaps come out as 10, 10
                    // and 10, then 0 after the last child.
                    if (spread)
                    {
                        n--;
                        spacingV = n > 0 ? freeSpaceV / n : 0;
                        freeSpaceV -= spacingV;
                    }
                    top += spacingV;
                }
            }
            else
            {
                // The horizontal stack mirrors the vertical branch with the axes swapped, using
                // the right-to-left adjusted horizontal alignment.
                bool spreadV = false;
                spread &= forcedWidth && alignH == DxAlignment.Spread;
                if (forcedHeight && _alignV == DxAlignment.Spread)
                {
                    height1 = height - spaceV;
                    max = height1;
                    spreadV = true;
                }

                for (int i = 0; i <= index; i++)
                {
                    DxElement e = children[i];
                    if (!e.Visible)
                        continue;

                    bool sizeError = false;
                    if (spreadV)
                    {
                        sizeError |= height1 < DxTool.FixTo1(e.MinHeight * k);
                    }
                    else if (e.AutoHeight)
                    {
                        height1 = 0;
                    }
                    else
                    {
                        height1 = e.TargetHeight * k;
                        sizeError |= height1 < 0.5f;
                    }
                    if (e.AutoWidth)
                    {
                        width1 = 0;
                    }
                    else
                    {
                        width1 = e.TargetWidth * k;
                        sizeError |= width1 < 0.5f;
                    }

                    if (!sizeError)
                    {
                        e.AutoSized = width1 == 0 || height1 == 0;
                        e.Layout(ref width1, ref height1, k);
                        sizeError = width1 < 0.5f || height1 < 0.5f;
                    }

                    if (sizeError)
                    {
                        e.SetBoundsEmpty();
                        continue;
                    }

                    e.Bounds = new RectF(width1, height1);
                    if (!spreadV && height1 > max)
                        max = height1;
                    sum += width1;
                    n++;
                }

                // As in the vertical branch, a second pass runs only for a fixed width with
                // horizontal Spread and spacing not justified. Each child is offered the whole
                // inner width and must be strictly wider than its minimum.
                if (n == 0)
                {
                    if (spread || !forcedWidth || alignH != DxAlignment.Spread)
                        return;

                    for (int i = 0; i <= index; i++)
                    {
                        DxElement e = children[i];
                        if (!e.Visible)
                            continue;

                        bool sizeError = false;
                        if (spreadV)
                        {
                            sizeError |= height1 < DxTool.FixTo1(e.MinHeight * k);
                        }
                        else if (e.AutoHeight)
                        {
                            height1 = 0;
                        }
                        else
                        {
                            height1 = e.TargetHeight * k;
                            sizeError |= height1 <= 0;
                        }
                        width1 = width - spaceH;
                        sizeError |= width1 <= DxTool.FixTo1(e.MinWidth * k);

                        if (!sizeError)
                        {
                            e.AutoSized = height1 == 0;
                            e.Layout(ref width1, ref height1, k);
                            sizeError = width1 < 0.5f || height1 < 0.5f;
                        }

                        if (sizeError)
                        {
                            e.AutoSized = false;
                            continue;
                        }

                        e.Bounds = new RectF(width1, height1);
                        if (!spreadV && height1 > max)
                            max = height1;
                        sum += width1;
                        n++;
                    }

                    if (n == 0)
                        return;
                }

                // Free space is either all remaining inner width, shared out when justified, or
                // the fixed horizontal gap times the gap count.
                float freeSpaceH;
                float spacingH = 0;
                if (spread)
                {
                    freeSpaceH = width - spaceH - sum;
                }
                else
                {
                    spacingH = HorizontalSpacing * k;
                    freeSpaceH = spacingH * (n - 1);
                }

                if (!forcedWidth)
                {
                    width += (sum + freeSpaceH);
                }
                else if (alignH == DxAlignment.Spread && !spread)
                {
                    // If the gaps alone leave no inner width, all children are emptied. Otherwise
                    // the width mismatch is spread over the children from last to first, in
                    // proportion to their widths, as in the vertical branch.
                    float freeSpaceHDone = width - spaceH - freeSpaceH;
                    if (freeSpaceHDone <= 0)
                    {
                        for (int i = 0; i <= index; i++)
                        {
                            DxElement e = children[i];
                            if (!e.EmptyBounds)
                                e.SetBoundsEmpty();
                        }
                        return;
                    }

                    freeSpaceHDone -= sum;
                    if (System.Math.Abs(freeSpaceHDone) >= 0.7f)
                    {
                        if (!spreadV)
                            max = 0;
                        for (int i = index; i >= 0; i--)
                        {
                            DxElement e = children[i];
                            if (e.EmptyBounds)
                                continue;
                            if (!spreadV)
                                height1 = e.AutoHeight ? 0 : e.PixelHeight;
                            width1 = e.PixelWidth;
                            float delta = width1 * freeSpaceHDone / sum;
                            sum -= width1;
                            freeSpaceHDone -= delta;
                            width1 += delta;
                            // A child shrunk below its minimum width is marked with an X of -1 and
                            // emptied while placing.
                            if (width1 < DxTool.FixTo1(e.MinWidth * k))
                            {
                                e.SetPixelX(-1);
                            }
                            else
                            {
                                e.Layout(ref width1, ref height1, k);
                                e.Bounds = new RectF(width1, height1);
                                if (!spreadV && height1 > max)
                                    max = height1;
                            }
                        }

                        if (max == 0)
                            return;
                    }
                }

                // The panel grows by the tallest child, and under vertical Spread with a height
                // that is not fixed, shorter children are laid out again at that height.
                if (!spreadV)
                {
                    height += max;
                    if (_alignV == DxAlignment.Spread)
                    {
                        for (int i = 0; i <= index; i++)
                        {
                            DxElement e = children[i];
                            if (!e.EmptyBounds && e.PixelLeft == 0 && e.PixelHeight != max)
                            {
                                height1 = max;
                                width1 = e.PixelWidth;
                                e.Layout(ref width1, ref height1, k);
                                e.Bounds = new RectF(width1, height1);
                            }
                        }
                    }
                }

                // With a fixed width, Center and Far shift the first child right by half or all of
                // the leftover width.
                float left = pl;
                if (forcedWidth)
                {
                    if (alignH == DxAlignment.Center)
                    {
                        left += (width - spaceH - sum - freeSpaceH) / 2;
                    }
                    else if (alignH == DxAlignment.Far)
                    {
                        left += width - spaceH - sum - freeSpaceH;
                    }
                }

                for (int i = 0; i <= index; i++)
                {
                    // Right-to-left reverses the placing order, and combined with InverseFlow the
                    // two reversals cancel out.
                    DxElement e = children[inv != rtl ? index - i : i];
                    if (e.EmptyBounds)
                        continue;
                    if (e.PixelLeft < 0)
                    {
                        e.SetBoundsEmpty();
                        continue;
                    }

                    e.SetPixelX(left);
                    left += e.PixelWidth;

                    // Cross-axis placement uses the stored vertical alignment, and Spread children
                    // sit at the top padding like Near ones.
                    switch (_alignV)
                    {
                        case DxAlignment.Near:
                        case DxAlignment.Spread:
                            e.SetPixelY(pt);
                            break;
                        case DxAlignment.Center:
                            e.SetPixelY((height - spaceV - e.PixelHeight) / 2 + pt);
                            break;
                        case DxAlignment.Far:
                            e.SetPixelY(height - pb - e.PixelHeight);
                            break;
                    }

                    // In justified mode each gap takes an even share of the width still unshared,
                    // so the last child ends flush with the right padding.
                    if (spread)
                    {
                        n--;
                        spacingH = n > 0 ? freeSpaceH / n : 0;
                        freeSpaceH -= spacingH;
                    }
                    left += spacingH;
                }
            }
        }
    }
}
