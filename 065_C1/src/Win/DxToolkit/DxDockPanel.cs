/*
 * Arranges child elements by docking each one to a side of the panel or letting it fill what
 * remains, in the order they appear in the element collection. A side is kept per child in a
 * dictionary only when it differs from Fill, so GetDock reports Fill for any child without an
 * entry. Layout runs two passes. The first measures every visible child against the space still
 * free and sums up the panel's own size in any dimension the caller left open. The second cuts
 * each child's strip off a shrinking content rectangle and stretches the child across it. Entries
 * of children that left the panel are dropped at the next layout after CheckOrphanedKeys flags
 * them.
 */
using C1.Util.DX;
using System.Collections.Generic;

namespace C1.Win.DxToolkit
{
    internal class DxDockPanel: DxBasePanel
    {
        public DxDockPanel()
        {
            _dock = new Dictionary<DxElement, DxDockStyle>();
        }

        protected override DxElementCollection CreateElementCollection()
        {
            return new DxKeyedElementCollection(this);
        }

        public void AddElement(DxElement e, DxDockStyle dock)
        {
            // The element is added first and docked afterwards, so a new element reads as Fill and
            // SetDock only writes an entry and marks layout dirty when the requested side differs.
            Elements.Add(e);
            SetDock(e, dock);
        }

        public void SetDock(DxElement e, DxDockStyle dock)
        {
            // Fill is stored as the absence of a key. Setting Fill removes an entry and dirties
            // layout only if one existed. Any other side is written and dirtied only when it
            // changes, so repeating the same value costs no relayout.
            if (DxDockStyle.Fill == dock)
            {
                if (_dock.ContainsKey(e))
                {
                    _dock.Remove(e);
                    SetDirty();
                }
            }
            else if (GetDock(e) != dock)
            {
                _dock[e] = dock;
                SetDirty();
            }
        }

        public DxDockStyle GetDock(DxElement e)
        {
            DxDockStyle dock;
            return _dock.TryGetValue(e, out dock) ? dock : DxDockStyle.Fill;
        }

