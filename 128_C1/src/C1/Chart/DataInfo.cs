/*
 * Scans a chart's series on each Analyse call to find what the axes need: the X and Y minimum and
 * maximum, the smallest positive X and Y for log scales, the smallest gap between neighbouring X
 * values, and per-X totals for stacked and 100% stacked charts. InitGroupData, if called first,
 * maps each series to a stacking group so that bar and column charts with more than one group
 * stack each group separately. Analyse resets the range fields, fills them, and the getters then
 * read them back. The shared xvals list is stored as given and returned by getXVals.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;

#nullable enable

namespace C1.Chart
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class DataInfo
    {
        /// <summary>
        /// Range results of the last Analyse call. Analyse resets them to NaN, and every comparison
        /// treats NaN as "not yet set", so the first contributing value always wins.
        /// </summary>
        private double minY;
        private double maxY;
        private double minX;
        private double maxX;
        /// <summary>
        /// Smallest strictly positive X and Y seen. They replace the minimum on log axes, where
        /// zero and negative values cannot be placed. minXp comes only from the shared xvals list
        /// and minYp only from series Y values.
        /// </summary>
        private double minXp;
        private double minYp;
        /// <summary>
        /// Data type taken from the first series that supplies X (or Y) values; null when no series
        /// did.
        /// </summary>
        private DataType? dataTypeX;
        private DataType? dataTypeY;

        /// <summary>
        /// Shared X values passed to Analyse and handed back by getXVals. The null-forgiving
        /// initializer only satisfies nullable checks until the first Analyse call.
        /// </summary>
        private List<double> _xvals = null!;

        /// <summary>
        /// Smallest absolute gap between neighbouring shared X values; 0 means no gap was found.
        /// </summary>
        private double dx = 0;
        /// <summary>
        /// Total count of primary values over all series, hidden ones included.
        /// </summary>
        private int npts = 0;

        /// <summary>
        /// Grouped stacking only takes effect if InitGroupData ran beforehand, because this method
        /// reads _groupData and _groupLength but never sets them. Calling it again discards the
        /// previous ranges and per-series spacings.
        /// </summary>
        public void Analyse(IList<ISeries> seriesList, bool isRotated, Stacking stacking, List<double> xvals, bool logx, bool logy)
        {
            minY = double.NaN;
            maxY = double.NaN;
            minX = double.NaN;
            maxX = double.NaN;
            minXp = double.NaN;
            minYp = double.NaN;
            dx = 0;

            // accumulation of values
            Dictionary<double, double> stackPos = new Dictionary<double, double>(), stackNeg = new Dictionary<double, double>(), stackAll = new Dictionary<double, double>();
            // Per-X sums of positive values, of zero-or-negative values and of absolute values,
            // keyed by each point's X. The group variants hold one such map per stacking group.
            Dictionary<int, Dictionary<double, double>> stackGroupPos = new Dictionary<int, Dictionary<double, double>>(), stackGroupNeg = new Dictionary<int, Dictionary<double, double>>(), stackGroupAll = new Dictionary<int, Dictionary<double, double>>();

            dataTypeX = null;
            dataTypeY = null;

            _xvals = xvals;

            // Cleared so that getDeltaX(int) finds nothing, and so gives 0, for series that no
            // longer supply X values.
            _dxData.Clear();

            // count poinst
            this.npts = 0;
            // Counts every series, visible or not, using the length of its primary value array.
            int nSeries = seriesList.Count;
            for (int iSeries = 0; iSeries < nSeries; iSeries++)
            {
                var vals = seriesList[iSeries].GetValues(0);
                if (vals != null)
                    this.npts += vals.Length;
            }

            // analyse xvals
            if (xvals != null)
            {
                int n = xvals.Count;
                for (int p = 0; p < n; p++)
                {
                    double x = xvals[p];
                    // Shared X values are taken as they are, with no validity check. A NaN entry
                    // fails both comparisons once minX and maxX are set.
                    if (double.IsNaN(minX) || minX > x) minX = x;
                    if (double.IsNaN(maxX) || maxX < x) maxX = x;
                    // Only positive values qualify for minXp, because a log axis cannot start at
                    // or below zero.
                    if (x > 0)
                    {
                        if (double.IsNaN(minXp) || minXp > x) minXp = x;
                    }

                    // supposes xvals are ordered and equi-spaced
                    if (p > 0)
                    {
                        // Example: xvals 1, 2, 4 give gaps 1 and 2, so dx ends at 1. Because dx ==
                        // 0 also means "unset", a zero gap from a repeated X is replaced by the
                        // next nonzero gap: 1, 1, 3 ends with dx 2.
                        var val = Math.Abs(x - xvals[p - 1]);
                        if (!double.IsNaN(val))
                        {
                            if (val < dx || dx == 0)
                                dx = val;
                        }
                    }
                }
            }

            // analyse each series
            double yaccMin = double.NaN;
            // Fallback X span running from 0 to the last point index. It is used only if nothing
            // else set minX or maxX.
            double yaccMax = double.NaN;
            for (int iSeries = 0; iSeries < nSeries; iSeries++)
            {
                ISeries s = seriesList[iSeries];
                // A series whose own chart type differs from the chart's still counts toward the
                // ranges, but it is kept out of the stacking sums.
                bool hasOwnChartType = s.ChartType != null && s.ChartType != s.Chart.ChartType;
                var v = s.Visibility;
                // Hidden and legend-only series take no part in the ranges or the sums.
                if (v != SeriesVisibility.Hidden && v != SeriesVisibility.Legend)
                {
                    double[]? xs = null;
                    double[]? ys = null;
                    bool isDate;

                    // Series X values are read only when the series has no AxisX of its own.
                    // isDate tests AxisX when rotated and AxisY otherwise. When it is true, the
                    // series' Y values are left out of the Y range, the stacking sums and
                    // dataTypeY.
                    if (isRotated)
                    {
                        isDate = s.AxisX != null;
                        if (s.AxisX == null)
                        {
                            xs = s.GetValues(1);
                        }
                        ys = s.GetValues(0);
                    }
                    else
                    {
                        isDate = s.AxisY != null;
                        if (s.AxisX == null)
                        {
                            xs = s.GetValues(1);
                        }
                        ys = s.GetValues(0);
                    }
                    if (xs != null)
                    {
                        if (!dataTypeX.HasValue && xs.Length > 0)
                        {
                            dataTypeX = s.GetDataType(1);
                        }
                        // Per-series spacing, found the same way as dx but skipping invalid X
                        // values. A gap that touches an invalid neighbour comes out NaN and is
                        // ignored. The result is stored by series index for getDeltaX(int).
                        double dxs = 0;
                        for (int p = 0; p < xs.Length; p++)
                        {
                            double x = xs[p];
                            if (DataUtils.IsValid(x))
                            {
                                if (double.IsNaN(minX) || minX > x) minX = x;
                                if (double.IsNaN(maxX) || maxX < x) maxX = x;

                                // supposes xvals are ordered and equi-spaced
                                if (p > 0)
                                {
                                    var val = Math.Abs(x - xs[p - 1]);
                                    if (!double.IsNaN(val))
                                    {
                                        if (val < dxs || dxs == 0)
                                            dxs = val;
                                    }
                                }
                            }
                        }
                        _dxData[iSeries] = dxs;
                    }
                    if (ys != null)
                    {
                        // Without explicit X values the points sit at their indices, so X spans 0
                        // to count - 1: five Y values give 0..4. Box-and-whisker series use their
                        // X item count instead. When shared xvals exist, they have already set the
                        // X range.
                        if (xs == null)
                        {
                            if (s is IBoxWhisker)
                            {
                                if (double.IsNaN(minX) || minX > 0)
                                    minX = 0;
                                if (double.IsNaN(maxX) || maxX < (s as IBoxWhisker)!.GetXItemCount() - 1)
                                    maxX = (s as IBoxWhisker)!.GetXItemCount() - 1;
                            }
                            else if (xvals == null)
                            {
                                if (double.IsNaN(minX) || minX > 0)
                                    minX = 0;
                                if (double.IsNaN(maxX) || maxX < ys.Length - 1)
                                    maxX = ys.Length - 1;
                            }
                        }

                        if (!dataTypeY.HasValue && !isDate)
                        {
                            dataTypeY = s.GetDataType(0);
                        }

                        // iterate over values
                        if (double.IsNaN(yaccMin))
                        {
                            yaccMin = 0;
                        }
                        else if (xs == null && xvals == null)
                        {
                            yaccMin = Math.Min(yaccMin, 0);
                        }

                        if (double.IsNaN(yaccMax))
                        {
                            yaccMax = ys.Length - 1;
                        }
                        else if (xs == null && xvals == null)
                        {
                            yaccMax = Math.Max(yaccMax, ys.Length - 1);
                        }

                        if (!isDate)
                        {
                            for (int p = 0; p < ys.Length; p++)
                            {
                                var y = ys[p];
                                // The stacking key is the point's X: the series' own X, else the
                                // shared xvals entry, else the index p. Points from different
                                // series at the same X therefore add up.
                                var x = ((xs != null && xs.Length > p) ? xs[p] : (xvals != null && xvals.Count > p) ? xvals[p] : p);
                                if (DataUtils.IsValid(y))
                                {
                                    // find min/max
                                    if (double.IsNaN(minY) || minY > y) minY = y;
                                    if (double.IsNaN(maxY) || maxY < y) maxY = y;
                                    if (y > 0)
                                    {
                                        if (double.IsNaN(minYp) || minYp > y) minYp = y;
                                    }

                                    // accumulate values for stacked charts
                                    if (!hasOwnChartType && stacking != Stacking.None)
                                    {
                                        // Bar and column charts with more than one stacking group
                                        // are summed per group; every other case uses the single
                                        // set of sums. Example at one X: values 3, -2 and 4 give
                                        // stackPos 7, stackNeg -2 and stackAll 9.
                                        if ((s.Chart.ChartType != ChartType.Bar && s.Chart.ChartType != ChartType.Column) || (_groupData == null || _groupLength <= 1))
                                        {
                                            // pos/neg
                                            if (y > 0)
                                            {
                                                if (!stackPos.ContainsKey(x)) stackPos[x] = y;
                                                else stackPos[x] += y;
                                            }
                                            else
                                            {
                                                // Zero falls into the negative sum, which it leaves
                                                // unchanged.
                                                if (!stackNeg.ContainsKey(x)) stackNeg[x] = y;
                                                else stackNeg[x] += y;
                                            }

                                            // all
                                            if (!stackAll.ContainsKey(x)) stackAll[x] = Math.Abs(y);
                                            else stackAll[x] = stackAll[x] + Math.Abs(y);
                                        }
                                        else
                                        {
                                            int sg = 0;
                                            // A series missing from _groupData gets group 0, the
                                            // value TryGetValue leaves in its out parameter.
                                            _groupData.TryGetValue(iSeries, out sg);

                                            // pos/neg
                                            if (y > 0)
                                            {
                                                if (!stackGroupPos.Keys.Contains(sg)) stackGroupPos[sg] = new Dictionary<double, double>();
                                                var d = stackGroupPos[sg];
                                                if (!d.ContainsKey(x)) d[x] = y;
                                                else d[x] = d[x] + y;
                                            }
                                            else
                                            {
                                                if (!stackGroupNeg.Keys.Contains(sg)) stackGroupNeg[sg] = new Dictionary<double, double>();
                                                var d = stackGroupNeg[sg];
                                                if (!d.ContainsKey(x)) d[x] = y;
                                                else d[x] = d[x] + y;
                                            }

                                            // all
                                            if (!stackGroupAll.Keys.Contains(sg)) stackGroupAll[sg] = new Dictionary<double, double>();
                                            var d2 = stackGroupAll[sg];
                                            if (!d2.ContainsKey(x)) d2[x] = Math.Abs(y);
                                            else d2[x] = d2[x] + Math.Abs(y);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // ensure axes min and max take stock/bubble chart's enlarged data rect into account
                    var rect = s.GetDataRect(new _Rect(minX, minY, maxX - minX, maxY - minY));
                    if (rect != null)
                    {
                        var r = (_Rect)rect;
                        if (double.IsNaN(minX) || minX > r.Left)
                            minX = r.Left;
                        if (double.IsNaN(maxX) || maxX < r.Right)
                            maxX = r.Right;
                        if (double.IsNaN(minY) || minY > r.Top)
                            minY = r.Top;
                        if (double.IsNaN(maxY) || maxY < r.Bottom)
                            maxY = r.Bottom;
                    }
                }
            }

            // check xrange
            if (double.IsNaN(minX)) minX = yaccMin;
            if (double.IsNaN(maxX)) maxX = yaccMax;

            // analyse accumulations
            if (stacking == Stacking.Stacked)
            {
                // Stacked: the largest positive total raises maxY and the most negative total
                // lowers minY. The single values have already set the range, so the totals can
                // only widen it.
                if (seriesList == null || seriesList.Count <= 0 || (seriesList[0].Chart.ChartType != ChartType.Bar && seriesList[0].Chart.ChartType != ChartType.Column) || (_groupData == null || _groupLength <= 1))
                {
                    foreach (var v in stackPos.Keys)
                    {
                        if (stackPos[v] > maxY) maxY = stackPos[v];
                    }
                    foreach (var v in stackNeg.Keys)
                    {
                        if (stackNeg[v] < minY) minY = stackNeg[v];
                    }
                }
                else
                {
                    foreach (var v1 in stackGroupPos.Values)
                    {
                        foreach (var v2 in v1.Keys)
                        {
                            if (v1[v2] > maxY) maxY = v1[v2];
                        }
                    }
                    foreach (var v1 in stackGroupNeg.Values)
                    {
                        foreach (var v2 in v1.Keys)
                        {
                            if (v1[v2] < minY) minY = v1[v2];
                        }
                    }
                }
            }
            else if (stacking == Stacking.Stacked100pc)
            {
                // For 100% stacking the Y range is rebuilt from the ratio of each X's positive and
                // negative sums to its absolute sum. With the sums 7, -2 and 9 above, maxY becomes
                // at least 7/9 ≈ 0.78 and minY at most -2/9 ≈ -0.22. X positions whose absolute
                // sum is 0 or infinite are skipped.
                minY = 0;
                maxY = 0;
                if (GroupLength <= 1 || seriesList == null || seriesList.Count <= 0 || (seriesList[0].Chart.ChartType != ChartType.Bar && seriesList[0].Chart.ChartType != ChartType.Column) || (_groupData == null || _groupLength <= 1))
                {
                    foreach (var v in stackAll.Keys)
                    {
                        var ava = stackAll[v];
                        if (double.IsInfinity(ava) || ava == 0) continue;
                        double pos = double.NaN, neg = double.NaN;
                        stackPos.TryGetValue(v, out pos);
                        stackNeg.TryGetValue(v, out neg);
                        if (!double.IsNaN(pos))
                        {
                            maxY = pos / ava > maxY ? pos / ava : maxY;
                            pos = Math.Min(pos / ava, maxY);
                        }
                        if (!double.IsNaN(neg))
                        {
                            minY = neg / ava < minY ? neg / ava : minY;
                            neg = Math.Max(neg / ava, minY);
                        }
                    }
                    // The absolute sums are kept so that getStackedAbsSum can turn a value at a
                    // given X into its share of the whole.
                    stackAbs = stackAll;
                }
                else
                {
                    // Same computation per stacking group. Each group's ratios are taken against
                    // that group's own absolute sums.
                    foreach (var kp in stackGroupAll)
                    {
                        Dictionary<double, double> d = kp.Value;
                        int sg = kp.Key;
                        foreach (var v in d.Keys)
                        {
                            var ava = d[v];
                            var posDic = stackGroupPos.Count > 0 && stackGroupPos.Keys.Contains(sg) ? stackGroupPos[sg] : null;
                            var negDic = stackGroupNeg.Count > 0 && stackGroupNeg.Keys.Contains(sg) ? stackGroupNeg[sg] : null;
                            if (double.IsInfinity(ava) || ava == 0) continue;
                            double pos = double.NaN, neg = double.NaN;
                            if (posDic != null) posDic.TryGetValue(v, out pos);
                            if (negDic != null) negDic.TryGetValue(v, out neg);
                            if (!double.IsNaN(pos))
                            {
                                maxY = pos / ava > maxY ? pos / ava : maxY;
                                pos = Math.Min(pos / ava, maxY);
                            }
                            if (!double.IsNaN(neg))
                            {
                                minY = neg / ava < minY ? neg / ava : minY;
                                neg = Math.Max(neg / ava, minY);
                            }
                        }
                    }
                    // Kept for getStackedAbsSum(int, double).
                    stackGroupAbs = stackGroupAll;
                }
            }

            // log data
            if (logx)
            {
                if (isRotated)
                    minY = double.IsNaN(minYp) ? 1 : minYp;
                else
                    minX = double.IsNaN(minXp) ? 1 : minXp;
            }
            if (logy)
            {
                if (isRotated)
                {
                    minX = double.IsNaN(minXp) ? 1 : minXp;
                }
                else
                {
                    minY = double.IsNaN(minYp) ? 1 : minYp;
                }
            }
        }
        /// <summary>
        /// Per-series X spacing keyed by series index. Analyse fills it only for series that supply
        /// their own X values.
        /// </summary>
        private Dictionary<int, double> _dxData = new Dictionary<int, double>();

        private Dictionary<double, double> stackAbs = new Dictionary<double, double>();
        private Dictionary<int, Dictionary<double, double>> stackGroupAbs = new Dictionary<int, Dictionary<double, double>>();

        /// <summary>
        /// Maps series index to stacking group. While it is null, as it is before InitGroupData
        /// runs, Analyse uses the single ungrouped sums.
        /// </summary>
        private Dictionary<int, int>? _groupData = null;
        private int _groupLength = 0;

        /// <summary>
        /// Counts the distinct non-negative groups and adds one if any series has a negative group,
        /// so all negative groups count as one. Example: groups 0, 0, 1, -1, -2 give 2 + 1 = 3.
        /// Grouped stacking is used only when this count is greater than 1.
        /// </summary>
        private void GetGroupLength()
        {
            if (_groupData == null)
                return;

            int grsh = _groupData.Where(p => p.Value < 0).Select(p => p.Value).Count();
            int grun = _groupData.Where(p => p.Value >= 0).Select(p => p.Value).Distinct().Count();

            _groupLength = grun + (grsh > 0 ? 1 : 0);
        }

        /// <summary>
        /// Rebuilds the index-to-group map from each series' StackingGroup in list order. The
        /// indices must match the series list later passed to Analyse for the groups to line up.
        /// </summary>
        internal void InitGroupData(IList<ISeries> series)
        {
            _groupData = new Dictionary<int, int>();
            _groupLength = 0;
            for (int i = 0; i < series.Count; i++)
            {
                ISeries sd = series[i];

                int key = series[i].StackingGroup;
                _groupData.Add(i, key);
            }

            GetGroupLength();
        }

        internal Dictionary<int, int>? GroupData { get { return _groupData; } }

        internal int GroupLength { get { return _groupLength; } }

        public double getMinY()
        {
            return minY;
        }

        public double getMaxY()
        {
            return maxY;
        }

        public double getMinX()
        {
            return minX;
        }

        public double getMaxX()
        {
            return maxX;
        }

        public double getMinXp()
        {
            return minXp;
        }

        public double getMinYp()
        {
            return minYp;
        }

        public double getDeltaX()
        {
            return dx;
        }

        /// <summary>
        /// Gives 0 for a series index that has no stored spacing.
        /// </summary>
        public double getDeltaX(int iser)
        {
            _dxData.TryGetValue(iser, out dx);
            return dx;
        }

        public DataType? GetDataTypeX()
        {
            return dataTypeX;
        }

        public DataType? GetDataTypeY()
        {
            return dataTypeY;
        }

        /// <summary>
        /// A missing key gives 0, because TryGetValue leaves sum at its default; a NaN sum is also
        /// reported as 0.
        /// </summary>
        public double getStackedAbsSum(double key)
        {
            double sum;
            stackAbs.TryGetValue(key, out sum);

            if (double.IsNaN(sum))
                return 0;

            return sum;
        }

        /// <summary>
        /// Gives 0 when the group is missing, the key is missing, or the stored sum is NaN.
        /// </summary>
        public double getStackedAbsSum(int groupIndex, double key)
        {
            Dictionary<double, double>? sumGroup = null;
            stackGroupAbs.TryGetValue(groupIndex, out sumGroup);

            if (sumGroup == null)
                return 0;

            double sum = double.NaN;
            sumGroup.TryGetValue(key, out sum);

            if (double.IsNaN(sum))
                return 0;

            return sum;
        }

        public List<double> getXVals()
        {
            return _xvals;
        }

        public int NPts
        {
            get
            {
                return npts;
            }
        }
    }
}
