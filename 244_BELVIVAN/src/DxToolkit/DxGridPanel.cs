/*
 * Arranges child elements in a grid of rows and columns, and defines a root element that ties an
 * element tree to a host control. DxGridPanel keeps per-element cell and span pairs in
 * dictionaries, and per-index column and row sizes in others. Its Set and Reset methods mark the
 * panel dirty only when a stored value changes. Layout reads all of these maps in one pass: it
 * sizes non-spanned elements first, then derives column widths and row heights and shares out
 * proportional (negative) sizes, then positions every element, spanned ones included.
 * DxRootElement copies its host's enabled and visible state into its own flags and passes later
 * changes back to the host.
 */
using System;
using System.Collections.Generic;

namespace BELVIVAN.DxToolkit
{
    /// <summary>
    /// Grid panel whose placement data is kept outside the elements. Positions and spans are looked
    /// up by element, and sizes are looked up by column or row index. An element or index with no
    /// entry gets the defaults that Layout applies.
    /// </summary>
    internal class DxGridPanel : DxBasePanel
    {
        /// <summary>
        /// Packed row/column pair for each element, built with DxTool.MakePair. An element with no
        /// entry reads as 0 through TryGetValue, and GetCell and Layout decode that 0 as its cell.
        /// </summary>
        Dictionary<DxElement, long> _cell;
        /// <summary>
        /// Packed rowSpan/columnSpan pair. Layout treats any element with an entry as spanned: it
        /// skips the element while measuring cells and sizes it across the covered columns and rows
        /// at the end.
        /// </summary>
        Dictionary<DxElement, long> _span;

        /// <summary>
        /// Submitted column widths, before scaling by k. A value of zero or more is a fixed width.
        /// A negative value is a proportional weight, which Layout adds into a deficit and then
        /// shares out.
        /// </summary>
        Dictionary<int, float> _colWidth;
        /// <summary>
        /// Lower and upper width limits, stored only when positive. Layout applies them to columns
        /// without a submitted width and to proportional columns.
        /// </summary>
        Dictionary<int, float> _colMinWidth;
        Dictionary<int, float> _colMaxWidth;

        /// <summary>
        /// Submitted row heights, using the same fixed versus negative-weight rule as _colWidth.
        /// Rows have no min or max limits.
        /// </summary>
        Dictionary<int, float> _rowHeight;

        public DxGridPanel()
        {
            _cell = new Dictionary<DxElement, long>();
            _span = new Dictionary<DxElement, long>();
            _colWidth = new Dictionary<int, float>();
            _colMinWidth = new Dictionary<int, float>();
            _colMaxWidth = new Dictionary<int, float>();
            _rowHeight = new Dictionary<int, float>();
        }

        /// <summary>
        /// Supplies a DxKeyedElementCollection bound to this panel in place of the base collection.
        /// </summary>
        protected override DxElementCollection CreateElementCollection()
        {
            return new DxKeyedElementCollection(this);
        }

        /// <summary>
        /// Always stores the cell, even (0,0), and leaves any existing span entry unchanged. Unlike
        /// the setters, this method does not call SetDirty itself.
        /// </summary>
        public void AddElement(DxElement e, int row, int column)
        {
            Elements.Add(e);
            _cell[e] = DxTool.MakePair(row, column);
        }

        /// <summary>
        /// Stores a cell only when row or column is positive, and a span only when either span
        /// exceeds 1, so default placements add no entries. When a condition fails, any existing
        /// entry is left as it was.
        /// </summary>
        public void AddElement(DxElement e, int row, int column, int rowSpan, int columnSpan)
        {
            Elements.Add(e);
            if (row > 0 || column > 0) {
                _cell[e] = DxTool.MakePair(row, column);
            }
            if (rowSpan > 1 || columnSpan > 1) {
                _span[e] = DxTool.MakePair(rowSpan, columnSpan);
            }
        }

        /// <summary>
        /// A missing entry reads as 0 from TryGetValue. So for an element with no entry, a new pair
        /// equal to 0 counts as unchanged, and nothing is stored or dirtied.
        /// </summary>
        public void SetCell(DxElement e, int row, int column)
        {
            long k0;
            _cell.TryGetValue(e, out k0);
            long k1 = DxTool.MakePair(row, column);
            if (k0 != k1) {
                _cell[e] = k1;
                SetDirty();
            }
        }