        internal override void Layout(ref float width, ref float height, float k)
        {
            // CheckLayout returns true, with width and height set to the cached pixel size, when
            // nothing is dirty, the zoom k is unchanged and each requested size is open (0) or
            // equal to the current one. Otherwise it records k and layout proceeds.
            if (CheckLayout(ref width, ref height, k))
                return;

            // SetFlags with false returns true only if the flag was set, so orphaned entries are
            // purged once, before any GetDock lookup in this pass.
            if (SetFlags(FLAG_OrphanedKeys, false))
                RemoveOrphanedKeys();

            // A positive width or height is a size imposed by the caller. Zero means the panel
            // sizes itself in that dimension, and the value is rebuilt below as padding plus
            // measured content.
            bool fixedWidth = width > 0f;
            bool fixedHeight = height > 0f;
            bool rtl = RightToLeft;
            float left, top, right, bottom;
            Padding.Read(out left, out top, out right, out bottom, k, rtl);

            var paddingWidth  = left + right;
            var paddingHeight = top  + bottom;
            var totalWidth  = 0f;
            var totalHeight = 0f;
            // totalWidth and totalHeight describe the content area inside the padding: given when
            // fixed, otherwise grown while measuring. Example: fixed width 200 with padding 10 on
            // each side gives totalWidth 180.
            if (fixedWidth)
                totalWidth = width - paddingWidth;
            else
                width = paddingWidth;
            if (fixedHeight)
                totalHeight = height - paddingHeight;
            else
                height = paddingHeight;

            float elementWidth = 0f;
            float elementHeight = 0f;

            var verticalSpacing = VerticalSpacing * k;
            var horizontalSpacing = HorizontalSpacing * k;

            // Space already claimed by Left/Right children (widthTaken) and Top/Bottom children
            // (heightTaken), each including the spacing after the child. Later children are
            // measured against what is left.
            float widthTaken = 0f;
            float heightTaken = 0f;

            var children = Elements.InnerList;
            for (int i = 0; i < children.Count; i++)
            {
                DxElement e = children[i];
                if (!e.Visible)
                    continue;

                bool empty = false;
                // The stored side is passed through DxTool.AdjustRtl with the panel's
                // right-to-left state, and both passes use the adjusted side.
                var dock = DxTool.AdjustRtl(GetDock(e), rtl);
                switch (dock)
                {
                    case DxDockStyle.Top:
                    case DxDockStyle.Bottom:
                        // Top/Bottom children span the free width. With a fixed width they get
                        // what is left and become empty when that is not above their MinWidth
                        // scaled by k. Otherwise they use TargetWidth scaled by k, or 0 when
                        // AutoWidth lets the child size itself.
                        if (fixedWidth)
                        {
                            elementWidth = totalWidth - widthTaken;
                            empty |= elementWidth <= DxTool.FixTo1(e.MinWidth * k);
                        }
                        else if (!e.AutoWidth)
                        {
                            elementWidth = e.TargetWidth * k;
                            empty |= elementWidth < 0.5f;
                        }
                        else
                            elementWidth = 0f;

                        // With a fixed height, a child is marked empty when less than half a pixel
                        // of height remains. Its own height then comes from TargetHeight scaled by
                        // k, or 0 for AutoHeight.
                        if (fixedHeight)
                        {
                            elementHeight = totalHeight - heightTaken;
                            empty |= elementHeight < 0.5f;
                        }

                        if (!e.AutoHeight)
                        {
                            elementHeight = e.TargetHeight * k;
                            empty |= elementHeight < 0.5f;
                        }
                        else
                            elementHeight = 0f;

                        break;
                    case DxDockStyle.Left:
                    case DxDockStyle.Right:
                        // Mirrors the Top/Bottom case with the axes swapped: the free height is
                        // checked against MinHeight, and the child's width comes from TargetWidth
                        // or is 0 for AutoWidth.
                        if (fixedHeight)
                        {
                            elementHeight = totalHeight - heightTaken;
                            empty |= elementHeight <= DxTool.FixTo1(e.MinHeight * k);
                        }
                        else if (!e.AutoHeight)
                        {
                            elementHeight = e.TargetHeight * k;
                            empty |= elementHeight < 0.5f;
                        }
                        else
                            elementHeight = 0f;

                        if (fixedWidth)
                        {
                            elementWidth = totalWidth - widthTaken;
                            empty |= elementWidth < 0.5f;
                        }

                        if (!e.AutoWidth)
                        {
                            elementWidth = e.TargetWidth * k;
                            empty |= elementWidth < 0.5f;
                        }
                        else
                            elementWidth = 0f;

                        break;
                    case DxDockStyle.Fill:
                        // A Fill child takes all remaining space in each fixed dimension, and each
                        // is checked against the matching minimum size. Open dimensions use the
                        // target size or 0.
                        if (fixedWidth)
                        {
                            elementWidth = totalWidth - widthTaken;
                            empty |= elementWidth <= DxTool.FixTo1(e.MinWidth * k);
                        }
                        else if (!e.AutoWidth)
                        {
                            elementWidth = e.TargetWidth * k;
                            empty |= elementWidth < 0.5f;
                        }
                        else
                            elementWidth = 0f;

                        if (fixedHeight)
                        {
                            elementHeight = totalHeight - heightTaken;
                            empty |= elementHeight <= DxTool.FixTo1(e.MinHeight * k);
                        }
                        else if (!e.AutoHeight)
                        {
                            elementHeight = e.TargetHeight * k;
                            empty |= elementHeight < 0.5f;
                        }
                        else
                            elementHeight = 0f;

                        break;
                }

                if (!empty)
                {
                    // A zero in either dimension means the child measures itself there, which is
                    // recorded in AutoSized. The child's Layout may change both values, and a
                    // result under half a pixel in either one makes it empty.
                    e.AutoSized = elementWidth == 0f || elementHeight == 0f;
                    e.Layout(ref elementWidth, ref elementHeight, k);
                    empty = elementWidth < 0.5f || elementHeight < 0.5f;
                }

                if (empty)
                    e.SetBoundsEmpty();
                else
                {
                    // Only the size is stored in this pass; positions are assigned in the second
                    // pass.
                    e.Bounds = new RectF(elementWidth, elementHeight);

                    switch (dock)
                    {
                        case DxDockStyle.Top:
                        case DxDockStyle.Bottom:
                            // Example, a Top child 30 high with vertical spacing 4: heightTaken
                            // becomes 30, an open totalHeight grows to at least 30, then
                            // heightTaken becomes 34. If width is open, the child's width plus
                            // earlier widthTaken can widen totalWidth, e.g. 100 after a 50-wide
                            // Left child and spacing 4 gives 154.
                            heightTaken += elementHeight;
                            if (!fixedHeight && totalHeight < heightTaken)
                                totalHeight = heightTaken;
                            heightTaken += verticalSpacing;

                            if (fixedWidth)
                                break;

                            elementWidth += widthTaken;
                            if (totalWidth < elementWidth)
                                totalWidth = elementWidth;

                            break;
                        case DxDockStyle.Left:
                        case DxDockStyle.Right:
                            widthTaken += elementWidth;
                            if (!fixedWidth && totalWidth < widthTaken)
                                totalWidth = widthTaken;
                            widthTaken += horizontalSpacing;

                            if (fixedHeight)
                                break;

                            elementHeight += heightTaken;
                            if (totalHeight < elementHeight)
                                totalHeight = elementHeight;

                            break;
                        case DxDockStyle.Fill:
                            // Fill claims no space, so later children are still measured against
                            // the same free area. It only widens open totals by its size plus the
                            // space taken so far.
                            elementWidth += widthTaken;
                            elementHeight += heightTaken;
                            if (!fixedWidth && totalWidth < elementWidth)
                                totalWidth = elementWidth;
                            if (!fixedHeight && totalHeight < elementHeight)
                                totalHeight = elementHeight;

                            break;
                    }
                }
            }

            // Open dimensions are reported back to the caller as padding plus measured content.
            if (!fixedWidth)
                width += totalWidth;
            if (!fixedHeight)
                height += totalHeight;

            // The content rectangle starts inside the padding and shrinks as each side-docked
            // child is placed, so a Fill child gets whatever remains at its position in the list.
            var rc = new RectF(left, top, totalWidth, totalHeight);
            for (int i = 0; i < children.Count; i++)
            {
                DxElement e = children[i];
                if (!e.EmptyBounds)
                {
                    switch (DxTool.AdjustRtl(GetDock(e), rtl))
                    {
                        case DxDockStyle.Left:
                            // A Left child keeps its measured width and is stretched to the
                            // rectangle's current height. It is laid out again only if that height
                            // differs from the one it measured. Example: with rc.Left 10, a child
                            // 50 wide and spacing 4 spans 10 to 60, and rc.Left moves to 64.
                            elementWidth = e.PixelWidth;
                            elementHeight = rc.Height;
                            if (elementHeight != e.PixelHeight)
                                e.Layout(ref elementWidth, ref elementHeight, k);

                            e.Bounds = RectF.FromLTRB(rc.Left, rc.Top, rc.Left + elementWidth, rc.Bottom);

                            rc.Left += elementWidth + horizontalSpacing;

                            break;
                        case DxDockStyle.Right:
                            // Right mirrors Left from the rectangle's right edge, moving rc.Right
                            // inward by the width plus spacing.
                            elementWidth = e.PixelWidth;
                            elementHeight = rc.Height;
                            if (elementHeight != e.PixelHeight)
                                e.Layout(ref elementWidth, ref elementHeight, k);

                            e.Bounds = RectF.FromLTRB(rc.Right - elementWidth, rc.Top, rc.Right, rc.Bottom);

                            rc.Right -= elementWidth + horizontalSpacing;

                            break;
                        case DxDockStyle.Top:
                            // Top and Bottom keep their measured height and stretch to the
                            // rectangle's current width. That width already excludes Left/Right
                            // children placed earlier in the list.
                            elementHeight = e.PixelHeight;
                            elementWidth = rc.Width;
                            if (elementWidth != e.PixelWidth)
                                e.Layout(ref elementWidth, ref elementHeight, k);

                            e.Bounds = RectF.FromLTRB(rc.Left, rc.Top, rc.Right, rc.Top + elementHeight);

                            rc.Top += elementHeight + verticalSpacing;

                            break;
                        case DxDockStyle.Bottom:
                            elementHeight = e.PixelHeight;
                            elementWidth = rc.Width;
                            if (elementWidth != e.PixelWidth)
                                e.Layout(ref elementWidth, ref elementHeight, k);

                            e.Bounds = RectF.FromLTRB(rc.Left, rc.Bottom - elementHeight, rc.Right, rc.Bottom);

                            rc.Bottom -= elementHeight + verticalSpacing;

                            break;
                        case DxDockStyle.Fill:
                            // Fill is laid out again when either dimension of the remaining
                            // rectangle differs from its measured size, then occupies all of it.
                            elementWidth = rc.Width;
                            elementHeight = rc.Height;
                            if (elementWidth != e.PixelWidth || elementHeight != e.PixelHeight)
                                e.Layout(ref elementWidth, ref elementHeight, k);

                            e.Bounds = rc;
                            break;
                    }
                }
            }
        }

        internal override void CheckOrphanedKeys()
        {
            // Only marks the panel; the purge happens in the next Layout, so several removals cost
            // one scan.
            SetFlags(FLAG_OrphanedKeys);
        }

        internal override void RemoveFromKeys(DxElement e)
        {
            _dock.Remove(e);
        }

        internal override void ClearKeys()
        {
            _dock.Clear();
        }

        /// <summary>
        /// Entries whose element now has another parent are collected first and removed afterwards,
        /// because a Dictionary cannot be modified while it is being enumerated.
        /// </summary>
        private void RemoveOrphanedKeys()
        {
            var list = new List<DxElement>();
            foreach (var p in _dock)
                if (p.Key.Parent != this)
                    list.Add(p.Key);
            for (int i = 0; i < list.Count; i++)
                _dock.Remove(list[i]);
        }

        /// <summary>
        /// Side per child; an absent key means Fill.
        /// </summary>
        private Dictionary<DxElement, DxDockStyle> _dock;
    }
}
