/*
 * Lays out input components in a row-and-column grid by wrapping a single GridPanel child.
 * UpdateElements rebuilds the grid's columns, rows and cell assignments from the owning
 * InputGridPanel's definitions and items. Layout runs only while the element is dirty: it measures
 * the grid, sizes columns and rows (Absolute, AutoSize, Percent), applies the component's fixed
 * Width/Height when they are not -1, and adopts the grid's size. GetLocation maps a panel point to
 * a (column, row) pair, and Render draws dashed separators in design mode.
 */
using C1.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
    class XInputGridPanel : XInputLayoutPanelBase
    {
        /// <summary>
        /// Owning component; it supplies column and row definitions, items, and optional fixed
        /// Width/Height where -1 means not set.
        /// </summary>
        private readonly InputGridPanel _inputGridPanel;
        /// <summary>
        /// Created once in the constructor and never replaced; UpdateElements empties and refills
        /// it.
        /// </summary>
        private readonly GridPanel _gridPanel;

        internal XInputGridPanel(InputGridPanel inputGridPanel) : base(inputGridPanel)
        {
            _inputGridPanel = inputGridPanel;
            _gridPanel = new GridPanel();
            this.Children.Add(_gridPanel);
        }

        internal ElementList GetElements()
        {
            return null;
        }

        internal void UpdateElements()
        {
            // Clearing must come first because FillChildren only appends columns and rows, so
            // repeated updates would otherwise pile up extra ones.
            this.ClearChildren();
            this.FillChildren();
        }

        // Point(column, row)
        internal Point GetLocation(Point location)
        {
            // Lay out first so column Left/Width and row Top/Height reflect the current
            // definitions before hit-testing.
            if (this.IsDirty)
            {
                using (var g = InputComponent.InputPanel.CreateGraphics())
                    this.Layout(g);
            }

            // offset by grid position
            var rect = InputComponent.InputPanel.GetBounds(this);

            // Picks the first column whose range [Left, Left+Width], shifted by the grid's X,
            // holds location.X; the bounds are inclusive, so a point on a shared edge goes to the
            // earlier column, e.g. columns at 0/50 and 50/50 with rect.X 10 put X 60 in column 0.
            // A point outside every column falls back to 0.
            var columns = _gridPanel.Columns;
            var columnIndex = 0;
            for (var i = 0; i < columns.Count; i++)
            {
                var gridLocation = columns[i].Left + rect.X;
                if (gridLocation <= location.X && location.X <= columns[i].Width + gridLocation)
                {
                    columnIndex = i;
                    break;
                }
            }

            // Same hit test for rows on the Y axis, also falling back to row 0.
            var rows = _gridPanel.Rows;
            var rowIndex = 0;
            for (var i = 0; i < rows.Count; i++)
            {
                var gridLocation = rows[i].Top + rect.Y;
                if (gridLocation <= location.Y && location.Y <= rows[i].Height + gridLocation)
                {
                    rowIndex = i;
                    break;
                }
            }

            // X carries the column index and Y the row index.
            return new Point(columnIndex, rowIndex);
        }

        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);

            // draw demarcation lines in design mode
            if (this.InDesignMode)
            {
                var panel = this.InputComponent.InputPanel;
                var rect = panel.GetBounds(this);
                // One pixel scaled by zoom; the bounds are inflated by it on every side before
                // drawing.
                var pixel = panel.Zoom(1);
                rect.Inflate(pixel, pixel);

                using (var pen = new Pen(SystemColors.ControlDark, 1.0f))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    // column marks
                    var columns = _gridPanel.Columns;
                    // Stops at Count-1 so lines are drawn only between columns, at each column's
                    // right edge, never after the last one.
                    for (var i = 0; i < columns.Count - 1; i++)
                    {
                        var position = columns[i].Left + columns[i].Width + rect.X;
                        g.DrawLine(pen, new Point(position, rect.Top), new Point(position, rect.Bottom));
                    }

                    // row marks
                    var rows = _gridPanel.Rows;
                    // Same for rows: a line at each row's bottom edge except the last.
                    for (var i = 0; i < rows.Count - 1; i++)
                    {
                        var position = rows[i].Top + rows[i].Height + rect.Y;
                        g.DrawLine(pen, new Point(rect.Left, position), new Point(rect.Right, position));
                    }
                }
            }
        }

        public override void Layout(Graphics g)
        {
            if (this.IsDirty)
            {
                var xss = _inputGridPanel.InputPanel.XStyleSet;

                // The first pass measures content so AutoSize columns and rows have widths and
                // heights that LayoutColumns and LayoutRows then treat as already used space.
                _gridPanel.Layout(g);

                LayoutColumns();
                LayoutRows();

                // -1 means no fixed height; any other value is zoomed and overrides the measured
                // size.
                if (_inputGridPanel.Height != -1)
                {
                    _gridPanel.Height = xss.Zoom(_inputGridPanel.Height);
                }

                if (_inputGridPanel.Width != -1)
                {
                    _gridPanel.Width = xss.Zoom(_inputGridPanel.Width);
                }

                // Lays out again with the newly assigned column widths and row heights.
                _gridPanel.Layout(g);

                this.SetSize(_gridPanel.Size);

                _gridPanel.Layout(g);
                // Cleared at the end so later Layout and GetLocation calls skip the work until the
                // element is marked dirty again.
                this.SetDirty(false);
            }
        }

        private void LayoutColumns()
        {
            var panel = _inputGridPanel.InputPanel;
            var root = panel.XInputPanel;
            var xss = panel.XStyleSet;

            // Starting width is the client area deflated by the root element's render style, minus
            // this element's left offset.
            var width = root.RenderStyle.Deflate(panel.ClientRectangle).Width - this.Location.X;

            // subtract scrollbar width
            if (root.ScrollBarVertical.Visible)
            {
                // When the vertical scrollbar shows, its width plus 2 is taken away.
                width -= root.ScrollBarVertical.Width + 2;
            }

            // A fixed component Width replaces the computed width entirely.
            if (_inputGridPanel.Width != -1)
            {
                width = xss.Zoom(_inputGridPanel.Width);
            }

            // Absolute columns get their zoomed width here; AutoSize columns keep their measured
            // width; both count as used space.
            int totalAbsoluteWidth = 0;

            for (int i = 0; i < _inputGridPanel.ColumnDefinitions.Count; i++)
            {
                // fixed widths
                ColumnDefinition def = _inputGridPanel.ColumnDefinitions[i];

                if (def.SizeType == SizeType.Absolute)
                {
                    int zoomedWidth = _inputGridPanel.InputPanel.XStyleSet.Zoom(def.Width);
                    totalAbsoluteWidth += zoomedWidth;
                    _gridPanel.Columns[i].Width = zoomedWidth;
                }

                // AutoSize
                if (def.SizeType == SizeType.AutoSize)
                {
                    totalAbsoluteWidth += _gridPanel.Columns[i].Width;
                }
            }

            // Remaining width shared among Percent columns.
            int unitAvailWidth = width - totalAbsoluteWidth;

            // set percentage-based widths
            double pct = unitAvailWidth / 100d;
            Dictionary<int, int> pctWidthTable = new Dictionary<int, int>();

            for (int i = 0; i < _inputGridPanel.ColumnDefinitions.Count; i++)
            {
                ColumnDefinition def = _inputGridPanel.ColumnDefinitions[i];
                if (def.SizeType == SizeType.Percent)
                {
                    // Each Percent column's Width is treated as a percentage and floored, e.g. two
                    // 50% columns with 305 remaining get floor(152.5) = 152 each.
                    pctWidthTable.Add(i, (int)Math.Floor(def.Width * pct));
                }
            }

            // set space lost from flooring the values to the last col
            int remainder = (int)(unitAvailWidth - pctWidthTable.Values.Sum());

            if (pctWidthTable.Count > 0)
            {
                var lastindex = pctWidthTable.Keys.Last();
                pctWidthTable[lastindex] += remainder;
            }

            foreach (var key in pctWidthTable.Keys)
            {
                // Only Percent columns are written here; other columns keep the widths set above
                // or from measuring.
                _gridPanel.Columns[key].Width = pctWidthTable[key];
            }
        }

        private void LayoutRows()
        {
            var xss = _inputGridPanel.InputPanel.XStyleSet;

            // The available height comes only from the component's Height, zoomed; unlike columns,
            // there is no client-area fallback.
            int height = xss.Zoom((_inputGridPanel).Height);

            int totalAbsoluteHeight = 0;

            for (int i = 0; i < _inputGridPanel.RowDefinitions.Count; i++)
            {
                // fixed heights
                var def = _inputGridPanel.RowDefinitions[i];

                // Absolute rows take their zoomed height, and AutoSize rows keep their measured
                // height; both reduce the space left for Percent rows.
                if (def.SizeType == SizeType.Absolute)
                {
                    int zoomedHeight = xss.Zoom(def.Height);
                    totalAbsoluteHeight += zoomedHeight;
                    _gridPanel.Rows[i].Height = zoomedHeight;
                }

                // AutoSize
                if (def.SizeType == SizeType.AutoSize)
                {
                    totalAbsoluteHeight += _gridPanel.Rows[i].Height;
                }
            }

            int unitAvailHeight = height - totalAbsoluteHeight;

            // set percentage-based heights
            double pct = unitAvailHeight / 100d;
            Dictionary<int, int> pctHeightTable = new Dictionary<int, int>();

            for (int i = 0; i < _inputGridPanel.RowDefinitions.Count; i++)
            {
                var def = _inputGridPanel.RowDefinitions[i];
                if (def.SizeType == SizeType.Percent)
                {
                    // Percent rows are floored the same way as columns, and the last Percent row
                    // absorbs the unused remainder.
                    pctHeightTable.Add(i, (int)Math.Floor(def.Height * pct));
                }
            }

            // set space lost from flooring the values to the last row
            int remainder = (int)(unitAvailHeight - pctHeightTable.Values.Sum());

            if (pctHeightTable.Count > 0)
            {
                var lastindex = pctHeightTable.Keys.Last();
                pctHeightTable[lastindex] += remainder;
            }

            foreach (var key in pctHeightTable.Keys)
            {
                _gridPanel.Rows[key].Height = pctHeightTable[key];
            }
        }

        private void FillChildren()
        {
            // Creates one column and one row per definition so the indexes used by LayoutColumns
            // and LayoutRows match.
            for (int i = 0; i < _inputGridPanel.ColumnDefinitions.Count; i++)
                _gridPanel.Columns.Add(new GridColumn());

            for (int i = 0; i < _inputGridPanel.RowDefinitions.Count; i++)
                _gridPanel.Rows.Add(new GridRow());

            // Items are placed in collection order. An item is skipped if its start cell lies
            // outside the grid or is already taken, so the first item wins. Only the start cell is
            // checked, not the cells its span covers.
            foreach (InputComponent comp in _inputGridPanel.Items)
            {
                var rowIndex = comp.RowIndex;
                var colIndex = comp.ColumnIndex;

                if (_gridPanel.Columns.Count > colIndex 
                    && _gridPanel.Rows.Count > rowIndex
                    && _gridPanel[rowIndex, colIndex].Element == null)
                {
                    _gridPanel[rowIndex, colIndex].Element = comp.XInputElement;

                    var rowSpan = comp.RowSpan;
                    // Spans are clamped to the grid edge, e.g. row 2 with RowSpan 3 in a 4-row
                    // grid becomes span 2.
                    if (rowIndex + rowSpan > _gridPanel.Rows.Count)
                    {
                        rowSpan = _gridPanel.Rows.Count - rowIndex;
                    }

                    _gridPanel[rowIndex, colIndex].RowSpan = rowSpan;

                    var colSpan = comp.ColumnSpan;
                    if (colIndex + colSpan > _gridPanel.Columns.Count)
                    {
                        colSpan = _gridPanel.Columns.Count - colIndex;
                    }

                    _gridPanel[rowIndex, colIndex].ColSpan = colSpan;
                }
            }
        }

        private void ClearChildren()
        {
            // Columns are cleared first; each row's children are then emptied before the rows list
            // and the grid's own children are cleared.
            _gridPanel.Columns.Clear();
            for (int i=0; i < _gridPanel.Rows.Count; i++)
            {
                _gridPanel.Rows[i].Children?.Clear();
            }

            _gridPanel.Rows.Clear();
            _gridPanel.Children.Clear();
        }
    }
}