        /// <summary>
        /// For an element with no entry, this decodes the default 0 and does not report that no
        /// entry exists.
        /// </summary>
        public void GetCell(DxElement e, ref int row, ref int column)
        {
            long k0;
            _cell.TryGetValue(e, out k0);
            row = DxTool.PairToV1(k0);
            column = DxTool.PairToV2(k0);
        }

        /// <summary>
        /// A 1x1 span is kept as no entry at all, so _span holds only spanned elements. Any other
        /// pair, including zero or negative values, is stored and makes the element spanned in
        /// Layout.
        /// </summary>
        public void SetSpan(DxElement e, int rowSpan, int columnSpan)
        {
            if (rowSpan == 1 && columnSpan == 1) {
                if (_span.ContainsKey(e)) {
                    _span.Remove(e);
                    SetDirty();
                }
            }
            else {
                long v0;
                long v1 = DxTool.MakePair(rowSpan, columnSpan);
                if (!_span.TryGetValue(e, out v0) || v0 != v1) {
                    _span[e] = v1;
                    SetDirty();
                }
            }
        }
        /// <summary>
        /// Reports 1 by 1 for an element with no span entry.
        /// </summary>
        public void GetSpan(DxElement e, ref int rowSpan, ref int columnSpan)
        {
            long v0;
            if (_span.TryGetValue(e, out v0)) {
                rowSpan = DxTool.PairToV1(v0);
                columnSpan = DxTool.PairToV2(v0);
            }
            else {
                rowSpan = 1;
                columnSpan = 1;
            }
        }

        /// <summary>
        /// Takes either a fixed width (zero or more) or a negative weight for proportional sizing.
        /// For example, weights -1 and -2 on two columns give them one third and two thirds of the
        /// width left over.
        /// </summary>
        public void SetColumnWidth(int columnIndex, float columnWidth)
        {
            float v0;
            if (!_colWidth.TryGetValue(columnIndex, out v0) || v0 != columnWidth) {
                _colWidth[columnIndex] = columnWidth;
                SetDirty();
            }
        }

        /// <summary>
        /// Returns false for a column with no submitted width; the out value is then the float
        /// default.
        /// </summary>
        public bool GetColumnWidth(int columnIndex, out float columnWidth)
        {
            return _colWidth.TryGetValue(columnIndex, out columnWidth);
        }

        /// <summary>
        /// Removing the entry returns the column to content sizing within its min and max limits.
        /// </summary>
        public void ResetColumnWidth(int columnIndex)
        {
            if (_colWidth.ContainsKey(columnIndex)) {
                _colWidth.Remove(columnIndex);
                SetDirty();
            }
        }

        /// <summary>
        /// A value of zero or less removes the limit instead of storing it.
        /// </summary>
        public void SetColumnMinWidth(int columnIndex, float columnMinWidth)
        {
            if (columnMinWidth > 0f) {
                float v0;
                if (!_colMinWidth.TryGetValue(columnIndex, out v0) || v0 != columnMinWidth) {
                    _colMinWidth[columnIndex] = columnMinWidth;
                    SetDirty();
                }
            }
            else if (_colMinWidth.ContainsKey(columnIndex)) {
                _colMinWidth.Remove(columnIndex);
                SetDirty();
            }
        }

        /// <summary>
        /// Follows the same rule as SetColumnMinWidth: only positive limits are kept.
        /// </summary>
        public void SetColumnMaxWidth(int columnIndex, float columnMaxWidth)
        {
            if (columnMaxWidth > 0f) {
                float v0;
                if (!_colMaxWidth.TryGetValue(columnIndex, out v0) || v0 != columnMaxWidth) {
                    _colMaxWidth[columnIndex] = columnMaxWidth;
                    SetDirty();
                }
            }
            else if (_colMaxWidth.ContainsKey(columnIndex)) {
                _colMaxWidth.Remove(columnIndex);
                SetDirty();
            }
        }

        /// <summary>
        /// Drops every submitted width and limit, and marks the panel dirty even when the maps were
        /// already empty. Cell and span entries are not touched.
        /// </summary>
        public void ClearColumns()
        {
            _colWidth.Clear();
            _colMinWidth.Clear();
            _colMaxWidth.Clear();
            SetDirty();
        }

        /// <summary>
        /// Applies the same fixed versus negative-weight rule as SetColumnWidth, but to rows.
        /// </summary>
        public void SetRowHeight(int rowIndex, float rowHeight)
        {
            float v0;
            if (!_rowHeight.TryGetValue(rowIndex, out v0) || v0 != rowHeight) {
                _rowHeight[rowIndex] = rowHeight;
                SetDirty();
            }
        }

