/*
 * Does the work behind a heatmap series: turns its data source into a matrix, draws one colored
 * rectangle per cell, registers each cell for hit testing, reports the axis ranges the series
 * spans, and passes legend queries on to the color scale. The Data property is rebuilt on every
 * read, so each render, range or item query reads a DataTable from scratch. While rendering, the
 * first matrix index runs along X and the second along Y, and the two swap on a rotated chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart
{
    internal class HeatmapHelper
    {
        private IHeatmap _hmap;

        public HeatmapHelper(IHeatmap heatmap)
        {
            _hmap = heatmap;
        }

        /// <summary>
        /// A DataTable becomes a rows-by-columns matrix, a double[,] source is used as is, and any
        /// other source gives null, so nothing is drawn and no ranges are reported.
        /// </summary>
        private double[,] Data
        {
            get
            {
                var ds = _hmap.DataSource;

                // process DataTable
                if (ds is System.Data.DataTable dt)
                {
                    // select data columns
                    string[] bc = null;
                    // BindingX is read as comma-separated column names; names are not trimmed, so
                    // "a, b" looks for " b", and names missing from the table are ignored.
                    if (!string.IsNullOrEmpty(_hmap.BindingX))
                    {
                        bc = _hmap.BindingX.Split(',');
                    }

                    var lst = new List<System.Data.DataColumn>();
                    if (bc != null)
                    {
                        foreach (var b in bc)
                            if (dt.Columns.Contains(b))
                                lst.Add(dt.Columns[b]);
                    }
                    else
                    {
                        // Without BindingX, only columns whose type is exactly double are taken.
                        foreach (System.Data.DataColumn column in dt.Columns)
                            if (column.DataType == typeof(double))
                                lst.Add(column);
                    }

                    // parse data along selected columns
                    var arr = new double[dt.Rows.Count, lst.Count];
                    for (int r = 0; r < dt.Rows.Count; r++)
                        for (int j = 0; j < lst.Count; j++)
                            arr[r, j] = DataUtils.ToDouble(dt.Rows[r][lst[j]]);

                    return arr;
                }

                // process double[,] array
                return ds as double[,];
            }
        }

        private IChart Chart => _hmap.Chart;

        private ILegendItemsProvider LegendItemsProvider => _hmap?.ColorScale as ILegendItemsProvider;

        public void RenderData(IRenderEngine engine)
        {
            var data = Data;
            if (data != null)
            {
                var xLen = data.GetLength(0);
                var yLen = data.GetLength(1);
                // The series' position in the chart is what the hit tester records for each cell.
                var index = Chart.Series.IndexOf(_hmap);
                var rotated = Chart.IsRotated();
                var startX = _hmap.StartX;
                var startY = _hmap.StartY;
                var stepX = _hmap.StepX;
                var stepY = _hmap.StepY;
                var scale = _hmap.ColorScale;

                // clipping
                var rect = Chart.GetPlotRect();
                rect.Width--;
                engine.SetClipRect(rect);

                for (int x = 0; x < xLen; x++)
                {
                    for (int y = 0; y < yLen; y++)
                    {
                        // Cell (x, y) covers axis values from start + index * step to one step
                        // further; with the Heatmap defaults StartX -0.5 and StepX 1, column 2
                        // spans 1.5 to 2.5, centred on 2.
                        var val_x = (rotated ? y : x) * stepX + startX; // axis value
                        var val_y = (rotated ? x : y) * stepY + startY; // axis value

                        var x1 = Chart.AxisX.Convert(val_x) + 0.0;
                        var y1 = Chart.AxisY.Convert(val_y) + 0.0;
                        var x2 = Chart.AxisX.Convert(val_x + stepX) + 0.0;
                        var y2 = Chart.AxisY.Convert(val_y + stepY) + 0.0;

                        // Without a color scale this cell gets no fill of its own.
                        if (scale != null)
                        {
                            engine.SetFill(scale.Convert(data[x, y]));
                        }

                        engine.SetStroke(null);
                        // Min and Abs order the corners because an axis can map larger values to
                        // smaller pixel positions; adding 1 to width and height makes neighbouring
                        // cells overlap by one pixel.
                        var rect1 = new _Rect(
                            Math.Min(x1, x2),
                            Math.Min(y1, y2),
                            Math.Abs(x2 - x1) + 1,
                            Math.Abs(y2 - y1) + 1);
                        engine.DrawRect(rect1.Left, rect1.Top, rect1.Width, rect1.Height);

                        (Chart as IHitTester).Add(rect1, index, y * xLen + x, val_x + 0.5 * stepX, val_y + 0.5 * stepY);
                    }
                }

                // clear clipping
                engine.SetClipRect(null);
            }
        }

        public double[] GetValues(int dim)
        {
            var data = Data;
            if (data != null)
            {
                // dim 0 (X) spans GetLength(1) steps from StartX and dim 1 (Y) spans GetLength(0)
                // steps from StartY; a 3x4 matrix with defaults gives X -0.5..3.5 and Y -0.5..2.5.
                // Any other dim gives null.
                if (dim == 0) return new double[] { _hmap.StartX, data.GetLength(1) * _hmap.StepX + _hmap.StartX };
                else if (dim == 1) return new double[] { _hmap.StartY, data.GetLength(0) * _hmap.StepY + _hmap.StartY };
            }
            return null;
        }

        public object GetItem(int i)
        {
            var data = Data;
            // Data is already a double[,], so this test only filters out null.
            if (data is double[,] arr)
            {
                var xLen = arr.GetLength(0);
                var yLen = arr.GetLength(1);
                if (i >= 0 && i < xLen * yLen)
                {
                    // The index runs through the first dimension first, i = y * xLen + x, matching
                    // the index the render loop registers; in a 3x4 matrix, i 5 is arr[2, 1].
                    var y = i / xLen;
                    var x = i % xLen;
                    return arr[x, y];
                }
            }

            return null;
        }

        public int GetLegendItemLength()
        {
            // The provider is null when there is no color scale or the scale does not implement
            // ILegendItemsProvider, and the series then has no legend items.
            if (LegendItemsProvider == null)
            {
                return 0;
            }

            return LegendItemsProvider.GetLegendItemLength();
        }

        public string GetLegendItemName(int index)
        {
            if (LegendItemsProvider == null)
            {
                return null;
            }

            return LegendItemsProvider.GetLegendItemName(index);
        }

        public _Style GetLegendItemStyle(int index)
        {
            if (LegendItemsProvider == null)
            {
                return null;
            }

            return LegendItemsProvider.GetLegendItemStyle(index);
        }

        public List<IAxis> GetAxes()
        {
            // Only a scale that exposes an axis contributes one, and the axis is given this chart
            // before being returned; for GradientColorScale, reading Axis also relinks the axis
            // and sets its limits.
            var ax = _hmap.ColorScale != null ? _hmap.ColorScale.Axis : null;
            if (ax != null)
            {
                ax.Chart = Chart;
                return new List<IAxis>() { ax };
            }

            return null;
        }
    }
}
