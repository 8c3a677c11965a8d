/*
 * Places child elements in a grid: each element has a cell and an optional span, and each column
 * or row may have a fixed size, a star weight stored as a negative value, or no setting (sized to
 * content), plus optional column minimum and maximum widths. Setters keep these in dictionaries
 * and call SetDirty on change. Layout measures unspanned elements, resolves column widths with
 * star shares and limits, then row heights, and finally computes cell offsets and sets bounds,
 * sizing spanned elements last across their cells. CheckOrphanedKeys only flags stale keys; the
 * next Layout purges them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    internal partial class DxGridPanel : DxBasePanel
    {
        // encode location keys with long to improve performance

        private Dictionary<DxElement, long> _cell;
        /// <summary>
        /// _cell packs each element's row and column with DxTool.MakePair (PairToV1 is the row,
        /// PairToV2 the column), and an element without an entry reads the default 0. This
        /// dictionary packs row span and column span the same way; GetSpan reads a missing entry as
        /// 1 by 1.
        /// </summary>
        private Dictionary<DxElement, long> _span;

        /// <summary>
        /// Column widths in unscaled units: zero or more is a fixed width, a negative value is a
        /// star weight (e.g. -2 takes twice the share of -1). Layout multiplies fixed sizes by k.
        /// </summary>
        private Dictionary<int, float> _colWidth;
        /// <summary>
        /// Minimum and maximum widths clamp content-sized and star columns but not fixed ones; only
        /// values above zero are stored.
        /// </summary>
        private Dictionary<int, float> _colMinWidth;
        private Dictionary<int, float> _colMaxWidth;
        /// <summary>
        /// Row heights use the same encoding as _colWidth; rows have no minimum or maximum.
        /// </summary>
        private Dictionary<int, float> _rowHeight;

        public DxGridPanel()
        {
            _cell = new Dictionary<DxElement, long>();
            _span = new Dictionary<DxElement, long>();

            _colWidth = new Dictionary<int, float>();
            _colMinWidth = new Dictionary<int, float>();
            _colMaxWidth = new Dictionary<int, float>();
            _rowHeight = new Dictionary<int, float>();
        }

        protected override DxElementCollection CreateElementCollection()
        {
            return new DxKeyedElementCollection(this);
        }

        /// <summary>
        /// Always records the cell, even for row 0, column 0.
        /// </summary>
        public void AddElement(DxElement e, int row, int column)
        {
            Elements.Add(e);

            _cell[e] = DxTool.MakePair(row, column);
        }

        public void AddElement(DxElement e, int row, int column, int rowSpan, int columnSpan)
        {
            Elements.Add(e);

            // Entries are added only for a positive row or column or a span above 1; otherwise the
            // dictionaries are left as they are, and Layout reads an absent cell as the default 0
            // and an absent span as no span.
            if (row > 0 || column > 0)
            {
                _cell[e] = DxTool.MakePair(row, column);
            }

            if (rowSpan > 1 || columnSpan > 1)
            {
                _span[e] = DxTool.MakePair(rowSpan, columnSpan);
            }
        }

        public void SetCell(DxElement e, int row, int column)
        {
            long pair;
            // A missing entry leaves pair at 0, so the comparison is made against that default.
            _cell.TryGetValue(e, out pair);

            long pair2 = DxTool.MakePair(row, column);

            if (pair != pair2)
            {
                _cell[e] = pair2;                

                SetDirty();
            }
        }

        public void GetCell(DxElement e, ref int row, ref int column)
        {
            long pair;
            _cell.TryGetValue(e, out pair);

            row = DxTool.PairToV1(pair);
            column = DxTool.PairToV2(pair);
        }

        /// <summary>
        /// A 1 by 1 span is represented by removing the entry, matching GetSpan's default; any
        /// other pair is stored.
        /// </summary>
        public void SetSpan(DxElement e, int rowSpan, int columnSpan)
        {
            if (rowSpan == 1 && columnSpan == 1)
            {
                if (_span.ContainsKey(e))
                {
                    _span.Remove(e);
                    
                    SetDirty();
                }
            }
            else
            {
                long oldPair;
                long newPair = DxTool.MakePair(rowSpan, columnSpan);

                if (!_span.TryGetValue(e, out oldPair) || oldPair != newPair)
                {
                    _span[e] = newPair;
                    
                    SetDirty();
                }
            }
        }

        public void GetSpan(DxElement e, ref int rowSpan, ref int columnSpan)
        {
            long pair;

            if (_span.TryGetValue(e, out pair))
            {
                rowSpan = DxTool.PairToV1(pair);
                columnSpan = DxTool.PairToV2(pair);
            }
            else
            {
                rowSpan = 1;
                columnSpan = 1;
            }
        }

        /// <summary>
        /// A negative columnWidth makes the column a star column with that weight.
        /// </summary>
        public void SetColumnWidth(int columnIndex, float columnWidth)
        {
            float oldWidth;
            if (!_colWidth.TryGetValue(columnIndex, out oldWidth) || oldWidth != columnWidth)
            {
                _colWidth[columnIndex] = columnWidth;

                SetDirty();
            }
        }

        public bool GetColumnWidth(int columnIndex, out float columnWidth)
        {
            return _colWidth.TryGetValue(columnIndex, out columnWidth);
        }

        public void ResetColumnWidth(int columnIndex)
        {
            if (_colWidth.ContainsKey(columnIndex))
            {
                _colWidth.Remove(columnIndex);

                SetDirty();
            }
        }

        public void SetColumnMinWidth(int columnIndex, float columnMinWidth)
        {
            // A value of zero or less removes the limit instead of storing it.
            if (columnMinWidth > 0f)
            {
                float oldMinWidth;
                if (!_colMinWidth.TryGetValue(columnIndex, out oldMinWidth) || oldMinWidth != columnMinWidth)
                {
                    _colMinWidth[columnIndex] = columnMinWidth;

                    SetDirty();
                }
            }
            else if (_colMinWidth.ContainsKey(columnIndex))
            {
                _colMinWidth.Remove(columnIndex);

                SetDirty();
            }
        }

        public void SetColumnMaxWidth(int columnIndex, float columnMaxWidth)
        {
            if (columnMaxWidth > 0f)
            {
                float oldMaxWidth;
                if (!_colMaxWidth.TryGetValue(columnIndex, out oldMaxWidth) || oldMaxWidth != columnMaxWidth)
                {
                    _colMaxWidth[columnIndex] = columnMaxWidth;

                    SetDirty();
                }
            }
            else if (_colMaxWidth.ContainsKey(columnIndex))
            {
                _colMaxWidth.Remove(columnIndex);

                SetDirty();
            }
        }

        /// <summary>
        /// Marks the panel dirty even when nothing was stored.
        /// </summary>
        public void ClearColumns()
        {
            _colWidth.Clear();
            _colMinWidth.Clear();
            _colMaxWidth.Clear();
            SetDirty();
        }

        public void SetRowHeight(int rowIndex, float rowHeight)
        {
            float oldHeight;
            if (!_rowHeight.TryGetValue(rowIndex, out oldHeight) || oldHeight != rowHeight)
            {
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
            if (_rowHeight.ContainsKey(rowIndex))
            {
                _rowHeight.Remove(rowIndex);

                SetDirty();
            }
        }

        public void ClearRows()
        {
            _rowHeight.Clear();
            SetDirty();
        }

        /// <summary>
        /// Stages: size unspanned elements and resolve column widths, then row heights, then assign
        /// offsets and final bounds. A width or height above zero is a fixed outer size; otherwise
        /// the padding plus the content extent is written back.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            if (CheckLayout(ref width, ref height, k))
            {
                return;
            }

            // The flag set by CheckOrphanedKeys is cleared here and stale keys are purged once,
            // before any lookup below.
            if (SetFlags(FLAG_OrphanedKeys, false))
            {
                RemoveOrphanedKeys();
            }

            // Columns and rows with an explicit size take part even with no element in them, so an
            // empty fixed column still reserves space and star rows are always shared out.
            HashSet<int> columns = new HashSet<int>();

            foreach (int col in _colWidth.Keys)
            {
                columns.Add(col);
            }

            HashSet<int> rows = new HashSet<int>();

            foreach (int row in _rowHeight.Keys)
            {
                rows.Add(row);
            }

            bool hasInitWidth = width > 0f;
            bool hasInitHeight = height > 0f;
            bool isRightToLeft = RightToLeft;

            float paddingLeft, paddingTop, paddingRight, paddingBottom;
            Padding.Read(out paddingLeft, out paddingTop, out paddingRight, out paddingBottom, k, isRightToLeft);

            float paddingWidth = paddingLeft + paddingRight;
            float paddingHeight = paddingTop + paddingBottom;
            float innerWidth = 0f;
            float innerHeight = 0f;

            // As in the flow panel, a fixed size with less than half a pixel inside the padding
            // empties every element.
            bool allZero = false;

            if (!hasInitWidth)
            {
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

            IList<DxElement> elements = Elements.InnerList;
            int count = elements.Count - 1;

            if (allZero)
            {
                for (int i = 0; i <= count; ++i)
                {
                    elements[i].SetBoundsEmpty();
                }
                return;
            }

            // 1. Process columns without star.

            float elementWidth = 0f;
            float elementHeight = 0f;

            for (int i = 0; i <= count; ++i)
            {
                DxElement e = elements[i];

                if (!e.Visible)
                {
                    continue;
                }

                // Spanned elements are emptied now and sized across their cells in the final pass.
                if (_span.ContainsKey(e))
                {
                    e.SetBoundsEmpty();
                    continue;
                }

                long pair;
                // An element without a cell entry reads pair 0.
                _cell.TryGetValue(e, out pair);
                int col = DxTool.PairToV2(pair);
                int row = DxTool.PairToV1(pair);

                allZero = false;
                bool measured = false;

                elementWidth = 0f;
                float columnUnit;
                // A fixed column width always applies; a star width applies only when the panel
                // width is fixed, and then the element waits for the star pass with empty bounds;
                // otherwise a star column acts like an auto column and the element's own width is
                // used.
                if (_colWidth.TryGetValue(col, out columnUnit) && (columnUnit >= 0f || hasInitWidth))
                {
                    if (columnUnit >= 0f)
                    {
                        elementWidth = columnUnit * k;
                        // Narrower than the element's scaled minimum width (through FixTo1)
                        // empties it.
                        allZero = elementWidth < DxTool.FixTo1(e.MinWidth * k);
                    }
                    else
                    {
                        e.SetBoundsEmpty();
                        continue;
                    }
                }
                else if (!e.AutoWidth)
                {
                    elementWidth = e.TargetWidth * k;
                    allZero = elementWidth < 0.5f;
                }

                if (!allZero)
                {
                    elementHeight = 0f;
                    float rowUnit;
                    // The row mirrors the column rule; for a star row in a fixed-height panel with
                    // a known width, the element gets its minimum height as a placeholder and is
                    // not laid out yet (measured), since the row pass sizes it. With width still 0
                    // it is measured normally.
                    if (_rowHeight.TryGetValue(row, out rowUnit) && (rowUnit >= 0f || hasInitHeight))
                    {
                        if (rowUnit >= 0f)
                        {
                            elementHeight = rowUnit * k;
                            allZero = elementHeight < DxTool.FixTo1(e.MinHeight * k);
                        }
                        else if (elementWidth != 0f)
                        {
                            elementHeight = DxTool.FixTo1(e.MinHeight * k);
                            allZero = elementWidth < 0.5f;
                            measured = true;
                        }
                    }
                    else if (!e.AutoHeight)
                    {
                        elementHeight = e.TargetHeight * k;
                        allZero = elementHeight < 0.5f;
                    }
                }

                if (!allZero)
                {
                    // 0 in either dimension lets the element's Layout measure it.
                    e.AutoSized = elementWidth == 0f || elementHeight == 0f;

                    if (!measured)
                    {
                        e.Layout(ref elementWidth,ref elementHeight,k);
                        allZero = elementWidth < 0.5f || elementHeight < 0.5f;
                    }
                }

                if (allZero)
                {
                    e.SetBoundsEmpty();
                }
                else
                {
                    // Only elements that ended up with a size register their column and row.
                    columns.Add(col);
                    rows.Add(row);

                    // Size only; offsets are added in the final pass.
                    e.Bounds = new RectF(elementWidth, elementHeight);
                }
            }

            // Sort columns, and pick maximum width for each column.

            // count is still the last index of elements array.
            int countX = columns.Count;

            // No column at all: nothing is placed and an automatic width or height keeps only the
            // padding.
            if (countX == 0)
            {
                return;
            }

            int[] columnArray = new int[countX];
            columns.CopyTo(columnArray, 0, countX);

            float[] columnWidthArray = new float[countX];
            // Sorted so Array.BinarySearch maps a column index to its slot in columnWidthArray.
            Array.Sort(columnArray);

            // get maximum width of each column
            for (int i = 0; i <= count; ++i)
            {
                DxElement e = elements[i];

                if (e.EmptyBounds)
                {
                    continue;
                }

                long pair;
                _cell.TryGetValue(e, out pair);

                int index = Array.BinarySearch(columnArray, DxTool.PairToV2(pair));

                if (columnWidthArray[index] < e.PixelWidth)
                {
                    columnWidthArray[index] = e.PixelWidth;
                }
            }

            float starSum = 0f;
            bool layoutChanged = false;

            for (int i = 0; i < countX; ++i)
            {
                int col = columnArray[i];

                bool star = false;
                float unit;

                // Fixed columns take their set width, overriding content; star weights sum into
                // starSum (negative) and are left out of innerWidth; auto columns are clamped to
                // min and max, with any change noted in layoutChanged.
                if (_colWidth.TryGetValue(col, out elementWidth))
                {
                    if (elementWidth >= 0f)
                    {
                        // limit column width
                        columnWidthArray[i] = elementWidth * k;
                    }
                    else
                    {
                        starSum += elementWidth;
                        star = true;                        
                    }
                }
                else
                {
                    if (_colMinWidth.TryGetValue(col, out unit))
                    {
                        float minWidth = unit * k;

                        if (columnWidthArray[i] < minWidth)
                        {
                            columnWidthArray[i] = minWidth;
                            layoutChanged = true;
                        }
                    }

                    if (_colMaxWidth.TryGetValue(col, out unit))
                    {
                        float maxWidth = unit * k;

                        if (columnWidthArray[i] > maxWidth)
                        {
                            columnWidthArray[i] = maxWidth;
                            layoutChanged = true;
                        }
                    }
                }

                if (!star)
                {
                    // With a fixed panel width, innerWidth now holds the space left for star
                    // columns and spacing.
                    innerWidth -= columnWidthArray[i];
                }
            }

            // adjust the width of elements with all sizes known
            if (layoutChanged)
            {
                // Elements in columns with no explicit width are laid out again at the column
                // width whenever their width differs, whether the column was clamped or is just
                // wider than the element.
                for (int i = 0; i <= count; ++i)
                {
                    DxElement e = elements[i];

                    if (e.EmptyBounds)
                    {
                        continue;
                    }

                    long pair;
                    _cell.TryGetValue(e, out pair);

                    int col = DxTool.PairToV2(pair);

                    if (!_colWidth.TryGetValue(col, out elementWidth))
                    {
                        elementWidth = columnWidthArray[Array.BinarySearch(columnArray, col)];

                        if (elementWidth != e.PixelWidth)
                        {
                            // Below the element's minimum width it is emptied rather than
                            // squeezed.
                            if (elementWidth < DxTool.FixTo1(e.MinWidth * k))
                            {
                                e.SetBoundsEmpty();
                            }
                            else
                            {
                                elementHeight = 0f;

                                // check if to use previously measured height
                                // horizontal or height constraints that affect element height have been considered
                                float rowUnit;
                                // Height is kept when something other than content fixes it (a
                                // fixed row, a star row in a fixed-height panel, or a non-auto
                                // height); otherwise 0 lets the element re-measure its height at
                                // the new width.
                                if (_rowHeight.TryGetValue(DxTool.PairToV1(pair), out rowUnit) && (rowUnit >= 0f || hasInitHeight) ||
                                    !e.AutoHeight)
                                {
                                    elementHeight = e.PixelHeight;
                                }

                                e.Layout(ref elementWidth, ref elementHeight, k);
                                e.Bounds = new RectF(elementWidth, elementHeight);
                            }
                        }
                    }
                }
            }

            float horizontalSpacing = HorizontalSpacing * k;

            // starSum below zero means at least one star column exists.
            if (starSum < 0f)
            {
                float totalPart = 0f;

                if (hasInitWidth)
                {
                    // Fixed panel width: the gaps between all countX columns come off the
                    // remaining space before star shares are taken.
                    innerWidth -= horizontalSpacing * (countX - 1);
                }
                else
                {
                    // Auto panel width: totalPart is the least total star width giving each star
                    // column at least its measured width (clamped by min and max) when split by
                    // weight. E.g. weights -1 and -3 with measured widths 40 and 60: starSum -4,
                    // parts 160 and 80, so totalPart is 160 and the columns get 40 and 120.
                    for (int i = 0; i < countX; ++i)
                    {
                        int col = columnArray[i];

                        if (_colWidth.TryGetValue(col, out elementWidth) && elementWidth < 0f)
                        {
                            float starWidth = columnWidthArray[i];

                            float unit;
                            if (_colMinWidth.TryGetValue(col, out unit))
                            {
                                DxTool.Max(ref starWidth, unit * k);
                            }

                            if (_colMaxWidth.TryGetValue(col, out unit))
                            {
                                DxTool.Min(ref starWidth, unit * k);
                            }

                            float part = starSum * starWidth / elementWidth;

                            if (totalPart < part)
                            {
                                totalPart = part;
                            }
                        }
                    }
                }

                for (int i = 0; i < countX; ++i)
                {
                    int col = columnArray[i];

                    if (_colWidth.TryGetValue(col, out elementWidth) && elementWidth < 0f)
                    {
                        float oldWidth;

                        // Each star column takes weight / starSum of what is left, then both the
                        // remaining space and starSum shrink, so a limit on one column passes the
                        // difference on. E.g. 300 left, weights -1 and -2: the first gets 100,
                        // leaving 200 for the second; with a max of 50 on the first, the second
                        // gets 250.
                        if (hasInitWidth)
                        {
                            oldWidth = 0f;
                            if (innerWidth > 0f)
                            {
                                oldWidth = elementWidth * innerWidth / starSum;

                                float limitedUnit;
                                if (_colMinWidth.TryGetValue(col, out limitedUnit))
                                {
                                    DxTool.Max(ref oldWidth, limitedUnit * k);

                                    // A minimum larger than all the space left collapses the
                                    // column to 0 width.
                                    if (oldWidth > innerWidth)
                                    {
                                        oldWidth = 0f;
                                    }
                                }

                                if (_colMaxWidth.TryGetValue(col, out limitedUnit))
                                {
                                    DxTool.Min(ref oldWidth, limitedUnit * k);
                                }

                                innerWidth -= oldWidth;
                            }

                            starSum -= elementWidth;
                        }
                        else
                        {
                            oldWidth = elementWidth * totalPart / starSum;

                            // A star column never ends up narrower than its measured content
                            // width.
                            if (oldWidth < columnWidthArray[i])
                            {
                                oldWidth = columnWidthArray[i];
                            }

                            float limitedUnit;
                            if (_colMinWidth.TryGetValue(col, out limitedUnit))
                            {
                                DxTool.Max(ref oldWidth, limitedUnit * k);
                            }

                            if (_colMaxWidth.TryGetValue(col, out limitedUnit))
                            {
                                DxTool.Min(ref oldWidth, limitedUnit * k);
                            }
                        }

                        columnWidthArray[i] = oldWidth;
                    }
                }

                // adjust the width of elements with both column and row sizes unknown (Star and Auto)
                for (int i = 0; i <= count; ++i)
                {
                    // Visible, unspanned elements of star columns are laid out again when their
                    // width changed, including those emptied in step 1 while the panel width was
                    // fixed; their rows are added here because step 1 did not register them.
                    DxElement e = elements[i];

                    if (!e.Visible)
                    {
                        continue;
                    }

                    long pair;
                    _cell.TryGetValue(e, out pair);

                    int col = DxTool.PairToV2(pair);

                    if (!_colWidth.TryGetValue(col, out elementWidth) || elementWidth >= 0f)
                    {
                        continue;
                    }

                    if (_span.ContainsKey(e))
                    {
                        continue;
                    }

                    elementWidth = columnWidthArray[Array.BinarySearch(columnArray, col)];

                    if (elementWidth != e.PixelWidth)
                    {
                        if (elementWidth < DxTool.FixTo1(e.MinWidth * k))
                        {
                            e.SetBoundsEmpty();
                            continue;
                        }

                        int row = DxTool.PairToV1(pair);

                        bool measured = false;
                        allZero = false;

                        elementHeight = 0f;
                        float rowUnit;
                        if (_rowHeight.TryGetValue(row, out rowUnit) && (rowUnit >= 0f || hasInitHeight))
                        {
                            if (rowUnit >= 0f)
                            {
                                elementHeight = rowUnit * k;
                                allZero = elementHeight < DxTool.FixTo1(e.MinHeight * k);
                            }
                            else
                            {
                                // Star row in a fixed-height panel: the minimum height is a
                                // placeholder until the row pass.
                                elementHeight = DxTool.FixTo1(e.MinHeight * k);
                                measured = true;
                            }
                        }
                        else if (!e.AutoHeight)
                        {
                            elementHeight = e.TargetHeight * k;
                            allZero = elementHeight < 0.5f;
                        }

                        if (!allZero)
                        {
                            // The column now fixes the width, so only a 0 height leaves the
                            // element auto-sized.
                            e.AutoSized = elementHeight == 0f;

                            if (!measured)
                            {
                                e.Layout(ref elementWidth, ref elementHeight, k);

                                allZero = elementWidth < 0.5f || elementHeight < 0.5f;
                            }                            
                        }

                        if (allZero)
                        {
                            e.SetBoundsEmpty();
                        }
                        else
                        {
                            e.Bounds = new RectF(elementWidth, elementHeight);
                            rows.Add(row);
                        }
                    }
                }
            }

            // 2. Process rows without star.

            int countY = rows.Count;

            // Rows are collected, sorted and searched the same way as columns.
            int[] rowArray = new int[countY];

            rows.CopyTo(rowArray, 0, countY);

            float[] rowHeightArray = new float[countY];

            Array.Sort(rowArray);

            for (int i = 0; i <= count; ++i)
            {
                DxElement e = elements[i];

                if (e.EmptyBounds)
                {
                    continue;
                }

                long pair;
                _cell.TryGetValue(e, out pair);

                int index = Array.BinarySearch(rowArray, DxTool.PairToV1(pair));

                if (rowHeightArray[index] < e.PixelHeight)
                {
                    rowHeightArray[index] = e.PixelHeight;
                }
            }

            starSum = 0f;

            for (int i = 0; i < countY; ++i)
            {
                int row = rowArray[i];

                // Fixed rows take their set height; star rows add to starSum and are left out of
                // innerHeight; other rows keep their tallest element, with no min or max.
                if (_rowHeight.TryGetValue(row, out elementHeight))
                {
                    if (elementHeight >= 0f)
                    {
                        rowHeightArray[i] = elementHeight * k;
                    }
                    else
                    {
                        starSum += elementHeight;
                        continue;
                    }
                }

                innerHeight -= rowHeightArray[i];
            }

            float verticalSpacing = VerticalSpacing * k;

            if (starSum < 0f)
            {
                float totalPart = 0f;

                if (hasInitHeight)
                {
                    // Fixed panel height: the gaps between all countY rows come off first, then
                    // star rows share the rest by weight as star columns do, without limits.
                    innerHeight -= verticalSpacing * (countY - 1);
                }
                else
                {
                    for (int i = 0; i < countY; ++i)
                    {
                        int row = rowArray[i];

                        if (_rowHeight.TryGetValue(row, out elementHeight) && elementHeight < 0f)
                        {
                            // Auto height: totalPart is found as for columns, from the measured
                            // row heights.
                            float part = starSum * rowHeightArray[i] / elementHeight;

                            if (totalPart < part)
                            {
                                totalPart = part;
                            }
                        }
                    }
                }

                for (int i = 0; i < countY; ++i)
                {
                    int row = rowArray[i];

                    if (_rowHeight.TryGetValue(row, out elementHeight) && elementHeight < 0f)
                    {
                        if (hasInitHeight)
                        {
                            // elementWidth is reused here to hold this row's share.
                            elementWidth = 0f;
                            if (innerHeight > 0f)
                            {
                                elementWidth = elementHeight * innerHeight / starSum;

                                innerHeight -= elementWidth;
                            }

                            starSum -= elementHeight;
                            rowHeightArray[i] = elementWidth;
                        }
                        else
                        {
                            elementWidth = elementHeight * totalPart / starSum;

                            // A star row keeps its measured height if that is larger than its
                            // share.
                            if (rowHeightArray[i] < elementWidth)
                            {
                                rowHeightArray[i] = elementWidth;
                            }
                        }
                    }
                }

                // Elements in star rows are laid out again at the row height, skipping spans,
                // using their current width or, for elements still empty, their column width.
                for (int i = 0; i <= count; ++i)
                {
                    DxElement e = elements[i];

                    if (!e.Visible)
                    {
                        continue;
                    }

                    long pair;
                    _cell.TryGetValue(e, out pair);

                    int row = DxTool.PairToV1(pair);

                    if (_rowHeight.TryGetValue(row, out elementHeight) && !(elementHeight >= 0f))
                    {
                        if (_span.ContainsKey(e))
                        {
                            continue;
                        }

                        if (!e.EmptyBounds)
                        {
                            elementWidth = e.PixelWidth;
                        }
                        else
                        {
                            int col = DxTool.PairToV2(pair);

                            col = Array.BinarySearch(columnArray, col);

                            // When the element's column is absent from the grid it stays empty.
                            if (col < 0)
                            {
                                continue;
                            }

                            elementWidth = columnWidthArray[col];

                            if (elementWidth < DxTool.FixTo1(e.MinWidth * k))
                            {
                                continue;
                            }
                        }

                        elementHeight = rowHeightArray[Array.BinarySearch(rowArray, row)];

                        if (elementHeight != e.PixelHeight)
                        {
                            if (elementHeight < DxTool.FixTo1(e.MinHeight * k))
                            {
                                e.SetBoundsEmpty();
                            }
                            else
                            {
                                e.Layout(ref elementWidth, ref elementHeight, k);
                                e.Bounds = new RectF(elementWidth, elementHeight);
                            }                                
                        }
                    }
                }
            }

            // 3. Sum up columns and rows before layouting, so that Star arrange width/height can be determined.

            float[] columnX = new float[countX];
            float[] rowY = new float[countY];

            // Step 3: columnX holds each column's left X; zero-width columns add neither width nor
            // spacing, so they collapse onto the next one.
            float totalColumns = paddingLeft;

            // countX becomes the last index from here on.
            countX--;

            for (int i = 0; i <= countX; ++i)
            {
                // RightToLeft walks the columns from the last, so the first column ends up
                // rightmost.
                int pos = isRightToLeft ? countX - i : i;

                elementWidth = columnWidthArray[pos];
                columnX[pos] = totalColumns;

                if (elementWidth > 0f)
                {
                    totalColumns += elementWidth + horizontalSpacing;
                }
            }

            // E.g. columns 50, 0 and 30 with spacing 4 and paddingLeft 2 give X 2, 56, 56 and
            // totalColumns 90, so width grows by 90 - 2 - 4 = 84, which is 50 + 4 + 30. Nothing is
            // added when no column has width.
            if (!hasInitWidth && totalColumns > paddingLeft)
            {
                width += totalColumns - paddingLeft - horizontalSpacing;
            }

            float totalRows = paddingTop;

            for (int i = 0; i < countY; ++i)
            {
                elementHeight = rowHeightArray[i];
                rowY[i] = totalRows;

                if (elementHeight > 0f)
                {
                    totalRows += elementHeight + verticalSpacing;
                }
            }

            if (!hasInitHeight && totalRows > paddingTop)
            {
                height += totalRows - paddingTop - verticalSpacing;
            }
            
            for (int i = 0; i <= count; ++i)
            {
                DxElement e = elements[i];

                long span = 0;

                // Placed are all elements with a size plus visible spanned elements (emptied in
                // step 1); span is filled only for the latter.
                if (!e.EmptyBounds ||
                    e.Visible && _span.TryGetValue(e, out span))
                {
                    long pair;
                    _cell.TryGetValue(e, out pair);

                    int col = DxTool.PairToV2(pair);
                    int row = DxTool.PairToV1(pair);

                    int pos = Array.BinarySearch(columnArray, col);
                    int posRow = Array.BinarySearch(rowArray, row);

                    if (span != 0)
                    {
                        // A start column absent from the grid maps to the next column present
                        // (~pos is the insertion point), and an absent end column to the last one
                        // before it. E.g. columns 0, 2, 5 and a span from column 1 over 3 columns
                        // (ending at 3) covers only column 2.
                        if (pos < 0)
                        {
                            pos = ~pos;
                        }

                        if (posRow < 0)
                        {
                            posRow = ~posRow;
                        }

                        int posEnd = Array.BinarySearch(columnArray, col + DxTool.PairToV2(span) - 1);
                        int posRowEnd = Array.BinarySearch(rowArray, row + DxTool.PairToV1(span) - 1);

                        if (posEnd < 0)
                        {
                            posEnd = ~posEnd - 1;
                        }

                        if (posRowEnd < 0)
                        {
                            posRowEnd = ~posRowEnd - 1;
                        }

                        // Starting at minus one spacing drops the gap after the last spanned
                        // column; zero-width columns add nothing.
                        elementWidth = -horizontalSpacing;

                        if (isRightToLeft)
                        {
                            // go forward
                            for (int n = pos; n <= posEnd; ++n)
                            {
                                float partWidth = columnWidthArray[n];

                                if (partWidth > 0f)
                                {
                                    elementWidth += partWidth + horizontalSpacing;
                                }
                            }

                            // In RightToLeft the last spanned column is the leftmost, so its X
                            // becomes the element's X.
                            pos = posEnd;
                        }
                        else
                        {
                            // go backward
                            for (int n = posEnd; n >= pos; --n)
                            {
                                float partWidth = columnWidthArray[n];

                                if (partWidth > 0f)
                                {
                                    elementWidth += partWidth + horizontalSpacing;
                                }
                            }
                        }

                        elementHeight = -verticalSpacing;

                        for (int n = posRowEnd; n >= posRow; --n)
                        {
                            float partHeight = rowHeightArray[n];

                            if (partHeight > 0f)
                            {
                                elementHeight += partHeight + verticalSpacing;
                            }
                        }

                        // A spanned element smaller than its minimum size keeps empty bounds.
                        if (elementWidth < DxTool.FixTo1(e.MinWidth * k) ||
                            elementHeight < DxTool.FixTo1(e.MinHeight * k))
                        {
                            continue;
                        }

                        e.Layout(ref elementWidth, ref elementHeight, k);
                    }
                    else
                    {
                        elementWidth = columnWidthArray[pos];
                        elementHeight = rowHeightArray[posRow];

                        // Unspanned elements take their column width and row height and are laid
                        // out again only if these differ.
                        if (elementWidth != e.PixelWidth || elementHeight != e.PixelHeight)
                        {
                            e.Layout(ref elementWidth, ref elementHeight, k);
                        }
                    }

                    e.Bounds = new RectF(columnX[pos], rowY[posRow], elementWidth, elementHeight);
                }
            }
        }

        internal override void CheckOrphanedKeys()
        {
            // Only raises the flag; Layout removes the stale keys before its next measurement.
            SetFlags(FLAG_OrphanedKeys);
        }

        /// <summary>
        /// Drops the element's cell and span entries.
        /// </summary>
        internal override void RemoveFromKeys(DxElement e)
        {
            _cell.Remove(e);
            _span.Remove(e);
        }

        internal override void ClearKeys()
        {
            _cell.Clear();
            _span.Clear();
        }

        /// <summary>
        /// Removes cell and span entries for elements whose Parent is no longer this panel. Keys
        /// are gathered first and removed afterwards, because a Dictionary cannot be changed while
        /// its Keys are enumerated; the casts to object compare references.
        /// </summary>
        private void RemoveOrphanedKeys()
        {
            List<DxElement> ev = new List<DxElement>();

            foreach (DxElement e in _cell.Keys)
            {
                if ((object)e.Parent != (object)this)
                {
                    ev.Add(e);
                }
            }

            for (int i = 0; i < ev.Count; ++i)
            {
                _cell.Remove(ev[i]);
            }

            ev.Clear();

            foreach (DxElement e in _span.Keys)
            {
                if ((object)e.Parent != (object)this)
                {
                    ev.Add(e);
                }
            }

            for (int i = 0; i < ev.Count; ++i)
            {
                _span.Remove(ev[i]);
            }
        }
    }
}
