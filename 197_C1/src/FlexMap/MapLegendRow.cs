/*
 * Holds one legend entry as an ordered list of cells that layouts place side by side. The row's
 * size comes from its cells, layouts record its final rectangle and hidden flag on it, and drawing
 * is passed on to each cell in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap {
    internal sealed class MapLegendRow {
        private readonly IList<MapLegendCell> _cells;

        public MapLegendRow(IEnumerable<MapLegendCell> cells) {
            if (cells == null) {
                throw new ArgumentNullException("cells");
            }

            _cells = new List<MapLegendCell>(cells);
        }

        public IList<MapLegendCell> Cells {
            get { return _cells; }
        }

        public bool IsHidden { get; set; }

        public Rect ArrangedBounds { get; private set; }

        /// <summary>
        /// Width is the sum of the cells' widths and height is the tallest cell, so cells of 20x10
        /// and 30x14 give 50x14.
        /// </summary>
        public Size MeasuredSize {
            get {
                double width = 0, height = 0;

                foreach (var item in Cells) {
                    width += item.MeasuredSize.Width;
                    height = Math.Max(height, item.MeasuredSize.Height);
                }

                return new Size(width, height);
            }
        }

        public void Arrange(IMapDevice device, Rect rect) {
            ArrangedBounds = rect;
        }

        public void Draw(IMapDevice device) {
            foreach (var item in Cells) {
                item.Draw(device);
            }
        }
    }
}
