/*
 * Holds the result of a hit test: the chart, the tested point, the element hit, the series, the
 * point index and the distance. Item, X, Y and their formatted forms are worked out on first read
 * and cached in fields, but a null result is not cached and is recomputed on the next read.
 * Because those values depend on PointIndex, Series and GroupIndex, callers fill them through
 * SetData or SetDataPoint before reading. _getValue does the lookup in two ways: by group and
 * index for pie charts, and from series values, dates, box-whisker data or x items for other
 * charts.
 */
using System;
using System.Linq;


namespace C1.Chart
{
    /// <summary>
    /// Provides information about a hit test within the <see cref="ChartBase"/> control.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public class HitTestInfo
    {
        IChartBase _chart;
        _Point _pt;
        ChartElement _chartElement = ChartElement.None;
        ISeries _series;
        int _pointIndex;
        double _dist;
        object _item, _x;
        string __xfmt;
        object _y;
        string __yfmt;
        DataPoint _dataPoint;
        int _igr;

        /// <summary>
        /// A point index of -1 means no data point is linked yet. Distance stays NaN until a caller
        /// sets it.
        /// </summary>
        internal HitTestInfo(IChartBase chart, _Point point, ChartElement element = ChartElement.None)
        {
            _chart = chart;
            _pt = point;
            _chartElement = element;
            _pointIndex = -1;
            _dist = double.NaN;
        }

        /// <summary>
        /// The chart the test was performed on.
        /// </summary>
        internal IChartBase Chart
        {
            get { return _chart; }
        }

        /// <summary>
        /// The point tested.
        /// </summary>
        _Point Point
        {
            get { return _pt; }
        }

        /// <summary>
        /// Gets the series that contains the data point that the mouse is on.
        /// </summary>
        public ISeries Series
        {
            get { return _series; }
        }

        /// <summary>
        /// Gets the index of the point the mouse is on.
        /// </summary>
        public int PointIndex
        {
            get { return _pointIndex; }
        }

        /// <summary>
        /// Gets the chart element that is being hit.
        /// </summary>
        public ChartElement ChartElement
        {
            get { return _chartElement; }
            internal set { _chartElement = value; }
        }

        /// <summary>
        /// Gets the smallest radial distance to a data point.
        /// </summary>
        public double Distance
        {
            get { return _dist; }
            internal set { _dist = value; }
        }

        /// <summary>
        /// Gets a reference to the data item the test was performed on.
        /// </summary>
        public object Item
        {
            get
            {
                // The item is only looked up once a point index is set. A series takes precedence
                // over a pie chart, and a null lookup is retried on the next read.
                if (_item == null && PointIndex >= 0)
                {
                    if (Series != null)
                        _item = Series.GetItem(PointIndex);
                    else if (_chart is IPieChart)
                        _item = ((IPieChart)_chart).GetItem(PointIndex);
                }
                return _item;
            }
            internal set { _item = value; }
        }

        /// <summary>
        /// Gets x-value of the point the mouse is on.
        /// </summary>
        public object X
        {
            get
            {
                // Index 1 selects the x value and index 0 the y value in _getValue. Here the raw,
                // unformatted value is cached.
                if (_x == null)
                    _x = _getValue(1, false);
                return _x;
            }
        }

        /// <summary>
        /// Gets y-value of the point the mouse is on.
        /// </summary>
        public object Y
        {
            get
            {
                if (_y == null)
                    _y = _getValue(0, false);
                return _y;
            }
            internal set { _y = value; }
        }

        /// <summary>
        /// Formats the given string using <see cref="Keywords"/>.
        /// See <see cref="Keywords"/> for more information.
        /// </summary>
        public string Format(string s)
        {
            Keywords keys = new Keywords(this);
            return keys.Replace(s);
        }

        /// <summary>
        /// Gets axis associated with the hit point.
        /// </summary>
        public IAxis Axis { get; internal set; }

        internal object _xfmt
        {
            get
            {
                // Caches the formatted x value as a string. It stays null, and is recomputed on
                // each read, while nothing resolves.
                if (__xfmt == null)
                {
                    var value = _getValue(1, true);
                    if (value != null)
                        __xfmt = value.ToString();
                }
                return __xfmt;
            }
        }

        internal object _yfmt
        {
            get
            {
                if (__yfmt == null)
                {
                    var val = _getValue(0, true);
                    if (val != null)
                        __yfmt = val.ToString();
                }
                return __yfmt;
            }
            // Assigning anything other than a string clears the cache, so the next read formats
            // the value again.
            set { __yfmt = value as string; }
        }

        internal DataPoint DataPoint
        {
            get { return _dataPoint; }
        }

        internal void SetData(ISeries series, int pi = -1)
        {
            _series = series;
            var mpie = _chart.AsMultiPie();
            // With more than one group, pi is a flat index across all groups, and the length of
            // group 0 is used as the group size. For example, with 4 values per group, pi 9
            // becomes GroupIndex 2 and point 1.
            if (mpie != null && mpie.NGroups > 1)
            {
                var vals = mpie.GetValues(0);
                if (vals != null)
                {
                    var n = vals.Length;
                    if (n > 0)
                    {
                        GroupIndex = pi / n;
                        pi %= n;
                    }
                }
            }
            _pointIndex = pi;
        }

        internal void SetDataPoint(DataPoint dataPoint)
        {
            _dataPoint = dataPoint;
            // The point index always comes from the DataPoint. The series is replaced only on an
            // IChart whose series index is in range, otherwise the earlier series is kept.
            if (dataPoint != null)
            {
                _pointIndex = dataPoint.PointIndex;
                var chart = _chart as IChart;
                if (chart != null)
                {
                    int i = dataPoint.SeriesIndex;
                    if (i >= 0 && i < chart.Series.Count)
                        _series = chart.Series[i];
                }
            }
        }

        object _getValue(int index, bool formatted)
        {
            // Pie charts return the raw value at PointIndex, whatever the formatted flag says. A
            // multi-pie reads the group chosen by GroupIndex, and an index out of range gives
            // null.
            var pieChart = _chart as IPieChart;
            if (pieChart != null)
            {
                var multi = _chart.AsMultiPie();
                if (multi != null)
                {
                    object ret = null;
                    var vals = multi.GetValues(GroupIndex);
                    if (vals != null && PointIndex >= 0 && PointIndex < vals.Length)
                        ret = vals[PointIndex];
                    return ret;
                }
                else
                {
                    double[] vals = pieChart.GetValues();
                    if (vals != null && PointIndex >= 0 && PointIndex < vals.Length)
                        return vals[PointIndex];
                }
                return null;
            }

            var chart = _chart as IChart;
            object val = null;
            double? dval = null;
            if (chart != null)
            {
                int pi = PointIndex;
                // On a rotated chart the axes swap roles, so the y value (index 0) is formatted by
                // AxisX and the x value by AxisY.
                bool rotated = chart.IsRotated();
                if (Series != null && pi >= 0)
                {
                    double[] vals = Series.GetValues(index);
                    DataType dataType = Series.GetDataType(index);
                    if (vals != null && PointIndex < vals.Length)
                    {
                        dval = vals[PointIndex];
                        // Unformatted date values become DateTime. A NaN box-whisker value yields
                        // no value at all, and clearing dval also skips the formatting below.
                        if (dataType == DataType.Date && !formatted)
                            val = DataUtils.FromOADate(dval.Value);
                        else if (Series is IBoxWhisker && double.IsNaN(dval.Value))
                            dval = null;
                        else
                            val = dval;
                    }
                    else if (index == 1)
                    {
                        // When the series has no x value at this index, the x value falls back to
                        // the chart's x items. A box-whisker series has 9 values per box, so
                        // PointIndex 20 maps to item 2.
                        var itms = chart.GetXItems();
                        int xIndex = Series is IBoxWhisker ? PointIndex / 9 : PointIndex;
                        if (itms != null && xIndex < itms.Count)
                            val = itms[xIndex];
                    }
                }
                // For formatted requests the axis text replaces the raw number, including date
                // values, which were left as doubles above.
                if (dval.HasValue && formatted)
                {
                    if (rotated)
                    {
                        if (index == 0)
                            val = chart.AxisX.FormatValue(dval.Value);
                        else if (index == 1)
                            val = chart.AxisY.FormatValue(dval.Value);
                    }
                    else
                    {
                        if (index == 0)
                            val = chart.AxisY.FormatValue(dval.Value);
                        else if (index == 1)
                            val = chart.AxisX.FormatValue(dval.Value);
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// SetData sets this for multi-pie charts, and _getValue uses it to pick the group's
        /// values.
        /// </summary>
        internal int GroupIndex
        {
            get { return _igr; }
            set { _igr = value; }
        }
    }
}
