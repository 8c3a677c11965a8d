/*
 * Shared base for legend layouts that put rows into columns. Each column holds consecutive rows
 * and is split into sub-columns, one per cell position. A subclass computes the column plan in
 * DoLayout. Measure turns the plan's leftover space into a used size. Arrange walks the rows in
 * order, fills each column with its planned row count before moving right, and hides rows left
 * over after the last column. Helpers rebuild column sizes from the row assignment and keep
 * sub-column widths shared when items are equally spaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap {
    internal abstract class MapLegendTableLayout : IMapLegendLayout {
        protected static readonly Size Unconstrained =
            new Size(Single.MaxValue, Single.MaxValue);

        /// <summary>
        /// Result of DoLayout: the columns from left to right, the width and height left unused
        /// within the constraints, and whether every row found a place.
        /// </summary>
        protected class TableLayoutInfo {
            public Size LeftSpace { get; set; }
            public List<ColumnInfo> Columns { get; set; }
            public bool IsFit { get; set; }
        }

        /// <summary>
        /// One column: how many consecutive rows it takes, its total width and height, and the
        /// widest cell at each cell position.
        /// </summary>
        protected class ColumnInfo {
            public int NumberOfRows { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
            public double[] SubColumns { get; set; }
        }

        protected MapLegend Legend { get; private set; }
        protected IList<MapLegendRow> Rows { get; private set; }

        protected MapLegendTableLayout(MapLegend legend, IEnumerable<MapLegendRow> legendRows) {
            if (legend == null) {
                throw new ArgumentNullException("legend");
            }
            if (legendRows == null) {
                throw new ArgumentNullException("legendRows");
            }

            Legend = legend;
            Rows = new List<MapLegendRow>(legendRows);
        }

        public Size Measure(IMapDevice device, Size constraints, out bool isFit) {
            var layoutInfo = DoLayout(device, constraints);
            isFit = layoutInfo.IsFit;
            Size leftSpace = layoutInfo.LeftSpace;

            return new Size(constraints.Width - leftSpace.Width, constraints.Height - leftSpace.Height);
        }

        public void Arrange(IMapDevice device, Rect bounds, out bool isFit) {
            TableLayoutInfo layoutInfo = DoLayout(device, new Size(bounds.Width, bounds.Height));
            isFit = layoutInfo.IsFit;

            var currentColumnInfo = layoutInfo.Columns.FirstOrDefault();
            if (currentColumnInfo == null) {
                return;
            }

            Size leftSpace = layoutInfo.LeftSpace;
            int maxRows = layoutInfo.Columns.Max(c => c.NumberOfRows);
            // Unused height becomes a gap after each row, with half a gap above the first row, and
            // unused width is split evenly on both sides to centre the table. Example: 40 units
            // left over and at most 4 rows per column give a gap of 10 and a top offset of 5.
            double rowHeight = maxRows > 0 ? (leftSpace.Height / maxRows) : 0;
            double initialX = bounds.X + (leftSpace.Width / 2);
            double initialY = bounds.Y + (rowHeight / 2);

            bool isHidden = false;
            int currentColumnIndex = 0;
            int currentUsedRows = 0;
            double x = initialX, y = initialY;

            foreach (var row in Rows) {
                row.IsHidden = isHidden;
                if (isHidden) {
                    isFit = false;
                }
                if (!isHidden) {
                    double arrangeX = x, arrangeY = y, actualY = row.MeasuredSize.Height, actualX = 0;
                    foreach (var item in row.Cells.Select((c, i) => new { Item = c, Index = i })) {
                        double itemWidth = currentColumnInfo.SubColumns[item.Index];
                        item.Item.Arrange(device, new Rect(arrangeX, arrangeY, itemWidth, actualY));
                        arrangeX += itemWidth;
                        actualX += itemWidth;
                    }
                    row.Arrange(device, new Rect(x, y, actualX, actualY));
                    currentUsedRows++;
                    y += actualY + rowHeight;
                    // Once a column has taken its planned number of rows, x moves right by its
                    // width and y returns to the top. Past the last column, every remaining row is
                    // hidden and the layout is reported as not fitting.
                    if (currentUsedRows >= currentColumnInfo.NumberOfRows) {
                        x += currentColumnInfo.Width;
                        y = initialY;
                        currentUsedRows = 0;
                        if (currentColumnIndex + 1 < layoutInfo.Columns.Count) {
                            currentColumnInfo = layoutInfo.Columns[++currentColumnIndex];
                        } else {
                            isHidden = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Width is used up column by column, while the height left is set by the tallest column:
        /// with a height of 100 and columns 60 and 80 tall, 20 remains.
        /// </summary>
        protected static Size UpdateLeftSpace(Size leftSpace, Size constraints, double colWidth, double colHeight) {
            return new Size(leftSpace.Width - colWidth, Math.Min(leftSpace.Height, constraints.Height - colHeight));
        }

        protected abstract TableLayoutInfo DoLayout(IMapDevice device, Size constraints);

        /// <summary>
        /// Reassigns rows to columns in order by NumberOfRows, so the counts must add up to no more
        /// than Rows.Count. Each column's sub-column widths and height are rebuilt from the cells'
        /// measured sizes. With equal spacing, the first column's array is set to the maximum at
        /// each position and copied into the others. Every column then has that width, and the
        /// width left is the constraint minus that width times the column count.
        /// </summary>
        protected Size UpdateColumns(List<ColumnInfo> columns, Size constraints) {
            Size leftSpace = new Size(constraints.Width, constraints.Height);
            int i = 0;
            foreach (var col in columns) {
                col.SubColumns = new double[col.SubColumns.Length];
                col.Height = 0;
                for (int j = 0; j < col.NumberOfRows; j++) {
                    var cells = Rows[i + j].Cells;
                    double[] widths = cells.Select(c => c.MeasuredSize.Width).ToArray();
                    for (int w = 0; w < widths.Length; w++) {
                        col.SubColumns[w] = Math.Max(col.SubColumns[w], widths[w]);
                    }
                    double rowHeight = cells.Select(c => c.MeasuredSize.Height).DefaultIfEmpty().Max();
                    col.Height += rowHeight;
                }
                col.Width = col.SubColumns.Sum();
                leftSpace = UpdateLeftSpace(leftSpace, constraints, col.Width, col.Height);
                i += col.NumberOfRows;
            }
            if (Legend.EquallySpacedItems && columns.Count > 0) {
                double[] eqColumns = columns.First().SubColumns;
                for (int j = 0; j < eqColumns.Length; j++) {
                    eqColumns[j] = columns.Max(col => col.SubColumns[j]);
                }
                double width = eqColumns.Sum();
                foreach (var col in columns) {
                    if (eqColumns != col.SubColumns) {
                        Array.Copy(eqColumns, col.SubColumns, eqColumns.Length);
                    }
                    col.Width = width;
                }
                leftSpace.Width = constraints.Width - width * columns.Count;
            }
            return leftSpace;
        }

        protected static void UpdateAllColumnsEqualWidths(IEnumerable<ColumnInfo> columns, double newWidth, double[] subColumns) {
            foreach (var c in columns) {
                c.Width = newWidth;
                if (subColumns != c.SubColumns) {
                    Array.Copy(subColumns, c.SubColumns, subColumns.Length);
                }
            }
        }
    }
}
