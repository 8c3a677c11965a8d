/*
 * Lays legend rows out on a single horizontal line, one row after another from left to right. A
 * private pass measures every cell unconstrained to get the widest cell at each cell position.
 * When the legend asks for equally spaced items, those widths replace the cells' own widths. The
 * public Measure reports the line's size and whether every row fits. Arrange places cells and
 * rows, and hides the first row that overflows the remaining width together with every row after
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap {
    internal sealed class MapLegendRowLayout : IMapLegendLayout {
        private readonly MapLegend _legend;
        private readonly IEnumerable<MapLegendRow> _rows;

        public MapLegendRowLayout(MapLegend legend, IEnumerable<MapLegendRow> rows) {
            _legend = legend;
            _rows = rows;
        }

        private IEnumerable<MapLegendRow> LegendRows {
            get { return _rows; }
        }

        /// <summary>
        /// Returns the widest cell seen at each cell position, with the array sized from the first
        /// row. The remaining width is carried across rows rather than reset per row, so measuring
        /// stops after the first row that pushes the running total past the constraint width; that
        /// row is still counted.
        /// </summary>
        private double[] Measure(IMapDevice device, Size constraints) {
            var unconstrained = new Size(Single.MaxValue, Single.MaxValue);
            var usedSize = constraints;
            double[] widths = null;

            foreach (var row in LegendRows) {
                if (widths == null) {
                    widths = new double[row.Cells.Count];
                }
                foreach (var c in row.Cells.Select((c, i) => new { Item = c, Index = i })) {
                    var itemSize = c.Item.Measure(device, unconstrained);
                    widths[c.Index] = Math.Max(widths[c.Index], itemSize.Width);
                    usedSize = new Size(usedSize.Width - itemSize.Width, usedSize.Height);
                }
                if (usedSize.Width < 0) {
                    break;
                }
            }

            return widths;
        }

        public Size Measure(IMapDevice device, Size constraints, out bool isFit) {
            var widths = Measure(device, constraints);
            isFit = true;
            Size usedSize = constraints;
            double mWidth = 0;
            // Seeding from the first row keeps an empty row list at zero height.
            double mHeight = LegendRows.Any() ? LegendRows.First().MeasuredSize.Height : 0;

            foreach (var row in LegendRows) {
                double rowWidth = row.Cells.Select((cell, i) => _legend.EquallySpacedItems ? widths[i] : cell.MeasuredSize.Width).Sum();
                double rowHeight = row.MeasuredSize.Height;
                usedSize = new Size(usedSize.Width - rowWidth, usedSize.Height);
                if (usedSize.Width < 0) {
                    isFit = false;
                    break;
                }

                mWidth += rowWidth;
                mHeight = Math.Max(mHeight, rowHeight);
            }

            // When a row overflows, the full constraint width is reported and the height is capped
            // at the constraint. Example: with width 100 and rows 40, 50 and 30 wide, the first
            // two fit, 30 exceeds the remaining 10, and the result is 100 wide with isFit false.
            return new Size(isFit ? mWidth : constraints.Width, Math.Min(mHeight, constraints.Height));
        }

        public void Arrange(IMapDevice device, Rect bounds, out bool isFitted) {
            double x = bounds.X, y = bounds.Y;
            double width = bounds.Width, height = bounds.Height;
            var colWidths = Measure(device, new Size(width, height));
            isFitted = true;

            Func<MapLegendCell, int, Size> getItemSize = (item, index) =>
                _legend.EquallySpacedItems ? new Size(colWidths[index], item.MeasuredSize.Height) : item.MeasuredSize;

            bool isHidden = false;

            foreach (var row in LegendRows) {
                row.IsHidden = isHidden;
                if (!isHidden) {
                    var rowSize = row.MeasuredSize;
                    double arrangeX = x, arrangeY = y;
                    double width2 = 0;
                    double rowHeight = rowSize.Height;
                    foreach (var item in row.Cells.Select((c, i) => new { Item = c, Index = i })) {
                        var curItemSize = getItemSize(item.Item, item.Index);
                        var itemRect = new Rect(arrangeX, arrangeY, curItemSize.Width, rowHeight);
                        item.Item.Arrange(device, itemRect);
                        arrangeX += itemRect.Width;
                        width2 += itemRect.Width;
                    }

                    // Rows stay on one line, so y never changes. Once a row is wider than what is
                    // left, it and all later rows are hidden; only rows that fit move x right and
                    // shrink the remaining width.
                    row.IsHidden = isHidden = width2 > width;
                    if (isHidden) {
                        isFitted = false;
                    } else {
                        row.Arrange(device, new Rect(x, y, width2, rowHeight));
                        x += width2;
                        width -= width2;
                    }
                }
            }
        }
    }
}
