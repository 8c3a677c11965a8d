/*
 * Builds a column plan that fills the first column from top to bottom and starts a new column when
 * the next row would exceed the available height or width. Every cell is measured without
 * constraints, and row heights are kept in order. A final balancing pass uses those heights to
 * move rows from earlier columns into the last one when that does not make the table taller. A row
 * that fits nowhere marks the plan as not fitting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap {
    internal class MapLegendTallTableLayout : MapLegendTableLayout {
        public MapLegendTallTableLayout(MapLegend legend, IEnumerable<MapLegendRow> legendRows)
            : base(legend, legendRows) {
        }

        protected override TableLayoutInfo DoLayout(IMapDevice device, Size constraints) {
            Size leftSpace = new Size(constraints.Width, constraints.Height);
            bool isFit = true;

            var columns = new List<ColumnInfo> {
                new ColumnInfo()
            };

            var currentColumn = columns[0];
            double[] itemsHeight = new double[Rows.Count];
            int rowIndex = 0;
            foreach (var row in Rows) {
                if (currentColumn.SubColumns == null) {
                    currentColumn.SubColumns = new double[row.Cells.Count];
                }
                var rowMeasuredSize = row.Cells.Select(cell => cell.Measure(device, Unconstrained)).ToArray();
                var rowHeight = rowMeasuredSize.Select(size => size.Height).Max();
                itemsHeight[rowIndex++] = rowHeight;
                // Each sub-column takes the larger of the row's own cell width and the current
                // column's width, so adding the row can only widen the column. With equal spacing,
                // every other column widens by the same amount, which is taken out of the width
                // still available.
                double[] rowColWidths = rowMeasuredSize.Select((size, i) => Math.Max(size.Width, currentColumn.SubColumns[i])).ToArray();
                double rowWidth = rowColWidths.Sum();
                double usedWidth = leftSpace.Width;
                if (Legend.EquallySpacedItems) {
                    usedWidth -= (rowWidth - currentColumn.Width) * (columns.Count - 1);
                }

                // The row joins the current column only if the column stays within the height
                // constraint and its widened width still fits.
                if (currentColumn.Height + rowHeight <= constraints.Height && rowWidth <= usedWidth) {
                    currentColumn.NumberOfRows++;
                    currentColumn.Height += rowHeight;
                    if (Legend.EquallySpacedItems) {
                        UpdateAllColumnsEqualWidths(columns, rowWidth, rowColWidths);
                        leftSpace.Width = usedWidth;
                    } else {
                        currentColumn.Width = rowWidth;
                        currentColumn.SubColumns = rowColWidths;
                    }
                } else {
                    if (currentColumn.NumberOfRows > 0) {
                        // Opening a new column needs room for the row next to the current column,
                        // or twice the row width when all columns share one width. Without equal
                        // spacing, the new column uses the row's own widths rather than those
                        // widened by the old column.
                        double curColWidth = Legend.EquallySpacedItems ? (rowWidth * 2) : (currentColumn.Width + rowWidth);
                        if (!Legend.EquallySpacedItems) {
                            rowColWidths = rowMeasuredSize.Select(size => size.Width).ToArray();
                            rowWidth = rowColWidths.Sum();
                        }
                        if (usedWidth >= curColWidth) {
                            if (Legend.EquallySpacedItems) {
                                UpdateAllColumnsEqualWidths(columns, rowWidth, rowColWidths);
                                leftSpace.Width = usedWidth;
                            }
                            leftSpace = UpdateLeftSpace(leftSpace, constraints, currentColumn.Width, currentColumn.Height);
                            currentColumn = new ColumnInfo {
                                NumberOfRows = 1,
                                Width = rowWidth,
                                Height = rowHeight,
                                SubColumns = rowColWidths,
                            };
                            columns.Add(currentColumn);
                        } else {
                            isFit = false;
                            break;
                        }
                    } else {
                        // The current column is still empty, so even a single row does not fit,
                        // and the column list is emptied.
                        isFit = false;
                        columns.Clear();
                    }
                }
            }

            leftSpace = UpdateLeftSpace(leftSpace, constraints, currentColumn.Width, currentColumn.Height);
            if (columns.Count > 1) {
                leftSpace = JustifyRows(columns, itemsHeight, leftSpace, constraints);
            }

            return new TableLayoutInfo {
                Columns = columns,
                LeftSpace = new Size(Math.Abs(leftSpace.Width), Math.Abs(leftSpace.Height)),
                IsFit = isFit
            };
        }

        /// <summary>
        /// Repeatedly moves the last row of each earlier column into the column after it, so the
        /// last column gains one row per earlier column. This continues while the moved rows keep
        /// the last column no taller than the tallest shortened column. Example: two columns of 5
        /// and 1 rows, each 10 high, become 4 and 2 (10+10 ≤ 40), then 3 and 3 (20+10 ≤ 30), then
        /// stop because 30+10 exceeds 20.
        /// </summary>
        private Size JustifyRows(List<ColumnInfo> columns, double[] itemHeights, Size leftSpace, Size constraints) {
            var last = columns.Last();
            bool correct;
            do {
                int rowsNumber = columns.Take(columns.Count - 1).Sum(col => col.NumberOfRows);
                double lastHeight = 0;
                double[] colsHeight = new double[columns.Count - 1];
                int colIndex = 0, curRows = 0;
                foreach (var h in Rows.Take(rowsNumber).Select((item, i) => itemHeights[i])) {
                    if (colIndex < columns.Count - 1) {
                        colsHeight[colIndex] += h;
                        curRows++;
                        // Each earlier column is summed over one row fewer than it holds, and the
                        // rows that spill over add to the height the last column would gain.
                        if (curRows >= columns[colIndex].NumberOfRows - 1) {
                            curRows = 0;
                            colIndex++;
                        }
                    } else {
                        lastHeight += h;
                    }
                }

                var newH = colsHeight.Max();
                correct = lastHeight > 0 && last.Height + lastHeight <= newH;
                if (correct) {
                    for (int i = 0; i < columns.Count - 1; i++) {
                        columns[i].NumberOfRows--;
                    }
                    last.NumberOfRows += columns.Count - 1;
                    leftSpace = UpdateColumns(columns, constraints);
                }
            } while (correct);

            return leftSpace;
        }
    }
}
