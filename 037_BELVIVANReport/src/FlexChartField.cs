/*
 * Turns a report chart field's settings (category groups, series groups, series definitions, axes,
 * data label, options and layout values) into a document chart at render time, and saves and loads
 * those settings through a property table. BuildChartData assigns each series to one of three
 * builder kinds: an aggregate builder that groups records by the category and series groups, one
 * builder per data source, and a builder over the report's current data scope. All builders append
 * to one shared ChartData. Its DataSource list holds the X labels, and its SeriesData holds value
 * columns per series; at most one builder writes X labels. BuildFlexChart then copies those
 * columns into document series in the field's own series order and applies the visual properties.
 * Scopes pushed and data sources opened during a build are popped and closed in finally blocks.
 */
using BELVIVAN.Document;
using BELVIVAN.Document.FlexChart;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.ScriptEngine;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using SmartAssembly.Attributes;
using ChartSeries = BELVIVAN.Report.Chart.Series;

namespace BELVIVAN.Report
{
    /// <summary>
    ///	Represents a chart field in a page layout.
    /// </summary>
    public class FlexChartField : FlexChartFieldBase
    {
        #region Visible interface

        //------------------------------------------------------------
        public BELVIVAN.Report.Chart.DataGroupCollection CategoryGroups
        {
            // The collection is created once in the constructor and there is no setter, so its
            // contents are edited in place.
            get { return _categoryGroups; }
        }

        /// <summary>
        /// Lets the property table writer and System.ComponentModel designers, which find
        /// ShouldSerialize methods by name, skip the collection when it holds no groups.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal bool ShouldSerializeCategoryGroups()
        {
            return _categoryGroups.Count > 0;
        }