        public bool GetRowHeight(int rowIndex, out float rowHeight)
        {
            return _rowHeight.TryGetValue(rowIndex, out rowHeight);
        }

        public void ResetRowHeight(int rowIndex)
        {
            if (_rowHeight.ContainsKey(rowIndex)) {
                _rowHeight.Remove(rowIndex);
                SetDirty();
            }
        }

        /// <summary>
        /// Marks the panel dirty unconditionally, as ClearColumns does.
        /// </summary>
        public void ClearRows()
        {
            _rowHeight.Clear();
            SetDirty();
        }

        /// <summary>
        /// Measures and places all elements in three stages. First it sizes each non-spanned
        /// element in its cell. Then it turns those sizes into column widths and row heights,
        /// sharing out proportional space. Finally it sets each element's bounds from running
        /// column and row offsets. A positive width or height is taken as fixed. Zero or less means
        /// the panel sizes to its content and writes the result back through the ref parameters.
        /// Every submitted size is scaled by k.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            // When CheckLayout returns true, all remaining work is skipped.
            if (CheckLayout(ref width, ref height, k)) {
                return;
            }

            // Orphaned keys are removed lazily here, once per CheckOrphanedKeys request, before
            // any lookup by element.
            if (SetFlags(FLAG_OrphanedKeys, false)) {
                RemoveOrphanedKeys();
            }

            // Columns and rows with submitted sizes are always part of the grid, even when no
            // element lands in them. The cells of placed elements are added during the first
            // stage.
            var cset = new HashSet<int>();
            foreach (int ii in _colWidth.Keys) {
                cset.Add(ii);
            }
            var rset = new HashSet<int>();
            foreach (int ii in _rowHeight.Keys) {
                rset.Add(ii);
            }

            // fw and fh record whether the caller fixed the size. They decide whether proportional
            // columns and rows share the available space or grow to fit their content.
            bool fw = width > 0f;
            bool fh = height > 0f;

            bool rtl = RightToLeft;
            float lw, tw, rw, bw;
            // Padding is read for scale k and the text direction. hw and vw are the horizontal and
            // vertical padding totals.
            Padding.Read(out lw, out tw, out rw, out bw, k, rtl);
            float hw = lw + rw;
            float vw = tw + bw;

            float aw = 0f;
            float ah = 0f;

            bool flag = false;
            // For content sizing, the result starts at the padding and grows in the arranging
            // stage. For a fixed size, aw and ah are the space inside the padding.
            if (!fw) {
                width = hw;
            }
            else {
                aw = width - hw;
                flag |= aw < 0.5f;
            }
            if (!fh) {
                height = vw;
            }
            else {
                ah = height - vw;
                flag |= ah < 0.5f;
            }

            var list = Elements.InnerList;
            int count = list.Count - 1;

            // If a fixed direction leaves less than half a pixel, every element gets empty bounds
            // and nothing is placed.
            if (flag) {
                for (int ii = 0; ii <= count; ii++) {
                    list[ii].SetBoundsEmpty();
                }
                return;
            }

