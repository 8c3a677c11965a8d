/*
 * Turns a chart field's data definition into a nested category-by-series table of point values,
 * which concrete 2D and 3D renderers draw as images or as editor charts. The static entry points
 * pick the renderer by visualization type. The constructor resolves the script context, the base
 * data handler (only at run time), the device DPI and a color generator. At run time, records are
 * grouped by the category expressions and then the series group expressions. Each leaf is filled
 * by evaluating every value expression while a matching data scope is pushed; at design time a
 * seeded random generator fills the same shape. Flattening helpers then pivot the table into
 * per-series lists of (category index, values) pairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using C1.Win.C1Document;
using C1.Win.FlexReport.ExpressionCustomizable;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.Util;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// An abstract renderer for the chart field.
    /// </summary>
    internal abstract class ChartRenderer
    {
        #region constants

        /// <summary>
        /// Design-time samples use three group values at each nested category or series level and
        /// five top-level categories. Values are drawn below 100; Random.Next excludes its upper
        /// bound, so they range from 0 to 99.
        /// </summary>
        private const int DesignTimeGroupValuesCount = 3;
        private const int DesignTimeCategoryValuesCount = 5;
        private const int DesignTimeMaxValue = 100;

        #endregion

        #region static methods
        /// <summary>
        /// Returns image for the specified <see cref="ChartField"/> in the user specified size.
        /// </summary>
        public static Image RenderAsImage(ChartField field, double width, double height)
        {
            // Returns null when the field's visualization type is neither Chart2D nor Chart3D. The
            // run-time renderer reads real data through the report's data sources.
            Image image = null;
            if (field.VisualizationType == ChartVisualizationType.Chart2D)
                image = new Chart2DRenderer(field, RenderTypeEnum.RunTime).GetChartImage(width, height);
            else if (field.VisualizationType == ChartVisualizationType.Chart3D)
                image = new Chart3DRenderer(field, RenderTypeEnum.RunTime).GetChartImage(width, height);
            return image;
        }
        public static Image RenderDesignTimeImage(ChartField field, double width, double height)
        {
            // Same dispatch as RenderAsImage, but the renderer fills the chart with generated
            // sample values instead of reading data. Returns null for any other visualization
            // type.
            Image image = null;
            if (field.VisualizationType == ChartVisualizationType.Chart2D)
                image = new Chart2DRenderer(field, RenderTypeEnum.DesignTime).GetChartImage(width, height);
            else if (field.VisualizationType == ChartVisualizationType.Chart3D)
                image = new Chart3DRenderer(field, RenderTypeEnum.DesignTime).GetChartImage(width, height);
            return image;
        }
        /// <summary>
        /// Builds a WinForms chart component for a ChartField to be used by the chart editor.
        /// </summary>
        public static object BuildWinChart(ChartField field, ChartVisualizationType chartTypeCategory)
        {
            // Dispatches on the caller's chart type category rather than the field's own
            // visualization type, so either kind can be built for the same field. Returns null for
            // any other value.
            object chart = null;
            if (chartTypeCategory == ChartVisualizationType.Chart2D)
                chart = new Chart2DRenderer(field, RenderTypeEnum.ShowEditor).BuildWinChart();
            else if (chartTypeCategory == ChartVisualizationType.Chart3D)
                chart = new Chart3DRenderer(field, RenderTypeEnum.ShowEditor).BuildWinChart();
            return chart;
        }
        #endregion

        #region fields
        /// <summary>
        /// These are set once in the constructor. The base data source and handler stay null unless
        /// the render type is RunTime.
        /// </summary>
        private readonly ChartField _field;
        private readonly RenderTypeEnum _renderType;
        private readonly DataSource _baseDataSource;
        private readonly DataHandler _baseDataHandler;
        private readonly ReportScriptContextBase _scriptContext;
        /// <summary>
        /// These defaults are replaced in the constructor by the resolution a fresh bitmap reports.
        /// They are used by the twips-to-pixel conversions.
        /// </summary>
        private double _dpiX = 96.0;
        private double _dpiY = 96.0;
        private readonly ColorGenerator _colorGenerator;
        /// <summary>
        /// Holds the expressions already reported as failing, so each is reported once per renderer
        /// even though evaluation repeats for every group and record.
        /// </summary>
        private readonly List<string> _failedExpressions = new List<string>();
        /// <summary>
        /// Created only for design-time rendering, where the sample-value code is its only user.
        /// </summary>
        private readonly Random _random;
        /// <summary>
        /// Holds the value series used by the last design-time fill: either the chart data's own
        /// series or two generated samples.
        /// </summary>
        private ChartDataSeries[] _sampleSeriesList;
        #endregion
        #region constractors
        /// <summary>
        /// Creates instance of the <see cref="ChartRenderer"/>.
        /// </summary>
        /// <param name="field">A <see cref="ChartField"/> to render.</param>
        /// <param name="renderType">A <see cref="RenderTypeEnum"/>.</param>
        protected ChartRenderer(ChartField field, RenderTypeEnum renderType)
        {
            _field = field;
            _renderType = renderType;
            // A fixed seed makes the random sample values repeat from one design-time render to
            // the next.
            if (_renderType == RenderTypeEnum.DesignTime) _random = new Random(0);

            _scriptContext = _field.ParentReport.ScriptContext;
            // Needs _scriptContext to be set first, since the default data handler comes from its
            // current data scope.
            GetBaseDataHandler(out _baseDataSource, out _baseDataHandler);

            // A 1x1 bitmap is created only to read its horizontal and vertical resolution, and it
            // is disposed at once.
            using (var bmp = new Bitmap(1, 1))
            {
                _dpiX = bmp.HorizontalResolution;
                _dpiY = bmp.VerticalResolution;
            }

            _colorGenerator = new ColorGenerator(field.ColorGeneration, field.ParentReport.ActualCulture, field.DataColor, field.Palette);
        }
        
        #endregion
        #region Protected properties
        /// <summary>
        /// Gets a <see cref="ChartField"/> to render.
        /// </summary>
        protected ChartField Field { get { return _field; } }
        /// <summary>
        /// Gets a <see cref="RenderTypeEnum"/>.
        /// </summary>
        protected RenderTypeEnum RenderType { get { return _renderType; } }
        /// <summary>
        /// Gets a base <see cref="DataSource"/>.
        /// </summary>
        protected DataSource BaseDataSource { get { return _baseDataSource; } }
        /// <summary>
        /// Gets a base <see cref="DataHandler"/>.
        /// </summary>
        protected DataHandler BaseDataHandler { get { return _baseDataHandler; } }
        /// <summary>
        /// Gets a <see cref="ReportScriptContextBase"/>.
        /// </summary>
        protected ReportScriptContextBase ScriptContext { get { return _scriptContext; } }
        /// <summary>
        /// Gets a current DPI of a device context.
        /// </summary>
        protected double DpiX { get { return _dpiX; } }
        /// <summary>
        /// Gets a current DPI of a device context.
        /// </summary>
        protected double DpiY { get { return _dpiY; } }
        /// <summary>
        /// Gets a <see cref="ColorGenerator"/>.
        /// </summary>
        protected ColorGenerator ColorGenerator { get { return _colorGenerator; } }
        /// <summary>
        /// Gets the series used to build the design time sample data.
        /// </summary>
        protected ChartDataSeries[] SampleSeriesList { get { return _sampleSeriesList; } }
        #endregion

        #region methods
        /// <summary>
        /// Creates a chart image.
        /// </summary>
        protected abstract Image GetChartImage(double width, double height);
        /// <summary>
        /// Creates a WinForms Chart component.
        /// </summary>
        protected abstract object BuildWinChart();

        /// <summary>
        /// Forwards the error to the parent report when there is one. A fatal error is then
        /// rethrown, so a caller passing true does not continue past this call.
        /// </summary>
        protected void DoOnError(Exception ex, bool fatal)
        {
            if (this.Field.ParentReport != null) this.Field.ParentReport.DoOnError(ex, fatal);
            if (fatal) throw ex;
        }
        protected void DoOnEvaluationFailed(string expression)
        {
            // Returns early for duplicates; otherwise a bad expression evaluated for every record
            // would raise the same non-fatal error many times.
            if (_failedExpressions.Contains(expression)) return;
            _failedExpressions.Add(expression);
            string messageText = string.Format(Strings.ChartFieldEvaluateExpressionFailed, expression, this.Field.Name);
            DoOnError(new Exception(messageText), false);
        }
        /// <summary>
        /// Validates one chart data block and reports each problem as a non-fatal error, so
        /// checking continues after the first failure. Messages name the group "Group0" when the
        /// parent is neither a 2D nor a 3D group.
        /// </summary>
        protected void CheckChartData(ChartData data, int groupIndex)
        {
            string groupName = "Group0";
            int valuesLength = 1;
            Chart2DGroup group2d = data.Parent as Chart2DGroup;
            if (group2d != null)
            {
                // Bubble, Polar and Scatter need one value expression fewer than GetValueLength
                // gives. Bubble 3 becomes 2, Polar 2 becomes 1 and Scatter 1 becomes 0, so a
                // Scatter series has no required value expressions.
                valuesLength = GetValueLength(group2d);
                Chart2DType type = group2d.ChartType;
                if (type == Chart2DType.Bubble || type == Chart2DType.Polar || type == Chart2DType.Scatter) valuesLength--;
                groupName = "Group" + groupIndex + "(2D)";
            }
            else
            {
                Chart3DGroup group3d = data.Parent as Chart3DGroup;
                if (group3d != null)
                {
                    valuesLength = GetValueLength(group3d);
                    groupName = "Group" + groupIndex + "(3D)";
                }
            }

            int groupCount = data.CategoryGroups.Count;
            // In for-each-record mode only the first category group is used, as the label of each
            // record, so only that group is checked.
            if (data.IsForEachRecord && groupCount > 0) groupCount = 1;
            for (int i = 0; i < groupCount; i++)
            {
                var group = data.CategoryGroups[i];
                if (string.IsNullOrEmpty(group.GroupExpression))
                {
                    var ex = new Exception(string.Format(Strings.ChartFieldEmptyCategoryGroupExpression, group.Name, i, groupName, this.Field.Name));
                    DoOnError(ex, false);
                }
            }

            // Series groups are all checked, whatever the for-each mode.
            for (int i = 0; i < data.SeriesGroups.Count; i++)
            {
                var group = data.SeriesGroups[i];
                if (string.IsNullOrEmpty(group.GroupExpression))
                {
                    var ex = new Exception(string.Format(Strings.ChartFieldEmptySeriesGroupExpression, group.Name, i, groupName, this.Field.Name));
                    DoOnError(ex, false);
                }
            }

            if (data.SeriesValues.Count == 0)
            {
                var ex = new Exception(string.Format(Strings.ChartFieldNoSeriesValues, groupName, this.Field.Name));
                DoOnError(ex, false);
            }

            for (int i = 0; i < data.SeriesValues.Count; i++)
            {
                var series = data.SeriesValues[i];
                // A series with too few values is reported. The loop below checks only the values
                // that exist, up to the required count.
                if (series.DataValues.Count < valuesLength)
                {
                    var ex = new Exception(string.Format(Strings.ChartFieldLessSeriesDataValueLength, series.Label, i, valuesLength, groupName, this.Field.Name));
                    DoOnError(ex, false);
                }
                for (int j = 0; j < valuesLength && j < series.DataValues.Count; j++)
                {
                    var value = series.DataValues[j];
                    if (string.IsNullOrEmpty(value.ValueExpression))
                    {
                        var ex = new Exception(string.Format(Strings.ChartFieldEmptySeriesDataValueExpression, j, series.Label, i, groupName, this.Field.Name));
                        DoOnError(ex, false);
                    }
                }
            }
        }
        private void GetBaseDataHandler(out DataSource dataSource, out DataHandler dataHandler)
        {
            dataSource = null;
            dataHandler = null;
            // Design time and the editor never read data, so both handlers stay null for them.
            if (_renderType != RenderTypeEnum.RunTime) return;

            // An empty data source name means the report's main data source, read through the
            // handler of the script context's current data scope. No Open call is made for it.
            if (string.IsNullOrEmpty(_field.DataSource))
            {
                dataSource = _field.ParentReport.DataSource;
                dataHandler = _scriptContext.DataScope.DataHandler;
            }
            else
            {
                if (!_field.ParentReport.DataSources.Contains(_field.DataSource))
                {
                    // A missing named source is fatal. DoOnError rethrows, so construction stops
                    // here.
                    DataAccessException exception = new DataAccessException(String.Format(Strings.DataSourceNotFound, _field.DataSource), null);
                    DoOnError(exception, true);
                    return;
                }
                dataSource = _field.ParentReport.DataSources[_field.DataSource];
                try
                {
                    // The named source is opened with the field's own filter expression. Any
                    // failure is wrapped with the source name and the original message and treated
                    // as fatal.
                    dataSource.Open(_field.FilterExpression);
                }
                catch (Exception ex)
                {
                    DataAccessException exception = new DataAccessException(String.Format(Strings.DataSourceCanNotOpen, dataSource.Name, ex.Message), ex);
                    DoOnError(exception, true);
                    return;
                }
                dataHandler = dataSource.DataHandler;
            }
        }
        /// <summary>
        /// Groups the base data by the category and then the series group definitions and wraps the
        /// resulting top-level nodes in a handler. Returns null when grouping yields no nodes.
        /// </summary>
        protected GroupNodeListDataHandler GetDataHandler(ChartData data)
        {
            GroupDefList groups = GetGroupDefList(data);
            if (groups == null || groups.Count == 0) return null;

            GroupNodeList nodeList = _baseDataHandler.Group(groups, _scriptContext);
            if (nodeList == null || nodeList.Count == 0) return null;

            return new GroupNodeListDataHandler(nodeList, _baseDataHandler);
        }
        private GroupDefList GetGroupDefList(ChartData data)
        {
            GroupDefList list = new GroupDefList();
            // In for-each-record mode the categories are not grouped, because each record later
            // becomes its own category.
            if (!data.IsForEachRecord)
                list.AddRange(data.CategoryGroups.Select(GetGroupDef));
            // With no category level, a constant expression "1" puts all records into one
            // top-level node. Series groups then still nest one level down, and
            // ProcessCategoryForEach can read that node as GroupNodes[0].
            if (list.Count == 0) list.Add(new GroupDef { Expression = "1" });
            list.AddRange(data.SeriesGroups.Select(GetGroupDef));
            return list;
        }
        /// <summary>
        /// Copies one chart group into a grouping definition and keeps the chart group as its
        /// Source. Empty sort, filter and filter-out strings become null.
        /// </summary>
        private GroupDef GetGroupDef(ChartDataGroup group)
        {
            GroupDef def = new GroupDef();
            def.Source = group;
            def.GroupName = group.Name;
            def.Expression = group.GroupExpression;
            def.SortExpression = string.IsNullOrEmpty(group.SortExpression) ? null : group.SortExpression;
            def.Sorting = GetGroupDefSortType(group.SortType);
            def.FilterExpression = string.IsNullOrEmpty(group.FilterExpression) ? null : group.FilterExpression;
            def.FilterOutValue = string.IsNullOrEmpty(group.FilterOutName) ? null : group.FilterOutName;
            return def;
        }
        /// <summary>
        /// Any sort type other than Ascending or Descending maps to NoSort.
        /// </summary>
        private SortEnum GetGroupDefSortType(ChartSortType sortType)
        {
            switch (sortType)
            {
                case ChartSortType.Ascending:
                    return SortEnum.Ascending;
                case ChartSortType.Descending:
                    return SortEnum.Descending;
                default:
                    return SortEnum.NoSort;
            }
        }

        /// <summary>
        /// Builds the same nested category/series shape as GetDataInternal, but with generated keys
        /// and random values.
        /// </summary>
        protected CategoryMatrix GetDesignTimeData(ChartData data)
        {
            CategoryMatrix data2d = new CategoryMatrix();
            Chart2DGroup group2d = data.Parent as Chart2DGroup;
            // The X axis counts as numeric only for a 2D group whose chart type allows it, with
            // exactly one category group or for-each mode. The axis type must also be Numeric, or
            // Default for an XYPlot, Polar, Bubble or Histogram chart.
            bool xNumeric = group2d != null && CanNumericAxis(group2d.ChartType) &&
                ((data.CategoryGroups.Count == 1 || data.IsForEachRecord) &&
                (group2d.AxisXType == ChartAxisType.Numeric || (group2d.AxisXType == ChartAxisType.Default && AutoNumericAxis(group2d.ChartType))));

            // With no value series, one level of five categories is built over two generated
            // sample series. With values but no category groups (and not for-each), a single
            // category is built. Otherwise the nesting depth equals the category group count, e.g.
            // two category groups give 5 x 3 = 15 leaf categories.
            bool isEmptySeriesValues = data.SeriesValues.Count == 0;
            bool isEmptyCategoryValues = !isEmptySeriesValues && !data.IsForEachRecord && data.CategoryGroups.Count == 0;
            int categoryCount = isEmptyCategoryValues ? 1 : DesignTimeCategoryValuesCount;
            int level = isEmptySeriesValues || data.IsForEachRecord || isEmptyCategoryValues ? 1 : data.CategoryGroups.Count;

            for (int i = 0; i < categoryCount; i++)
                ProcessDesignTimeCategory(data, data2d, new GroupsKey(), i, 0, level, xNumeric);
            return data2d;
        }
        /// <summary>
        /// Adds one generated key to the category path. It then either recurses three ways into the
        /// next depth or, at the target depth, creates the leaf series matrix.
        /// </summary>
        private void ProcessDesignTimeCategory(ChartData data, CategoryMatrix categoryMatrix, GroupsKey categoryKey, int categoryIndex, int level, int count, bool xNumeric)
        {
            Chart2DGroup group2d = data.Parent as Chart2DGroup;
            bool degrees = false;
            bool histogram = false;
            if (group2d != null)
            {
                Chart2DType type = group2d.ChartType;
                degrees = xNumeric && type == Chart2DType.Polar && group2d.Polar.Degrees;
                histogram = xNumeric && type == Chart2DType.Histogram;
            }
            object value;
            // Polar in degrees gives each of the five categories its own 72-degree slice; index 2
            // yields 144 plus a random 0 to 71. A histogram gets 20, 40, 60, 80 and 100, and any
            // other numeric axis gets the index itself.
            if (degrees)
                value = _random.Next(72) + categoryIndex * 72;
            else if (histogram)
                value = (categoryIndex + 1) * 20;
            else
                value = categoryIndex;
            // Non-numeric categories are lettered from 'A', so the five top-level categories are A
            // to E and deeper levels are A to C.
            GroupKey key = new GroupKey(xNumeric ? value : ((char)('A' + categoryIndex)).ToString(), null);
            categoryKey.Add(key);
            level++;
            if (level < count)
            {
                for (int i = 0; i < DesignTimeGroupValuesCount; i++)
                    ProcessDesignTimeCategory(data, categoryMatrix, categoryKey.Clone(), i, level, count, xNumeric);
            }
            else
            {
                SeriesMatrix seriesMatrix = new SeriesMatrix(categoryMatrix);
                categoryMatrix.Add(categoryKey, seriesMatrix);
                int seriesCount = data.SeriesGroups.Count;
                // Without series groups the leaf holds a single set of points under an empty
                // series key.
                if (seriesCount == 0)
                {
                    var points = new SeriesPoints(seriesMatrix);
                    ProcessDesignTimeValues(data, points);
                    seriesMatrix.Add(new GroupsKey(), points);
                }
                else
                {
                    for (int i = 0; i < DesignTimeGroupValuesCount; i++)
                        ProcessDesignTimeSeries(data, seriesMatrix, new GroupsKey(), i, 0, seriesCount);
                }
            }
        }
        /// <summary>
        /// Mirrors the category recursion for series groups and letters series keys from 'U' (U, V,
        /// W at each level). With n series groups this gives 3 to the power n leaf series per
        /// category.
        /// </summary>
        private void ProcessDesignTimeSeries(ChartData data, SeriesMatrix seriesMatrix, GroupsKey seriesKey, int seriesIndex, int level, int count)
        {
            GroupKey key = new GroupKey(((char)('U' + seriesIndex)).ToString(), null);
            seriesKey.Add(key);
            level++;
            if (level < count)
            {
                for (int i = 0; i < DesignTimeGroupValuesCount; i++)
                    ProcessDesignTimeSeries(data, seriesMatrix, seriesKey.Clone(), i, level, count);
            }
            else
            {
                var points = new SeriesPoints(seriesMatrix);
                ProcessDesignTimeValues(data, points);
                seriesMatrix.Add(seriesKey, points);
            }
        }
        /// <summary>
        /// Creates one point per value series with random values. The number of values per point
        /// follows the same per-type count as CheckChartData.
        /// </summary>
        private void ProcessDesignTimeValues(ChartData data, SeriesPoints points)
        {
            bool histogram = false;
            int valuesLength = 1;
            Chart2DGroup group2d = data.Parent as Chart2DGroup;
            if (group2d != null)
            {
                valuesLength = GetValueLength(group2d);
                Chart2DType type = group2d.ChartType;
                if (type == Chart2DType.Bubble || type == Chart2DType.Polar || type == Chart2DType.Scatter) valuesLength--;
                histogram = type == Chart2DType.Histogram;
            }
            else
            {
                Chart3DGroup group3d = data.Parent as Chart3DGroup;
                if (group3d != null)
                    valuesLength = GetValueLength(group3d);
            }
            var series = data.SeriesValues.ToArray();
            if (series.Length == 0)
                series = new[] {CreateDesignTimeSampleSeries("Series0", group2d), CreateDesignTimeSampleSeries("Series1", group2d)};
            _sampleSeriesList = series;
            foreach (var item in series)
            {
                var values = new object[valuesLength];
                for (int i = 0; i < valuesLength; i++)
                {
                    // Each value is 0 to 99, or, for a histogram, a value derived from the series'
                    // interval settings.
                    double value = histogram ? GetDesignTimeHistogramYValue(item) : _random.Next(DesignTimeMaxValue);
                    values[i] = value;   
                }
                var point = new SeriesPoint(points, item, values);
                points.Add(point);
            }
        }

        /// <summary>
        /// The sample series is blank apart from its label and whatever the wizard properties apply
        /// to it.
        /// </summary>
        private ChartDataSeries CreateDesignTimeSampleSeries(string label, Chart2DGroup group2D)
        {
            var sample = new ChartDataSeries();
            sample.Label = label;

            if (group2D != null && group2D.WizardProps != null)
            {
                group2D.WizardProps.ApplyTo(sample);
            }

            return sample;
        }

        private double GetDesignTimeHistogramYValue(ChartDataSeries seriesTemplate)
        {
            var histogramInfo = seriesTemplate.Histogram;
            // Only the semi-automatic interval method uses the interval settings: start 0, width
            // 10 and 5 intervals give a bound of 50 and a result of 0 to 49. Other methods fall
            // back to 0 to 99.
            var isSemiAutomatic = histogramInfo.IntervalCreationMethod == ChartHistogramIntervalMethod.SemiAutomatic;
            var maxInterval = (int)(histogramInfo.IntervalStart + (histogramInfo.IntervalWidth * histogramInfo.IntervalNumber));
            if (!isSemiAutomatic)
                return _random.Next(DesignTimeMaxValue);
            
            return histogramInfo.IntervalStart + _random.Next(maxInterval);
        }

        /// <summary>
        /// Walks the grouped nodes and evaluates labels and values into a category matrix. A level
        /// count of 0 becomes 1, because the constant group from GetGroupDefList then serves as the
        /// single category level.
        /// </summary>
        protected CategoryMatrix GetDataInternal(GroupNodeListDataHandler dataHandler, ChartData data)
        {
            int level = data.CategoryGroups.Count;
            if (level == 0) level = 1;
            CategoryMatrix categoryMatrix = new CategoryMatrix();

            using (BookmarkHolder bh = new BookmarkHolder(_baseDataHandler))
            {
                ChartDataScope scope = new ChartDataScope(this);
                // The base cursor moves to the first record and the chart's own scope is pushed
                // before any expression runs. The scope is popped after the walk, so pushes and
                // pops stay paired.
                _baseDataHandler.SetBookmark(0);
                _scriptContext.PushDataScope(scope);

                if (data.IsForEachRecord)
                    ProcessCategoryForEach(data, dataHandler, categoryMatrix);
                else
                    foreach (GroupNode node in dataHandler.GroupNodes)
                        ProcessCategory(data, categoryMatrix, new GroupsKey(), node, 0, level);

                _scriptContext.PopDataScope();
            }
            return categoryMatrix;
        }
        /// <summary>
        /// Handles for-each-record mode, where the single top-level node holds every record. A
        /// fresh group, named after the first category group if there is one, stands for that node
        /// in the data scope.
        /// </summary>
        private void ProcessCategoryForEach(ChartData data, GroupNodeListDataHandler dataHandler, CategoryMatrix matrix)
        {
            var groupByRecords = dataHandler.GroupNodes[0];
            var group = new ChartDataGroup();
            if (data.CategoryGroups.Count > 0) group.Name = data.CategoryGroups[0].Name;
            using (var holder = new ChartGroupDataScopeHolder(this, group, groupByRecords))
            {
                int seriesCount = data.SeriesGroups.Count;
                if (seriesCount == 0)
                {
                    // Without series groups the node has no subgroups, so its List holds the
                    // record bookmarks directly.
                    ProcessValuesForEach(data, matrix, new GroupsKey(), groupByRecords);
                }
                else
                {
                    // With series groups, each child of the single top node starts a series path.
                    foreach (GroupNode node in (GroupNodeList)groupByRecords.List)
                        ProcessSeriesForEach(data, matrix, new GroupsKey(), node, 0, seriesCount);
                }
            }
        }
        private void ProcessSeriesForEach(ChartData data, CategoryMatrix matrix, GroupsKey seriesKey, GroupNode node, int level, int count)
        {
            // The series group for this depth is picked by level, so the node tree must nest
            // exactly as deep as the series group list.
            ChartDataGroup series = data.SeriesGroups[level];
            using (var holder = new ChartGroupDataScopeHolder(this, series, node))
            {
                object label = null;
                if (!string.IsNullOrEmpty(series.LabelExpression))
                    label = EvaluateExpression(series.LabelExpression);
                // The key keeps the node's grouped value and an optional evaluated label; only the
                // value decides key equality.
                GroupKey key = new GroupKey(node.Value, label);
                seriesKey.Add(key);
                level++;
                if (level < count)
                {
                    foreach (GroupNode item in (GroupNodeList) node.List)
                        ProcessSeriesForEach(data, matrix, seriesKey.Clone(), item, level, count);
                }
                else
                {
                    ProcessValuesForEach(data, matrix, seriesKey, node);
                }
            }
        }
        /// <summary>
        /// Turns every record under the node into its own category, keyed by its 1-based position.
        /// The label comes from the first category group's label expression, or from its group
        /// expression when the label is empty.
        /// </summary>
        private void ProcessValuesForEach(ChartData data, CategoryMatrix matrix, GroupsKey seriesKey, GroupNode node)
        {
            ChartDataGroup category = data.CategoryGroups.Count > 0 ? data.CategoryGroups[0] : null;
            BookmarkList records = (BookmarkList)node.List;
            for (int i = 0; i < records.Count; i++)
            {
                int bookmark = records[i];
                // Each record is made current before its expressions run, so its label and values
                // are read from that record.
                _baseDataHandler.SetBookmark(bookmark);
                GroupsKey key = new GroupsKey();
                var categoryValue = category == null ? null : EvaluateExpression(string.IsNullOrEmpty(category.LabelExpression) ? category.GroupExpression : category.LabelExpression);
                key.Add(new GroupKey(i + 1, categoryValue));
                SeriesMatrix list;
                // Categories are shared across series by position. If series U has three records
                // and series V two, categories 1 and 2 hold points of both and category 3 holds
                // only U's.
                if (!matrix.TryGetValue(key, out list))
                {
                    list = new SeriesMatrix(matrix);
                    matrix.Add(key, list);
                }
                SeriesPoints points = new SeriesPoints(list);
                list.Add(seriesKey, points);
                foreach (ChartDataSeries item in data.SeriesValues)
                {
                    // Every value series contributes one point, evaluated against the current
                    // record.
                    SeriesPoint point = new SeriesPoint(points, item, item.DataValues.Select(dataValue => EvaluateExpression(dataValue.ValueExpression)).ToArray());
                    points.Add(point);
                }
            }
        }
        /// <summary>
        /// Descends one category level per call. Past the defined category groups an empty group is
        /// used, so no label is evaluated for that level; this covers the constant top group when
        /// there are no category groups.
        /// </summary>
        private void ProcessCategory(ChartData data, CategoryMatrix categoryMatrix, GroupsKey categoryKey, GroupNode node, int level, int count)
        {
            ChartDataGroup category = level < count && level < data.CategoryGroups.Count ? data.CategoryGroups[level] : new ChartDataGroup();
            // The holder makes this node's first record current and pushes its scope for the label
            // and all nested evaluation, then undoes both when the block ends.
            using (var holder = new ChartGroupDataScopeHolder(this, category, node))
            {
                object catSerValue = null;
                if (!string.IsNullOrEmpty(category.LabelExpression))
                    catSerValue = EvaluateExpression(category.LabelExpression);
                GroupKey key = new GroupKey(node.Value, catSerValue);
                categoryKey.Add(key);
                level++;
                if (level < count)
                {
                    foreach (GroupNode item in (GroupNodeList)node.List)
                        ProcessCategory(data, categoryMatrix, categoryKey.Clone(), item, level, count);
                }
                else
                {
                    SeriesMatrix seriesMatrix = new SeriesMatrix(categoryMatrix);
                    categoryMatrix.Add(categoryKey, seriesMatrix);
                    int seriesCount = data.SeriesGroups.Count;
                    if (seriesCount == 0)
                    {
                        var points = new SeriesPoints(seriesMatrix);
                        ProcessValues(data, points);
                        seriesMatrix.Add(new GroupsKey(), points);
                    }
                    else
                    {
                        // Because the series group definitions follow the category ones, the
                        // children of a leaf category node are the top-level series nodes.
                        foreach (GroupNode item in (GroupNodeList)node.List)
                            ProcessSeries(data, seriesMatrix, new GroupsKey(), item, 0, seriesCount);
                    }
                }
            }
        }
        private void ProcessSeries(ChartData data, SeriesMatrix seriesMatrix, GroupsKey seriesKey, GroupNode node, int level, int count)
        {
            // Same descent as ProcessCategory, but over the series groups. At the last level,
            // value expressions are evaluated with the innermost series node as the current scope.
            ChartDataGroup series = data.SeriesGroups[level];
            using (var holder = new ChartGroupDataScopeHolder(this, series, node))
            {
                object serValue = null;
                if (!string.IsNullOrEmpty(series.LabelExpression))
                    serValue = EvaluateExpression(series.LabelExpression);
                GroupKey key = new GroupKey(node.Value, serValue);
                seriesKey.Add(key);
                level++;
                if (level < count)
                {
                    foreach (GroupNode item in (GroupNodeList)node.List)
                        ProcessSeries(data, seriesMatrix, seriesKey.Clone(), item, level, count);
                }
                else
                {
                    var points = new SeriesPoints(seriesMatrix);
                    ProcessValues(data, points);
                    seriesMatrix.Add(seriesKey, points);
                }
            }
        }
        /// <summary>
        /// Evaluates every value expression of every value series in the current scope. A failed
        /// expression yields a null value in the array.
        /// </summary>
        private void ProcessValues(ChartData data, SeriesPoints points)
        {
            foreach (ChartDataSeries item in data.SeriesValues)
            {
                SeriesPoint point = new SeriesPoint(points, item, item.DataValues.Select(dataValue => EvaluateExpression(dataValue.ValueExpression)).ToArray());
                points.Add(point);
            }
        }

        /// <summary>
        /// Reshapes the matrix for pie-style charts: each category becomes one series, keyed by its
        /// category path and position. Its values come from the points stored first in its series
        /// matrix, indexed by value series. The category list is filled once, from the first
        /// category, with one entry per value series labeled by its template label.
        /// </summary>
        protected OrderedDictionary<SeriesKey, List<KeyValuePair<int, object[]>>> GetCategoryPieSeriesList(CategoryMatrix matrix, out List<GroupsKey> categoryValues)
        {
            categoryValues = new List<GroupsKey>();
            var seriesList = new OrderedDictionary<SeriesKey, List<KeyValuePair<int, object[]>>>();
            int seriesIndex = -1;
            foreach (var categoryItem in matrix)
            {
                var categoryKey = categoryItem.Key;
                seriesIndex++;
                var seriesMatrix = categoryItem.Value;
                var seriesItemKey = seriesMatrix.Keys.ToArray()[0];
                var point = seriesMatrix[0];
                // The template is null, so the caption of such a key comes from the category path
                // alone.
                var seriesKey = new SeriesKey(categoryKey, seriesIndex, null);
                var values = new List<KeyValuePair<int, object[]>>();
                for (int i = 0; i < point.Count; i++)
                {
                    var p = point[i];
                    var value = new KeyValuePair<int, object[]>(i, p.Values);
                    values.Add(value);
                    if (seriesIndex == 0)
                    {
                        var valuesKey = new GroupsKey();
                        valuesKey.Add(new GroupKey(i, p.SeriesTemplate.Label));
                        categoryValues.Add(valuesKey);
                    }
                }
                seriesList.Add(seriesKey, values);
            }
            return seriesList;
        }
        /// <summary>
        /// Pivots the matrix from category rows into series. Each distinct pair of series path and
        /// value series index becomes one entry holding (category index, values) pairs in category
        /// order. With two categories, two value series and no series groups, the result has two
        /// entries of two pairs each.
        /// </summary>
        protected OrderedDictionary<SeriesKey, List<KeyValuePair<int, object[]>>> GetSeriesList(CategoryMatrix matrix, out List<GroupsKey> categoryValues)
        {
            var seriesList = new OrderedDictionary<SeriesKey, List<KeyValuePair<int, object[]>>>();
            categoryValues = new List<GroupsKey>();
            foreach (var categoryItem in matrix)
            {
                var categoryKey = categoryItem.Key;
                // Equal category paths reuse their first index, so a repeated path adds no new
                // category.
                int index = categoryValues.IndexOf(categoryKey);
                if (index == -1)
                {
                    categoryValues.Add(categoryKey);
                    index = categoryValues.Count - 1;
                }
                int categoryIndex = index;
                var seriesMatrix = categoryItem.Value;
                foreach (var seriesItem in seriesMatrix)
                {
                    var seriesItemKey = seriesItem.Key;
                    var point = seriesItem.Value;
                    for (int i = 0; i < point.Count; i++)
                    {
                        var p = point[i];
                        // The template is stored with the key but plays no part in its equality,
                        // so points match on series path and value series index alone.
                        var seriesKey = new SeriesKey(seriesItemKey, i, p.SeriesTemplate);
                        List<KeyValuePair<int, object[]>> values;
                        if (!seriesList.TryGetValue(seriesKey, out values))
                        {
                            values = new List<KeyValuePair<int, object[]>>();
                            seriesList.Add(seriesKey, values);
                        }
                        var value = new KeyValuePair<int, object[]>(categoryIndex, p.Values);
                        values.Add(value);
                    }
                }
            }
            return seriesList;
        }
        /// <summary>
        /// ChartImageType.Unknown and any other unlisted value fall back to PNG.
        /// </summary>
        protected ImageFormat GetImageFormat(ChartImageType imageType)
        {
            switch (imageType)
            {
                case ChartImageType.Bmp:
                    return ImageFormat.Bmp;
                case ChartImageType.Emf:
                    return ImageFormat.Emf;
                case ChartImageType.Gif:
                    return ImageFormat.Gif;
                case ChartImageType.Jpeg:
                    return ImageFormat.Jpeg;
                case ChartImageType.Png:
                    return ImageFormat.Png;
                default:
                    return ImageFormat.Png;
            }
        }
        /// <summary>
        /// Pie, radar and Gantt charts are the types for which this returns false.
        /// </summary>
        protected bool CanNumericAxis(Chart2DType chartType)
        {
            switch (chartType)
            {
                case Chart2DType.Pie:
                case Chart2DType.Radar:
                case Chart2DType.Gantt:
                    return false;
                default:
                    return true;
            }
        }
        /// <summary>
        /// Lists the chart types whose X axis is numeric when the axis type is left at Default.
        /// </summary>
        private bool AutoNumericAxis(Chart2DType chartType)
        {
            switch (chartType)
            {
                case Chart2DType.XYPlot:
                case Chart2DType.Polar:
                case Chart2DType.Bubble:
                case Chart2DType.Histogram:
                    return true;
                default:
                    return false;
            } 
        }

        /// <summary>
        /// Gives the number of value expressions each point of a 2D chart type needs: 2 for XYPlot,
        /// Polar, HiLo and Gantt, 3 for Bubble, 4 for HiLoOpenClose and Candle, and 1 otherwise.
        /// </summary>
        protected int GetValueLength(Chart2DGroup group)
        {
            switch (group.ChartType)
            {
                case Chart2DType.XYPlot:
                case Chart2DType.Polar:
                case Chart2DType.HiLo:
                case Chart2DType.Gantt:
                    return 2;
                case Chart2DType.Bubble:
                    return 3;
                case Chart2DType.HiLoOpenClose:
                case Chart2DType.Candle:
                    return 4;
                default:
                    return 1;
            }
        }
        /// <summary>
        /// A 3D group needs three values only for an XYZ plot with the sparse stacked layout; every
        /// other case needs one.
        /// </summary>
        protected int GetValueLength(Chart3DGroup group)
        {
            if (group.ChartType == Chart3DType.XYZPlot && group.ChartData.Layout == Chart3DLayout.SparseStacked)
                return 3;
            return 1;
        }
        /// <summary>
        /// An empty expression evaluates to null without an error. A parse or evaluation failure is
        /// reported once per expression and also gives null.
        /// </summary>
        private object EvaluateExpression(string expression)
        {
            if (string.IsNullOrEmpty(expression)) return null;

            ExpressionInfo info = _scriptContext.Parse(expression);
            object value;
            if (info != null && _scriptContext.Evaluate(info.Expression, expression, out value))
            {
                return value;
            }
            DoOnEvaluationFailed(expression);
            return null;
        }

        /// <summary>
        /// Converts a point value to a double using the report's culture. A DateTime becomes its
        /// OLE Automation date number. Null, DBNull and values that neither convert nor are
        /// DateTime give the hole value.
        /// </summary>
        protected double GetDouble(object value, double hole)
        {
            double doubleValue;
            if (ScriptEngine.ScriptEngine.TryToDbl(value, _field.ParentReport.ActualCulture, false, out doubleValue))
                return doubleValue;
            if (value == null || value is DBNull)
                return hole;
            if (value is DateTime)
                return ((DateTime) value).ToOADate();
            return hole;
        }

        /// <summary>
        /// Converts a size in twips to whole pixels at the renderer's DPI, truncating fractions.
        /// </summary>
        protected System.Drawing.Size GetWinSize(double width, double height)
        {
            var w = (int)Utils.FromTwips(width, _dpiX);
            var h = (int)Utils.FromTwips(height, _dpiY);
            return new System.Drawing.Size(w, h);
        }
        /// <summary>
        /// A negative coordinate stays -1 and is not converted; only non-negative ones are scaled
        /// to pixels.
        /// </summary>
        protected System.Drawing.Point GetWinDefaultLocation(Point point)
        {
            var w = -1;
            var h = -1;
            if (point.X >= 0) w = (int)Utils.FromTwips(point.X, _dpiX);
            if (point.Y >= 0) h = (int)Utils.FromTwips(point.Y, _dpiY);
            return new System.Drawing.Point(w, h);
        }
        /// <summary>
        /// Applies the same rule as GetWinDefaultLocation to each dimension.
        /// </summary>
        protected System.Drawing.Size GetWinDefaultSize(Size size)
        {
            var w = -1;
            var h = -1;
            if (size.Width >= 0) w = (int)Utils.FromTwips(size.Width, _dpiX);
            if (size.Height >= 0) h = (int)Utils.FromTwips(size.Height, _dpiY);
            return new System.Drawing.Size(w, h);
        }
        /// <summary>
        /// Rebuilds the color from its packed ARGB value, keeping alpha.
        /// </summary>
        protected static System.Drawing.Color GetWinColor(Color color)
        {
            return Color.FromArgb(color.ToArgb());
        }
        protected static System.Drawing.Font GetWinFont(FontHolder font)
        {
            return font.Font;
        }
        /// <summary>
        /// Gets the smart back color, e.g.: back color depends on the device and if transparent tries to get a color from the parent report.
        /// </summary>
        protected Color GetFieldBackColor()
        {
            // Outside run time, and for Unknown or PNG output, the background stays transparent.
            // Otherwise the first solid color wins, checking the field, then its subsection, then
            // its section.
            if (RenderType != RenderTypeEnum.RunTime || 
                Field.ImageType == ChartImageType.Unknown || 
                Field.ImageType == ChartImageType.Png) return C1Colors.Transparent;

            var color = GetBackgroundColor(Field.Background);
            if (!C1Colors.IsTransparent(color)) return color;

            // The field's Section and SubSectionIndex locate the containing band used for the
            // fallback colors.
            var parent = Field.ParentReport.Sections[Field.Section];
            var container = parent.SubSections[Field.SubSectionIndex];
            var containerColor = GetBackgroundColor(container.Background);
            if (!C1Colors.IsTransparent(containerColor)) return containerColor;

            var parentColor = GetBackgroundColor(parent.Background);
            if (!C1Colors.IsTransparent(parentColor)) return parentColor;

            return C1Colors.White; // no color has been found - return default - White. 
        }
        private static Color GetBackgroundColor(C1Brush background)
        {
            // Only a solid brush yields a color. Any other brush, or null, counts as transparent.
            var brush = background as C1SolidBrush;
            if (brush == null) return C1Colors.Transparent;
            return brush.Color;
        }
        #endregion
        #region Inner Classes
        /// <summary>
        /// Ordered map from a category key path to that category's series. Its insertion order is
        /// the category order used when flattening.
        /// </summary>
        internal class CategoryMatrix : OrderedDictionary<GroupsKey, SeriesMatrix>
        {
            public ChartData ChartData { get; set; }
        }
        /// <summary>
        /// Ordered map from a series key path to the points of that series within one category. The
        /// parent link leads back to the category matrix.
        /// </summary>
        internal class SeriesMatrix : OrderedDictionary<GroupsKey, SeriesPoints>
        {
            public SeriesMatrix(CategoryMatrix matrix)
            {
                Parent = matrix;
            }
            public CategoryMatrix Parent {get; private set;}
        }
        /// <summary>
        /// Holds one point per value series of the chart data, in definition order.
        /// </summary>
        internal class SeriesPoints : List<SeriesPoint>
        {
            public SeriesPoints(SeriesMatrix list)
            {
                Parent = list;
            }
            public SeriesMatrix Parent { get; private set; }
        }
        /// <summary>
        /// Pairs a value series template with the values evaluated for it, in the order of the
        /// template's data values.
        /// </summary>
        internal class SeriesPoint
        {
            public SeriesPoint(SeriesPoints points, ChartDataSeries template, object[] values)
            {
                Parent = points;
                SeriesTemplate = template;
                Values = values;
            }
            public SeriesPoints Parent {get; private set;}
            public ChartDataSeries SeriesTemplate {get; private set;}
            public object[] Values {get; private set;}
        }
        /// <summary>
        /// Represents one level of a group path: the grouped value plus an optional display label.
        /// </summary>
        internal class GroupKey
        {
            public GroupKey(object value, object label)
            {
                Label = label;
                Value = value;
            }
            public object Label { get; private set; }
            public object Value { get; private set; }
            /// <summary>
            /// The caption shows the label when one was evaluated, otherwise the value, and is
            /// empty when both are null.
            /// </summary>
            public object LabelValue { get { return Label ?? Value; } }
            public string Caption { get { return LabelValue == null ? "" : LabelValue.ToString(); } }
            /// <summary>
            /// Hash and equality use only Value, so two keys with the same value but different
            /// labels match. A null value hashes to 0.
            /// </summary>
            public override int GetHashCode()
            {
                return Value == null ? 0 : Value.GetHashCode();
            }
            public override bool Equals(object obj)
            {
                GroupKey key = obj as GroupKey;
                // Equality is decided by comparing the two hash codes.
                return key != null && GetHashCode() == key.GetHashCode();
            }
        }
        /// <summary>
        /// An ordered path of group keys, used as a dictionary key for both categories and series.
        /// </summary>
        internal class GroupsKey
        {
            private readonly List<GroupKey> _groups = new List<GroupKey>();
            private int _hashcode;
            public void Add(GroupKey group)
            {
                _groups.Add(group);
                // The hash is updated as keys are added, so it depends on their order. Keys
                // hashing 2 then 5 give (0 x 31 + 2) x 31 + 5 = 67, while 5 then 2 give 157. A
                // path must not be extended after it is stored in a dictionary.
                _hashcode = (_hashcode * 31) + group.GetHashCode();
            }
            public bool IsEmpty { get { return _groups.Count == 0; } }
            public int Count { get { return _groups.Count; } }
            public GroupKey this[int index] { get { return _groups[index]; } }
            /// <summary>
            /// Rebuilds the hash by re-adding each key. The result is an independent path that can
            /// be extended without touching the original.
            /// </summary>
            public GroupsKey Clone()
            {
                GroupsKey key = new GroupsKey();
                foreach (GroupKey item in _groups) key.Add(item);
                return key;
            }
            public override int GetHashCode()
            {
                return _hashcode;
            }
            public override bool Equals(object obj)
            {
                GroupsKey key = obj as GroupsKey;
                if (key == null) return false;
                // Cheap hash and count checks run before the keys are compared pair by pair.
                if (_hashcode != key._hashcode) return false;
                if (this.Count != key.Count) return false;
                for (int i = 0; i < this.Count; i++)
                {
                    if (!this[i].Equals(key[i])) return false;
                }
                return true;
            }
            /// <summary>
            /// Joins the level captions with " - ", e.g. "A - U".
            /// </summary>
            public string Caption
            {
                get { return string.Join(" - ", _groups.Select(group => group.Caption)); }
            }
            public override string ToString()
            {
                return Caption;
            }
        }
        /// <summary>
        /// Identifies one drawn series by the series group path plus the position of its value
        /// series.
        /// </summary>
        internal class SeriesKey
        {
            public SeriesKey(GroupsKey key, int index, ChartDataSeries template)
            {
                this.GroupsKey = key;
                this.SeriesIndex = index;
                this.SeriesTemplate = template;
            }
            public int SeriesIndex {get; private set;}
            public GroupsKey GroupsKey { get; private set; }
            public ChartDataSeries SeriesTemplate {get; private set;}
            public string Caption
            {
                get
                {
                    // With an empty path the caption is the template label alone, or empty when
                    // there is no template. Otherwise a non-blank template label is appended: path
                    // "A - U" and label "Sales" give "A - U - Sales".
                    if (this.GroupsKey.IsEmpty) return 
                        SeriesTemplate == null ? "" : SeriesTemplate.Label;
                    string caption = this.GroupsKey.Caption;
                    var seriesLabel = (SeriesTemplate == null ? "" : SeriesTemplate.Label) ?? "";
                    if (!string.IsNullOrEmpty(seriesLabel.Trim()) && SeriesTemplate != null)
                        caption += " - " + SeriesTemplate.Label;
                    return caption;
                }
            }
            /// <summary>
            /// The template is left out of both the hash and equality.
            /// </summary>
            public override int GetHashCode()
            {
                int hashCode = GroupsKey.GetHashCode();
                return (hashCode*31) + SeriesIndex;
            }
            public override bool Equals(object obj)
            {
                SeriesKey key = obj as SeriesKey;
                if (key == null || GetHashCode() != key.GetHashCode()) return false;
                return this.GroupsKey.Equals(key.GroupsKey) && SeriesIndex == key.SeriesIndex;
            }
        }
        /// <summary>
        /// Top data scope while chart data is evaluated. It names the chart field and exposes the
        /// base data handler.
        /// </summary>
        internal class ChartDataScope : DataScope
        {
            private readonly ChartRenderer _renderer;
            public ChartDataScope(ChartRenderer renderer)
            {
                _renderer = renderer;
            }
            public override object Source { get { return _renderer.Field; } }
            public override string Name { get { return _renderer.Field.Name; } }
            public override DataHandler DataHandler { get { return _renderer.BaseDataHandler; } }
        }
        /// <summary>
        /// Scope for one group node. Expressions see a handler over the node's subgroups when it
        /// has them, otherwise over its record bookmarks; both are layered on the base handler.
        /// </summary>
        internal class ChartGroupDataScope : DataScope
        {
            private readonly ChartDataGroup _group;
            private GroupNode _groupNode;
            private readonly DataHandler _dataHandler;
            public ChartGroupDataScope(ChartDataGroup group, GroupNode groupNode, DataHandler baseDataHandler)
            {
                _group = group;
                _groupNode = groupNode;
                if (groupNode.HasSubGroups)
                    _dataHandler = new GroupNodeListDataHandler((GroupNodeList)groupNode.List, baseDataHandler);
                else
                    _dataHandler = new BookmarkListDataHandler((BookmarkList)groupNode.List, baseDataHandler);
            }
            public override object Source { get { return _group; } }
            public override string Name { get { return _group.Name; } }
            public override DataHandler DataHandler { get { return _dataHandler; } }
        }
        /// <summary>
        /// Enters a group node on construction and leaves it on Dispose. Used in using blocks, so
        /// nested holders unwind in reverse order.
        /// </summary>
        private class ChartGroupDataScopeHolder : IDisposable
        {
            private readonly ChartDataGroup _group;
            private readonly GroupNode _node;
            private readonly ChartRenderer _renderer;
            private int _bookmark;
            private bool _disposed;
            public ChartGroupDataScopeHolder(ChartRenderer renderer, ChartDataGroup group, GroupNode node)
            {
                _node = node;
                _group = group;
                _renderer = renderer;
                EnterNode();
            }
            private void EnterNode()
            {
                // The current bookmark is saved before moving to the node's first record. On leave
                // it is restored together with the pop, so the caller's cursor and scope stack
                // come back as they were.
                _bookmark = _renderer.BaseDataHandler.GetBookmark();
                _renderer.BaseDataHandler.SetBookmark(_node.List.GetFirstRecord());
                _renderer._scriptContext.PushDataScope(new ChartGroupDataScope(_group, _node, _renderer.BaseDataHandler));
            }
            private void LeaveNode()
            {
                _renderer.BaseDataHandler.SetBookmark(_bookmark);
                _renderer._scriptContext.PopDataScope();
            }
            public void Dispose()
            {
                // A second Dispose does nothing, so the scope is never popped twice.
                if (_disposed) return;
                _disposed = true;
                LeaveNode();
            }
        }

        /// <summary>
        /// Selects the renderer's mode. Only RunTime reads data, DesignTime fills samples from the
        /// seeded generator, and ShowEditor is the mode BuildWinChart uses.
        /// </summary>
        internal enum RenderTypeEnum
        {
            RunTime = 0,
            DesignTime = 1,
            ShowEditor = 2,
        }
        #endregion
    }
}