        //------------------------------------------------------------
        public BELVIVAN.Report.Chart.DataGroupCollection SeriesGroups
        {
            get { return _seriesGroups; }
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal bool ShouldSerializeSeriesGroups()
        {
            return _seriesGroups.Count > 0;
        }

        //------------------------------------------------------------
        public BELVIVAN.Report.Chart.SeriesCollection Series
        {
            get { return _series; }
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal bool ShouldSerializeSeries()
        {
            return _series.Count > 0;
        }

        //------------------------------------------------------------
        public string XLabelExpression
        {
            get { return _xLabelExpression; }
            // OnPropertyChanged is raised only on a real change. In the aggregate build this
            // expression is evaluated at each category path's first record. In a record-by-record
            // build it is evaluated once per record.
            set
            {
                if (_xLabelExpression != value)
                {
                    _xLabelExpression = value;
                    OnPropertyChanged();
                }
            }
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal bool ShouldSerializeXLabelExpression()
        {
            // Null and empty both count as unset, which matches WriteIfNotNullOrEmpty in the
            // property table.
            return !string.IsNullOrEmpty(_xLabelExpression);
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal void ResetXLabelExpression()
        {
            _xLabelExpression = null;
        }

        //------------------------------------------------------------
        public BELVIVAN.Report.Chart.Axis AxisX
        {
            get { return _axisX; }
        }

        /// <summary>
        /// AxisX, AxisY, DataLabel and Options are fixed child objects. Their ShouldSerialize and
        /// Reset methods pass straight through to the child, and Reset works on the same instance
        /// instead of replacing it.
        /// </summary>
        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal bool ShouldSerializeAxisX()
        {
            return _axisX.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal void ResetAxisX()
        {
            _axisX.Reset();
        }

        //------------------------------------------------------------
        public BELVIVAN.Report.Chart.Axis AxisY
        {
            get { return _axisY; }
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal bool ShouldSerializeAxisY()
        {
            return _axisY.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal void ResetAxisY()
        {
            _axisY.Reset();
        }

        //------------------------------------------------------------
        public BELVIVAN.Report.Chart.DataLabel DataLabel
        {
            get { return _dataLabel; }
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal bool ShouldSerializeDataLabel()
        {
            return _dataLabel.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal void ResetDataLabel()
        {
            _dataLabel.Reset();
        }

        //------------------------------------------------------------
        public BELVIVAN.Report.Chart.ChartOptions Options
        {
            get { return _options; }
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal bool ShouldSerializeOptions()
        {
            return _options.ShouldSerialize();
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal void ResetOptions()
        {
            _options.Reset();
        }

        //------------------------------------------------------------
        public Thickness PlotMargin
        {
            get { return _plotMargin; }
            // Thickness is compared by value, so assigning an equal margin raises no change.
            set
            {
                if (_plotMargin != value)
                {
                    _plotMargin = value;
                    OnPropertyChanged();
                }
            }
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal bool ShouldSerializePlotMargin()
        {
            // Compared with the shared default margin, the same default the PlotMargin writer in
            // the property table uses.
            return _plotMargin != c_DefPlotMargin;
        }

        [DoNotObfuscate]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal void ResetPlotMargin()
        {
            _plotMargin = c_DefPlotMargin;
        }

        //------------------------------------------------------------
        [DefaultValue(c_DefRotated)]
        public bool Rotated
        {
            get { return _rotated; }
            set
            {
                if (_rotated != value)
                {
                    _rotated = value;
                    OnPropertyChanged();
                }
            }
        }

        //------------------------------------------------------------
        [DefaultValue(c_DefStacking)]
        public virtual C1.Chart.Stacking Stacking
        {
            // c_DefStacking serves both the [DefaultValue] attribute and the WriteEnum default in
            // the property table; ChartType does the same with c_DefChartType.
            get { return _stacking; }
            set
            {
                if (_stacking != value)
                {
                    _stacking = value;
                    OnPropertyChanged();
                }
            }
        }

        //------------------------------------------------------------
        [DefaultValue(c_DefChartType)]
        public C1.Chart.ChartType ChartType
        {
            get { return _chartType; }
            set
            {
                if (_chartType != value)
                {
                    _chartType = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Hidden interface

        protected internal override ReportObject CreateSame()
        {
            // The constructor sets up every child object, so AssignFrom can copy straight into the
            // new instance.
            return new FlexChartField();
        }

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            // Base state has already been copied; if source is not a FlexChartField, the
            // chart-specific state is left as it was.
            FlexChartField src = source as FlexChartField;
            if (src == null)
                return;

            // Child collections and objects are filled through their own AssignFrom, and the
            // references are not replaced, so each field keeps the child instances its constructor
            // created.
            _categoryGroups.AssignFrom(src._categoryGroups);
            _seriesGroups.AssignFrom(src.SeriesGroups);
            _series.AssignFrom(src._series);
            _xLabelExpression = src._xLabelExpression;
            _axisX.AssignFrom(src._axisX);
            _axisY.AssignFrom(src._axisY);
            _dataLabel.AssignFrom(src._dataLabel);
            _options.AssignFrom(src._options);
            _plotMargin = src._plotMargin;
            _rotated = src._rotated;
            _stacking = src._stacking;
            _chartType = src._chartType;
        }

        /// <summary>
        /// Joins several group values into one caption. For example, category values 2020 and Q1
        /// become "2020 - Q1"; the category delimiter below works the same way.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal const string c_SeriesLabelsDelimiter = " - ";
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal const string c_CategoryLabelsDelimiter = " - ";

        /// <summary>
        /// Result of one build. DataSource is the X label list shared by all series, and SeriesData
        /// has one entry per field series that some builder processed.
        /// </summary>
        class ChartData
        {
            public List<object> DataSource = new List<object>();
            public List<FieldSeriesData> SeriesData = new List<FieldSeriesData>();
        }

        /// <summary>
        /// One value column of a chart series. Every value is stored as a double, and DataType is
        /// fixed by the first date or number added; it stays null if none arrives.
        /// </summary>
        class SeriesColumn
        {
            public C1.Chart.DataType? DataType;
            public List<double> Values = new List<double>();
        }

        /// <summary>
        /// Links a series definition to the chart series it produced. A record-by-record build
        /// makes exactly one; the aggregate build makes one per distinct combination of
        /// series-group values.
        /// </summary>
        class FieldSeriesData
        {
            public ChartSeries FieldSeries;
            public List<ChartSeriesData> ChartSerieses = new List<ChartSeriesData>();
        }

        /// <summary>
        /// Values and Sorting are set only by the aggregate build and hold, per series group, the
        /// group value and its sort key. Columns follow the order Y0, X, Y1, Y2 and so on.
        /// </summary>
        class ChartSeriesData
        {
            public BELVIVAN.Document.FlexChart.Series Series;
            public object[] Values;
            public SortInfo[] Sorting;
            public List<SeriesColumn> Columns = new List<SeriesColumn>();

            /// <summary>
            /// Sort key for one series group: the direction taken from the group and the node's
            /// sort-expression value.
            /// </summary>
            public class SortInfo
            {
                public SortEnum Sort;
                public object Value;
            }
        }


        /// <summary>
        /// Base for the three builders. It holds the series assigned to it in FieldSeries, plus
        /// helpers that turn evaluated values into labels and column entries. The builders shown
        /// only append to the ChartData they are given, so several builders can fill the same
        /// result in turn.
        /// </summary>
        abstract class ChartSeriesBuilder
        {
            //----------------------------------------------------
            protected class CompiledExpressions
            {
                /// <summary>
                /// Parses every expression a record pass needs once, before the record loop starts.
                /// DataLabelExpression is whatever label expression the caller passes: the field's
                /// XLabelExpression, or null to skip labels.
                /// </summary>
                public ExpressionInfo DataLabelExpression;

                public class SeriesExpressionsInfo
                {
                    public ExpressionInfo X;
                    public ExpressionInfo[] Y;
                }

                /// <summary>
                /// Indexed in parallel with the FieldSeries list passed to the constructor, so
                /// SeriesExpressions[i] belongs to FieldSeries[i].
                /// </summary>
                public List<SeriesExpressionsInfo> SeriesExpressions = new List<SeriesExpressionsInfo>();

                public CompiledExpressions(ReportScriptContext sc, List<ChartSeries> FieldSeries, string dataLabelExpression)
                {
                    // An empty label expression is not parsed and leaves DataLabelExpression null,
                    // which turns off label collection later. A non-empty one that Parse rejects
                    // by returning null stops the build with an exception.
                    if (!string.IsNullOrEmpty(dataLabelExpression))
                    {
                        DataLabelExpression = sc.Parse(dataLabelExpression);
                        if (DataLabelExpression == null)
                            throw new Exception(string.Format(Strings.FlexChartFieldInvalidDataLabelExpression, dataLabelExpression));
                    }

                    for (int i = 0; i < FieldSeries.Count; i++)
                    {
                        ChartSeries fieldSeries = FieldSeries[i];

                        ExpressionInfo xExpression = null;
                        // X is optional. An empty XExpression leaves X null, which later drops the
                        // X column or leaves it empty.
                        if (!string.IsNullOrEmpty(fieldSeries.XExpression))
                        {
                            xExpression = sc.Parse(fieldSeries.XExpression);
                            if (xExpression == null)
                                throw new Exception(string.Format(Strings.FlexChartFieldInvalidSeriesXExpression, fieldSeries.XExpression, fieldSeries.Name));
                        }

                        // Every Y entry is handed to Parse as is, unlike X. Any null result aborts
                        // with the expression, its index and the series name in the message.
                        ExpressionInfo[] yExpressions = new ExpressionInfo[fieldSeries.YExpressions.Length];
                        for (int j = 0; j < yExpressions.Length; j++)
                        {
                            yExpressions[j] = sc.Parse(fieldSeries.YExpressions[j]);
                            if (yExpressions[j] == null)
                                throw new Exception(string.Format(Strings.FlexChartFieldInvalidSeriesYExpression, fieldSeries.YExpressions[j], j, fieldSeries.Name));
                        }

                        SeriesExpressions.Add(new SeriesExpressionsInfo()
                        {
                            X = xExpression,
                            Y = yExpressions
                        });
                    }
                }
            }

            //----------------------------------------------------
            public List<ChartSeries> FieldSeries = new List<ChartSeries>();

            //----------------------------------------------------
            public abstract void Build(FlexChartField field, ChartData data, bool buildDataLabels);

            //----------------------------------------------------
            static bool IsIdentStartChar(char c)
            {
                // An identifier starts with a letter or underscore. Later characters may also be
                // digits or dots, so a dotted name such as Fields.Amount is taken as one
                // identifier.
                return c == '_' || char.IsLetter(c);
            }

            static bool IsIdentChar(char c)
            {
                return c == '_' || c == '.' || char.IsLetterOrDigit(c);
            }

            //----------------------------------------------------
            protected string GetSeriesTextFromYExpression(string yExpression)
            {
                // Derives a fallback series caption from a Y expression. Empty input gives null,
                // and a string StringParser reports as bracketed is returned unbracketed.
                // Otherwise the first identifier is returned: "2 * Price + Tax" gives "Price", and
                // "Sum(Fields.Amount)" gives "Sum".
                if (string.IsNullOrEmpty(yExpression))
                    return null;

                if (StringParser.IsBracket(yExpression))
                    return StringParser.Unbracket(yExpression);

                //Trying to find one IdentChar in the yExpression
                int i = 0;
                while (i < yExpression.Length && !IsIdentStartChar(yExpression[i]))
                    i++;
                // Text with no letter or underscore at all, such as "42 + 1", gives null.
                if (i >= yExpression.Length)
                    return null;
                int startPos = i;
                while (i < yExpression.Length && IsIdentChar(yExpression[i]))
                    i++;

                return yExpression.Substring(startPos, i - startPos);
            }

            protected static object GetXLabelValue(ReportScriptContextBase sc, object v)
            {
                // Normalizes a value for the X label list. Values Utils.IsNull accepts become
                // null, and DateTime values are kept as they are. Numbers go through
                // Utils.AsNumber, and anything else becomes its string form through the script
                // context.
                if (Utils.IsNull(v))
                {
                    return null;
                }
                if (v is DateTime)
                {
                    return v;
                }
                if (Utils.IsNumber(v))
                {
                    return Utils.AsNumber(v);
                }
                return sc.ValueToString(v);
            }

            static void AddSeriesValue(ReportScriptContextBase sc, object v, SeriesColumn seriesColumn)
            {
                // Appends exactly one entry per call, so a column's length equals the number of
                // calls made for it. A DateTime becomes its OLE Automation date number and a
                // number its Utils.AsNumber value. The first of these to arrive sets DataType, and
                // later values of the other kind leave it unchanged. Null, strings and other
                // values become NaN.
                double value;
                if (v is DateTime)
                {
                    if (!seriesColumn.DataType.HasValue)
                        seriesColumn.DataType = C1.Chart.DataType.Date;
                    value = ((DateTime)v).ToOADate();
                }
                else if (Utils.IsNumber(v))
                {
                    if (!seriesColumn.DataType.HasValue)
                        seriesColumn.DataType = C1.Chart.DataType.Numeric;
                    value = Utils.AsNumber(v);
                }
                else
                {
                    value = double.NaN;
                }
                seriesColumn.Values.Add(value);
            }

            protected static void AddSeriesValue(ReportScriptContextBase sc, ScriptEngine.Expression expression, SeriesColumn seriesColumn)
            {
                object result;
                // A failed evaluation counts as a null result, stored as NaN. The column still
                // gains its entry and stays aligned with the X labels.
                if (!sc.Evaluate(expression, null, out result))
                    result = null;

                AddSeriesValue(sc, result, seriesColumn);
            }

            protected static void AddSeriesValue(ReportScriptContextBase sc, string expression, SeriesColumn seriesColumn)
            {
                // Same as the overload above, but for expression text; the aggregate build uses it
                // with raw YExpressions strings in the current group scope.
                object result;
                if (!sc.Evaluate(expression, null, out result))
                    result = null;

                AddSeriesValue(sc, result, seriesColumn);
            }
        }

        //----------------------------------------------------
        abstract class DataHandlerBuilder : ChartSeriesBuilder
        {
            /// <summary>
            /// Record-by-record build over the given handler. The handler is rewound, and every
            /// series gets one chart series with empty columns. Then each record adds one value per
            /// column and, when a label expression was compiled, one X label.
            /// </summary>
            protected void Build(FlexChartField field, DataHandler dh, ChartData data, bool buildChartDataSource)
            {
                dh.MoveFirst();
                var sc = field.ParentReport.ScriptContext;
                // Passing null as the label expression when buildChartDataSource is false keeps
                // this builder from adding X labels beside those of another builder.
                var expressions = new CompiledExpressions(sc, FieldSeries, buildChartDataSource ? field.XLabelExpression : null);

                // SeriesData may already hold entries from earlier builders, so this builder's
                // series i sits at serZeroIndex + i. Example: after an aggregate build added 2
                // entries, this builder's first series is at index 2.
                int serZeroIndex = data.SeriesData.Count;
                for (int iSeries = 0; iSeries < FieldSeries.Count; iSeries++)
                {
                    ChartSeries fieldSeries = FieldSeries[iSeries];
                    var seriesExpressions = expressions.SeriesExpressions[iSeries];
                    FieldSeriesData s = new FieldSeriesData();
                    s.FieldSeries = fieldSeries;
                    ChartSeriesData chartSeries = new ChartSeriesData();
                    chartSeries.Series = new BELVIVAN.Document.FlexChart.Series();
                    // Trend-line series pass their calculator on to the document series; other
                    // series get null.
                    chartSeries.Series.TrendLineCalculator = (fieldSeries as Chart.TrendLine) != null ? (fieldSeries as Chart.TrendLine).TrendLineCalculator : null;
                    chartSeries.Series.Hyperlink = fieldSeries.Hyperlink.Build();
                    // The series label wins; without one, the caption falls back to the first
                    // identifier in the Y expression.
                    chartSeries.Series.Text = fieldSeries.Label.Value;
                    if (string.IsNullOrEmpty(chartSeries.Series.Text))
                        chartSeries.Series.Text = GetSeriesTextFromYExpression(fieldSeries.YExpression);

                    // Column layout: column 0 holds Y[0], column 1 holds X (left empty when there is
                    // no X but more Y expressions follow), and the remaining Y expressions follow.
                    // Example: X plus 3 Y expressions gives columns Y0, X, Y1, Y2.
                    chartSeries.Columns.Add(new SeriesColumn());

                    // With a single Y and no X, only column 0 exists.
                    if (seriesExpressions.X != null || seriesExpressions.Y.Length > 1)
                        chartSeries.Columns.Add(new SeriesColumn());

                    for (int iYExpr = 1; iYExpr < seriesExpressions.Y.Length; iYExpr++)
                        chartSeries.Columns.Add(new SeriesColumn());

                    fieldSeries.CopyTo(chartSeries.Series);

                    s.ChartSerieses.Add(chartSeries);

                    data.SeriesData.Add(s);
                }

                // The loop evaluates expressions against the script context's current record, so
                // the handler must be the one behind the current data scope. Both subclasses call
                // this with the current scope's handler.
                while (!dh.EOF())
                {
                    if (expressions.DataLabelExpression != null)
                    {
                        object label;
                        // The label is evaluated before the series values for each record.
                        // DataSource therefore gains one entry per record, lining up index for
                        // index with the columns filled below.
                        sc.Evaluate(expressions.DataLabelExpression.Expression, null, out label);
                        data.DataSource.Add(GetXLabelValue(sc, label));
                    }

                    for (int iSeries = 0; iSeries < FieldSeries.Count; iSeries++)
                    {
                        var seriesExpressions = expressions.SeriesExpressions[iSeries];
                        // Each series has exactly one chart series in this build, at
                        // ChartSerieses[0].
                        ChartSeriesData chartSeries = data.SeriesData[serZeroIndex + iSeries].ChartSerieses[0];
                        if (seriesExpressions.X != null)
                            AddSeriesValue(sc, seriesExpressions.X.Expression, chartSeries.Columns[1]);
                        // Y[0] always goes to column 0, whether or not an X column exists.
                        AddSeriesValue(sc, seriesExpressions.Y[0].Expression, chartSeries.Columns[0]);

                        for (int iYExpr = 1; iYExpr < seriesExpressions.Y.Length; iYExpr++)
                        {
                            // Y[iYExpr] is written to column iYExpr+1, after the X column.
                            AddSeriesValue(sc, seriesExpressions.Y[iYExpr].Expression, chartSeries.Columns[iYExpr + 1]);
                        }
                    }
                    dh.MoveNext();
                }
            }
        }

        class ParentDataScopeBuilder : DataHandlerBuilder
        {
            //----------------------------------------------------
            public override void Build(FlexChartField field, ChartData data, bool buildDataLabels)
            {
                // Used for series with no data source of their own when the field has none either.
                // It walks the handler of the report's current data scope from its first record to
                // EOF, inside a BookmarkHolder on that handler that is disposed after the pass
                // even if it throws.
                FlexReport pr = field.ParentReport;
                DataHandler dh = pr.CurrentDataScope.DataHandler;
                using (BookmarkHolder bookmark = new BookmarkHolder(dh))
                {
                    Build(field, dh, data, buildDataLabels);
                }
            }
        }

        //----------------------------------------------------
        class DataSourceBuilder : DataHandlerBuilder
        {
            /// <summary>
            /// Set when the builder is created in AddDataSourceBuilder. Every series in FieldSeries
            /// reads from this one source, so it is opened and walked once per build.
            /// </summary>
            public DataSource DataSource;

            //----------------------------------------------------
            public override void Build(FlexChartField field, ChartData data, bool buildDataLabels)
            {
                FlexReport pr = field.ParentReport;
                // Open runs before the try, so Close runs only after a successful Open. The scope
                // pushed inside is popped before the source closes.
                DataSource.Open(null);
                try
                {
                    // Pushing a scope over the source's handler makes the series' script
                    // expressions resolve against this source's records during the pass.
                    DataScope ds = new DataHandlerDataScope(DataSource.DataHandler, DataSource, DataSource.Name);
                    pr.PushDataScope(ds);
                    try
                    {
                        Build(field, ds.DataHandler, data, buildDataLabels);
                    }
                    finally
                    {
                        pr.PopDataScope();
                    }
                }
                finally
                {
                    DataSource.Close();
                }
            }
        }

        //----------------------------------------------------
        class AggregateBuilder : ChartSeriesBuilder
        {
            /// <summary>
            /// State for one build, set at the start of Build and read by the recursive
            /// ProcessGroup; BuildChartData creates a new instance on each call.
            /// </summary>
            private ChartData _data;

            private FlexChartField _field;
            /// <summary>
            /// The handler that is grouped; ProcessGroup moves it to a group's first record before
            /// evaluating that group's expressions.
            /// </summary>
            private DataHandler _baseDataHandler;
            private FlexReport _report;
            private ReportScriptContextBase _scriptContext;

            private GroupDefList GetGroupDefList()
            {
                // Category groups come first, then series groups. Level k of the group tree is
                // therefore CategoryGroups[k] while k < CategoryGroups.Count, and SeriesGroups[k -
                // CategoryGroups.Count] after that; ProcessGroup relies on this order. An empty
                // SortExpression falls back to the group expression.
                var res = new GroupDefList();
                foreach (var group in _field.CategoryGroups)
                {
                    res.Add(new GroupDef()
                    {
                        Source = group,
                        GroupName = group.Name,
                        Expression = group.GroupExpression,
                        Sorting = group.Sort,
                        SortExpression = string.IsNullOrEmpty(group.SortExpression) ? group.GroupExpression : group.SortExpression,
                        FilterExpression = group.FilterExpression,
                        FilterOutValue = group.FilterOutName
                    });
                }
                foreach (var group in _field.SeriesGroups)
                {
                    res.Add(new GroupDef()
                    {
                        Source = group,
                        GroupName = group.Name,
                        Expression = group.GroupExpression,
                        Sorting = group.Sort,
                        SortExpression = string.IsNullOrEmpty(group.SortExpression) ? group.GroupExpression : group.SortExpression,
                        FilterExpression = group.FilterExpression,
                        FilterOutValue = group.FilterOutName
                    });
                }
                return res;
            }


            ChartSeriesData FindChartSeries(List<ChartSeriesData> chartSerieses, object[] groupValues, int index)
            {
                // Returns the first chart series whose stored series-group values equal
                // groupValues from index onward, compared element by element with
                // Utils.AreObjectsEqual. With no series groups every Values array is empty, so the
                // first chart series matches at once.
                foreach (var cs in chartSerieses)
                {
                    int i = 0;
                    for (i = 0; i < cs.Values.Length && Utils.AreObjectsEqual(cs.Values[i], groupValues[index + i]); i++)
                    {
                    } //Loop body is intentionally empty

                    // i reaches the end only when every stored value matched.
                    if (i >= cs.Values.Length)
                        return cs;
                }
                return null;
            }

            //----------------------------------------------------
            class ChartSeriesesComparer : IComparer<ChartSeriesData>
            {
                public ReportScriptContextBase ScriptContext;

                /// <summary>
                /// Orders chart series by their series-group sort keys, level by level. Levels with
                /// SortEnum.None are skipped, the first unequal level decides, and Descending flips
                /// the sign. Example: keys 5 and 3 under Ascending compare positive, so the series
                /// with 3 comes first. All-equal keys return 0, and List.Sort does not keep the
                /// original order of such ties.
                /// </summary>
                public int Compare(ChartSeriesData x, ChartSeriesData y)
                {
                    for (int i = 0; i < x.Sorting.Length; i++)
                    {
                        if (x.Sorting[i].Sort != SortEnum.None)
                        {
                            int res = ScriptContext.ScriptEngine.Compare(x.Sorting[i].Value, y.Sorting[i].Value);
                            if (res != 0)
                            {
                                if (x.Sorting[i].Sort == SortEnum.Descending)
                                    res = -res;
                                return res;
                            }
                        }
                    }
                    return 0;
                }
            }

            //----------------------------------------------------
            void ProcessGroup(int groupIndex, GroupNode groupNode, object[] groupValues, ChartSeriesData.SortInfo[] sortInfo)
            {
                // Handles one node of the group tree at depth groupIndex, then recurses into its
                // children. groupValues and sortInfo are shared by the whole walk and hold the
                // current path, one slot per level, so deeper slots are overwritten as siblings
                // are visited. Each node pushes its own GroupDataScope, and the finally pops it
                // even when an evaluation throws.
                BELVIVAN.Report.Chart.DataGroup dataGroup;
                if (groupIndex < _field.CategoryGroups.Count)
                    dataGroup = _field.CategoryGroups[groupIndex];
                else
                    dataGroup = _field.SeriesGroups[groupIndex - _field.CategoryGroups.Count];

                GroupDataScope groupDataScope = new GroupDataScope(dataGroup, dataGroup.Name, groupNode, _baseDataHandler);
                _scriptContext.PushDataScope(groupDataScope);
                try
                {
                    groupValues[groupIndex] = groupNode.Value;
                    sortInfo[groupIndex] = new ChartSeriesData.SortInfo() { Value = groupNode.SortExpressionValue, Sort = dataGroup.Sort };

                    // The last category level marks one X point, so one label is appended per
                    // distinct category path. With no category groups this compares with -1 and is
                    // never true; Build adds a single null label instead.
                    if (groupIndex == _field.CategoryGroups.Count - 1)
                    {
                        if (string.IsNullOrEmpty(_field.XLabelExpression))
                        {
                            // Example: category values 2020 and Q1 give the label "2020 - Q1".
                            string xLabel = _scriptContext.ValueToString(groupValues[0]);
                            for (int i = 1; i < _field.CategoryGroups.Count; i++)
                                xLabel += c_CategoryLabelsDelimiter + _scriptContext.ValueToString(groupValues[i]);
                            _data.DataSource.Add(GetXLabelValue(_scriptContext, xLabel));
                        }
                        else
                        {
                            // Positions the base handler on the group's first record so
                            // XLabelExpression sees that record. The result goes through
                            // ValueToString before GetXLabelValue.
                            _baseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
                            object xLabelValue;
                            _scriptContext.Evaluate(_field.XLabelExpression, string.Empty, out xLabelValue);
                            _data.DataSource.Add(GetXLabelValue(_scriptContext, _scriptContext.ValueToString(xLabelValue)));
                        }
                    }

                    // The deepest level is a leaf: the last series group, or the last category
                    // group when there are no series groups. Here each series evaluates its Y
                    // expressions once for this group path, and the method returns without
                    // recursing. When both tests hit the same level, the label above is added
                    // before the values.
                    if (groupIndex == _field.CategoryGroups.Count + _field.SeriesGroups.Count - 1)
                    {
                        _baseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());

                        for (int iSeries = 0; iSeries < FieldSeries.Count; iSeries++)
                        {
                            ChartSeries fcs = FieldSeries[iSeries];
                            // A FieldSeriesData entry is created on first use, so a series appears
                            // in SeriesData only if at least one leaf was reached.
                            FieldSeriesData s = _data.SeriesData.Find(item => item.FieldSeries == fcs);
                            if (s == null)
                            {
                                s = new FieldSeriesData();
                                s.FieldSeries = fcs;
                                _data.SeriesData.Add(s);
                            }

                            // The series' state is reset before its label is read for this leaf.
                            fcs.ResetState();
                            string seriesText = fcs.Label.Value;

                            // A new combination of series-group values creates a new chart series,
                            // so one field series fans out into one chart series per distinct
                            // series-group path.
                            ChartSeriesData chartSeries = FindChartSeries(s.ChartSerieses, groupValues, _field.CategoryGroups.Count);
                            if (chartSeries == null)
                            {
                                chartSeries = new ChartSeriesData();
                                // Copies the series-group part of the shared arrays, which the
                                // walk keeps overwriting.
                                object[] seriesGroupValues = new object[_field.SeriesGroups.Count];
                                ChartSeriesData.SortInfo[] seriesSortInfo = new ChartSeriesData.SortInfo[_field.SeriesGroups.Count];
                                for (int i = 0; i < seriesGroupValues.Length; i++)
                                {
                                    seriesGroupValues[i] = groupValues[i + _field.CategoryGroups.Count];
                                    seriesSortInfo[i] = sortInfo[i + _field.CategoryGroups.Count];
                                }
                                chartSeries.Values = seriesGroupValues;
                                chartSeries.Sorting = seriesSortInfo;

                                chartSeries.Series = new BELVIVAN.Document.FlexChart.Series();
                                chartSeries.Series.TrendLineCalculator = (fcs as Chart.TrendLine) != null ? (fcs as Chart.TrendLine).TrendLineCalculator : null;
                                // Without a label, the caption is the series-group values joined
                                // with " - ". If that is empty as well, the first identifier of
                                // the Y expression is used.
                                if (string.IsNullOrEmpty(seriesText))
                                {
                                    if (_field.SeriesGroups.Count > 0)
                                    {
                                        seriesText = _scriptContext.ValueToString(groupValues[_field.CategoryGroups.Count]);
                                        for (int i = _field.CategoryGroups.Count + 1; i < groupValues.Length; i++)
                                            seriesText += c_SeriesLabelsDelimiter + _scriptContext.ValueToString(groupValues[i]);
                                    }

                                    if (string.IsNullOrEmpty(seriesText))
                                        seriesText = GetSeriesTextFromYExpression(fcs.YExpression);
                                }
                                chartSeries.Series.Hyperlink = fcs.Hyperlink.Build();
                                fcs.CopyTo(chartSeries.Series);
                                // Text is set after CopyTo, so the computed caption is the one the
                                // document series keeps.
                                chartSeries.Series.Text = seriesText;
                                // Same column layout as the record-by-record build (Y0, X, Y1,
                                // ...). The X column is marked Numeric but receives no values,
                                // since grouped series never have an XExpression, so
                                // BuildFlexChart passes it on with null Values.
                                chartSeries.Columns.Add(new SeriesColumn());
                                chartSeries.Columns.Add(new SeriesColumn() { DataType = C1.Chart.DataType.Numeric });

                                for (int iYExpr = 1; iYExpr < fcs.YExpressions.Length; iYExpr++)
                                    chartSeries.Columns.Add(new SeriesColumn());
                                s.ChartSerieses.Add(chartSeries);
                            }

                            // Pads with NaN for categories this chart series did not reach, so the
                            // value added below lands at the index of the label just added.
                            // Example: 4 labels and 1 value mean 2 NaN are added, and the value
                            // becomes the 4th entry. Categories after this chart series' last leaf
                            // get no padding, so a column can be shorter than DataSource.
                            while (chartSeries.Columns[0].Values.Count < _data.DataSource.Count - 1) //don't calculate the last point to allow the runtime to set the value
                            {
                                chartSeries.Columns[0].Values.Add(double.NaN); //fill-in so that the Values[] and the _data.DataSource have same sizes
                                for (int iYExpr = 1; iYExpr < fcs.YExpressions.Length; iYExpr++)
                                    chartSeries.Columns[iYExpr + 1].Values.Add(double.NaN);
                            }

                            // Y[0] goes to column 0 and Y[k] to column k + 1, evaluated in the
                            // scopes pushed along the path.
                            AddSeriesValue(_scriptContext, fcs.YExpressions[0], chartSeries.Columns[0]);
                            for (int iYExpr = 1; iYExpr < fcs.YExpressions.Length; iYExpr++)
                            {
                                AddSeriesValue(_scriptContext, fcs.YExpressions[iYExpr], chartSeries.Columns[iYExpr + 1]);
                            }

                        }
                        return;
                    }

                    // Above the leaf level, a node's List holds the child group nodes of the next
                    // level.
                    GroupNodeList nodes = (GroupNodeList)groupNode.List;
                    for (int i = 0; i < nodes.Count; i++) //process nested groups
                    {
                        ProcessGroup(groupIndex + 1, nodes[i], groupValues, sortInfo);
                    }
                }
                finally
                {
                    _scriptContext.PopDataScope();
                }
            }

            //----------------------------------------------------
            public override void Build(FlexChartField field, ChartData data, bool buildDataLabels)
            {
                // This builder writes the X labels itself; BuildChartData turns labels off for
                // every other builder whenever one exists. It groups the field's own data source,
                // or the current scope's records when there is none.
                _data = data;

                _field = field;
                _report = field.ParentReport;

                DataSource dataSource = field.GetDataSource();
                if (dataSource != null)
                {
                    dataSource.Open(null);
                }

                try
                {

                    // When no own source is used, groupBase saves the current scope handler's
                    // position, because grouping and ProcessGroup move it; the finally below puts
                    // it back.
                    int groupBase = -1;
                    if (dataSource != null)
                    {
                        DataScope ds = new DataHandlerDataScope(dataSource.DataHandler, dataSource, dataSource.Name);
                        _report.PushDataScope(ds);
                    }
                    else
                    {
                        groupBase = _report.CurrentDataScope.DataHandler.GetBookmark();
                    }

                    try
                    {
                        _scriptContext = _report.ScriptContext;
                        _baseDataHandler = _report.CurrentDataScope.DataHandler;

                        var defList = GetGroupDefList();

                        // Groups the base handler's records by all category and series groups in
                        // one tree; a null or empty result leaves data unchanged.
                        GroupNodeList list = _baseDataHandler.Group(defList, _scriptContext);
                        if (list != null && list.Count > 0)
                        {
                            // With no category groups there is a single X point labelled null, and
                            // every leaf writes its value at index 0.
                            if (_field.CategoryGroups.Count <= 0)
                                _data.DataSource.Add(GetXLabelValue(_scriptContext, null));

                            // Sized for every level; ProcessGroup fills slot k at depth k.
                            object[] groupValues = new object[defList.Count];
                            ChartSeriesData.SortInfo[] sortInfo = new ChartSeriesData.SortInfo[defList.Count];
                            for (int i = 0; i < list.Count; i++)
                            {
                                ProcessGroup(0, list[i], groupValues, sortInfo);
                            }

                            // Only the chart series within each field series are reordered. The X
                            // labels keep the order the grouping produced.
                            var comparer = new ChartSeriesesComparer() { ScriptContext = _scriptContext };
                            foreach (var fieldSeriesData in _data.SeriesData)
                            {
                                fieldSeriesData.ChartSerieses.Sort(comparer);
                            }
                        }
                    }
                    finally
                    {
                        // Undoes the step taken before the try: pop the pushed scope, or restore
                        // the saved position of the current scope's handler.
                        if (dataSource != null)
                        {
                            _report.PopDataScope();
                        }
                        else
                        {
                            _report.CurrentDataScope.DataHandler.SetBookmark(groupBase);
                        }
                    }
                }
                finally
                {
                    if (dataSource != null)
                    {
                        dataSource.Close();
                    }
                }
            }
        }


        //----------------------------------------------------
        void AddDataSourceBuilder(ref List<DataSourceBuilder> dataSourceBuilders, DataSource dataSource, ChartSeries fieldSeries)
        {
            // Creates the list on first use through the ref parameter. It keeps one builder per
            // DataSource object, compared by reference, so series naming the same source share one
            // open and one record pass.
            if (dataSourceBuilders == null)
                dataSourceBuilders = new List<DataSourceBuilder>();

            var builder = dataSourceBuilders.Find(item => item.DataSource == dataSource);

            if (builder == null)
            {
                builder = new DataSourceBuilder() { DataSource = dataSource };
                dataSourceBuilders.Add(builder);
            }
            builder.FieldSeries.Add(fieldSeries);
        }
        
        //----------------------------------------------------
        ChartData BuildChartData()
        {
            // Assigns every series to a builder, then runs them in a fixed order: aggregate, then
            // current data scope, then data sources in the order first met.
            AggregateBuilder aggregateBuilder = null;
            ParentDataScopeBuilder parentDataScopeBuilder = null;
            List<DataSourceBuilder> dataSourceBuilders = null;

            bool useGroups = CategoryGroups.Count > 0 || SeriesGroups.Count > 0;

            foreach (ChartSeries fieldSeries in _series)
            {
                // Every series needs Y expressions; this is checked before any data is touched.
                if (!fieldSeries.HasYExpressions)
                    throw new Exception(string.Format(Strings.FlexChartSeriesYExpressionsNotSpecified, fieldSeries.Name));

                // Rule order matters. When the field has groups, a series with neither its own
                // DataSourceName nor an XExpression is grouped, using the field's data source if
                // it has one. A series with either of those is read record by record.
                if (useGroups && string.IsNullOrEmpty(fieldSeries.DataSourceName) && string.IsNullOrEmpty(fieldSeries.XExpression))
                {
                    if (aggregateBuilder == null)
                        aggregateBuilder = new AggregateBuilder();

                    aggregateBuilder.FieldSeries.Add(fieldSeries);
                    continue;
                }

                if (!string.IsNullOrEmpty(fieldSeries.DataSourceName))
                {
                    // A DataSourceName the report cannot resolve stops the build with an exception
                    // naming the source and the series.
                    DataSource dataSource = ParentReport.DataSources.FindByName(fieldSeries.DataSourceName);
                    if (dataSource == null)
                        throw new Exception(string.Format(Strings.FlexChartSeriesDataSourceNotFound, fieldSeries.DataSourceName, fieldSeries.Name));

                    AddDataSourceBuilder(ref dataSourceBuilders, dataSource, fieldSeries);
                    continue;
                }

                // Next comes the field's own data source, read record by record.
                DataSource ds = GetDataSource();
                if (ds != null)
                {
                    AddDataSourceBuilder(ref dataSourceBuilders, ds, fieldSeries);
                    continue;
                }

                // The current data scope is used only when neither the series nor the field has a
                // source.
                if (parentDataScopeBuilder == null)
                    parentDataScopeBuilder = new ParentDataScopeBuilder();
                parentDataScopeBuilder.FieldSeries.Add(fieldSeries);
            }

            ChartData data = new ChartData();
            if (aggregateBuilder != null)
                aggregateBuilder.Build(this, data, true);

            // These flags let only the first builder that runs collect X labels. Example: with no
            // grouped series and two data-source builders, only the first data-source builder may
            // add labels.
            if (parentDataScopeBuilder != null)
                parentDataScopeBuilder.Build(this, data, aggregateBuilder == null);

            if (dataSourceBuilders != null)
            {
                bool buildDataLabels = aggregateBuilder == null && parentDataScopeBuilder == null;
                foreach (var dataSourceBuilder in dataSourceBuilders)
                {
                    dataSourceBuilder.Build(this, data, buildDataLabels);
                    buildDataLabels = false;
                }
            }

            return data;
        }

        //------------------------------------------------------------
        protected override ChartBase BuildFlexChart()
        {
            // Builds the data first, then creates a new document chart whose X items are the
            // collected label list.
            var data = BuildChartData();

            BELVIVAN.Document.FlexChart.Chart c = new BELVIVAN.Document.FlexChart.Chart();
            c.XItems = data.DataSource;

            c.Series.Clear();
            // Iterates the field's series in their defined order, not in builder order. Field
            // series for which no builder produced data are skipped, and each remaining one
            // contributes all its chart series in turn.
            foreach (var fcs in Series)
            {
                var fieldSeriesData = data.SeriesData.Find(item => item.FieldSeries == fcs);
                if (fieldSeriesData != null)
                {
                    foreach (var chartSeriesData in fieldSeriesData.ChartSerieses)
                    {
                        c.Series.Add(chartSeriesData.Series);
                        foreach (var col in chartSeriesData.Columns)
                        {
                            BELVIVAN.Document.FlexChart.SeriesColumn seriesColumn = new BELVIVAN.Document.FlexChart.SeriesColumn();
                            // A column that never received a date or number defaults to Numeric.
                            seriesColumn.DataType = col.DataType ?? C1.Chart.DataType.Numeric;
                            seriesColumn.Values = col.Values.Count > 0 ? col.Values.ToArray() : null; //prevent Values counting in visual tree
                            chartSeriesData.Series.Columns.Add(seriesColumn);
                        }
                    }
                }
            }

            BuildChartVisualProps(c);
            return c;
        }

        internal override void BuildChartVisualProps(ChartBase dst)
        {
            // Base visual settings are copied first, then this field's axes, options, data label
            // and layout values. dst must be a document FlexChart Chart; any other ChartBase fails
            // the cast.
            base.BuildChartVisualProps(dst);

            BELVIVAN.Document.FlexChart.Chart chart = (BELVIVAN.Document.FlexChart.Chart)dst;

            AxisX.CopyTo(chart.AxisX);
            AxisY.CopyTo(chart.AxisY);
            Options.CopyTo(chart.Options);
            DataLabel.CopyTo(chart.DataLabel);

            chart.PlotMargin = PlotMargin;
            chart.Stacking = _stacking;
            chart.Rotated = _rotated;
            chart.ChartType = _chartType;
        }

        internal class PropsTable<T> : FlexChartFieldBase.PropsTable<FlexChartField>
            where T : FlexChartField
        {
            /// <summary>
            /// Registers a writer and a reader under each property name. Writers skip values equal
            /// to their defaults: empty collections, null or empty text, the default margin, false
            /// and the default enums. Readers write straight into the backing fields, so no
            /// OnPropertyChanged is raised.
            /// </summary>
            public PropsTable()
            {
                const string c_CategoryGroups = "CategoryGroups";
                const string c_SeriesGroups = "SeriesGroups";
                const string c_Series = "Series";
                const string c_XLabelExpression = "XLabelExpression";
                const string c_AxisX = "AxisX";
                const string c_AxisY = "AxisY";
                const string c_DataLabel = "DataLabel";
                const string c_Options = "Options";
                const string c_PlotMargin = "PlotMargin";
                const string c_Rotated = "Rotated";
                const string c_Stacking = "Stacking";
                const string c_ChartType = "ChartType";

                // Collections and child objects are read into the instances the constructor
                // created; the fields themselves are not reassigned.
                RegisterProp(
                    c_CategoryGroups,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeCategoryGroups())
                            w.WriteCollection(c_CategoryGroups, o._categoryGroups, false, false, false, true);
                    },
                    (r, o) => r.ReadCollection(o._categoryGroups, null)
                );

                RegisterProp(
                    c_SeriesGroups,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeSeriesGroups())
                            w.WriteCollection(c_SeriesGroups, o._seriesGroups, false, false, false, true);
                    },
                    (r, o) => r.ReadCollection(o._seriesGroups, null)
                );

                RegisterProp(
                    c_Series,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeSeries())
                            w.WriteCollection(c_Series, o._series, false, false, false, true);
                    },
                    (r, o) => r.ReadCollection(o._series, null)
                );

                RegisterProp(
                    c_XLabelExpression,
                    (w, o) => w.WriteIfNotNullOrEmpty(c_XLabelExpression, o._xLabelExpression),
                    (r, o) => o._xLabelExpression = r.ReadString()
                );

                RegisterProp(
                    c_AxisX,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeAxisX())
                            w.WriteObject(c_AxisX, o._axisX, false, false);
                    },
                    (r, o) => r.ReadObject(o._axisX, null)
                );

                RegisterProp(
                    c_AxisY,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeAxisY())
                            w.WriteObject(c_AxisY, o._axisY, false, false);
                    },
                    (r, o) => r.ReadObject(o._axisY, null)
                );

                RegisterProp(
                    c_DataLabel,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeDataLabel())
                            w.WriteObject(c_DataLabel, o._dataLabel, false, false);
                    },
                    (r, o) => r.ReadObject(o._dataLabel, null)
                );

                RegisterProp(
                    c_Options,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeOptions())
                            w.WriteObject(c_Options, o._options, false, false);
                    },
                    (r, o) => r.ReadObject(o._options, null)
                );

                RegisterProp(
                    c_PlotMargin,
                    (w, o) => w.WriteThickness(c_PlotMargin, o._plotMargin, c_DefPlotMargin),
                    (r, o) => o._plotMargin = r.ReadThickness()
                );

                // The literal false equals c_DefRotated.
                RegisterProp(
                    c_Rotated,
                    (w, o) => w.WriteBool(c_Rotated, o._rotated, false),
                    (r, o) => o._rotated = r.ReadBool()
                );

                RegisterProp(
                    c_Stacking,
                    (w, o) => w.WriteEnum(c_Stacking, o._stacking, c_DefStacking),
                    (r, o) => o._stacking = r.ReadEnum<C1.Chart.Stacking>()
                );

                RegisterProp(
                    c_ChartType,
                    (w, o) => w.WriteEnum(c_ChartType, o._chartType, c_DefChartType),
                    (r, o) => o._chartType = r.ReadEnum<C1.Chart.ChartType>()
                );
            }
        }