            float w;
            float h = 0f;
            float submitWidth, submitHeight, submitSize;
            // First stage: give each visible non-spanned element a provisional size from its
            // column and row.
            for (int ii = 0; ii <= count; ii++) {
                var e = list[ii];
                if (e.Visible) {
                    long v;
                    // Spanned elements are cleared now and sized only in the arranging stage, once
                    // every column and row is known.
                    if (_span.ContainsKey(e)) {
                        e.SetBoundsEmpty();
                    }
                    else {
                        // An element without a cell entry keeps v at 0.
                        _cell.TryGetValue(e, out v);
                        int c = DxTool.PairToV2(v);
                        int r = DxTool.PairToV1(v);
                        flag = false;
                        bool sizingByHeight = false;
                        w = 0f;
                        // A fixed submitted width is used directly. A proportional width under a
                        // fixed panel width is not known yet, so the element is cleared and waits
                        // for the proportional pass. Under content sizing, a proportional column
                        // is treated like an unsubmitted column and uses the element's own width.
                        if (_colWidth.TryGetValue(c, out submitWidth) && (submitWidth >= 0f || fw)) {
                            if (submitWidth >= 0f) {
                                w = submitWidth * k;
                                flag = w < DxTool.FixTo1(e.MinWidth * k);
                            }
                            else {
                                e.SetBoundsEmpty();
                                continue;
                            }
                        }
                        else if (!e.AutoWidth) {
                            w = e.TargetWidth * k;
                            flag = w < 0.5f;
                        }

                        if (!flag) {
                            h = 0f;
                            // Rows follow the same rule, with one exception. For a proportional
                            // row under a fixed height with a known width, the element gets its
                            // minimum height and skips e.Layout, and the row pass sets the real
                            // height later. If w is still 0, h also stays 0 and the element is
                            // measured.
                            if (_rowHeight.TryGetValue(r, out submitHeight) && (submitHeight >= 0f || fh)) {
                                if (submitHeight >= 0f) {
                                    h = submitHeight * k;
                                    flag = h < DxTool.FixTo1(e.MinHeight * k);
                                }
                                else if (w != 0f) {
                                    h = DxTool.FixTo1(e.MinHeight * k);
                                    flag = w < 0.5f;
                                    sizingByHeight = true;
                                }
                            }
                            else if (!e.AutoHeight) {
                                h = e.TargetHeight * k;
                                flag = h < 0.5f;
                            }
                        }

                        if (!flag) {
                            // AutoSized tells the element that at least one dimension is left for
                            // it to measure.
                            e.AutoSized = w == 0f || h == 0f;
                            if (!sizingByHeight) {
                                e.Layout(ref w, ref h, k);
                                flag = w < 0.5f || h < 0.5f;
                            }
                        }

                        // A failed element is cleared. A placed element records its column and row
                        // and stores only a size, because positions are set in the last stage.
                        if (flag) {
                            e.SetBoundsEmpty();
                        }
                        else {
                            cset.Add(c);
                            rset.Add(r);
                            e.Bounds = new C1.Util.DX.RectF(w, h);
                        }
                    }
                }
            }

            int ccount = cset.Count;

            // No column was used or submitted, so nothing is positioned, and the cleared elements
            // keep empty bounds.
            if (ccount == 0) {
                return;
            }

            // Column indexes are sorted so that Array.BinarySearch can map a column number to its
            // slot in cwidths.
            int[] cindexes = new int[ccount];
            cset.CopyTo(cindexes, 0, ccount);
            float[] cwidths = new float[ccount]; // width each column must have
            Array.Sort(cindexes);

            // Each column first takes the width of the widest placed element in it.
            for (int ii = 0; ii <= count; ii++) {
                var e = list[ii];
                if (!e.EmptyBounds) {
                    long v;
                    _cell.TryGetValue(e, out v);
                    int index = Array.BinarySearch(cindexes, DxTool.PairToV2(v));
                    if (cwidths[index] < e.PixelWidth) {
                        cwidths[index] = e.PixelWidth;
                    }
                }
            }

            float deficit = 0f;
            flag = false;

            // Second stage for columns. A fixed submission overrides the content width. A
            // proportional one adds its weight to deficit and is left out of aw. Other columns are
            // clamped to their min and max, and flag records whether any clamp changed a width.
            for (int ii = 0; ii < ccount; ii++) {
                int index = cindexes[ii];
                bool deficiting = false;
                if (_colWidth.TryGetValue(index, out submitWidth)) {
                    if (submitWidth >= 0f) {
                        cwidths[ii] = submitWidth * k;
                    }
                    else {
                        deficit += submitWidth;
                        deficiting = true;
                    }
                }
                else {
                    float cw;
                    if (_colMinWidth.TryGetValue(index, out submitSize)) {
                        cw = submitSize * k;
                        if (cwidths[ii] < cw) {
                            cwidths[ii] = cw;
                            flag = true;
                        }
                    }
                    if (_colMaxWidth.TryGetValue(index, out submitSize)) {
                        cw = submitSize * k;
                        if (cwidths[ii] > cw) {
                            cwidths[ii] = cw;
                            flag = true;
                        }
                    }
                }
                if (!deficiting) {
                    aw -= cwidths[ii];
                }
            }

