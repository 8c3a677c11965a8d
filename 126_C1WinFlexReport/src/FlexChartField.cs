/*
 * Builds the chart object for a report chart field from its configured series, data groups and
 * chart settings. BuildFlexChart calls BuildChartData, which hands each series to one of three
 * kinds of builder: an aggregate builder for series drawn from category and series groups, a
 * builder that walks the current data scope, or one builder per separate data source. All builders
 * write into one shared ChartData. Its DataSource list becomes the chart's X items, and its
 * SeriesData entries become chart series with value columns. The rest of the class stores the
 * chart settings, registers how they are read and written, and copies and resets them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.FlexReport.FlexChart;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.ScriptEngine;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Holds the groups, series and chart settings of one chart field. Each call to BuildFlexChart
    /// builds a new ChartData, so no data is kept between renders.
    /// </summary>
    public class FlexChartField : FlexChartFieldBase
    {
        /// <summary>
        /// Joins the texts of several series-group values into one legend text, for example a
        /// region "East" and a channel "Web" give "East - Web".
        /// </summary>
        [DoNotObfuscate]
        internal const string c_SeriesLabelsDelimiter = " - ";
        /// <summary>
        /// Joins the texts of nested category-group values into one X label, used only when
        /// XLabelExpression is empty.
        /// </summary>
        [DoNotObfuscate]
        internal const string c_CategoryLabelsDelimiter = " - ";

        /// <summary>
        /// These defaults serve as the properties' DefaultValue and as the values the serializer
        /// leaves out.
        /// </summary>
        private const bool c_DefRotated = false;
        private const C1.Chart.Stacking c_DefStacking = C1.Chart.Stacking.None;
        private const C1.Chart.ChartType c_DefChartType = C1.Chart.ChartType.Column;

        /// <summary>
        /// Output shared by all builders of one BuildChartData call. DataSource gets one X label
        /// per category or per record. SeriesData gets one entry per configured series that
        /// produced data.
        /// </summary>
        private class ChartData
        {
            public List<object> DataSource = new List<object>();
            public List<FieldSeriesData> SeriesData = new List<FieldSeriesData>();
        }

        /// <summary>
        /// One column of point values, all stored as doubles. DataType is set by the first DateTime
        /// or numeric value added. It stays null when only NaN values or no values were added, and
        /// BuildFlexChart then treats the column as numeric.
        /// </summary>
        private class SeriesColumn
        {
            public C1.Chart.DataType? DataType;
            public List<double> Values = new List<double>();
        }

        /// <summary>
        /// Links one configured series to the chart series built from it. The record-walking
        /// builders create exactly one. The aggregate builder creates one per distinct combination
        /// of series-group values.
        /// </summary>
        private class FieldSeriesData
        {
            public FlexChart.Series FieldSeries;
            public List<ChartSeriesData> ChartSerieses = new List<ChartSeriesData>();
        }
        /// <summary>
        /// Values and Sorting are filled only by the aggregate builder. They hold the series-group
        /// values that identify this chart series and the sort keys used to order it among its
        /// siblings.
        /// </summary>
        private class ChartSeriesData
        {
            /// <summary>
            /// Sort direction and sort-expression value of one series-group level.
            /// </summary>
            public class SortInfo
            {
                public SortEnum Sort;
                public object Value;
            }
            public C1.Win.C1Document.FlexChart.Series Series;
            public object[] Values;
            public SortInfo[] Sorting;
            public List<SeriesColumn> Columns = new List<SeriesColumn>();
        }

        /// <summary>
        /// Base for the strategies that fill ChartData. BuildChartData adds the configured series
        /// this builder handles to FieldSeries before it calls Build.
        /// </summary>
        private abstract class ChartSeriesBuilder
        {
            public List<FlexChart.Series> FieldSeries = new List<FlexChart.Series>();

            public abstract void Build(FlexChartField field, ChartData data, bool buildChartDataSource);

            private static bool IsIdentStartChar(char c)
            {
                return c == '_' || char.IsLetter(c);
            }

            /// <summary>
            /// A dot counts as part of a name, so a dotted name such as Orders.Total is kept whole.
            /// </summary>
            private static bool IsIdentChar(char c)
            {
                return c == '_' || c == '.' || char.IsLetterOrDigit(c);
            }

            /// <summary>
            /// Derives a fallback series text from a Y expression. A bracketed expression is
            /// returned unbracketed. Otherwise the result is the first name-like run: "2 * Amount"
            /// gives "Amount", and "Sum(Sales.Total)" gives "Sum". It returns null for null or
            /// empty input, or when no letter or underscore occurs.
            /// </summary>
            protected string GetSeriesTextFromYExpression(string yExpression)
            {
                if (String.IsNullOrEmpty(yExpression)) return null;
                if (StringParser.IsBracket(yExpression)) return StringParser.Unbracket(yExpression);
                // Skips digits, operators and spaces until a letter or underscore appears, since a
                // name cannot start with them.
                int i = 0;
                while (i < yExpression.Length && !IsIdentStartChar(yExpression[i])) i++;
                if (i >= yExpression.Length) return null;
                int j = i;
                while (i < yExpression.Length && IsIdentChar(yExpression[i])) i++;
                return yExpression.Substring(j, i - j);
            }

            /// <summary>
            /// Normalizes an X label value. Null stays null, DateTime is kept as is, any number
            /// becomes a double, and everything else is turned into its script-formatted string.
            /// </summary>
            protected static object GetXLabelValue(ReportScriptContextBase sc, object v)
            {
                if (Utils.IsNull(v)) return null;
                if (v is DateTime) return v;
                if (Utils.IsNumber(v)) return Utils.AsNumber(v);
                return sc.ValueToString(v);
            }

            /// <summary>
            /// Appends exactly one double per call. A DateTime is converted to its OLE Automation
            /// date number, a number is converted to a double, and anything else becomes NaN. This
            /// keeps each column the same length as the other columns filled from the same rows.
            /// </summary>
            private static void AddSeriesValue(ReportScriptContextBase sc, object v, SeriesColumn seriesColumn)
            {
                double d;
                if (v is DateTime)
                {
                    // Only the first typed value fixes the column type. A column whose first value
                    // is a date stays DateTime even if numbers follow.
                    if (!seriesColumn.DataType.HasValue)
                        seriesColumn.DataType = C1.Chart.DataType.DateTime;
                    d = ((DateTime)v).ToOADate();
                }
                else if (Utils.IsNumber(v))
                {
                    if (!seriesColumn.DataType.HasValue)
                        seriesColumn.DataType = C1.Chart.DataType.Numeric;
                    d = Utils.AsNumber(v);
                }
                else
                {
                    // Null, strings and other non-numeric values become NaN and so show up as gaps
                    // rather than shifting later points.
                    d = double.NaN;
                }
                seriesColumn.Values.Add(d);
            }

            /// <summary>
            /// A failed evaluation is treated as null and stored as NaN, so a bad row does not stop
            /// the walk.
            /// </summary>
            protected static void AddSeriesValue(ReportScriptContextBase sc, Expression expression, SeriesColumn seriesColumn)
            {
                object v;
                if (!sc.Evaluate(expression, null, out v))
                    v = null;
                AddSeriesValue(sc, v, seriesColumn);
            }

            /// <summary>
            /// Same as above but takes expression text. The aggregate builder uses this overload
            /// and evaluates the Y text inside each leaf group scope.
            /// </summary>
            protected static void AddSeriesValue(ReportScriptContextBase sc, string expression, SeriesColumn seriesColumn)
            {
                object v;
                if (!sc.Evaluate(expression, null, out v))
                    v = null;
                AddSeriesValue(sc, v, seriesColumn);
            }

            /// <summary>
            /// Parses all expressions once, before any record is read. A malformed expression fails
            /// at once with a message naming the series and the Y index. The record loop then
            /// reuses the parsed forms. SeriesExpressions lines up with FieldSeries by index.
            /// </summary>
            protected class CompiledExpressions
            {
                public class SeriesExpressionsInfo
                {
                    public ExpressionInfo X;
                    public ExpressionInfo[] Y;
                }
                public ExpressionInfo DataLabelExpression;
                public List<SeriesExpressionsInfo> SeriesExpressions = new List<SeriesExpressionsInfo>();

                public CompiledExpressions(ReportScriptContext sc, List<FlexChart.Series> FieldSeries, string dataLabelExpression)
                {
                    // DataLabelExpression stays null when the text is empty, which is also the
                    // case when the caller passed null because it does not own the X labels.
                    if (!String.IsNullOrEmpty(dataLabelExpression))
                    {
                        DataLabelExpression = sc.Parse(dataLabelExpression);
                        if (DataLabelExpression == null)
                            throw new Exception(string.Format(Strings.FlexChartFieldInvalidDataLabelExpression, dataLabelExpression));
                    }
                    for (int i = 0; i < FieldSeries.Count; i++)
                    {
                        FlexChart.Series series = FieldSeries[i];
                        ExpressionInfo xExpr = null;
                        // X is optional and stays null when empty. Every entry of YExpressions is
                        // parsed, and any entry that fails to parse throws.
                        if (!String.IsNullOrEmpty(series.XExpression))
                        {
                            xExpr = sc.Parse(series.XExpression);
                            if (xExpr == null) throw new Exception(string.Format(Strings.FlexChartFieldInvalidSeriesXExpression, series.XExpression, series.Name));
                        }
                        var yExpr = new ExpressionInfo[series.YExpressions.Length];
                        for (int j = 0; j < yExpr.Length; j++)
                        {
                            yExpr[j] = sc.Parse(series.YExpressions[j]);
                            if (yExpr[j] == null) throw new Exception(string.Format(Strings.FlexChartFieldInvalidSeriesYExpression, series.YExpressions[j], j, series.Name));
                        }
                        SeriesExpressions.Add(new SeriesExpressionsInfo()
                        {
                            X = xExpr,
                            Y = yExpr
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Walks every record of a data handler from the first one. Each record yields one value in
        /// each column of each series, plus one X label when this builder owns the labels.
        /// </summary>
        private abstract class DataHandlerBuilder : ChartSeriesBuilder
        {
            protected void Build(FlexChartField field, DataHandler dh, ChartData data, bool buildChartDataSource)
            {
                // Starts at the first record no matter where the cursor was before.
                dh.MoveFirst();

                ReportScriptContext sc = field.ParentReport.ScriptContext;
                // The label expression is compiled only when this builder owns the chart's X
                // labels. Otherwise no labels are added by this walk.
                CompiledExpressions ce = new CompiledExpressions(sc, FieldSeries, buildChartDataSource ? field.XLabelExpression : null);

                // Other builders may already have added entries. For example, if the aggregate
                // builder added 2 entries, this builder's series i lives at SeriesData[2 + i], as
                // the record loop below relies on.
                int dataSeriesOffset = data.SeriesData.Count;
                for (int i = 0; i < FieldSeries.Count; i++)
                {
                    FlexChart.Series fieldSeries = FieldSeries[i];
                    CompiledExpressions.SeriesExpressionsInfo seriesExpressions = ce.SeriesExpressions[i];

                    FieldSeriesData fsd = new FieldSeriesData()
                    {
                        FieldSeries = fieldSeries,
                    };

                    ChartSeriesData chartSeries = new ChartSeriesData()
                    {
                        Series = new C1.Win.C1Document.FlexChart.Series()
                        {
                            TrendLineCalculator = (fieldSeries as TrendLine)?.TrendLineCalculator,
                            Hyperlink = fieldSeries.Hyperlink.Build(),
                            Text = fieldSeries.Label.Value,
                        },
                    };
                    // A series without label text is named from its first Y expression.
                    if (String.IsNullOrEmpty(chartSeries.Series.Text))
                        chartSeries.Series.Text = GetSeriesTextFromYExpression(fieldSeries.YExpression);
                    // Column layout: [0] holds the first Y expression, [1] holds X (left empty when
                    // there is no X but more Y expressions follow), and the remaining Y expressions
                    // follow.
                    chartSeries.Columns.Add(new SeriesColumn());
                    // Example: an X expression with Y expressions A, B and C gives four columns
                    // ordered A, X, B, C. No X with only A gives one column. No X with A and B
                    // gives A, an empty column, B. The empty column then reaches the chart with
                    // null values.
                    if (seriesExpressions.X != null || seriesExpressions.Y.Length > 1)
                        chartSeries.Columns.Add(new SeriesColumn());
                    for (int j = 1; j < seriesExpressions.Y.Length; j++) // the first Y expression goes to the Series.Y
                        chartSeries.Columns.Add(new SeriesColumn());
                    fieldSeries.CopyTo(chartSeries.Series);

                    fsd.ChartSerieses.Add(chartSeries);
                    data.SeriesData.Add(fsd);
                }

                // Each iteration adds at most one X label and one value to every column that has
                // an expression, so all of them grow in step with the record count.
                while (!dh.EOF())
                {
                    if (ce.DataLabelExpression != null)
                    {
                        object dataLabel;
                        sc.Evaluate(ce.DataLabelExpression.Expression, null, out dataLabel);
                        data.DataSource.Add(GetXLabelValue(sc, dataLabel));
                    }

                    // Process each X/Y expression
                    for (int i = 0; i < FieldSeries.Count; i++)
                    {
                        CompiledExpressions.SeriesExpressionsInfo seriesExpressions = ce.SeriesExpressions[i];
                        // This builder made exactly one chart series per configured series, so
                        // index 0 is always the right one.
                        ChartSeriesData chartSeries = data.SeriesData[dataSeriesOffset + i].ChartSerieses[0];
                        if (seriesExpressions.X != null)
                        {
                            AddSeriesValue(sc, seriesExpressions.X.Expression, chartSeries.Columns[1]);
                        }
                        AddSeriesValue(sc, seriesExpressions.Y[0].Expression, chartSeries.Columns[0]);

                        for (int j = 1; j < seriesExpressions.Y.Length; j++)
                        {
                            // Y[j] lands at Columns[j + 1], after the X column.
                            AddSeriesValue(sc, seriesExpressions.Y[j].Expression, chartSeries.Columns[j + 1]);
                        }
                    }

                    // Without advancing, EOF would never be reached and the loop would not end.
                    dh.MoveNext();
                }
            }
        }

        /// <summary>
        /// Reads the records of the report's current data scope. The walk runs inside a
        /// BookmarkHolder scope on that handler, because Build moves its cursor to the first record
        /// and then past the last one.
        /// </summary>
        private class ParentDataScopeBuilder : DataHandlerBuilder
        {
            public override void Build(FlexChartField field, ChartData data, bool buildChartDataSource)
            {
                DataHandler dh = field.ParentReport.CurrentDataScope.DataHandler;
                using (new BookmarkHolder(dh))
                {
                    Build(field, dh, data, buildChartDataSource);
                }
            }
        }

        /// <summary>
        /// Reads a named, separate data source. BuildChartData creates one such builder per
        /// distinct DataSource, so series sharing a source are read in a single pass.
        /// </summary>
        private class DataSourceBuilder : DataHandlerBuilder
        {
            public DataSource DataSource;

            public override void Build(FlexChartField field, ChartData data, bool buildChartDataSource)
            {
                var report = field.ParentReport;

                // The source is opened before its scope is pushed and closed after the scope is
                // popped. The nested finally blocks keep that order even when an expression
                // throws.
                DataSource.Open(null);
                try
                {
                    DataScope dataScope = new DataHandlerDataScope(
                        DataSource.DataHandler, DataSource, DataSource.Name);
                    // While this scope is on top, field references in the series expressions
                    // resolve against this source's records.
                    report.PushDataScope(dataScope);
                    try
                    {
                        Build(field, dataScope.DataHandler, data, buildChartDataSource);
                    }
                    finally
                    {
                        report.PopDataScope();
                    }
                }
                finally
                {
                    DataSource.Close();
                }
            }
        }

        /// <summary>
        /// Groups the records by the category groups and then the series groups. Each leaf category
        /// adds one X label. Each distinct combination of series-group values becomes one chart
        /// series, and Y expressions are evaluated with the leaf group's data scope pushed.
        /// </summary>
        private class AggregateBuilder : ChartSeriesBuilder
        {
            /// <summary>
            /// Orders the chart series of one configured series by their series-group sort keys,
            /// level by level. Levels with SortEnum.None are skipped. Example: with Region
            /// ascending and Year descending, regions are compared first, and only on a tie are the
            /// years compared in reverse.
            /// </summary>
            private class ChartSeriesesComparer : IComparer<ChartSeriesData>
            {
                public ReportScriptContextBase ScriptContext;
                public int Compare(ChartSeriesData x, ChartSeriesData y)
                {
                    for (int i = 0; i < x.Sorting.Length; i++)
                    {
                        if (x.Sorting[i].Sort == SortEnum.None) continue;
                        int c = ScriptContext.ScriptEngine.Compare(x.Sorting[i].Value, y.Sorting[i].Value);
                        if (c == 0) continue;
                        if (x.Sorting[i].Sort == SortEnum.Descending) c = -c;
                        return c;
                    }
                    return 0;
                }
            }

            /// <summary>
            /// These fields hold the state of one Build call and are read by the recursive
            /// ProcessGroup.
            /// </summary>
            private ChartData _data;
            private FlexChartField _field;
            private DataHandler _baseDataHandler;
            private C1FlexReport _report;
            private ReportScriptContextBase _scriptContext;

            /// <summary>
            /// When the field has its own data source, it is opened and pushed as the scope to
            /// group. Otherwise the current scope is grouped and its cursor position is saved and
            /// restored, since ProcessGroup moves it with SetBookmark.
            /// </summary>
            public override void Build(FlexChartField field, ChartData data, bool buildDataLabels)
            {
                _data = data;
                _field = field;
                _report = _field.ParentReport;

                DataSource dataSource = _field.GetDataSource();
                dataSource?.Open(null);
                try
                {
                    int savedBookmark = -1;
                    if (dataSource != null)
                    {
                        DataScope dataScope = new DataHandlerDataScope(dataSource.DataHandler, dataSource, dataSource.Name);
                        _report.PushDataScope(dataScope);
                    }
                    else
                    {
                        savedBookmark = _report.CurrentDataScope.DataHandler.GetBookmark();
                    }
                    try
                    {
                        _scriptContext = _report.ScriptContext;
                        _baseDataHandler = _report.CurrentDataScope.DataHandler;

                        GroupDefList groupDefs = GetGroupDefList();

                        // initialize aggregation
                        GroupNodeList groups = _baseDataHandler.Group(groupDefs, _scriptContext);

                        if (groups != null && groups.Count > 0)
                        {
                            // Without category groups there is a single X slot with a null label.
                            // Each chart series then gets one point at index 0.
                            if (_field.CategoryGroups.Count <= 0)
                                _data.DataSource.Add(GetXLabelValue(_scriptContext, null));

                            // groupValues and sortInfo are indexed by group level and overwritten
                            // during the depth-first walk. At each leaf they hold the full path of
                            // values from the root.
                            object[] groupValues = new object[groupDefs.Count];
                            ChartSeriesData.SortInfo[] sortInfo = new ChartSeriesData.SortInfo[groupDefs.Count];
                            for (int i = 0; i < groups.Count; i++)
                            {
                                ProcessGroup(0, groups[i], groupValues, sortInfo);
                            }

                            // Sorting happens only after every group is processed and reorders
                            // whole chart series. The points inside each series keep their
                            // category order.
                            ChartSeriesesComparer chartSeriesesComparer = new ChartSeriesesComparer();
                            chartSeriesesComparer.ScriptContext = _scriptContext;
                            foreach (FieldSeriesData chartSerieses in _data.SeriesData)
                                chartSerieses.ChartSerieses.Sort(chartSeriesesComparer);
                        }
                    }
                    finally
                    {
                        if (dataSource != null)
                            _report.PopDataScope();
                        else
                            _report.CurrentDataScope.DataHandler.SetBookmark(savedBookmark);
                    }
                }
                finally
                {
                    dataSource?.Close();
                }
            }

            /// <summary>
            /// Category groups come first and series groups after them, so a level index in
            /// ProcessGroup maps straight to a position in this list. A group without its own sort
            /// expression sorts by its group expression.
            /// </summary>
            private GroupDefList GetGroupDefList()
            {
                GroupDefList groupDefs = new GroupDefList();
                foreach (DataGroup dg in _field.CategoryGroups)
                {
                    groupDefs.Add(new GroupDef()
                    {
                        Source = dg,
                        GroupName = dg.Name,
                        Expression = dg.GroupExpression,

                        Sorting = dg.Sort,
                        SortExpression = String.IsNullOrEmpty(dg.SortExpression) ? dg.GroupExpression : dg.SortExpression,

                        FilterExpression = dg.FilterExpression,
                        FilterOutValue = dg.FilterOutName,
                    });
                }
                foreach (DataGroup dg in _field.SeriesGroups)
                {
                    groupDefs.Add(new GroupDef()
                    {
                        Source = dg,
                        GroupName = dg.Name,
                        Expression = dg.GroupExpression,

                        Sorting = dg.Sort,
                        SortExpression = String.IsNullOrEmpty(dg.SortExpression) ? dg.GroupExpression : dg.SortExpression,

                        FilterExpression = dg.FilterExpression,
                        FilterOutValue = dg.FilterOutName,
                    });
                }
                return groupDefs;
            }

            /// <summary>
            /// Finds the chart series whose stored series-group values equal groupValues from index
            /// on. A series with no series groups has an empty Values array and matches the first
            /// entry, so such a configured series gets a single chart series.
            /// </summary>
            private ChartSeriesData FindChartSeries(List<ChartSeriesData> chartSerieses,
                object[] groupValues, int index)
            {
                foreach (var chartSeries in chartSerieses)
                {
                    int j;
                    for (j = 0; j < chartSeries.Values.Length; j++)
                    {
                        if (!Utils.AreObjectsEqual(chartSeries.Values[j], groupValues[index + j]))
                            break;
                    }
                    if (j >= chartSeries.Values.Length)
                        return chartSeries;
                }
                return null;
            }

            /// <summary>
            /// Visits one group node at a level. It records the node's value and sort key for that
            /// level, adds an X label at the last category level, and adds points at the last level
            /// overall. At any other level it recurses into the children.
            /// </summary>
            private void ProcessGroup(int groupIndex, GroupNode groupNode, object[] groupValues, ChartSeriesData.SortInfo[] sortInfo)
            {
                DataGroup dataGroup;
                // Levels map as in GetGroupDefList. With 2 category groups and 1 series group,
                // levels 0 and 1 are category groups and level 2 is the series group.
                if (groupIndex < _field.CategoryGroups.Count)
                    dataGroup = _field.CategoryGroups[groupIndex];
                else
                    dataGroup = _field.SeriesGroups[groupIndex - _field.CategoryGroups.Count];

                // Pushing the group scope lets expressions see this group. Scopes stack as the
                // recursion descends, and each one is popped in the finally block even if
                // evaluation throws.
                DataScope dataScope = new GroupDataScope(dataGroup, dataGroup.Name, groupNode, _baseDataHandler);
                _scriptContext.PushDataScope(dataScope);
                try
                {
                    groupValues[groupIndex] = groupNode.Value;
                    sortInfo[groupIndex] = new ChartSeriesData.SortInfo()
                    {
                        Value = groupNode.SortExpressionValue,
                        Sort = dataGroup.Sort,
                    };

                    // This runs once per leaf category and before any points of that category are
                    // added. As a result, DataSource.Count - 1 is the index of the current
                    // category during point adding.
                    if (groupIndex == _field.CategoryGroups.Count - 1) // last category group
                    {
                        if (String.IsNullOrEmpty(_field.XLabelExpression))
                        {
                            // Example: category values 2021 and "Q1" give the label "2021 - Q1"
                            // when their texts print that way.
                            string categoryLabel = _scriptContext.ValueToString(groupValues[0]);
                            for (int i = 1; i < _field.CategoryGroups.Count; i++)
                                categoryLabel += c_CategoryLabelsDelimiter + _scriptContext.ValueToString(groupValues[i]);
                            _data.DataSource.Add(GetXLabelValue(_scriptContext, categoryLabel));
                        }
                        else
                        {
                            // Moving the cursor to the group's first record makes plain field
                            // references in XLabelExpression read that record.
                            _baseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
                            object xLabel;
                            _scriptContext.Evaluate(_field.XLabelExpression, String.Empty, out xLabel);
                            _data.DataSource.Add(GetXLabelValue(_scriptContext, _scriptContext.ValueToString(xLabel)));
                        }
                    }
                    // When there are no series groups, this is the same node as the last category
                    // level. The X label was then already added above, which the padding below
                    // relies on.
                    if (groupIndex == _field.CategoryGroups.Count + _field.SeriesGroups.Count - 1) // last series group
                    {
                        _baseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
                        for (int i = 0; i < FieldSeries.Count; i++)
                        {
                            FlexChart.Series fcs = FieldSeries[i];

                            // The entry for a configured series is created the first time any leaf
                            // reaches it and reused for all later leaves.
                            FieldSeriesData fsd = _data.SeriesData.Find(item => item.FieldSeries == fcs);
                            if (fsd == null)
                            {
                                fsd = new FieldSeriesData() { FieldSeries = fcs, };
                                _data.SeriesData.Add(fsd);
                            }

                            fcs.ResetState();
                            string seriesLabel = fcs.Label.Value;

                            ChartSeriesData chartSeries = FindChartSeries(fsd.ChartSerieses,
                                groupValues, _field.CategoryGroups.Count);
                            if (chartSeries == null)
                            {
                                chartSeries = new ChartSeriesData();
                                // Copies the series-group part of the current path as the identity
                                // and sort keys of the new chart series.
                                var epoints = new object[_field.SeriesGroups.Count];
                                var epointsSort = new ChartSeriesData.SortInfo[_field.SeriesGroups.Count];
                                for (int j = 0; j < epoints.Length; j++)
                                {
                                    epoints[j] = groupValues[j + _field.CategoryGroups.Count];
                                    epointsSort[j] = sortInfo[j + _field.CategoryGroups.Count];
                                }
                                chartSeries.Values = epoints;
                                chartSeries.Sorting = epointsSort;
                                chartSeries.Series = new C1.Win.C1Document.FlexChart.Series()
                                {
                                    TrendLineCalculator = (fcs as TrendLine)?.TrendLineCalculator
                                };
                                // Label fallback order: the series' own label, then the joined
                                // series-group values, then a name taken from the first Y
                                // expression.
                                if (String.IsNullOrEmpty(seriesLabel))
                                {
                                    if (_field.SeriesGroups.Count > 0)
                                    {
                                        seriesLabel = _scriptContext.ValueToString(groupValues[_field.CategoryGroups.Count]);
                                        for (int j = _field.CategoryGroups.Count + 1; j < groupValues.Length; j++)
                                            seriesLabel += c_SeriesLabelsDelimiter + _scriptContext.ValueToString(groupValues[j]);
                                    }
                                    if (String.IsNullOrEmpty(seriesLabel))
                                        seriesLabel = GetSeriesTextFromYExpression(fcs.YExpression);
                                }
                                chartSeries.Series.Hyperlink = fcs.Hyperlink.Build();
                                fcs.CopyTo(chartSeries.Series);
                                chartSeries.Series.Text = seriesLabel;
                                // Columns are Y[0] at 0, a column typed Numeric at 1 that this
                                // builder never fills, and Y[j] at j + 1. That gives
                                // YExpressions.Length + 1 columns, matching the layout of the
                                // record-walking builders.
                                chartSeries.Columns.Add(new SeriesColumn());
                                chartSeries.Columns.Add(new SeriesColumn() { DataType = C1.Chart.DataType.Numeric });
                                for (int j = 1; j < fcs.YExpressions.Length; j++)
                                    chartSeries.Columns.Add(new SeriesColumn());
                                fsd.ChartSerieses.Add(chartSeries);
                            }

                            // Pads with NaN for categories where this chart series had no group.
                            // Example: with categories A, B and C, a series first seen under C
                            // finds DataSource.Count = 3, so it gets two NaN values before its
                            // value at index 2.
                            while (chartSeries.Columns[0].Values.Count < _data.DataSource.Count - 1)
                            {
                                chartSeries.Columns[0].Values.Add(double.NaN);
                                for (int j = 1; j < fcs.YExpressions.Length; j++)
                                    chartSeries.Columns[j+1].Values.Add(double.NaN);
                            }

                            AddSeriesValue(_scriptContext, fcs.YExpressions[0], chartSeries.Columns[0]);
                            for (int j = 1; j < fcs.YExpressions.Length; j++)
                                AddSeriesValue(_scriptContext, fcs.YExpressions[j], chartSeries.Columns[j + 1]);
                        }
                    }
                    else
                    {
                        // Not the last level, so the same arrays are passed down and each child
                        // overwrites the deeper slots.
                        GroupNodeList childGroups = groupNode.List;
                        for (int i = 0; i < childGroups.Count; i++)
                        {
                            ProcessGroup(groupIndex + 1, childGroups[i], groupValues, sortInfo);
                        }
                    }
                }
                finally
                {
                    _scriptContext.PopDataScope();
                }
            }
        }

        /// <summary>
        /// Maps each stored property name to a writer and a reader. Writers skip values that are
        /// empty or equal to their default, so only changed settings are stored.
        /// </summary>
        internal class PropsTable<T> : FlexChartFieldBase.PropsTable<FlexChartField> where T : FlexChartField
        {
            private const string c_CategoryGroups = "CategoryGroups";
            private const string c_SeriesGroups = "SeriesGroups";
            private const string c_Series = "Series";
            private const string c_XLabelExpression = "XLabelExpression";
            private const string c_AxisX = "AxisX";
            private const string c_AxisY = "AxisY";
            private const string c_DataLabel = "DataLabel";
            private const string c_Options = "Options";
            private const string c_PlotMargin = "PlotMargin";
            private const string c_Rotated = "Rotated";
            private const string c_Stacking = "Stacking";
            private const string c_ChartType = "ChartType";

            public PropsTable()
            {
                // Collections are read into the existing owned collection objects rather than
                // replacing them.
                RegisterProp(c_CategoryGroups,
                    (w, o) => {
                        if (o.ShouldSerializeCategoryGroups())
                            w.WriteCollection(c_CategoryGroups, o._categoryGroups);
                    },
                    (r, o) => {
                        r.ReadCollection(o._categoryGroups);
                    });
                RegisterProp(c_SeriesGroups,
                    (w, o) => {
                        if (o.ShouldSerializeSeriesGroups())
                            w.WriteCollection(c_SeriesGroups, o._seriesGroups);
                    },
                    (r, o) => {
                        r.ReadCollection(o._seriesGroups);
                    });
                RegisterProp(c_Series,
                    (w, o) => {
                        if (o.ShouldSerializeSeries())
                            w.WriteCollection(c_Series, o._series);
                    },
                    (r, o) => {
                        r.ReadCollection(o._series);
                    });
                RegisterProp(c_XLabelExpression,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_XLabelExpression, o._xLabelExpression),
                    (r, o) => o._xLabelExpression = r.ReadString());
                RegisterProp(c_AxisX,
                    (w, o) => {
                        if (o.ShouldSerializeAxisX())
                            w.WriteObject(c_AxisX, o._axisX);
                    },
                    (r, o) => r.ReadObject(o._axisX));
                RegisterProp(c_AxisY,
                    (w, o) => {
                        if (o.ShouldSerializeAxisY())
                            w.WriteObject(c_AxisY, o._axisY);
                    },
                    (r, o) => r.ReadObject(o._axisY));
                RegisterProp(c_DataLabel,
                    (w, o) => {
                        if (o.ShouldSerializeDataLabel())
                            w.WriteObject(c_DataLabel, o._dataLabel);
                    },
                    (r, o) => r.ReadObject(o._dataLabel));
                RegisterProp(c_Options,
                    (w, o) => {
                        if (o.ShouldSerializeOptions())
                            w.WriteObject(c_Options, o._options);
                    },
                    (r, o) => r.ReadObject(o._options));
                // The margin is written only when it differs from c_DefPlotMargin.
                RegisterProp(c_PlotMargin,
                    (w, o) => w.WriteThickness(c_PlotMargin, o._plotMargin, c_DefPlotMargin),
                    (r, o) => o._plotMargin = r.ReadThickness());
                RegisterProp(c_Rotated,
                    (w, o) => w.WriteBool(c_Rotated, o._rotated, c_DefRotated),
                    (r, o) => o._rotated = r.ReadBool());
                RegisterProp(c_Stacking,
                    (w, o) => w.WriteEnum(c_Stacking, o._stacking, c_DefStacking),
                    (r, o) => o._stacking = r.ReadEnum<C1.Chart.Stacking>());
                RegisterProp(c_ChartType,
                    (w, o) => w.WriteEnum(c_ChartType, o._chartType, c_DefChartType),
                    (r, o) => o._chartType = r.ReadEnum<C1.Chart.ChartType>());
            }
        }

        private static readonly C1.Win.Interop.Thickness c_DefPlotMargin = new C1.Win.Interop.Thickness(); // 0.0 for all
        /// <summary>
        /// One static table is shared by all instances and returned by GetPropsTable.
        /// </summary>
        private static readonly PropsTable<FlexChartField> s_PropsTable = new PropsTable<FlexChartField>();

        // Data
        private DataGroupCollection _categoryGroups;
        private DataGroupCollection _seriesGroups;
        private SeriesCollection _series;

        // Chart
        private string _xLabelExpression;
        private FlexChart.Axis _axisX;
        private FlexChart.Axis _axisY;
        private FlexChart.DataLabel _dataLabel;
        private FlexChart.ChartOptions _options;

        private C1.Win.Interop.Thickness _plotMargin;
        private bool _rotated;
        private C1.Chart.Stacking _stacking;
        private C1.Chart.ChartType _chartType;

        #region Constructors

        /// <summary>
        /// The collections and chart parts are created with this field as their owner and are never
        /// replaced afterwards. Reading and AssignFrom fill them in place.
        /// </summary>
        public FlexChartField()
        {
            _categoryGroups = new DataGroupCollection() { Owner = this };
            _seriesGroups = new DataGroupCollection() { Owner = this };
            _series = new SeriesCollection() { Owner = this };

            _axisX = new FlexChart.AxisX(this);
            _axisY = new FlexChart.AxisY(this);
            _dataLabel = new FlexChart.DataLabel(this);
            _options = new FlexChart.ChartOptions(this);

            _plotMargin = c_DefPlotMargin;
        }

        #endregion

        #region Serialization helpers

        [DoNotObfuscate]
        internal bool ShouldSerializeXLabelExpression() { return !string.IsNullOrEmpty(_xLabelExpression); }
        [DoNotObfuscate]
        internal void ResetXLabelExpression() { _xLabelExpression = null; }

        [DoNotObfuscate]
        internal bool ShouldSerializeCategoryGroups() { return _categoryGroups.Count > 0; }
        [DoNotObfuscate]
        internal bool ShouldSerializeSeriesGroups() { return _seriesGroups.Count > 0; }
        [DoNotObfuscate]
        internal bool ShouldSerializeSeries() { return _series.Count > 0; }

        [DoNotObfuscate]
        internal bool ShouldSerializeAxisX() { return _axisX.ShouldSerialize(); }
        [DoNotObfuscate]
        internal void ResetAxisX() { _axisX.Reset(); }
        [DoNotObfuscate]
        internal bool ShouldSerializeAxisY() { return _axisY.ShouldSerialize(); }
        [DoNotObfuscate]
        internal void ResetAxisY() { _axisY.Reset(); }
        [DoNotObfuscate]
        internal bool ShouldSerializeDataLabel() { return _dataLabel.ShouldSerialize(); }
        [DoNotObfuscate]
        internal void ResetDataLabel() { _dataLabel.Reset(); }
        [DoNotObfuscate]
        internal bool ShouldSerializeOptions() { return _options.ShouldSerialize(); }
        [DoNotObfuscate]
        internal void ResetOptions() { _options.Reset(); }

        [DoNotObfuscate]
        internal bool ShouldSerializePlotMargin() { return _plotMargin != c_DefPlotMargin; }
        [DoNotObfuscate]
        internal void ResetPlotMargin() { _plotMargin = c_DefPlotMargin; }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region Interface to C1FlexReport

        /// <summary>
        /// Passes the after-render notice on to every configured series.
        /// </summary>
        internal override void AfterRender()
        {
            base.AfterRender();

            foreach (var fieldSeries in _series)
                fieldSeries.AfterRender();
        }

        /// <summary>
        /// Resets the state of the field and of each configured series.
        /// </summary>
        internal override void ResetState()
        {
            base.ResetState();

            foreach (var fieldSeries in _series)
                fieldSeries.ResetState();
        }

        #endregion ResetState

        #region Derived from ReportObject

        protected internal override ReportObject CreateSame()
        {
            return new FlexChartField();
        }

        /// <summary>
        /// The base properties are always copied. Chart data is copied only when the source is a
        /// FlexChartField. Collections and chart parts are filled through their own AssignFrom, so
        /// this field keeps its own owned instances.
        /// </summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            FlexChartField flexChartField = source as FlexChartField;
            if (flexChartField == null)
                return;
            _categoryGroups.AssignFrom(flexChartField._categoryGroups);
            _seriesGroups.AssignFrom(flexChartField.SeriesGroups);
            _series.AssignFrom(flexChartField._series);
            _xLabelExpression = flexChartField._xLabelExpression;
            _axisX.AssignFrom(flexChartField._axisX);
            _axisY.AssignFrom(flexChartField._axisY);
            _dataLabel.AssignFrom(flexChartField._dataLabel);
            _options.AssignFrom(flexChartField._options);
            _plotMargin = flexChartField._plotMargin;
            _rotated = flexChartField._rotated;
            _stacking = flexChartField._stacking;
            _chartType = flexChartField._chartType;
        }

        #endregion

        #region Public interface

        // Data
        [C1Category("Data")]
        [C1Description("FlexChartField.CategoryGroups", "The collection of category groups which provide labels for X-Axis.")]
        public DataGroupCollection CategoryGroups { get { return _categoryGroups; } }

        [C1Category("Data")]
        [C1Description("FlexChartField.SeriesGroups", "The collection of optional series group for extra levels of data.")]
        public DataGroupCollection SeriesGroups { get { return _seriesGroups; } }

        [C1Category("Data")]
        [C1Description("FlexChartField.Series", "The collection of series.")]
        public SeriesCollection Series { get { return _series; } }

        // Axes
        [C1Category("Data")]
        [C1Description("FlexChartField.XLabelExpression", "Specifies an expression used to generate labes on X axis.")]
        public string XLabelExpression
        {
            get { return _xLabelExpression; }
            set
            {
                // Change notification fires only on a real change. The other setters follow the
                // same rule.
                if (_xLabelExpression == value) return;
                _xLabelExpression = value;
                OnPropertyChanged();
            }
        }

        [C1Category("Chart")]
        [C1Description("FlexChartField.AxisX", "Specifies the chart x-axis.")]
        public FlexChart.Axis AxisX { get { return _axisX; } }

        [C1Category("Chart")]
        [C1Description("FlexChartField.AxisY", "Specifies the chart y-axis.")]
        public FlexChart.Axis AxisY { get { return _axisY; } }

        // Data Labels
        [C1Category("Chart")]
        [C1Description("FlexChartField.DataLabel", "Specifies the chart data label.")]
        public FlexChart.DataLabel DataLabel { get { return _dataLabel; } }

        // Options
        [C1Category("Chart")]
        [C1Description("FlexChartField.Options", "Specifies various chart options.")]
        public FlexChart.ChartOptions Options { get { return _options; } }

        // Miscelllaneous
        [C1Category("Chart")]
        [C1Description("FlexChartField.PlotMargin", "Specifies the plot area margin.")]
        public C1.Win.Interop.Thickness PlotMargin
        {
            get { return _plotMargin; }
            set
            {
                if (_plotMargin == value) return;
                _plotMargin = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefRotated)]
        [C1Category("Chart")]
        [C1Description("FlexChartField.Rotated", "Specifies a value indicating whether to flip the axes so that X is vertical and Y is horizontal.")]
        public bool Rotated
        {
            get { return _rotated; }
            set
            {
                if (_rotated == value) return;
                _rotated = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefStacking)]
        [C1Category("Chart")]
        [C1Description("FlexChartField.Stacking", "Specifies the data stacking.")]
        public virtual C1.Chart.Stacking Stacking
        {
            get { return _stacking; }
            set
            {
                if (_stacking == value) return;
                _stacking = value;
                OnPropertyChanged();
            }
        }

        [DefaultValue(c_DefChartType)]
        [C1Category("Chart")]
        [C1Description("FlexChartField.ChartType", "Specifies the chart type.")]
        public C1.Chart.ChartType ChartType
        {
            get { return _chartType; }
            set
            {
                if (_chartType == value) return;
                _chartType = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Creates the list on first use and keeps one builder per DataSource, matched by ==, then
        /// adds the series to that builder.
        /// </summary>
        private void AddDataSourceBuilder(ref List<DataSourceBuilder> dataSourceBuilders,
            DataSource dataSource, FlexChart.Series fieldSeries)
        {
            if (dataSourceBuilders == null)
                dataSourceBuilders = new List<DataSourceBuilder>();
            var dataSourceBuilder = dataSourceBuilders.Find(item => item.DataSource == dataSource);
            if (dataSourceBuilder == null)
            {
                dataSourceBuilder = new DataSourceBuilder() { DataSource = dataSource };
                dataSourceBuilders.Add(dataSourceBuilder);
            }
            dataSourceBuilder.FieldSeries.Add(fieldSeries);
        }

        /// <summary>
        /// Picks a builder for each series, then runs them in a fixed order into one ChartData.
        /// Only one builder adds the X labels: the aggregate builder if there is one, otherwise the
        /// parent-scope builder, otherwise the first data-source builder.
        /// </summary>
        private ChartData BuildChartData()
        {
            AggregateBuilder aggregateBuilder = null;
            ParentDataScopeBuilder parentScopeBuilder = null;
            List<DataSourceBuilder> dataSourceBuilders = null;

            bool hasGroups = _categoryGroups.Count > 0 || _seriesGroups.Count > 0;
            foreach (var fieldSeries in _series)
            {
                // Every series must have Y expressions. Otherwise the whole build fails with a
                // message naming the series.
                if (!fieldSeries.HasYExpressions)
                    throw new Exception(string.Format(Strings.FlexChartSeriesYExpressionsNotSpecified, fieldSeries.Name));
                // A series is read record by record when the field has no groups, or when the
                // series names a data source or has an X expression. Otherwise it is aggregated by
                // the groups. Example: with category groups set, a series with only a Y expression
                // is aggregated, while one with an X expression is read record by record.
                if (!hasGroups || !string.IsNullOrEmpty(fieldSeries.DataSourceName) || !string.IsNullOrEmpty(fieldSeries.XExpression))
                {
                    if (!string.IsNullOrEmpty(fieldSeries.DataSourceName))
                    {
                        // A named source must exist in the report. A missing one throws with both
                        // the source name and the series name.
                        DataSource dataSource = ParentReport.DataSources.FindByName(fieldSeries.DataSourceName);
                        if (dataSource == null)
                            throw new Exception(string.Format(Strings.FlexChartSeriesDataSourceNotFound, fieldSeries.DataSourceName, fieldSeries.Name));
                        AddDataSourceBuilder(ref dataSourceBuilders, dataSource, fieldSeries);
                    }
                    else
                    {
                        // Without a named source, the field's own data source is used if it has
                        // one. Otherwise the report's current data scope is used.
                        DataSource dataSource = GetDataSource();
                        if (dataSource != null)
                            AddDataSourceBuilder(ref dataSourceBuilders, dataSource, fieldSeries);
                        else
                        {
                            if (parentScopeBuilder == null)
                                parentScopeBuilder = new ParentDataScopeBuilder();
                            parentScopeBuilder.FieldSeries.Add(fieldSeries);
                        }
                    }
                }
                else
                {
                    if (aggregateBuilder == null)
                        aggregateBuilder = new AggregateBuilder();
                    aggregateBuilder.FieldSeries.Add(fieldSeries);
                }
            }
            ChartData data = new ChartData();
            aggregateBuilder?.Build(this, data, true);
            parentScopeBuilder?.Build(this, data, aggregateBuilder == null);
            if (dataSourceBuilders != null)
            {
                // Only the first data-source builder may add X labels, and only when no aggregate
                // or parent-scope builder exists.
                bool buildChartDataSource = aggregateBuilder == null && parentScopeBuilder == null;
                foreach (var dataSourceBuilder in dataSourceBuilders)
                {
                    dataSourceBuilder.Build(this, data, buildChartDataSource);
                    buildChartDataSource = false;
                }
            }
            return data;
        }

        /// <summary>
        /// Copies axes, options, data labels, margin, stacking, rotation and chart type onto the
        /// target. The target must be a C1Document FlexChart Chart, otherwise the cast throws.
        /// </summary>
        internal override void BuildChartVisualProps(C1.Win.C1Document.FlexChart.ChartBase dst)
        {
            base.BuildChartVisualProps(dst);

            C1.Win.C1Document.FlexChart.Chart flexChart = (C1.Win.C1Document.FlexChart.Chart)dst;

            // Axes
            _axisX.CopyTo(flexChart.AxisX);
            _axisY.CopyTo(flexChart.AxisY);

            _options.CopyTo(flexChart.Options);
            _dataLabel.CopyTo(flexChart.DataLabel);

            flexChart.PlotMargin = _plotMargin;
            flexChart.Stacking = _stacking;
            flexChart.Rotated = _rotated;
            flexChart.ChartType = _chartType;
        }

        /// <summary>
        /// Turns the built ChartData into a document chart: the X labels become XItems, and each
        /// chart series gets one document column per SeriesColumn.
        /// </summary>
        protected override C1.Win.C1Document.FlexChart.ChartBase BuildFlexChart()
        {
            ChartData data = BuildChartData();

            C1.Win.C1Document.FlexChart.Chart fc = new C1.Win.C1Document.FlexChart.Chart();
            fc.XItems = data.DataSource;
            fc.Series.Clear();
            foreach (var fieldSeries in _series)
            {
                // Chart series are added in the order of the configured series collection, not in
                // builder order. The lookup returns null when the aggregate builder found no
                // groups, and that series then adds nothing.
                FieldSeriesData chartSeriesData = data.SeriesData.Find(item => item.FieldSeries == fieldSeries);
                if (chartSeriesData != null)
                {
                    foreach (var chartSeries in chartSeriesData.ChartSerieses)
                    {
                        fc.Series.Add(chartSeries.Series);
                        foreach (var seriesColumn in chartSeries.Columns)
                        {
                            var column = new C1.Win.C1Document.FlexChart.SeriesColumn();
                            // A column that never got a typed value is given Numeric.
                            column.DataType = seriesColumn.DataType.HasValue ? seriesColumn.DataType.Value : C1.Chart.DataType.Numeric;
                            // An empty column is passed as null rather than as an empty array.
                            column.Values = seriesColumn.Values.Count > 0 ? seriesColumn.Values.ToArray() : null;
                            chartSeries.Series.Columns.Add(column);
                        }
                    }
                }
            }

            BuildChartVisualProps(fc);
            return fc;
        }

        #endregion Internal methods
    }
}