        #endregion

        internal override IC1PropsTable GetPropsTable()
        {
            // Every field shares one static table instance.
            return s_PropsTable;
        }

        internal override void AfterRender()
        {
            // After base processing, each series definition gets its own AfterRender call.
            base.AfterRender();

            foreach (var fcs in _series)
            {
                fcs.AfterRender();
            }
        }

        internal override void ResetState()
        {
            // Forwarded to every series, the same call the aggregate build makes on a series at
            // each leaf.
            base.ResetState();

            foreach (var fcs in _series)
            {
                fcs.ResetState();
            }
        }


        #region Construct/Destruct

        public FlexChartField()
        {
            // Child objects are created once here with this field as owner. The getters expose
            // these same instances, and AssignFrom and the property table readers fill them in
            // place.
            _categoryGroups = new BELVIVAN.Report.Chart.DataGroupCollection() { Owner = this };
            _seriesGroups = new BELVIVAN.Report.Chart.DataGroupCollection() { Owner = this };
            _series = new BELVIVAN.Report.Chart.SeriesCollection() { Owner = this };
            _axisX = new BELVIVAN.Report.Chart.AxisX(this);
            _axisY = new BELVIVAN.Report.Chart.AxisY(this);
            _dataLabel = new BELVIVAN.Report.Chart.DataLabel(this);
            _options = new BELVIVAN.Report.Chart.ChartOptions(this);
            // Starts at the shared default, so ShouldSerializePlotMargin is false on a new field.
            _plotMargin = c_DefPlotMargin;
        }