            // Clamping changed some unsubmitted columns, so their elements are laid out again at
            // the new width. The height is kept when the row has an applicable submission or the
            // element is not auto-height; otherwise it is measured again. An element narrower than
            // its minimum is cleared.
            if (flag) {
                for (int ii = 0; ii <= count; ii++) {
                    var e = list[ii];
                    if (!e.EmptyBounds) {
                        long v;
                        _cell.TryGetValue(e, out v);
                        int c = DxTool.PairToV2(v);
                        if (!_colWidth.TryGetValue(c, out submitWidth)) {
                            float cw = cwidths[Array.BinarySearch(cindexes, c)];
                            if (cw != e.PixelWidth) {
                                if (cw < DxTool.FixTo1(e.MinWidth * k)) {
                                    e.SetBoundsEmpty();
                                }
                                else {
                                    h = 0f;
                                    if (_rowHeight.TryGetValue(DxTool.PairToV1(v), out submitHeight) && (submitHeight >= 0f || fh) || !e.AutoHeight) {
                                        h = e.PixelHeight;
                                    }
                                    e.Layout(ref cw, ref h, k);
                                    e.Bounds = new C1.Util.DX.RectF(cw, h);
                                }
                            }
                        }
                    }
                }
            }

            float hs = HorizontalSpacing * k;

            // Proportional columns exist. Under a fixed width, the space left after fixed columns
            // and all gaps is shared out. Under content sizing, sw becomes the smallest total that
            // still fits every proportional column's content.
            if (deficit < 0f) {
                float sw = 0f;
                if (fw) {
                    aw -= hs * (ccount - 1);
                }
                else {
                    for (int ii = 0; ii < ccount; ii++) {
                        int c = cindexes[ii];
                        if (_colWidth.TryGetValue(c, out submitWidth) && submitWidth < 0f) {
                            w = cwidths[ii];
                            float csize;
                            if (_colMinWidth.TryGetValue(c, out csize)) {
                                DxTool.Max(ref w, csize * k);
                            }
                            if (_colMaxWidth.TryGetValue(c, out csize)) {
                                DxTool.Min(ref w, csize * k);
                            }
                            // Computes the total this column implies. With weights -1 and -2
                            // (deficit -3) and contents 30 and 40, the first gives -3*30/-1 = 90
                            // and the second gives 60, so sw = 90.
                            float cw = deficit * w / submitWidth;
                            if (sw < cw) {
                                sw = cw;
                            }
                        }
                    }
                }
                for (int ii = 0; ii < ccount; ii++) {
                    int index = cindexes[ii];
                    float submit;
                    if (_colWidth.TryGetValue(index, out submit) && submit < 0f) {
                        float csize;
                        if (fw) {
                            w = 0f;
                            // Once aw is used up, the remaining proportional columns get width 0.
                            if (aw > 0f) {
                                // Shares are taken one at a time from what remains. With aw 300
                                // and weights -1 and -2, the first column gets -1*300/-3 = 100,
                                // leaving aw 200 and deficit -2. The second then gets -2*200/-2 =
                                // 200.
                                w = submit * aw / deficit;
                                if (_colMinWidth.TryGetValue(index, out csize)) {
                                    DxTool.Max(ref w, csize * k);
                                    // A minimum that no longer fits in the remaining space
                                    // collapses the column to 0 instead.
                                    if (w > aw) {
                                        w = 0f;
                                    }
                                }
                                if (_colMaxWidth.TryGetValue(index, out csize)) {
                                    DxTool.Min(ref w, csize * k);
                                }
                                aw -= w;
                            }
                            // deficit shrinks along with aw, so later columns share only what is
                            // left.
                            deficit -= submit;
                        }
                        else {
                            // Continuing the example, sw 90 gives -1*90/-3 = 30 and -2*90/-3 = 60.
                            // The result never goes below the column's content width and is then
                            // clamped.
                            w = submit * sw / deficit;
                            if (w < cwidths[ii]) {
                                w = cwidths[ii];
                            }
                            if (_colMinWidth.TryGetValue(index, out csize)) {
                                DxTool.Max(ref w, csize * k);
                            }
                            if (_colMaxWidth.TryGetValue(index, out csize)) {
                                DxTool.Min(ref w, csize * k);
                            }
                        }
                        cwidths[ii] = w;
                    }
                }

                // adjust elements (only the solved submitted columns)
                for (int ii = 0; ii <= count; ii++) {
                    // Only visible, non-spanned elements in proportional columns are revisited.
                    // Their column is always found in cindexes, because every submitted column was
                    // added to cset at the start.
                    var e = list[ii];
                    if (e.Visible) {
                        long v;
                        _cell.TryGetValue(e, out v);
                        int c = DxTool.PairToV2(v);
                        if (!_colWidth.TryGetValue(c, out submitWidth) || submitWidth >= 0f) {
                            continue;
                        }
                        if (_span.ContainsKey(e)) {
                            continue;
                        }
                        w = cwidths[Array.BinarySearch(cindexes, c)];
                        // An element whose width already matches is left alone. Others are cleared
                        // if below their minimum, or sized again with the first-stage row rules,
                        // and their row is added to rset.
                        if (w != e.PixelWidth) {
                            if (w < DxTool.FixTo1(e.MinWidth * k)) {
                                e.SetBoundsEmpty();
                            }
                            else {
                                int r = DxTool.PairToV1(v);
                                bool sizingByHeight = false;
                                h = 0f;
                                flag = false;
                                if (_rowHeight.TryGetValue(r, out submitHeight) && (submitHeight >= 0f || fh)) {
                                    if (submitHeight >= 0f) {
                                        h = submitHeight * k;
                                        flag = h < DxTool.FixTo1(e.MinHeight * k);
                                    }
                                    else {
                                        h = DxTool.FixTo1(e.MinHeight * k);
                                        sizingByHeight = true;
                                    }
                                }
                                else if (!e.AutoHeight) {
                                    h = e.TargetHeight * k;
                                    flag = h < 0.5f;
                                }
                                if (!flag) {
                                    // The width is known here, so only a zero height marks the
                                    // element as auto sized.
                                    e.AutoSized = h == 0f;
                                    if (!sizingByHeight) {
                                        e.Layout(ref w, ref h, k);
                                        flag = w < 0.5f || h < 0.5f;
                                    }
                                }
                                if (flag) {
                                    e.SetBoundsEmpty();
                                }
                                else {
                                    e.Bounds = new C1.Util.DX.RectF(w, h);
                                    rset.Add(r);
                                }
                            }
                        }
                    }
                }
            }

