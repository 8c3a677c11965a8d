/*
 * Builds a column plan for a wide legend, where each row starts as its own column placed left to
 * right while width remains. When a row no longer fits as a new column, rows are redistributed so
 * the shortest columns take more of them. If the width still overruns, the last column is dropped
 * and its rows are spread over the rest. Layout stops once a row cannot be placed within the
 * height constraint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap {
    internal class MapLegendWideTableLayout : MapLegendTableLayout {
        public MapLegendWideTableLayout(MapLegend legend, IEnumerable<MapLegendRow> legendRows)
            : base(legend, legendRows) {
        }

        protected override TableLayoutInfo DoLayout(IMapDevice device, Size constraints) {
            var usedSize = new Size(constraints.Width, constraints.Height);
            var isFit = true;
            var columns = new List<ColumnInfo>();
            double[] itemsHeight = new double[Rows.Count];
            int rowIndex = 0;

            foreach (var row in Rows) {
                var rowMeasuredSize = row.Cells.Select(cell => cell.Measure(device, Unconstrained)).ToArray();
                var subColumns = rowMeasuredSize.Select(size => size.Width).ToArray(); // each column is group of sub columns
                var colHeight = rowMeasuredSize.DefaultIfEmpty().Max(size => size.Height);
                itemsHeight[rowIndex++] = colHeight;
                double colWidth;
                double availableWidth = usedSize.Width;
                // With equal spacing, the candidate's sub-columns are widened to the shared widths
                // held by the first column. Every existing column widens by the same difference,
                // which is subtracted from the available width.
                if (Legend.EquallySpacedItems && columns.Count > 0) { // recalculate 
                    var lastColumn = columns.First();
                    for (int i = 0; i < subColumns.Length; i++) {
                        subColumns[i] = Math.Max(subColumns[i], lastColumn.SubColumns[i]);
                    }
                    colWidth = subColumns.Sum();
                    availableWidth -= (colWidth - lastColumn.Width) * columns.Count;
                } else {
                    colWidth = subColumns.Sum();
                }

                if (colWidth <= availableWidth) {
                    columns.Add(new ColumnInfo {
                        SubColumns = subColumns,
                        Width = colWidth,
                        Height = colHeight,
                        NumberOfRows = 1
                    });
                    if (Legend.EquallySpacedItems) {
                        foreach (var col in columns) {
                            col.Width = colWidth;
                            Array.Copy(subColumns, col.SubColumns, subColumns.Length);
                        }
                        usedSize.Width = availableWidth;
                    }
                    usedSize = UpdateLeftSpace(usedSize, constraints, colWidth, colHeight);
                } else {
                    // The row that did not fit goes into an existing column instead, and each
                    // dropped column hands its row count back to DistributeItems.
                    usedSize = DistributeItems(1, columns, itemsHeight, constraints, usedSize, out isFit);
                    while (usedSize.Width < 0 && columns.Count > 1) {
                        int maxNumberofItemsToBalance = columns.Last().NumberOfRows;
                        columns.RemoveAt(columns.Count - 1);
                        usedSize = DistributeItems(maxNumberofItemsToBalance, columns, itemsHeight, constraints, usedSize, out isFit);
                        if (!isFit) {
                            break;
                        }
                    }
                }

                if (!isFit) {
                    break;
                }
            }

            return new TableLayoutInfo {
                Columns = columns,
                LeftSpace = new Size(Math.Abs(usedSize.Width), Math.Abs(usedSize.Height)),
                IsFit = isFit
            };
        }

        /// <summary>
        /// Adds itemsNumber rows one at a time. For each column it takes the height of the row just
        /// after it, then picks the column whose new height is smallest and still within the
        /// constraint. It raises that column's row count and lets UpdateColumns shift the following
        /// rows along. If no column can grow, isFit is false and the left space is returned
        /// unchanged.
        /// </summary>
        private Size DistributeItems(int itemsNumber, List<ColumnInfo> columns, double[] itemHeights, Size constraints, Size leftSpace, out bool isFit) {
            for (int i = 0; i < itemsNumber; i++) {
                var nextItemHeights = GetNextItemHeights(columns, itemHeights).ToArray();
                var minItem = GetMinObject(columns.Select((col, colIndex) => new {
                    Column = col,
                    NewHeight = col.Height + nextItemHeights[colIndex],
                    ColumnIndex = colIndex,
                }).Where(x => x.NewHeight <= constraints.Height).DefaultIfEmpty(new {
                    Column = (ColumnInfo)null,
                    NewHeight = 0d,
                    ColumnIndex = -1,
                }), x => x.NewHeight);

                if (minItem.Column == null) {
                    isFit = false;
                    return leftSpace;
                }

                minItem.Column.NumberOfRows++;
                leftSpace = UpdateColumns(columns, constraints);
            }

            isFit = true;
            return leftSpace;
        }

        /// <summary>
        /// Returns the element with the smallest key and keeps the first one on ties, so keys 50,
        /// 40, 40 select the second element. Aggregate needs a non-empty source.
        /// </summary>
        private static T GetMinObject<T, TU>(IEnumerable<T> source, Func<T, TU> selector) where TU : IComparable<TU> {
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            if (selector == null) {
                throw new ArgumentNullException("selector");
            }

            return source.Select(i => new { item = i, key = selector(i) }).
                Aggregate((c, x) => c == null ? x : x.key.CompareTo(c.key) >= 0 ? c : x).item;
        }

        /// <summary>
        /// Yields, for each column, the height of the row that follows its last row: the first row
        /// of the next column, or for the last column the row after all assigned ones. Rows not yet
        /// measured still hold 0 in itemHeights.
        /// </summary>
        private static IEnumerable<double> GetNextItemHeights(IEnumerable<ColumnInfo> columns, double[] itemHeights) {
            int nextToColumnItem = 0;
            foreach (var column in columns) {
                nextToColumnItem += column.NumberOfRows;
                yield return nextToColumnItem < itemHeights.Length ? itemHeights[nextToColumnItem] : 0; // 0 for the last column
            }
        }
    }
}
