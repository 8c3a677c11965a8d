/*
 * Builds the data for a report chart field and turns it into a document chart. BuildChartData
 * sends every series to one builder. An AggregateBuilder walks category and series groups and
 * evaluates Y expressions once per group. A DataSourceBuilder evaluates each row of one data
 * source, and a ParentDataScopeBuilder walks the report's current data scope. The builders run in
 * that order and append to one shared ChartData; at most one of them fills its label list.
 * BuildFlexChart then creates chart series in the order of the Series collection and copies the
 * visual properties, while a static props table stores and restores the settings.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.FlexChart;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using C1Chart = C1.Chart; // the names below are written C1.Chart: C1.Win.C1Chart (the legacy chart) hides this alias inside C1.Win.FlexReport
using C1Interop = C1.Win.Interop;
using C1Document = C1.Win.Document;
using C1DocFlexChart = C1.Win.Document.FlexChart;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Represents a <see cref="C1.Win.FlexReport.C1FlexReport"/> field, which contains a FlexChart control.
    /// </summary>
    public class FlexChartField : FlexChartFieldBase
    {
        /// <summary>
        /// Joins the series-group values into a series name when a group-split series has no label
        /// of its own; series-group values "East" and "Pens" give "East - Pens".
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal const string c_SeriesLabelsDelimiter = " - ";
        /// <summary>
        /// Joins the category-group values into one X label when XLabelExpression is empty; values
        /// "East" and "Q1" give "East - Q1".
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal const string c_CategoryLabelsDelimiter = " - ";

        /// <summary>
        /// These defaults match the DefaultValue attributes on Rotated, Stacking and ChartType, and
        /// the PropsTable writers pass the same values (false and the enum defaults) as the values
        /// to skip.
        /// </summary>
        private const bool c_DefRotated = false;
        private const C1.Chart.Stacking c_DefStacking = default(C1.Chart.Stacking);
        private const C1.Chart.ChartType c_DefChartType = default(C1.Chart.ChartType);

        /// <summary>
        /// Default plot margin. The constructor, ShouldSerializePlotMargin, ResetPlotMargin and the
        /// PlotMargin writer all use it, so a margin equal to it is never written.
        /// </summary>
        private static readonly C1Interop.Thickness c_DefPlotMargin = default(C1Interop.Thickness);

        // serialization tables
        private static readonly PropsTable<FlexChartField> s_PropsTable = new PropsTable<FlexChartField>();

        /// <summary>
        /// Category groups come before series groups in the aggregate grouping. Once either
        /// collection has an item, a series with neither DataSourceName nor XExpression is
        /// aggregated instead of read row by row.
        /// </summary>
        private DataGroupCollection _categoryGroups;
        /// <summary>
        /// Series groups split one field series into several chart series, one for each distinct
        /// combination of their values under the category groups.
        /// </summary>
        private DataGroupCollection _seriesGroups;
        /// <summary>
        /// Each series in this collection is handled by exactly one builder, and BuildFlexChart
        /// adds chart series following this collection's order.
        /// </summary>
        private SeriesCollection _series;
        /// <summary>
        /// When null or empty, the aggregate builder makes labels by joining category values, and
        /// the row-based builders add no labels at all.
        /// </summary>
        private string _xLabelExpression;

        private Axis _axisX;
        private Axis _axisY;
        private DataLabel _dataLabel;
        private ChartOptions _options;
        private C1Interop.Thickness _plotMargin;
        private bool _rotated;
        private C1.Chart.Stacking _stacking;
        private C1.Chart.ChartType _chartType;

        /// <summary>
        /// Puts a series into the builder for its data source. The list is created on first use,
        /// which is why it is passed by ref. Each distinct data source gets one builder, so several
        /// series that share a source are evaluated together in a single pass over its rows.
        /// </summary>
        private void AddDataSourceBuilder(ref List<DataSourceBuilder> dataSourceBuilders, DataSource dataSource, Series fieldSeries)
        {
            if (dataSourceBuilders == null)
            {
                dataSourceBuilders = new List<DataSourceBuilder>();
            }

            DataSourceBuilder dataSourceBuilder = dataSourceBuilders.Find(item => item.DataSource == dataSource);
            if (dataSourceBuilder == null)
            {
                dataSourceBuilder = new DataSourceBuilder
                {
                    DataSource = dataSource
                };

                dataSourceBuilders.Add(dataSourceBuilder);
            }

            dataSourceBuilder.FieldSeries.Add(fieldSeries);
        }

        /// <summary>
        /// Output shared by all builders of one BuildChartData call. DataSource holds the X labels
        /// in row or category order and becomes the chart's XItems. SeriesData holds one entry per
        /// field series that produced data.
        /// </summary>
        private class ChartData
        {
            public List<object> DataSource = new List<object>();
            public List<FieldSeriesData> SeriesData = new List<FieldSeriesData>();
        }

        /// <summary>
        /// One value column of a chart series. DataType stays null until the first date or number
        /// value arrives and is then kept; BuildFlexChart treats a null type as Number.
        /// </summary>
        private class SeriesColumn
        {
            public C1.Chart.DataType? DataType;
            public List<double> Values = new List<double>();
        }

        /// <summary>
        /// Links a field series to the chart series made from it. Row-based builders make exactly
        /// one; the aggregate builder makes one per distinct series-group value combination.
        /// </summary>
        private class FieldSeriesData
        {
            public Series FieldSeries;
            public List<ChartSeriesData> ChartSerieses = new List<ChartSeriesData>();
        }

        /// <summary>
        /// Values and Sorting are set only by AggregateBuilder and have one slot per series group.
        /// They are used to find the chart series for a group combination and to order the finished
        /// chart series.
        /// </summary>
        private class ChartSeriesData
        {
            public class SortInfo
            {
                public SortEnum Sort;
                public object Value;
            }

            public List<SeriesColumn> Columns = new List<SeriesColumn>();
            public C1DocFlexChart.Series Series;
            public object[] Values; // group header values
            public SortInfo[] Sorting; // sort info for every group
        }

        /// <summary>
        /// Routes every series to a builder and then runs the builders. A series without Y
        /// expressions throws before anything is evaluated. Outside the grouped case, a named data
        /// source takes precedence, then the field's own data source from GetDataSource, and
        /// finally the report's current data scope.
        /// </summary>
        private ChartData BuildChartData()
        {
            AggregateBuilder aggregateBuilder = null;
            ParentDataScopeBuilder parentDataScopeBuilder = null;
            List<DataSourceBuilder> dataSourceBuilders = null;

            bool groupedDataScope = CategoryGroups.Count > 0 || SeriesGroups.Count > 0;

            foreach (Series fieldSeries in _series)
            {
                if (!fieldSeries.HasYExpressions) 
                {
                    throw new Exception(string.Format(Strings.FlexChartSeriesYExpressionsNotSpecified, fieldSeries.Name));
                }

                // An X expression or a named data source keeps a series row-based even when groups
                // exist, because the aggregate builder never evaluates X expressions.
                if (groupedDataScope && string.IsNullOrEmpty(fieldSeries.DataSourceName) && string.IsNullOrEmpty(fieldSeries.XExpression))
                {
                    // BUILD AGGREGATE!
                    if (aggregateBuilder == null)
                    {
                        aggregateBuilder = new AggregateBuilder();
                    }

                    aggregateBuilder.FieldSeries.Add(fieldSeries);
                    continue;
                }

                // check for per-Series DataSource
                if (!string.IsNullOrEmpty(fieldSeries.DataSourceName))
                {
                    // The name is looked up in the report's data sources; an unknown name throws
                    // with both the data source name and the series name.
                    DataSource dataSource = ParentReport.DataSources.FindByName(fieldSeries.DataSourceName);
                    if (dataSource == null)
                    {
                        throw new Exception(string.Format(Strings.FlexChartSeriesDataSourceNotFound, fieldSeries.DataSourceName, fieldSeries.Name));
                    }

                    AddDataSourceBuilder(ref dataSourceBuilders, dataSource, fieldSeries);
                }
                else
                {
                    // When the field has no data source of its own, the series is evaluated
                    // against whatever data scope the report currently has pushed.
                    DataSource dataSource = GetDataSource();
                    if (dataSource != null)
                    {
                        AddDataSourceBuilder(ref dataSourceBuilders, dataSource, fieldSeries);
                    }
                    else
                    {
                        if (parentDataScopeBuilder == null)
                        {
                            parentDataScopeBuilder = new ParentDataScopeBuilder();
                        }

                        parentDataScopeBuilder.FieldSeries.Add(fieldSeries);
                    }
                }
            }

            ChartData chartData = new ChartData();

            // The aggregate builder runs first and may always add labels. The parent-scope builder
            // may add them only when no aggregate ran, so at most one builder ever fills the
            // shared label list.
            if (aggregateBuilder != null)
            {
                aggregateBuilder.Build(this, chartData, true);
            }

            if (parentDataScopeBuilder != null)
            {
                parentDataScopeBuilder.Build(this, chartData, aggregateBuilder == null);
            }

            if (dataSourceBuilders != null)
            {
                // Data-source builders fill labels only when neither of the other builders ran.
                // Only the first data-source builder then adds labels, once per row of its source.
                bool buildDataSource = aggregateBuilder == null && parentDataScopeBuilder == null;

                foreach (DataSourceBuilder dataSourceBuilder in dataSourceBuilders)
                {
                    dataSourceBuilder.Build(this, chartData, buildDataSource);
                    buildDataSource = false;
                }
            }

            return chartData;
        }

        /// <summary>
        /// Copies the visual properties of the field to the specified chart.
        /// </summary>
        /// <param name="dst">The chart to set up.</param>
        internal override void BuildChartVisualProps(C1DocFlexChart.ChartBase dst)
        {
            // set visual props
            base.BuildChartVisualProps(dst);

            // The cast needs dst to be a C1DocFlexChart.Chart; any other ChartBase type throws
            // InvalidCastException here.
            C1DocFlexChart.Chart chart = (C1DocFlexChart.Chart)dst;

            AxisX.CopyTo(chart.AxisX);
            AxisY.CopyTo(chart.AxisY);
            Options.CopyTo(chart.Options);
            DataLabel.CopyTo(chart.DataLabel);

            chart.PlotMargin = PlotMargin;
            chart.Stacking = _stacking;
            chart.Rotated = _rotated;
            chart.ChartType = _chartType;
        }

        /// <summary>
        /// BuildChartData runs first, so evaluation errors surface before any chart object is
        /// filled. Walking the Series collection, not chartData.SeriesData, makes the chart series
        /// order follow the collection regardless of the order in which builders ran.
        /// </summary>
        protected override C1DocFlexChart.ChartBase BuildFlexChart()
        {
            ChartData chartData = BuildChartData();

            C1DocFlexChart.Chart chart = new C1DocFlexChart.Chart();
            chart.XItems = chartData.DataSource;
            // Only the series built below should appear on the chart.
            chart.Series.Clear();

            foreach (Series fcs in Series)
            {
                // The match is by reference. Each field series goes to one builder, so at most one
                // entry matches; a series that produced no data, for example an aggregate over an
                // empty grouping, is skipped.
                FieldSeriesData fieldSeriesData = chartData.SeriesData.Find(item => item.FieldSeries == fcs);
                if (fieldSeriesData == null) continue;

                foreach (ChartSeriesData seriesData in fieldSeriesData.ChartSerieses)
                {
                    chart.Series.Add(seriesData.Series);
                    // Columns keep the builders' layout: index 0 is Y[0], index 1 is X, and later
                    // indexes hold the extra Y values.
                    foreach (SeriesColumn srcColumn in seriesData.Columns)
                    {
                        C1DocFlexChart.SeriesColumn dstColumn = new C1DocFlexChart.SeriesColumn();

                        // A column that never received a date or number, because all its values
                        // were NaN or it had none, is typed as Number.
                        dstColumn.DataType = srcColumn.DataType.HasValue ? srcColumn.DataType.Value : C1.Chart.DataType.Number;
                        // An empty column gets null values. This happens for the X column of
                        // aggregated series, which is never filled, and for the empty X column of
                        // a row-based series that has several Y expressions but no X.
                        dstColumn.Values = srcColumn.Values.Count > 0 ? srcColumn.Values.ToArray() : null;

                        seriesData.Series.Columns.Add(dstColumn);
                    }
                }
            }

            BuildChartVisualProps(chart);

            return chart;
        }

        /// <summary>
        /// The collections and chart sub-objects are created once and owned by this field.
        /// AssignFrom and the serialization readers fill these same instances instead of replacing
        /// them, so references held elsewhere stay valid.
        /// </summary>
        public FlexChartField()
        {
            _categoryGroups = new DataGroupCollection { Owner = this };
            _seriesGroups = new DataGroupCollection { Owner = this };
            _series = new SeriesCollection { Owner = this };

            _axisX = new AxisX(this);
            _axisY = new AxisY(this);
            _dataLabel = new DataLabel(this);
            _options = new ChartOptions(this);
            _plotMargin = c_DefPlotMargin;
        }

        #region Serialization

        /// <summary>
        /// Mirrors the WriteIfNotNullOrEmpty writer for this property: an empty expression is not
        /// stored. Reset sets it to null, which the builders treat the same as empty.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeXLabelExpression()
        {
            return !string.IsNullOrEmpty(_xLabelExpression);
        }
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetXLabelExpression()
        {
            _xLabelExpression = null;
        }

        /// <summary>
        /// Collections are written only when they have items; the PropsTable writers call these
        /// checks directly.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCategoryGroups()
        {
            return _categoryGroups.Count > 0;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeSeriesGroups()
        {
            return _seriesGroups.Count > 0;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeSeries()
        {
            return _series.Count > 0;
        }

        /// <summary>
        /// The axes, the data label and the options decide for themselves whether they differ from
        /// their defaults, and Reset delegates to each of them.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeAxisX()
        {
            return _axisX.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetAxisX()
        {
            _axisX.Reset();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeAxisY()
        {
            return _axisY.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetAxisY()
        {
            _axisY.Reset();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeDataLabel()
        {
            return _dataLabel.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetDataLabel()
        {
            _dataLabel.Reset();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeOptions()
        {
            return _options.ShouldSerialize();
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetOptions()
        {
            _options.Reset();
        }

        /// <summary>
        /// The margin is written only when it differs from the shared default.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializePlotMargin()
        {
            return _plotMargin != c_DefPlotMargin;
        }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetPlotMargin()
        {
            _plotMargin = c_DefPlotMargin;
        }

        /// <summary>
        /// Every instance returns the same static table, which holds the entries of this class.
        /// </summary>
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable; // override is required for proper serialization
        }

        /// <summary>
        /// The base work runs first, then each series is notified in collection order.
        /// </summary>
        internal override void AfterRender()
        {
            base.AfterRender();

            foreach (Series s in _series)
            {
                s.AfterRender();
            }
        }

        /// <summary>
        /// The base state is reset first, then the state of each series, in collection order.
        /// </summary>
        internal override void ResetState()
        {
            base.ResetState();

            foreach (Series s in _series)
            {
                s.ResetState();
            }
        }

        /// <summary>
        /// Returns a blank field of this type, whose settings can then be copied in with
        /// AssignFrom.
        /// </summary>
        protected override internal ReportObject CreateSame()
        {
            return new FlexChartField();
        }

        /// <summary>
        /// Base properties are always copied. The chart-specific ones are copied only when source
        /// is a FlexChartField; otherwise the method returns after the base copy. Collections and
        /// sub-objects are filled in place, so this field keeps its own instances.
        /// </summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            FlexChartField fromObj = source as FlexChartField;
            if (fromObj == null) return;

            _categoryGroups.AssignFrom(fromObj._categoryGroups);
            _seriesGroups.AssignFrom(fromObj.SeriesGroups);
            _series.AssignFrom(fromObj._series);

            _xLabelExpression = fromObj._xLabelExpression;

            _axisX.AssignFrom(fromObj._axisX);
            _axisY.AssignFrom(fromObj._axisY);
            _dataLabel.AssignFrom(fromObj._dataLabel);
            _options.AssignFrom(fromObj._options);

            _plotMargin = fromObj._plotMargin;
            _rotated = fromObj._rotated;
            _stacking = fromObj._stacking;
            _chartType = fromObj._chartType;
        }

        /// <summary>
        /// Each RegisterProp pairs a key with a writer (w, o) that skips default values and a
        /// reader (r, o) that fills the field on o. The key strings are the names under which
        /// values are stored and read back.
        /// </summary>
        internal class PropsTable<T> : FlexChartFieldBase.PropsTable<FlexChartField>
            where T : FlexChartField
        {
            // table items (serialization keys)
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
                :base()
            {
                // category groups collection
                this.RegisterProp(c_CategoryGroups,
                    (w, o) => { if (o.ShouldSerializeCategoryGroups()) w.WriteCollection(c_CategoryGroups, o._categoryGroups, false, false, false, true); },
                    (r, o) => { r.ReadCollection(o._categoryGroups); });

                // The collection readers fill the field's existing collection instances; the
                // writers skip empty collections through the ShouldSerialize checks.
                this.RegisterProp(c_SeriesGroups,
                    (w, o) => { if (o.ShouldSerializeSeriesGroups()) w.WriteCollection(c_SeriesGroups, o._seriesGroups, false, false, false, true); },
                    (r, o) => { r.ReadCollection(o._seriesGroups); });

                // series collection
                this.RegisterProp(c_Series,
                    (w, o) => { if (o.ShouldSerializeSeries()) w.WriteCollection(c_Series, o._series, false, false, false, true); },
                    (r, o) => { r.ReadCollection(o._series); });

                // rest
                this.RegisterProp(c_XLabelExpression, (w, o) => w.WriteIfNotNullOrEmpty(c_XLabelExpression, o._xLabelExpression), (r, o) => { o._xLabelExpression = r.ReadString(); });
                // Axes, the data label and the options are written as nested objects only when
                // they report non-default state, and are read into the existing objects.
                this.RegisterProp(c_AxisX, (w, o) => { if (o.ShouldSerializeAxisX()) w.WriteObject(c_AxisX, o._axisX); }, (r, o) => r.ReadObject(o._axisX));
                this.RegisterProp(c_AxisY, (w, o) => { if (o.ShouldSerializeAxisY()) w.WriteObject(c_AxisY, o._axisY); }, (r, o) => r.ReadObject(o._axisY));
                this.RegisterProp(c_DataLabel, (w, o) => { if (o.ShouldSerializeDataLabel()) w.WriteObject(c_DataLabel, o._dataLabel); }, (r, o) => { r.ReadObject(o._dataLabel); });
                this.RegisterProp(c_Options, (w, o) => { if (o.ShouldSerializeOptions()) w.WriteObject(c_Options, o._options); }, (r, o) => { r.ReadObject(o._options); });
                // The scalar writers get their defaults directly: the plot-margin constant, false,
                // and the enum default values, matching the c_Def constants.
                this.RegisterProp(c_PlotMargin, (w, o) => w.WriteThickness(c_PlotMargin, o._plotMargin, c_DefPlotMargin), (r, o) => { o._plotMargin = r.ReadThickness(); });
                this.RegisterProp(c_Rotated, (w, o) => w.WriteBool(c_Rotated, o._rotated, false), (r, o) => { o._rotated = r.ReadBool(); });
                this.RegisterProp(c_Stacking, (w, o) => w.WriteEnum<C1.Chart.Stacking>(c_Stacking, o._stacking, default(C1.Chart.Stacking)), (r, o) => { o._stacking = r.ReadEnum<C1.Chart.Stacking>(); });
                this.RegisterProp(c_ChartType, (w, o) => w.WriteEnum<C1.Chart.ChartType>(c_ChartType, o._chartType, default(C1.Chart.ChartType)), (r, o) => { o._chartType = r.ReadEnum<C1.Chart.ChartType>(); });
            }
        }

        /// <summary>
        /// Gets the collection of category groups which provide labels for X-Axis.
        /// </summary>
        [C1Category("Data")]
        [C1Description("FlexChartField.CategoryGroups", "The collection of category groups which provide labels for X-Axis.")]
        public DataGroupCollection CategoryGroups
        {
            get { return _categoryGroups; }
        }

        /// <summary>
        /// Gets the collection of optional series group for extra levels of data.
        /// </summary>
        [C1Category("Data")]
        [C1Description("FlexChartField.SeriesGroups", "The collection of optional series group for extra levels of data.")]
        public DataGroupCollection SeriesGroups
        {
            get { return _seriesGroups; }
        }

        /// <summary>
        /// Gets the collection of series.
        /// </summary>
        [C1Category("Data")]
        [C1Description("FlexChartField.Series", "The collection of series.")]
        public SeriesCollection Series
        {
            get { return _series; }
        }

        /// <summary>
        /// Gets or sets the expression or data field name which defines optional data labels on the X axis.
        /// </summary>
        [C1Category("Data")]
        [C1Description("FlexChartField.XLabelExpression", "Specifies an expression used to generate labes on X axis.")]
        public string XLabelExpression
        {
            get => _xLabelExpression;
            set
            {
                // Every setter here raises OnPropertyChanged only when the value actually changes,
                // so assigning the current value triggers no notification.
                if (_xLabelExpression == value) return;
                _xLabelExpression = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the chart X axis.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartField.AxisX", "Specifies the chart x-axis.")]
        public Axis AxisX
        {
            get { return _axisX; }
        }

        /// <summary>
        /// Gets the chart Y axis.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartField.AxisY", "Specifies the chart y-axis.")]
        public Axis AxisY
        {
            get { return _axisY; }
        }

        /// <summary>
        /// Gets the chart data label.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartField.DataLabel", "Specifies the chart data label.")]
        public DataLabel DataLabel
        {
            get { return _dataLabel; }
        }

        /// <summary>
        /// Gets the chart options.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartField.Options", "Specifies various chart options.")]
        public ChartOptions Options
        {
            get { return _options; }
        }

        /// <summary>
        /// Gets or sets the outer margins of the plot area relative to the chart field.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartField.PlotMargin", "Specifies the plot area margin.")]
        public C1Interop.Thickness PlotMargin
        {
            get { return _plotMargin; }
            set
            {
                if (_plotMargin == value) return;

                _plotMargin = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to flip the axes so that X is vertical and Y is horizontal.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartField.Rotated", "Specifies a value indicating whether to flip the axes so that X is vertical and Y is horizontal.")]
        [DefaultValue(c_DefRotated)]
        public bool Rotated
        {
            get => _rotated;
            set
            {
                if (_rotated == value) return;

                _rotated = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether and how to stack bar charts or area charts.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartField.Stacking", "Specifies the data stacking.")]
        [DefaultValue(c_DefStacking)]
        public virtual C1.Chart.Stacking Stacking
        {
            get => _stacking;
            set
            {
                if (_stacking == value) return;

                _stacking = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the chart type.
        /// </summary>
        [C1Category("Chart")]
        [C1Description("FlexChartField.ChartType", "Specifies the chart type.")]
        [DefaultValue(c_DefChartType)]
        public C1.Chart.ChartType ChartType
        {
            get => _chartType;
            set
            {
                if (_chartType == value) return;

                _chartType = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region ChartSeriesBuilders

        /// <summary>
        /// Base of the three builders. BuildChartData fills FieldSeries before calling Build, which
        /// appends to the shared ChartData. The flag tells whether this builder may add X labels.
        /// </summary>
        abstract class ChartSeriesBuilder
        {
            public abstract void Build(FlexChartField field, ChartData data, bool buildChartDataSource);

            public List<Series> FieldSeries = new List<Series>();

            /// <summary>
            /// An identifier may start only with a letter or underscore, so leading digits,
            /// operators and spaces are skipped.
            /// </summary>
            private static bool IsIdentStartChar(char c)
            {
                return (c == '_' || char.IsLetter(c));
            }

            /// <summary>
            /// Dots count as identifier characters, so a qualified name such as "Sales.Amount" is
            /// taken whole.
            /// </summary>
            private static bool IsIdentChar(char c)
            {
                return (c == '_' || c == '.' || char.IsLetterOrDigit(c));
            }

            /// <summary>
            /// Derives a series name from a Y expression. Null or empty input gives null, and a
            /// bracketed expression, as judged by StringParser, gives its unbracketed text.
            /// Otherwise the first identifier wins: "2 * Qty" skips "2 * " and gives "Qty", and
            /// "Sum(Amount)" gives "Sum". An expression without any letter or underscore gives
            /// null.
            /// </summary>
            protected string GetSeriesTextFromYExpression(string yExpression)
            {
                if (string.IsNullOrEmpty(yExpression)) return null;

                if (StringParser.IsBracket(yExpression))
                {
                    return StringParser.Unbracket(yExpression);
                }

                int i = 0;
                while (i < yExpression.Length && !IsIdentStartChar(yExpression[i]))
                {
                    i++;
                }
                if (i >= yExpression.Length) return null;

                int s = i;
                while (i < yExpression.Length && IsIdentChar(yExpression[i]))
                {
                    i++;
                }

                return yExpression.Substring(s, i - s);
            }
            /// <summary>
            /// Converts an evaluated value into an X label. Values judged null by Utils.IsNull
            /// become null, DateTime values are kept as they are, numbers become numeric, and
            /// anything else becomes the script context's string form.
            /// </summary>
            protected static object GetXLabelValue(ReportScriptContextBase sc, object v)
            {
                if (Utils.IsNull(v))
                {
                    return null;
                }
                else if (v is DateTime)
                {
                    return v;
                }
                else
                {
                    if (Utils.IsNumber(v))
                    {
                        return Utils.AsNumber(v);
                    }
                    else
                    {
                        return sc.ValueToString(v);
                    }
                }
            }

            /// <summary>
            /// Appends one numeric value to a column. A date is stored as its OLE Automation double
            /// and a number as itself; anything else, including null and strings, becomes NaN and
            /// leaves the column type unchanged. The first date or number fixes the column type, so
            /// a later value of the other kind is stored under the earlier type.
            /// </summary>
            private static void AddSeriesValue(ReportScriptContextBase sc, object v, SeriesColumn seriesColumn)
            {
                double d;
                if (v is DateTime)
                {
                    if (!seriesColumn.DataType.HasValue) seriesColumn.DataType = C1.Chart.DataType.Date;
                    d = ((DateTime)v).ToOADate();
                }
                else if (Utils.IsNumber(v))
                {
                    if (!seriesColumn.DataType.HasValue) seriesColumn.DataType = C1.Chart.DataType.Number;
                    d = Utils.AsNumber(v);
                }
                else
                {
                    d = double.NaN;
                }

                seriesColumn.Values.Add(d);
            }

            /// <summary>
            /// An expression that fails to evaluate is treated as null, which adds NaN and keeps
            /// the column the same length as the others.
            /// </summary>
            protected static void AddSeriesValue(ReportScriptContextBase sc, Expression expression, SeriesColumn seriesColumn)
            {
                object value;
                if (!sc.Evaluate(expression, null, out value))
                {
                    value = null;
                }

                AddSeriesValue(sc, value, seriesColumn);
            }

            /// <summary>
            /// Same as the overload above, but takes expression text; the aggregate builder uses
            /// this one for each leaf group's Y expressions.
            /// </summary>
            protected static void AddSeriesValue(ReportScriptContextBase sc, string expression, SeriesColumn seriesColumn)
            {
                object value;
                if (!sc.Evaluate(expression, null, out value))
                {
                    value = null;
                }

                AddSeriesValue(sc, value, seriesColumn);
            }

            /// <summary>
            /// Parses all expressions of one builder once, before the row loop, so each row only
            /// evaluates already parsed expressions. SeriesExpressions[i] belongs to
            /// FieldSeries[i].
            /// </summary>
            protected class CompiledExpressions
            {
                public ExpressionInfo DataLabelExpression;
                public List<SeriesExpressionsInfo> SeriesExpressions = new List<SeriesExpressionsInfo>();

                public class SeriesExpressionsInfo
                {
                    public ExpressionInfo X;
                    public ExpressionInfo[] Y;
                }

                /// <summary>
                /// A parse result of null counts as invalid and throws with the offending text. The
                /// label expression is parsed only when non-empty text is passed.
                /// </summary>
                public CompiledExpressions(ReportScriptContext sc, List<Series> FieldSeries, string dataLabelExpression)
                {
                    if (!string.IsNullOrEmpty(dataLabelExpression))
                    {
                        DataLabelExpression = sc.Parse(dataLabelExpression);
                        if (DataLabelExpression == null)
                        {
                            throw new Exception(string.Format(Strings.FlexChartFieldInvalidDataLabelExpression, dataLabelExpression));
                        }
                    }

                    for (int i = 0; i < FieldSeries.Count; i++)
                    {
                        Series fieldSeries = FieldSeries[i];

                        ExpressionInfo xExpressionInfo = null;
                        if (!string.IsNullOrEmpty(fieldSeries.XExpression))
                        {
                            xExpressionInfo = sc.Parse(fieldSeries.XExpression);
                            if (xExpressionInfo == null)
                            {
                                throw new Exception(string.Format(Strings.FlexChartFieldInvalidSeriesXExpression, fieldSeries.XExpression, fieldSeries.Name));
                            }
                        }

                        // One parsed entry per Y expression, in order; Y[0] is the series' main
                        // value.
                        ExpressionInfo[] yExpressions = new ExpressionInfo[fieldSeries.YExpressions.Length];
                        for (int j = 0; j < yExpressions.Length; j++)
                        {
                            yExpressions[j] = sc.Parse(fieldSeries.YExpressions[j]);
                            if (yExpressions[j] == null)
                            {
                                throw new Exception(string.Format(Strings.FlexChartFieldInvalidSeriesYExpression, fieldSeries.YExpressions[j], j, fieldSeries.Name));
                            }
                        }

                        SeriesExpressions.Add(new SeriesExpressionsInfo { X = xExpressionInfo, Y = yExpressions });
                    }
                }
            }
        }

        /// <summary>
        /// Shared row-by-row logic for the parent-scope and data-source builders. Each field series
        /// becomes exactly one chart series, and every row adds one value to each of its columns.
        /// </summary>
        abstract class DataHandlerBuilder : ChartSeriesBuilder
        {
            protected void Build(FlexChartField field, DataHandler dh, ChartData data, bool buildChartDataSource)
            {
                // The handler is rewound, so every row is read from the first one regardless of
                // where the handler was positioned before.
                dh.MoveFirst();

                ReportScriptContext sc = field.ParentReport.ScriptContext;

                // Passing null when labels are not wanted leaves DataLabelExpression null, so the
                // row loop adds no labels.
                CompiledExpressions ce = new CompiledExpressions(sc, this.FieldSeries, buildChartDataSource ? field.XLabelExpression : null);

                // Earlier builders may already have added entries, so this builder's entries start
                // at this index; the row loop relies on adding exactly one entry per series here,
                // in FieldSeries order.
                int chartSeriesBase = data.SeriesData.Count;

                for (int i = 0; i < this.FieldSeries.Count; i++)
                {
                    Series fieldSeries = this.FieldSeries[i];
                    CompiledExpressions.SeriesExpressionsInfo seriesExpressions = ce.SeriesExpressions[i];

                    FieldSeriesData fieldSeriesData = new FieldSeriesData();
                    fieldSeriesData.FieldSeries = fieldSeries;

                    ChartSeriesData chartSeriesData = new ChartSeriesData();
                    chartSeriesData.Series = new C1DocFlexChart.Series();
                    // Only TrendLine series carry a calculator; for others the result is null.
                    chartSeriesData.Series.TrendLineCalculator = (fieldSeries as TrendLine)?.TrendLineCalculator;
                    chartSeriesData.Series.Hyperlink = fieldSeries.Hyperlink.Build();
                    // An explicit label wins; if it is empty the name is derived from the Y
                    // expression, so "Sum(Amount)" would give "Sum".
                    chartSeriesData.Series.Text = fieldSeries.Label.Value;
                    if (string.IsNullOrEmpty(chartSeriesData.Series.Text))
                    {
                        chartSeriesData.Series.Text = GetSeriesTextFromYExpression(fieldSeries.YExpression);
                    }

                    // Column layout: 0 holds Y[0], 1 holds X (left empty when there is no X but
                    // more Y expressions follow), and the rest hold Y[1..]: Y[j] is written to
                    // Columns[j + 1] in the row loop below. Keep this layout consistent with the
                    // writes.
                    chartSeriesData.Columns.Add(new SeriesColumn());
                    // Examples: X with one Y gives 2 columns, no X with one Y gives 1 column, and
                    // no X with three Y gives 4 columns, with column 1 left empty.
                    if (seriesExpressions.X != null || seriesExpressions.Y.Length > 1)
                    {
                        chartSeriesData.Columns.Add(new SeriesColumn());
                    }

                    for (int j = 1; j < seriesExpressions.Y.Length; j++)
                    {
                        chartSeriesData.Columns.Add(new SeriesColumn());
                    }

                    fieldSeries.CopyTo(chartSeriesData.Series);

                    fieldSeriesData.ChartSerieses.Add(chartSeriesData);
                    data.SeriesData.Add(fieldSeriesData);
                }

                // Every row adds one label when a label expression exists and one value to every
                // column, so labels and values share the row index.
                while (!dh.EOF())
                {
                    // x values
                    if (ce.DataLabelExpression != null)
                    {
                        object xValue;
                        sc.Evaluate(ce.DataLabelExpression.Expression, null, out xValue);

                        data.DataSource.Add(GetXLabelValue(sc, xValue));
                    }

                    // series values
                    for (int i = 0; i < this.FieldSeries.Count; i++)
                    {
                        CompiledExpressions.SeriesExpressionsInfo seriesExpressions = ce.SeriesExpressions[i];

                        // Each row-based FieldSeriesData holds exactly one chart series, at index
                        // 0.
                        ChartSeriesData seriesData = data.SeriesData[chartSeriesBase + i].ChartSerieses[0];

                        if (seriesExpressions.X != null)
                        {
                            // Values are evaluated on the current row of the handler; X goes to
                            // column 1 and Y[0] to column 0.
                            AddSeriesValue(sc, seriesExpressions.X.Expression, seriesData.Columns[1]);
                        }

                        AddSeriesValue(sc, seriesExpressions.Y[0].Expression, seriesData.Columns[0]);

                        for (int j = 1; j < seriesExpressions.Y.Length; j++)
                        {
                            // Y[j] goes to column j + 1, matching the layout built above.
                            AddSeriesValue(sc, seriesExpressions.Y[j].Expression, seriesData.Columns[j + 1]);
                        }
                    }

                    dh.MoveNext();
                }
            }
        }

        /// <summary>
        /// Walks the report's current data scope handler. The handler is rewound and run to its end
        /// inside the using block, so the BookmarkHolder made over it is disposed even when
        /// evaluation throws.
        /// </summary>
        class ParentDataScopeBuilder : DataHandlerBuilder
        {
            public override void Build(FlexChartField field, ChartData data, bool buildChartDataSource)
            {
                DataHandler dh = field.ParentReport.CurrentDataScope.DataHandler;
                using (new BookmarkHolder(dh))
                {
                    base.Build(field, dh, data, buildChartDataSource);
                }
            }
        }

        /// <summary>
        /// Evaluates its series against one data source. The source is opened and its scope pushed
        /// so expressions read its rows; the scope is popped and the source closed in reverse
        /// order, also on failure.
        /// </summary>
        class DataSourceBuilder : DataHandlerBuilder
        {
            public DataSource DataSource;

            public override void Build(FlexChartField field, ChartData data, bool buildChartDataSource)
            {
                C1FlexReport report = field.ParentReport;
                DataSource.Open(null);
                try
                {
                    // A fresh scope over the source's handler becomes the report's current scope
                    // while this builder runs.
                    DataScope dataScope = new DataHandlerDataScope(DataSource.DataHandler, DataSource, DataSource.Name);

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
        /// Evaluates each series once per leaf group instead of once per row. The fields are set by
        /// Build and read throughout the ProcessGroup recursion, so one instance serves one Build
        /// call at a time.
        /// </summary>
        class AggregateBuilder : ChartSeriesBuilder
        {
            private ChartData _data;
            private FlexChartField _field;
            private DataHandler _baseDataHandler;
            private C1FlexReport _report;
            private ReportScriptContextBase _scriptContext;

            /// <summary>
            /// Category groups are listed first and series groups after them. ProcessGroup relies
            /// on this: an index below CategoryGroups.Count is a category level.
            /// </summary>
            private GroupDefList GetGroupDefList()
            {
                GroupDefList groupDefs = new GroupDefList();

                foreach (DataGroup cg in _field.CategoryGroups)
                {
                    // An empty SortExpression falls back to the group expression, so groups sort
                    // by their own values.
                    groupDefs.Add(new GroupDef()
                    {
                        Source = cg,
                        GroupName = cg.Name,
                        Expression = cg.GroupExpression,
                        Sorting = cg.Sort,
                        SortExpression = string.IsNullOrEmpty(cg.SortExpression) ? cg.GroupExpression : cg.SortExpression,
                        FilterExpression = cg.FilterExpression,
                        FilterOutValue = cg.FilterOutName
                    });
                }

                foreach (DataGroup cg in _field.SeriesGroups)
                {
                    groupDefs.Add(new GroupDef()
                    {
                        Source = cg,
                        GroupName = cg.Name,
                        Expression = cg.GroupExpression,
                        Sorting = cg.Sort,
                        SortExpression = string.IsNullOrEmpty(cg.SortExpression) ? cg.GroupExpression : cg.SortExpression,
                        FilterExpression = cg.FilterExpression,
                        FilterOutValue = cg.FilterOutName
                    });
                }

                return groupDefs;
            }

            /// <summary>
            /// Returns the first chart series whose Values equal the slice of groupValues starting
            /// at index. With category "East" and series group value "Pens", groupValues is
            /// ["East", "Pens"] and index 1, so it matches Values ["Pens"]. With no series groups,
            /// Values is empty, so the first item matches at once and each field series keeps a
            /// single chart series.
            /// </summary>
            private ChartSeriesData FindChartSeries(List<ChartSeriesData> chartSerieses, object[] groupValues, int index)
            {
                foreach (ChartSeriesData item in chartSerieses)
                {
                    int i = 0;
                    for (i = 0; i < item.Values.Length; i++)
                    {
                        if (!Utils.AreObjectsEqual(item.Values[i], groupValues[index + i]))
                        {
                            break;
                        }
                    }

                    if (i >= item.Values.Length)
                    {
                        return item;
                    }
                }

                return null;
            }

            /// <summary>
            /// Orders chart series by their series-group sort info, level by level. Levels with
            /// SortEnum.None are skipped, the first non-zero comparison decides, and Descending
            /// reverses its sign; equal keys give 0.
            /// </summary>
            class ChartSeriesesComparer : IComparer<ChartSeriesData>
            {
                public ReportScriptContextBase ScriptContext;

                public int Compare(ChartSeriesData x, ChartSeriesData y)
                {
                    for (int i = 0; i < x.Sorting.Length; i++)
                    {
                        if (x.Sorting[i].Sort == SortEnum.None) continue;

                        int r = ScriptContext.ScriptEngine.Compare(x.Sorting[i].Value, y.Sorting[i].Value);
                        if (r == 0) continue;

                        return x.Sorting[i].Sort == SortEnum.Descending ? -r : r;
                    }
                    return 0;
                }
            }

            /// <summary>
            /// Recursively visits one group node. The depth runs across category levels, then
            /// series levels. At the last category level it adds one X label; at the last level
            /// overall it adds one value per series. Other levels recurse into the children.
            /// </summary>
            private void ProcessGroup(int groupIndex, GroupNode groupNode, object[] groupValues, ChartSeriesData.SortInfo[] sortInfo)
            {
                DataGroup dataGroup;
                if (groupIndex < _field.CategoryGroups.Count)
                {
                    dataGroup = _field.CategoryGroups[groupIndex];
                }
                else
                {
                    dataGroup = _field.SeriesGroups[groupIndex - _field.CategoryGroups.Count];
                }

                // The group's scope is pushed so expressions evaluated below see this group's
                // records; it is popped in finally.
                GroupDataScope dataScope = new GroupDataScope(dataGroup, dataGroup.Name, groupNode, _baseDataHandler);

                _scriptContext.PushDataScope(dataScope);
                try
                {
                    // The arrays are shared by the whole recursion: each level overwrites its own
                    // slot, so a leaf sees the values of its full path.
                    groupValues[groupIndex] = groupNode.Value;
                    sortInfo[groupIndex] = new ChartSeriesData.SortInfo { Value = groupNode.SortExpressionValue, Sort = dataGroup.Sort };

                    // Runs once per node at the last category level, so there is one label for
                    // each category combination. With no category groups this index is -1 and
                    // never matches; Build adds a single null label instead.
                    if (groupIndex == _field.CategoryGroups.Count - 1)
                    {
                        if (string.IsNullOrEmpty(_field.XLabelExpression))
                        {
                            // Category values are joined with the delimiter, so "East" and "Q1"
                            // give "East - Q1".
                            string label = _scriptContext.ValueToString(groupValues[0]);
                            for (int i = 1; i < _field.CategoryGroups.Count; i++)
                            {
                                label += (c_CategoryLabelsDelimiter + _scriptContext.ValueToString(groupValues[i]));
                            }

                            _data.DataSource.Add(GetXLabelValue(_scriptContext, label));
                        }
                        else
                        {
                            // The handler is moved to the group's first record before the label
                            // expression is evaluated. The result is converted to a string before
                            // GetXLabelValue.
                            _baseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
                            object xValue;
                            _scriptContext.Evaluate(_field.XLabelExpression, string.Empty, out xValue);
                            _data.DataSource.Add(GetXLabelValue(_scriptContext, _scriptContext.ValueToString(xValue)));
                        }
                    }

                    // Leaf level: the Y values of every aggregated series are evaluated for this
                    // group. With no series groups, the last category level is also the leaf, and
                    // its label has already been added above.
                    if (groupIndex == _field.CategoryGroups.Count + _field.SeriesGroups.Count - 1)
                    {
                        _baseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
                        for (int j = 0; j < FieldSeries.Count; j++)
                        {
                            Series fcs = FieldSeries[j];
                            // Entries are shared across leaves, so a series keeps one
                            // FieldSeriesData that collects a chart series per series-group
                            // combination.
                            FieldSeriesData fieldSeriesData = _data.SeriesData.Find(item => item.FieldSeries == fcs);
                            if (fieldSeriesData == null)
                            {
                                fieldSeriesData = new FieldSeriesData { FieldSeries = fcs };
                                _data.SeriesData.Add(fieldSeriesData);
                            }

                            // The series state is reset before its label value is read.
                            fcs.ResetState();

                            string seriesText = fcs.Label.Value;

                            var chartSeriesData = FindChartSeries(fieldSeriesData.ChartSerieses, groupValues, _field.CategoryGroups.Count);
                            if (chartSeriesData == null)
                            {
                                chartSeriesData = new ChartSeriesData();
                                // The new chart series keeps copies of only the series-group part
                                // of the path, which FindChartSeries and the comparer read later.
                                object[] seriesValues = new object[_field.SeriesGroups.Count];
                                ChartSeriesData.SortInfo[] sortInfoOfSeries = new ChartSeriesData.SortInfo[_field.SeriesGroups.Count];
                                for (int k = 0; k < seriesValues.Length; k++)
                                {
                                    seriesValues[k] = groupValues[k + _field.CategoryGroups.Count];
                                    sortInfoOfSeries[k] = sortInfo[k + _field.CategoryGroups.Count];
                                }

                                chartSeriesData.Values = seriesValues;
                                chartSeriesData.Sorting = sortInfoOfSeries;
                                chartSeriesData.Series = new C1DocFlexChart.Series();
                                chartSeriesData.Series.TrendLineCalculator = (fcs as TrendLine)?.TrendLineCalculator;

                                // Name fallback order: the series label, then the series-group
                                // values joined with the delimiter, then a name derived from the Y
                                // expression.
                                if (string.IsNullOrEmpty(seriesText))
                                {
                                    if (_field.SeriesGroups.Count > 0)
                                    {
                                        seriesText = _scriptContext.ValueToString(groupValues[_field.CategoryGroups.Count]);
                                        for (int k = _field.CategoryGroups.Count + 1; k < groupValues.Length; k++)
                                        {
                                            seriesText += (c_SeriesLabelsDelimiter + _scriptContext.ValueToString(groupValues[k]));
                                        }
                                    }

                                    if (string.IsNullOrEmpty(seriesText))
                                    {
                                        seriesText = GetSeriesTextFromYExpression(fcs.YExpression);
                                    }
                                }

                                chartSeriesData.Series.Hyperlink = fcs.Hyperlink.Build();
                                fcs.CopyTo(chartSeriesData.Series);
                                chartSeriesData.Series.Text = seriesText;

                                // Column 1 is the X slot. It is typed Number but never filled
                                // here, so BuildFlexChart gives it null values.
                                chartSeriesData.Columns.Add(new SeriesColumn());
                                chartSeriesData.Columns.Add(new SeriesColumn { DataType = C1.Chart.DataType.Number });

                                for (int k = 1; k < fcs.YExpressions.Length; k++)
                                {
                                    chartSeriesData.Columns.Add(new SeriesColumn());
                                }

                                fieldSeriesData.ChartSerieses.Add(chartSeriesData);
                            }

                            // align chartSeriesData to the proper number of data source.
                            while (chartSeriesData.Columns[0].Values.Count < _data.DataSource.Count - 1)
                            {
                                // Pads the Y columns, not X, with NaN up to the index of the
                                // current label. If labels are East, North and West and a series
                                // first appears under West, DataSource.Count is 3, so two NaN are
                                // added before its value lands at index 2. Categories after a
                                // series' last appearance get no padding, so its columns can end
                                // up shorter than the label list.
                                chartSeriesData.Columns[0].Values.Add(double.NaN);
                                for (int k = 1; k < fcs.YExpressions.Length; k++)
                                {
                                    chartSeriesData.Columns[k + 1].Values.Add(double.NaN);
                                }
                            }

                            // One value per Y expression for this leaf, evaluated in the group's
                            // scope with the handler on the group's first record.
                            AddSeriesValue(_scriptContext, fcs.YExpressions[0], chartSeriesData.Columns[0]);
                            for (int k = 1; k < fcs.YExpressions.Length; k++)
                            {
                                AddSeriesValue(_scriptContext, fcs.YExpressions[k], chartSeriesData.Columns[k + 1]);
                            }
                        }
                    }
                    else
                    {
                        // Non-leaf nodes hold a list of child nodes, which are visited in order.
                        GroupNodeList children = (GroupNodeList)groupNode.List;
                        for (int n = 0; n < children.Count; n++)
                        {
                            ProcessGroup(groupIndex + 1, children[n], groupValues, sortInfo);
                        }
                    }
                }
                finally
                {
                    // Popping in finally keeps the scope stack balanced when evaluation throws.
                    _scriptContext.PopDataScope();
                }
            }

            /// <summary>
            /// Groups the records of the field's own data source, or of the current scope if there
            /// is none, then walks the group tree and sorts the resulting chart series. The current
            /// scope is restored afterwards: a pushed scope is popped, and otherwise the handler's
            /// bookmark is put back.
            /// </summary>
            public override void Build(FlexChartField field, ChartData data, bool buildDataLabels)
            {
                _data = data;
                _field = field;
                _report = _field.ParentReport;

                // With its own data source, the field opens it and evaluates in a new scope pushed
                // over it.
                DataSource dataSource = _field.GetDataSource();
                if (dataSource != null)
                {
                    dataSource.Open(null);
                }

                try
                {
                    int bookmark = -1;
                    if (dataSource != null)
                    {
                        DataScope dataScope = new DataHandlerDataScope(dataSource.DataHandler, dataSource, dataSource.Name);
                        _report.PushDataScope(dataScope);
                    }
                    else
                    {
                        // Without its own data source, the parent handler is used directly, so its
                        // position is saved here and restored in finally.
                        bookmark = _report.CurrentDataScope.DataHandler.GetBookmark();
                    }

                    try
                    {
                        _scriptContext = _report.ScriptContext;
                        // This is the pushed scope's handler or the parent's; ProcessGroup moves
                        // it to each group's first record.
                        _baseDataHandler = _report.CurrentDataScope.DataHandler;

                        GroupDefList groupDefs = GetGroupDefList();

                        // When grouping gives no roots, nothing is added, and BuildFlexChart then
                        // skips these series.
                        GroupNodeList roots = _baseDataHandler.Group(groupDefs, _scriptContext);

                        if (roots != null && roots.Count > 0)
                        {
                            if (_field.CategoryGroups.Count <= 0) // nothing to group, but aggregate into a single chart
                                _data.DataSource.Add(GetXLabelValue(_scriptContext, null));

                            // One slot per group definition across both category and series
                            // levels.
                            object[] groupValues = new object[groupDefs.Count];
                            ChartSeriesData.SortInfo[] sortInfo = new ChartSeriesData.SortInfo[groupDefs.Count];

                            for (int i = 0; i < roots.Count; i++)
                            {
                                ProcessGroup(0, roots[i], groupValues, sortInfo);
                            }

                            // Sorting happens only after every group has been visited. The
                            // aggregate builder runs first in BuildChartData, so at this point
                            // SeriesData holds only its own entries.
                            ChartSeriesesComparer comparer = new ChartSeriesesComparer { ScriptContext = _scriptContext };
                            foreach (FieldSeriesData fieldSeriesData in _data.SeriesData)
                            {
                                fieldSeriesData.ChartSerieses.Sort(comparer);
                            }
                        }
                    }
                    finally
                    {
                        // Undoes the scope change from above: the pushed scope is popped, or the
                        // parent handler's bookmark is restored.
                        if (dataSource != null)
                        {
                            _report.PopDataScope();
                        }
                        else
                        {
                            _report.CurrentDataScope.DataHandler.SetBookmark(bookmark);
                        }
                    }
                }
                finally
                {
                    // The data source is closed after its scope has been popped, also when
                    // building fails.
                    if (dataSource != null)
                    {
                        dataSource.Close();
                    }
                }
            }
        }

        #endregion
    }
}