            // Rows repeat the column steps, but without min or max limits and without a re-layout
            // after fixed heights.
            int rcount = rset.Count;

            int[] rindexes = new int[rcount];
            rset.CopyTo(rindexes, 0, rcount);
            float[] rheights = new float[rcount]; // height each row must have
            Array.Sort(rindexes);

            // Each row first takes the height of the tallest placed element in it.
            for (int ii = 0; ii <= count; ii++) {
                var e = list[ii];
                if (!e.EmptyBounds) {
                    long v;
                    _cell.TryGetValue(e, out v);
                    int index = Array.BinarySearch(rindexes, DxTool.PairToV1(v));
                    if (rheights[index] < e.PixelHeight) {
                        rheights[index] = e.PixelHeight;
                    }
                }
            }

            deficit = 0f;

            // Fixed rows take their submitted height, and proportional rows add their weight to
            // deficit. The heights of all other rows are subtracted from ah.
            for (int ii = 0; ii < rcount; ii++) {
                int index = rindexes[ii];
                bool deficiting = false;
                if (_rowHeight.TryGetValue(index, out submitHeight)) {
                    if (submitHeight >= 0f) {
                        rheights[ii] = submitHeight * k;
                    }
                    else {
                        deficit += submitHeight;
                        deficiting = true;
                    }
                }
                if (!deficiting) {
                    ah -= rheights[ii];
                }
            }

            float vs = VerticalSpacing * k;

            // Proportional rows. Under a fixed height, the space left after gaps is shared one row
            // at a time, as for columns. Otherwise sh is the smallest total that fits each
            // proportional row's content, and a row only grows to its share.
            if (deficit < 0f) {
                float sh = 0f;
                if (fh) {
                    ah -= vs * (rcount - 1);
                }
                else {
                    for (int ii = 0; ii < rcount; ii++) {
                        int r = rindexes[ii];
                        if (_rowHeight.TryGetValue(r, out submitHeight) && submitHeight < 0f) {
                            float rh = deficit * rheights[ii] / submitHeight;
                            if (sh < rh) {
                                sh = rh;
                            }
                        }
                    }
                }
                for (int ii = 0; ii < rcount; ii++) {
                    int index = rindexes[ii];
                    if (_rowHeight.TryGetValue(index, out submitHeight) && submitHeight < 0f) {
                        if (fh) {
                            h = 0f;
                            if (ah > 0f) {
                                h = submitHeight * ah / deficit;
                                ah -= h;
                            }
                            deficit -= submitHeight;
                            // Under a fixed height, the share replaces the content height, even
                            // when the share is 0.
                            rheights[ii] = h;
                        }
                        else {
                            h = submitHeight * sh / deficit;
                            if (rheights[ii] < h) {
                                rheights[ii] = h;
                            }
                        }
                    }
                }

                // adjust elements (only the solved submitted rows)
                for (int ii = 0; ii <= count; ii++) {
                    // Visible non-spanned elements in proportional rows get the new height. A
                    // cleared element is brought back with its column width if that column is
                    // known and wide enough; otherwise it is skipped.
                    var e = list[ii];
                    if (e.Visible) {
                        long v;
                        _cell.TryGetValue(e, out v);
                        int r = DxTool.PairToV1(v);
                        if (!_rowHeight.TryGetValue(r, out submitHeight) || submitHeight >= 0f) {
                            continue;
                        }
                        if (_span.ContainsKey(e)) {
                            continue;
                        }
                        if (!e.EmptyBounds) {
                            w = e.PixelWidth;
                        }
                        else {
                            int c = DxTool.PairToV2(v);
                            c = Array.BinarySearch(cindexes, c);
                            if (c < 0) {
                                continue;
                            }
                            w = cwidths[c];
                            if (w < DxTool.FixTo1(e.MinWidth * k)) {
                                continue;
                            }
                        }
                        h = rheights[Array.BinarySearch(rindexes, r)];
                        if (h != e.PixelHeight) {
                            // A row too short for the element's minimum clears it. Otherwise the
                            // element is laid out at the row height and keeps the size it returns.
                            if (h < DxTool.FixTo1(e.MinHeight * k)) {
                                e.SetBoundsEmpty();
                            }
                            else {
                                e.Layout(ref w, ref h, k);
                                e.Bounds = new C1.Util.DX.RectF(w, h);
                            }
                        }
                    }
                }
            }