        #endregion

        /// <summary>
        /// Defaults used by the [DefaultValue] attributes and, for Stacking and ChartType, by the
        /// property table writers.
        /// </summary>
        private const bool c_DefRotated = false;
        private const C1.Chart.Stacking c_DefStacking = C1.Chart.Stacking.None;
        private const C1.Chart.ChartType c_DefChartType = C1.Chart.ChartType.Column;

        /// <summary>
        /// The collection and child-object fields are assigned only in the constructor.
        /// </summary>
        private BELVIVAN.Report.Chart.DataGroupCollection _categoryGroups;
        private BELVIVAN.Report.Chart.DataGroupCollection _seriesGroups;
        private BELVIVAN.Report.Chart.SeriesCollection _series;
        private string _xLabelExpression;
        private BELVIVAN.Report.Chart.Axis _axisX;
        private BELVIVAN.Report.Chart.Axis _axisY;
        private BELVIVAN.Report.Chart.DataLabel _dataLabel;
        private BELVIVAN.Report.Chart.ChartOptions _options;
        private Thickness _plotMargin;
        private bool _rotated;
        private C1.Chart.Stacking _stacking;
        private C1.Chart.ChartType _chartType;

        /// <summary>
        /// A default Thickness, zero on every side.
        /// </summary>
        static readonly Thickness c_DefPlotMargin = new Thickness();

        /// <summary>
        /// Built once when the class initializes; its constructor registers every serialized
        /// property.
        /// </summary>
        static readonly PropsTable<FlexChartField> s_PropsTable = new PropsTable<FlexChartField>();
    }
}