            // arranging

            float[] xMins = new float[ccount];
            // xMins and yMins hold the left and top offsets of each slot in cwidths and rheights.
            float[] yMins = new float[rcount];

            float tp = lw;
            // ccount now holds the last slot index. In right-to-left mode, slots are walked from
            // the highest column so that it sits leftmost.
            ccount--;
            for (int ii = 0; ii <= ccount; ii++) {
                int c = rtl ? ccount - ii : ii;
                w = cwidths[c];
                xMins[c] = tp;
                // A zero-width column takes neither space nor a gap, so it shares its offset with
                // the next column.
                if (w > 0f) {
                    tp += w + hs;
                }
            }
            // Content sizing adds the column widths and gaps but not the trailing gap. With
            // nothing placed, the width stays at the padding.
            if (!fw && tp > lw) {
                width += tp - lw - hs;
            }

            // Rows are laid out top to bottom in either text direction.
            tp = tw;
            for (int ii = 0; ii < rcount; ii++) {
                h = rheights[ii];
                yMins[ii] = tp;
                if (h > 0f) {
                    tp += h + vs;
                }
            }
            if (!fh && tp > tw) {
                height += tp - tw - vs;
            }

            // Final stage: position each placed element and each visible spanned element. Spanned
            // elements still have the empty bounds set in the first stage.
            for (int ii = 0; ii <= count; ii++) {
                var e = list[ii];
                long v = 0;
                // v is filled only when bounds are empty. An element with non-empty bounds keeps v
                // at 0 and takes the single-cell path.
                if (e.EmptyBounds && !(e.Visible && _span.TryGetValue(e, out v))) {
                    continue;
                }
                _cell.TryGetValue(e, out long cv);
                int c = DxTool.PairToV2(cv);
                int r = DxTool.PairToV1(cv);
                int c0 = Array.BinarySearch(cindexes, c);
                int r0 = Array.BinarySearch(rindexes, r);
                if (v != 0) {
                    int c1 = Array.BinarySearch(cindexes, c + DxTool.PairToV2(v) - 1);
                    int r1 = Array.BinarySearch(rindexes, r + DxTool.PairToV1(v) - 1);

                    // A span edge that is not a grid column snaps inward: ~c0 is the first listed
                    // column after the start, and ~c1 - 1 is the last one before the end. For
                    // cindexes [0, 2, 5], a span starting at column 1 across 3 columns ends at
                    // column 3. That gives c0 = 1 and c1 = 1, so the span covers only column 2.
                    if (c0 < 0) c0 = ~c0;
                    if (c1 < 0) c1 = ~c1 - 1;
                    if (r0 < 0) r0 = ~r0;
                    if (r1 < 0) r1 = ~r1 - 1;

                    // Starting at minus one gap makes the total equal to the covered widths plus
                    // the gaps between them. Zero-width columns add nothing.
                    w = -hs;

                    // In right-to-left mode the highest covered slot is the leftmost, so c0 is
                    // moved there to get the x offset. Left-to-right keeps c0 as the start.
                    if (rtl) {
                        for (; c0 <= c1; c0++) {
                            if (cwidths[c0] > 0f) {
                                w += cwidths[c0] + hs;
                            }
                        }
                        c0 = c1;
                    }
                    else {
                        for (; c1 >= c0; c1--) {
                            if (cwidths[c1] > 0f) {
                                w += cwidths[c1] + hs;
                            }
                        }
                    }
                    h = -vs;
                    for (; r1 >= r0; r1--) {
                        if (rheights[r1] > 0f) {
                            h += rheights[r1] + vs;
                        }
                    }

                    // If the span is too small for the element's minimum, the element keeps its
                    // empty bounds.
                    if (w < DxTool.FixTo1(e.MinWidth * k) || h < DxTool.FixTo1(e.MinHeight * k)) {
                        continue;
                    }
                    e.Layout(ref w, ref h, k);
                }
                else {
                    // A single-cell element is laid out again only when its slot size differs from
                    // its current size.
                    w = cwidths[c0];
                    h = rheights[r0];
                    if (w != e.PixelWidth || h != e.PixelHeight) {
                        e.Layout(ref w, ref h, k);
                    }
                }
                // The bounds combine the slot offsets with the final size.
                e.Bounds = new C1.Util.DX.RectF(xMins[c0], yMins[r0], w, h);
            }
        }

        /// <summary>
        /// Only raises FLAG_OrphanedKeys; the removal itself waits for the next Layout.
        /// </summary>
        internal override void CheckOrphanedKeys()
        {
            SetFlags(FLAG_OrphanedKeys);
        }

        /// <summary>
        /// Drops the element's cell and span, so it no longer affects this grid.
        /// </summary>
        internal override void RemoveFromKeys(DxElement e)
        {
            _cell.Remove(e);
            _span.Remove(e);
        }

        /// <summary>
        /// Clears all placements but keeps column and row sizes.
        /// </summary>
        internal override void ClearKeys()
        {
            _cell.Clear();
            _span.Clear();
        }

        /// <summary>
        /// Removes cell and span entries whose element's Parent is no longer this panel. Keys are
        /// gathered into a list first, because a Dictionary cannot be changed while its Keys are
        /// being enumerated.
        /// </summary>
        void RemoveOrphanedKeys()
        {
            var elementList = new List<DxElement>();
            foreach (var e in _cell.Keys) {
                if (e.Parent != this) {
                    elementList.Add(e);
                }
            }
            for (int index = 0; index < elementList.Count; index++) {
                _cell.Remove(elementList[index]);
            }
            elementList.Clear();
            foreach (var e in _span.Keys) {
                if (e.Parent != this) {
                    elementList.Add(e);
                }
            }
            for (int index = 0; index < elementList.Count; index++) {
                _span.Remove(elementList[index]);
            }
        }
    }

    /// <summary>
    /// Top element of a tree, attached to an IDxHostControl.
    /// </summary>
    internal class DxRootElement : DxContentElement
    {
        /// <summary>
        /// Clears and sets flag masks as given, copying the host's Enabled and Visible values into
        /// them. It sets Spread alignment on both axes before attaching the host.
        /// </summary>
        internal DxRootElement(IDxHostControl hostControl)
        {
            ClearFlags(24u);
            HorizontalAlignment = DxAlignment.Spread;
            VerticalAlignment = DxAlignment.Spread;
            SetFlags(98304u, hostControl.Enabled);
            SetFlags(12288u, hostControl.Visible);
            SetHostControl(hostControl);
        }

        public override bool Enabled
        {
            get {
                return GetFlags(FLAG_Enabled);
            }
            set {
                // Work happens only when SetFlags reports a change. Repainting of the children and
                // host is requested only while the element is visible.
                if (SetFlags(FLAG_Enabled, value)) {
                    UpdateIsEnabled(value);
                    if (IsVisible) {
                        InvalidateChildren();
                        HostControl.Invalidate();
                    }
                }
            }
        }

        public override bool Visible
        {
            get {
                return GetFlags(FLAG_Visible);
            }
            set {
                // Hiding discards device resources before the visibility update. Showing sets a
                // further flag and asks the host to redo the root layout.
                if (SetFlags(FLAG_Visible, value)) {
                    if (!value) {
                        DiscardDeviceResources();
                    }
                    UpdateIsVisible(value);
                    if (value) {
                        SetFlags(2u);
                        HostControl.UpdateRootLayout(true);
                    }
                }
            }
        }
    }
}
