/*
 * Renders the result of an OLAP panel's engine as a chart. Each non-total column of the engine's
 * table becomes a data series, and each non-total row becomes a category point labelled on the
 * category axis. UpdateChart is the single rebuild path: it runs after the template is applied,
 * whenever the DataSource panel raises Updated, and from every property-change handler except
 * ShowTitle's, and it ends by calling UpdateChartScale, which SizeChanged also drives to add a
 * scroll bar when categories would be crowded. For Bar charts the private AxisX and AxisY
 * properties swap the chart's axes, and with GroupAnnotations CreateGroupLabels builds one label
 * axis per row field. WriteXml and ReadXml persist seven display settings as attributes of a
 * C1OlapChart element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.Olap;
using BELVIVAN.C1Chart;
using BELVIVAN.Olap;
using BELVIVAN.Olap.Filtering;
using BELVIVAN.Olap.Sorting;
using WinPoint = System.Windows.Point;
using System.Xml;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Represents a control that displays an OLAP grid in chart form.
    /// </summary>
    [LicenseProviderAttribute()]
    [TemplatePart(Name = RootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ChartElementName, Type = typeof(C1Chart.C1Chart))]
    [TemplatePart(Name = LegendElementName, Type = typeof(C1ChartLegend))]
    [TemplatePart(Name = TitleElementName, Type = typeof(TextBlock))]
    public class C1OlapChart : Control
    {
        /// <summary>
        /// One-element dash pattern built in SetCustomDefaultValues and assigned to the value axis
        /// grid lines on every rebuild.
        /// </summary>
        private DoubleCollection _solidLine;
        /// <summary>
        /// Explicit title; while null, the title element shows the engine's view title instead.
        /// </summary>
        string _chartTitle;
        /// <summary>
        /// Point tooltip template taken from the root's resources, switched between the pie and
        /// non-pie resource on each rebuild and handed to every series created afterwards.
        /// </summary>
        DataTemplate _tooltipTemplate;
        /// <summary>
        /// Translucent dark brush for value-axis grid lines when ShowGridLines is true; a
        /// transparent brush is used otherwise.
        /// </summary>
        Brush _gridBrush = new SolidColorBrush(Color.FromArgb(80, 40, 40, 40));
        /// <summary>
        /// Default values for the MaxSeries and MaxPoints dependency properties.
        /// </summary>
        const int MAX_SERIES = 100;
        const int MAX_POINTS = 100;

        static C1OlapChart()
        {
            // Makes the control look up its default template under its own type key, which must
            // supply the Root, Chart, Legend and Title parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OlapChart), new FrameworkPropertyMetadata(typeof(C1OlapChart)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapChart"/> class.
        /// </summary>
        public C1OlapChart()
        {
            SetCustomDefaultValues();
        }
        private void SetCustomDefaultValues()
        {
            _solidLine = new DoubleCollection();
            _solidLine.Clear();
            _solidLine.Add(1);

            var c = new C1Chart.C1Chart();
            C1.Util.Licensing.LicenseHelper.License(typeof(C1OlapChart), this);

            // Resizing re-clips the root and may recompute the category axis scale; the handler
            // uses _elementRoot, which exists only after the template has been applied.
            this.SizeChanged += new SizeChangedEventHandler(C1OlapChart_SizeChanged);

        }

        #region template parts

        /// <summary>
        /// Template parts stay null until OnApplyTemplate finds them; UpdateChart does nothing
        /// while _elementChart is null, so property changes made before the template loads have no
        /// visible effect until then.
        /// </summary>
        internal Grid _elementRoot;
        internal const string RootElementName = "Root";
        internal BELVIVAN.C1Chart.C1Chart _elementChart;
        internal const string ChartElementName = "Chart";
        internal BELVIVAN.C1Chart.C1ChartLegend _elementLegend;
        internal const string LegendElementName = "Legend";
        internal TextBlock _elementTitle;
        internal const string TitleElementName = "Title";

        public override void OnApplyTemplate()
        {
            string state = string.Empty;
            base.OnApplyTemplate();

            // Each lookup adds its own message to state when a required part is missing or has the
            // wrong type, so state ends up non-empty exactly when at least one part failed.
            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref state);
            _elementChart = GetTemplateChild<C1Chart.C1Chart>(ChartElementName, true, ref state);
            _elementLegend = GetTemplateChild<BELVIVAN.C1Chart.C1ChartLegend>(LegendElementName, true, ref state);
            _elementTitle = GetTemplateChild<TextBlock>(TitleElementName, true, ref state);

            // On any failure the chart is not initialised: with no Template the method returns
            // quietly, in design mode it also returns without error, and at run time it throws
            // with the collected details.
            if (!String.IsNullOrEmpty(state))
            {
                // if Template was specified and some of the part could not be found,
                // report an error
                if (Template == null) 
                    return;

                // report an error
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapChart.\nDetails: {0}", state));
                }
            }
            else
            {
                // Only a complete set of parts reaches the first chart build.
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Hides the base GetTemplateChild with a typed version; the part is returned through "as",
        /// so a part of the wrong type comes back as null after VerifyTemplateChild has recorded
        /// the problem in errors.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            DependencyObject part = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, part,
                required, ref errors);
            return part as T;
        }

        /// <summary>
        /// Same verification pattern as GetTemplateChild, but the item is looked up by key in the
        /// given element's resource dictionary instead of the template's named parts.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            object part = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, part,
                required, ref errors);
            return part as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required,
            ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        void OnAfterApplyTemplate()
        {
            // Starts with the non-pie tooltip; UpdateChart picks the pie or non-pie template again
            // on each rebuild.
            _tooltipTemplate = _elementRoot.Resources["_chartTooltip"] as DataTemplate;
            _elementChart.Palette = ColorGeneration.DarkRainbow;
            // The legend binds to the chart itself, so it lists whatever series UpdateChart puts
            // into the chart's data.
            _elementLegend.DataContext = this._elementChart;
            this.UpdateChart();
        }

        void C1OlapChart_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Clipping the root to the control's current size keeps chart content from drawing
            // outside the control's bounds.
            _elementRoot.Clip = new RectangleGeometry()
            {
                Rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight)
            };

            // optimization for horizontal bars
            Size size = e.PreviousSize;
            // The category axis runs vertically for Bar charts and horizontally otherwise, so the
            // scale only depends on height for Bar and on width for the rest; a change in the
            // other dimension alone skips the rescale.
            if (size.Height == e.NewSize.Height && this.ChartType == Olap.ChartType.Bar
                || size.Width == e.NewSize.Width && this.ChartType != Olap.ChartType.Bar)
            {
                return;
            }

            UpdateChartScale();
        }
        #endregion

        #region public and internal

        /// <summary>
        /// Exposes the inner chart from the template, or null before OnApplyTemplate has run.
        /// </summary>
        public BELVIVAN.C1Chart.C1Chart ChartControl
        {
            get { return this._elementChart; }
        }

        public string ChartTitle
        {
            get
            {
                return _chartTitle;
            }
            set
            {
                _chartTitle = value;
                if (_elementTitle != null)
                {
                    // Setting null falls back to the engine's view title, which reads DataSource,
                    // so a panel must be assigned by then; before the template loads only the
                    // field is stored and UpdateChart applies it later.
                    _elementTitle.Text = _chartTitle ?? this.DataSource.OlapEngine.GetViewTitle();
                }
            }
        }

        /// <summary>
        /// Rebuilds every series and axis from the current engine view; it is cheap to call
        /// repeatedly because all chart changes are wrapped in BeginUpdate and EndUpdate.
        /// </summary>
        public void UpdateChart()
        {
            if (_elementChart == null)
                return;

            _elementChart.BeginUpdate();
            // Existing series are dropped first, so without a data source or a defined view the
            // chart is left empty.
            _elementChart.Data.Children.Clear();

            if (this.DataSource == null)
            {
                // Each early exit must still end the batch update opened above; UpdateChartScale
                // then returns at once because there are no series.
                _elementChart.EndUpdate();
                UpdateChartScale();
                return;
            }

            C1OlapEngine engine = this.DataSource.OlapEngine;
            DataTable table = engine.OlapTable;
            if (!engine.IsViewDefined)
            {
                _elementChart.EndUpdate();
                UpdateChartScale();
                return;
            }

            // Also done here because OnShowTitleChanged only runs on changes and the title element
            // may not have existed at that time.
            _elementTitle.Visibility = ShowTitle ? Visibility.Visible : Visibility.Collapsed;
            switch (this.ChartType) 
            {
                case Olap.ChartType.Area:
                    this._elementChart.ChartType = this.Stacked ? C1Chart.ChartType.AreaStacked : C1Chart.ChartType.Area;
                    break;
                case Olap.ChartType.Bar:
                    this._elementChart.ChartType = this.Stacked ? C1Chart.ChartType.BarStacked : C1Chart.ChartType.Bar;
                    break;
                case Olap.ChartType.Column:
                    this._elementChart.ChartType = this.Stacked ? C1Chart.ChartType.ColumnStacked : C1Chart.ChartType.Column;
                    break;
                case Olap.ChartType.Line:
                    this._elementChart.ChartType = this.Stacked ? C1Chart.ChartType.LineStacked : C1Chart.ChartType.Line;
                    break;
                case Olap.ChartType.Scatter:
                    this._elementChart.ChartType = this.Stacked ? C1Chart.ChartType.XYPlot : C1Chart.ChartType.XYPlot;
                    break;
                case Olap.ChartType.Pie:
                    this._elementChart.ChartType = this.Stacked ? C1Chart.ChartType.PieStacked : C1Chart.ChartType.Pie;
                    break;

            }
            // The engine's default view is expected to wrap a list of DataRowView; row positions
            // in this list are the point indexes used by the labels, the series values and the
            // group axes.
            IList<DataRowView> view = engine.OlapDefaultView.SourceCollection as IList<DataRowView>;
            Dictionary<DataRow, bool> totalRows = engine.GetTotalRows();
            Dictionary<DataColumn, bool> totalCols = engine.GetTotalColumns();
            int seriesCount = table.Columns.Count;
            if (totalCols != null)
                seriesCount -= totalCols.Count;
            // Totals mode applies only when ChartTotals is on, the engine is showing total columns
            // and it reported which columns are totals; otherwise total columns are excluded and
            // ordinary columns are plotted.
            bool showTotalsColumn = this.ChartTotals && engine.ShowTotalsColumns != ShowTotalsMode.None && totalCols != null;

            if (showTotalsColumn)
                seriesCount = engine.ValueFields.Count;

            switch (this.ShowLegend)
            {
                case Olap.ShowLegend.Automatic:
                    // Automatic shows the legend only when it distinguishes more than one item:
                    // rows for a pie, whose slices come from rows, and columns for every other
                    // type, whose series come from columns.
                    if (this.ChartType == Olap.ChartType.Pie)
                        _elementLegend.Visibility = table.Rows.Count > 1
                            ? System.Windows.Visibility.Visible
                            : System.Windows.Visibility.Collapsed;
                    else _elementLegend.Visibility = table.Columns.Count > 1
                            ? System.Windows.Visibility.Visible
                            : System.Windows.Visibility.Collapsed;
                    break;
                case Olap.ShowLegend.Always:
                    _elementLegend.Visibility = System.Windows.Visibility.Visible;
                    break;
                case Olap.ShowLegend.Never:
                    _elementLegend.Visibility = System.Windows.Visibility.Collapsed;
                    break;
            }

            // Pie points need a different tooltip layout, and the template must be picked before
            // the loop because CreateSeries copies it into each new series.
            if (this.ChartType == Olap.ChartType.Pie)
            {
                _tooltipTemplate = _elementRoot.Resources["_pieChartTooltip"] as DataTemplate;
            }
            else
            {
                _tooltipTemplate = _elementRoot.Resources["_chartTooltip"] as DataTemplate;
            }
            // The loop stops as soon as MaxSeries series exist; for example, with MaxSeries 100
            // and 150 eligible columns, only the first 100 columns in table order are plotted.
            for (int colIndex = 0; colIndex < table.Columns.Count && _elementChart.Data.Children.Count < this.MaxSeries; colIndex++)
            {
                DataColumn col = table.Columns[colIndex];
                // In totals mode only total columns that the engine can map to a key become
                // series; all other columns are skipped.
                if (showTotalsColumn)
                {
                    C1OlapKey key = engine.GetOlapKey(col);
                    if (totalCols.ContainsKey(col) && key != null)
                    {
                        DataSeries ds = this.CreateSeries(view, col);
                        _elementChart.Data.Children.Add(ds);
                    }
                }
                else if (totalCols == null || !totalCols.ContainsKey(col))
                {
                    // Ordinary mode plots every column not listed as a total, including every
                    // column when the engine reports no totals.
                    DataSeries ds = this.CreateSeries(view, col);
                    _elementChart.Data.Children.Add(ds);
                }
            }
            // Extra axes from a previous grouped rebuild are removed so that switching
            // GroupAnnotations off leaves no stale label axes.
            _elementChart.View.Axes.Clear();
            RemoveAxisScrollBars();

            // Grouped labels need at least two row fields; with a single field the flat labels
            // below already show everything.
            if (this.GroupAnnotations && engine.RowFields.Count > 1)
            {
                CreateGroupLabels();
            }
            else
            {
                ICollectionView dataView = engine.OlapDefaultView;
                List<ValueLabel> labels = new List<ValueLabel>();
                int groupsRemoved = 0;
                // Labels stop at MaxPoints unless ScrollPoints is on, matching the cap
                // CreateSeries puts on each series' values.
                for (int i = 0; i < view.Count && (this.ScrollPoints || labels.Count < this.MaxPoints); i++)
                {
                    groupsRemoved++;
                    DataRowView r = view[i];
                    // Total rows get no label, just as CreateSeries gives them no value, so the
                    // remaining labels and points stay aligned.
                    bool isTotal = totalRows != null && totalRows.ContainsKey(r.GetRow());
                    if (!isTotal)
                    {
                        C1OlapKey key = engine.GetOlapKey(r.GetRow());
                        if (key != null)
                        {
                            // groupsRemoved counts skipped rows so far, and the increment above is
                            // undone for a labelled row, so Value is the position among labelled
                            // rows: rows [data, total, data] yield values 0 and 1 at i = 0 and i =
                            // 2.
                            groupsRemoved--;
                            labels.Add(new ValueLabel()
                            {
                                Value = i - groupsRemoved,
                                Label = this.GetCaption(key) + " " // HACK: extra space keeps labels from being too close to the edge of a data point
                            });
                        }
                    }
                }
                // Pie slices are named from the same labels, since a pie has no category axis to
                // show them.
                if (this.ChartType == Olap.ChartType.Pie)
                {
                    _elementChart.Data.ItemNames = labels;
                }

                // AxisX and AxisY follow the Bar swap, so for Bar charts these labels go on the
                // chart's Y axis.
                this.AxisX.Visible = this.AxisY.Visible = true;
                this.AxisX.ItemsSource = labels;
                this.AxisX.ItemsLabelBinding = new Binding("Label");
                this.AxisX.ItemsValueBinding = new Binding("Value");
                this.AxisX.MajorGridStroke = null;
                if (ScrollPoints && view.Count > MaxPoints)
                {
                    // The type stored in Tag marks this scroll bar as one that
                    // RemoveAxisScrollBars may clear on the next rebuild.
                    var sb = new AxisScrollBar() { Tag = typeof(AxisScrollBar) };
                    sb.FlowDirection = this.ChartType == Olap.ChartType.Bar ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;
                    this.AxisX.ScrollBar = sb;
                    // Scale is the visible fraction of the axis: MaxPoints 100 with 400 rows shows
                    // a quarter of the points at a time; UpdateChartScale runs at the end of the
                    // rebuild and may replace or clear this scroll bar and scale.
                    this.AxisX.Scale = (double)MaxPoints / view.Count;
                }
            }
            var ax = this.AxisY;
            ax.ItemsSource = null;
            ax.MinorTickStroke = null;
            ax.MajorGridStroke = null;
            // The value axis uses the number format of the first value field, so the engine is
            // expected to have at least one value field when a view is defined.
            var format = engine.ValueFields[0].Format;
            if (!string.IsNullOrEmpty(format))
                ax.AnnoFormat = format;
            // Grid lines are made transparent instead of removed when ShowGridLines is off.
            ax.MajorGridStroke = this.ShowGridLines ? this._gridBrush : new SolidColorBrush(Colors.Transparent);
            ax.MajorGridStrokeDashes = _solidLine;
            ax.MajorGridStrokeThickness = 0.5;
            // Horizontal labels suit the vertical category axis of a Bar chart; other types tilt
            // category labels by -45 degrees to save width.
            _elementChart.View.AxisX.AnnoAngle = this.ChartType == Olap.ChartType.Bar ? 0 : -45;
            _elementChart.View.AxisY.Reversed = this.ChartType == Olap.ChartType.Bar;
            _elementChart.View.AxisY.Value = this.ChartType == Olap.ChartType.Bar ? 0 : 1;
            _elementTitle.Text = _chartTitle ?? engine.GetViewTitle();
            // Applies the Palette property, replacing the default palette set in
            // OnAfterApplyTemplate.
            _elementChart.Palette = this.Palette;

            // Scaling runs after EndUpdate so that it sees the finished axis items and the chart's
            // current actual size.
            _elementChart.EndUpdate();
            this.UpdateChartScale();
        }

        /// <summary>
        /// Exports this item's configuration to a file.
        /// </summary>
        /// <param name="path">The name of the file to be written.</param>
        public void WriteXml(string path)
        {
            // FileMode.Create replaces any existing file at the path.
            using (var fs = new FileStream(path, FileMode.Create))
            {
                // The engine's writer settings are reused so chart settings are written in the
                // same format as the engine's own XML.
                using (XmlWriter xw = XmlWriter.Create(fs, C1OlapEngine.GetXmlWriterSettings()))
                    this.WriteXml(xw);
            }
        }
        /// <summary>
        /// Exports this item's configuration to an <see cref="XmlWriter"/> object.
        /// </summary>
        /// <param name="xw">The <see cref="XmlWriter"/> to be written.</param>
        public void WriteXml(XmlWriter xw)
        {
            // Only these seven display settings are written, and ReadXml reads back the same
            // seven; the element has no content, so it is written in self-closing form.
            xw.WriteStartElement("C1OlapChart");

            xw.WriteAttributeString("ChartType", this.ChartType.ToString());
            xw.WriteAttributeString("ColorGeneration", this.Palette.ToString());
            xw.WriteAttributeString("ShowTitle", this.ShowTitle.ToString());
            xw.WriteAttributeString("ShowLegend", this.ShowLegend.ToString());
            xw.WriteAttributeString("ShowGridLines", this.ShowGridLines.ToString());
            xw.WriteAttributeString("Stacked", this.Stacked.ToString());
            xw.WriteAttributeString("ChartTotals", this.ChartTotals.ToString());

            xw.WriteEndElement();
        }

        /// <summary>
        /// Imports an item's configuration from a file.
        /// </summary>
        /// <param name="path">The name of the file to be read.</param>
        public void ReadXml(string path)
        {
            // The file must already exist; FileMode.Open throws otherwise.
            using (var fs = new FileStream(path, FileMode.Open))
            {
                XmlReader xr = XmlReader.Create(fs);
                this.ReadXml(xr);
            }
        }
        /// <summary>
        /// Imports this item's configuration from an <see cref="XmlReader"/> object.
        /// </summary>
        /// <param name="xr">The <see cref="XmlReader"/> to be read.</param>
        public void ReadXml(XmlReader xr)
        {
            // Scans forward from the reader's current position until a C1OlapChart element
            // appears; attributes absent from it take the same defaults as the dependency
            // properties.
            bool done = false;
            while (!done)
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "C1OlapChart")
                {
                    // Each value goes through UpdateBinding, so a bound property is changed at its
                    // source and not overwritten locally.
                    this.UpdateBinding(ChartTypeProperty, "ChartType", (ChartType)XmlHelper.GetEnumAttribute(xr, "ChartType", Olap.ChartType.Bar));
                    this.UpdateBinding(PaletteProperty, "Palette", (ColorGeneration)XmlHelper.GetEnumAttribute(xr, "ColorGeneration", ColorGeneration.DarkRainbow));
                    this.UpdateBinding(ShowTitleProperty, "ShowTitle", XmlHelper.GetBoolAttribute(xr, "ShowTitle", true));
                    this.UpdateBinding(ShowLegendProperty, "ShowLegend", (ShowLegend)XmlHelper.GetEnumAttribute(xr, "ShowLegend", Olap.ShowLegend.Automatic));
                    this.UpdateBinding(ShowGridLinesProperty, "ShowGridLines", XmlHelper.GetBoolAttribute(xr, "ShowGridLines", true));
                    this.UpdateBinding(StackedProperty, "Stacked", XmlHelper.GetBoolAttribute(xr, "Stacked", true));
                    this.UpdateBinding(ChartTotalsProperty, "ChartTotals", XmlHelper.GetBoolAttribute(xr, "ChartTotals", false));
                    done = true;
                    // A self-closing element has no end tag to wait for, so reading stops right
                    // after its attributes.
                    if (xr.IsEmptyElement)
                        break;
                }
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapChart")
                {
                    break;
                }
                // This Read replaces the done flag set above, so for a non-empty element the loop
                // keeps reading until the closing C1OlapChart tag or the end of input.
                done = !xr.Read();
            }
        }

        /// <summary>
        /// parentPropertyName must name a public property on both C1OlapPage and this control,
        /// because reflection looks it up by name on whichever one receives the value.
        /// </summary>
        private void UpdateBinding(DependencyProperty property, string parentPropertyName, object value)
        {
            try
            {
                // When the dependency property is bound to a C1OlapPage, the value is written to
                // the page's property of the same name and reaches this control through the
                // binding.
                var b = this.GetBindingExpression(property).DataItem as C1OlapPage;
                typeof(C1OlapPage).GetProperty(parentPropertyName).SetValue(b, value, null);
            }
            catch
            {
                // An unbound property, a different binding source or a page without that property
                // all raise an exception above, and the value is then set directly on this
                // control.
                typeof(C1OlapChart).GetProperty(parentPropertyName).SetValue(this, value, null);
            }
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Every update published by the panel rebuilds the whole chart.
        /// </summary>
        void _pivot_Updated(object sender, EventArgs e)
        {
            this.UpdateChart();
        }
        #endregion

        #region property changed handlers
        void OnDataSourceChanged(C1OlapPanel oldValue)
        {
            if (oldValue != null)
            {
                // Unsubscribing from the old panel ensures only the current data source can
                // trigger rebuilds, and a replaced panel no longer holds this control through its
                // event.
                oldValue.Updated -= _pivot_Updated;
            }
            if (this.DataSource != null)
            {
                this.DataSource.Updated += _pivot_Updated;
            }
            this.UpdateChart();
        }

        void OnShowGridLinesChanged(bool oldValue)
        {
            this.UpdateChart();
        }

        void OnShowLegendChanged(ShowLegend oldValue)
        {
            this.UpdateChart();
        }

        /// <summary>
        /// Changing title visibility needs no rebuild, so this is the one handler that does not
        /// call UpdateChart.
        /// </summary>
        void OnShowTitleChanged(bool oldValue)
        {
            if (_elementTitle != null)
            {
                _elementTitle.Visibility = ShowTitle ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        void OnStackedChanged(bool oldValue)
        {
            this.UpdateChart();
        }

        void OnChartTypeChanged(ChartType oldValue)
        {
            this.UpdateChart();
        }
        void OnMaxSeriesChanged(int oldValue)
        {
            this.UpdateChart();
        }
        void OnMaxPointsChanged(int oldValue)
        {
            this.UpdateChart();
        }
        void OnChartTotalsChanged(bool oldValue)
        {
            this.UpdateChart();
        }

        void OnPaletteChanged(ColorGeneration oldValue)
        {
            this.UpdateChart();
        }
        void OnGroupAnnotationsChanged(bool oldValue)
        {
            this.UpdateChart();
        }

        void OnScrollPointsChanged(bool oldValue)
        {
            this.UpdateChart();
        }
        #endregion

        #region private
        /// <summary>
        /// Category axis: the chart's X axis normally, its Y axis for Bar charts whose bars run
        /// horizontally.
        /// </summary>
        Axis AxisX
        {
            get
            {
                return this.ChartType == Olap.ChartType.Bar ? _elementChart.View.AxisY : _elementChart.View.AxisX;
            }
        }

        /// <summary>
        /// Value axis, the counterpart of AxisX with the same Bar swap.
        /// </summary>
        Axis AxisY
        {
            get
            {
                return this.ChartType == Olap.ChartType.Bar ? _elementChart.View.AxisX : _elementChart.View.AxisY;
            }
        }

        /// <summary>
        /// Builds one series from a column: one value per non-total row in view order, capped at
        /// MaxPoints unless ScrollPoints is set, so value n lines up with category label n.
        /// </summary>
        DataSeries CreateSeries(IList<DataRowView> view, DataColumn col)
        {
            C1OlapEngine engine = this.DataSource.OlapEngine;
            DataSeries series = new DataSeries();
            C1OlapKey key = engine.GetOlapKey(col);

            series.Label = this.GetCaption(key);
            series.PointTooltipTemplate = _tooltipTemplate;
            // Tag carries the first value field's number format, or an empty string when there are
            // no value fields.
            series.Tag = (engine.ValueFields.Count > 0) ? engine.ValueFields[0].Format : string.Empty;
            var values = new List<double>();
            var totalRows = engine.GetTotalRows();
            for (int i = 0; i < view.Count && (this.ScrollPoints || values.Count < this.MaxPoints); i++)
            {
                DataRow row = view[i].GetRow();
                // Unlike UpdateChart, this code expects GetTotalRows to return a dictionary here.
                if (!totalRows.ContainsKey(row))
                    values.Add(GetDouble(row[col]));
            }
            series.ValuesSource = values;
            return series;
        }

        /// <summary>
        /// Builds the display text for a row or column key from its dimension values.
        /// </summary>
        string GetCaption(C1OlapKey key)
        {
            StringBuilder sb = new StringBuilder();
            switch (key.Values.Length)
            {
                // A key with no dimension values shows only the value field caption, or an empty
                // string when it has no value field.
                case 0:
                    if (key.ValueField != null)
                        sb.Append(key.ValueField.Caption);
                    break;
                case 1:
                    // One value, for example "North", gets the value field caption appended when
                    // several value fields are shown, giving "North; Sales", so series from
                    // different measures stay distinguishable.
                    sb.Append(key.GetFormattedValue(0));
                    if (this.DataSource.OlapEngine.ValueFields.Count > 1 && key.ValueField != null)
                        sb.AppendFormat("; {0}", key.ValueField.Caption);
                    break;
                default:
                    // Several values are joined in level order, for example ["North", "Q1"] gives
                    // "North; Q1".
                    for (var i = 0; i < key.Values.Length; i++)
                    {
                        if (i > 0)
                            sb.Append("; ");
                        sb.Append(key.GetFormattedValue(i));
                    }
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converts a cell to the double the chart plots.
        /// </summary>
        static double GetDouble(object value)
        {
            // Null and DBNull become NaN, so an empty cell does not turn into a zero value.
            if (value == null || value == DBNull.Value)
                return double.NaN;
            if (value is double)
                return (double)value;
            // Dates are plotted as OLE Automation date numbers so they can be drawn on a numeric
            // axis.
            if (value is DateTime)
                return ((DateTime)value).ToOADate();
            // Any other type is converted with the invariant culture, so numeric strings use "."
            // as the decimal separator; values that cannot be converted throw.
            return (double)Convert.ChangeType(value, TypeCode.Double, CultureInfo.InvariantCulture);
        }

        void RemoveAxisScrollBars()
        {
            foreach (Axis axis in _elementChart.View.Axes)
            {
                if (axis.ScrollBar is BELVIVAN.C1Chart.AxisScrollBar)
                {
                    BELVIVAN.C1Chart.AxisScrollBar csb = (BELVIVAN.C1Chart.AxisScrollBar)axis.ScrollBar;
                    // Only scroll bars tagged with their own type in UpdateChart are cleared;
                    // scroll bars without that tag are left in place.
                    if (typeof(BELVIVAN.C1Chart.AxisScrollBar).Equals(csb.Tag))
                    {
                        axis.ScrollBar = null;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one label list per row field and turns each into an extra axis, so outer groups
        /// are labelled once across all their rows and separators are drawn between groups.
        /// </summary>
        void CreateGroupLabels()
        {
            _elementChart.View.Axes.Clear();
            C1OlapEngine engine = this.DataSource.OlapEngine;

            ICollectionView dataView = engine.OlapDefaultView;
            IList<DataRowView> view = dataView.SourceCollection as IList<DataRowView>;
            Dictionary<DataRow, bool> totalRows = engine.GetTotalRows();

            // The argument is only an initial capacity; the inner loop grows the list to one entry
            // per row field.
            var axes = new List<List<ValueLabel>>(engine.RowFields.Count - 1);
            C1OlapKey lastKey = null;
            // Counts rows skipped so far, both totals and rows without a key, so label positions
            // match the compacted point indexes that CreateSeries produces.
            int groupsRemoved = 0;
            for (var i = 0; i < view.Count; i++)
            {
                DataRowView r = view[i];
                C1OlapKey currentKey = engine.GetOlapKey(r.GetRow());
                var nLabelsCreated = 0;
                var mustSkip = false;
                for (int j = 0; j < engine.RowFields.Count; j++)
                {
                    if (axes.Count <= j)
                        axes.Add(new List<ValueLabel>());
                    List<ValueLabel> axis = axes[j];
                    bool isTotal = totalRows != null && totalRows.ContainsKey(r.GetRow());
                    if (!isTotal && currentKey != null)
                    {
                        // The merge index is the deepest leading level this row shares with the
                        // previous row, so only levels below it start a new group; the first row
                        // compares with null, gets -1, and is labelled at every level.
                        var mergeIndex = this.GetMergeIndex(currentKey, lastKey);
                        if (mergeIndex < j)
                        {
                            // The separator label sits half a position before the group's first
                            // point; axis_AnnoCreated draws a vertical line at this label, which
                            // works because its text is exactly one space.
                            axis.Add(new ValueLabel()
                            {
                                Value = i - groupsRemoved - 0.5,
                                Label = " " // HACK: extra space keeps labels from being too close to the edge of a data point
                            });
                            axis.Add(new ValueLabel()
                            {
                                Value = i - groupsRemoved,
                                Label = currentKey.GetFormattedValue(j)
                            });
                            // Labels are added in pairs, separator then value, so every value
                            // label sits at an odd index and this is the index of the one just
                            // added.
                            nLabelsCreated = axis.Count - 1;
                            // When a new group starts on a non-bottom level, the previous group's
                            // label moves toward the middle of its span: previous label at 0, new
                            // label at 4, shift (4 - 0 - 1) / 2 = 1.5, giving 1.5, midway between
                            // rows 0 and 3.
                            if (nLabelsCreated > 1 && nLabelsCreated % 2 == 1 && j < engine.RowFields.Count - 1)
                            {
                                // Center labels of previous axis
                                axis[nLabelsCreated - 2].Value += (axis[nLabelsCreated].Value - axis[nLabelsCreated - 2].Value - 1) / 2;
                            }
                        }
                    }
                    else
                    {
                        // Total rows and rows without a key add no labels at any level and are
                        // counted as removed once all levels are processed.
                        mustSkip = true;
                    }
                    if (i == view.Count - 1 && j < engine.RowFields.Count - 1)
                    {
                        // Center labels at the end of the axis
                        var idx = axis.Count - 1;
                        // The last group on each non-bottom level is centred after the final row:
                        // 8 rows with none removed earlier and the last label at 4 gives 4 + (8 -
                        // 0 - 4 - 2) / 2 = 5.
                        axis[idx].Value += (view.Count - groupsRemoved - axis[idx].Value - 2) / 2;
                    }
                    
                }
                lastKey = currentKey;
                if (mustSkip)
                {
                    // The increment waits until every level has used the old count, so all levels
                    // of a row see the same position.
                    groupsRemoved++;
                }
            }

            // Axes are added from the deepest row field outward; only the deepest level counts as
            // the bottom level, which gets rotated labels and a visible axis line.
            for (int i = axes.Count - 1; i >= 0; i--)
            {
                var ax = CreateGroupAxis(i == engine.RowFields.Count - 1);
                ax.ItemsSource = axes[i];
                _elementChart.View.Axes.Add(ax);
            }
            // The chart's own category axis is hidden while the group axes show the labels, and
            // the value axis stays visible; Bar charts swap which built-in axis is which.
            this._elementChart.View.AxisY.Visible = (this.ChartType != Olap.ChartType.Bar);
            this._elementChart.View.AxisX.Visible = (this.ChartType == Olap.ChartType.Bar);

        }

        /// <summary>
        /// Returns the index of the last leading level whose formatted values match in both keys,
        /// or -1 when a key is null, the lengths differ or the first level already differs:
        /// ["North", "Q1"] against ["North", "Q2"] gives 0.
        /// </summary>
        int GetMergeIndex(C1OlapKey key1, C1OlapKey key2)
        {
            int name = -1;
            if (key1 != null && key2 != null && key1.Values.Length == key2.Values.Length)
            {
                for (int i = 0; i < key1.Values.Length; i++)
                {
                    if (key1.GetFormattedValue(i) == key2.GetFormattedValue(i))
                    {
                        name = i;
                    }
                    else
                    {
                        return name;
                    }
                }
            }

            return name;
        }

        Axis CreateGroupAxis(bool bottomLevel)
        {
            DataTable table = DataSource.OlapEngine.OlapTable;

            var axis = new Axis();
            axis.MajorTickThickness = 0;
            axis.ItemsLabelBinding = new Binding("Label");
            axis.ItemsValueBinding = new Binding("Value");
            // The group axis copies the category axis type and Bar reversal so its label positions
            // line up with the plotted points.
            axis.AxisType = this.AxisX.AxisType;
            axis.Reversed = this.ChartType == Olap.ChartType.Bar;
            axis.Position = AxisPosition.Near;
            // A dependent axis placed at the near side is meant to share the category axis scale
            // and stack beside it.
            axis.IsDependent = true;
            // The handler draws the group separator lines when each annotation is created.
            axis.AnnoCreated += axis_AnnoCreated;
            if (bottomLevel)
            {
                // Bottom-level labels are turned vertical, except on Bar charts where the category
                // axis already runs vertically.
                if (this.ChartType != Olap.ChartType.Bar)
                    axis.AnnoAngle = -90;
            }
            else
            {
                // Non-bottom levels get a zero-thickness axis line so only their labels and
                // separators are visible.
                axis.AxisLine = new System.Windows.Shapes.Line() { StrokeThickness = 0 };
            }
            return axis;
        }

        void axis_AnnoCreated(object sender, AnnoCreatedEventArgs e)
        {
            Axis axis = (Axis)sender;
            TextBlock tb = e.Label as TextBlock;
            // Only separator labels, whose text is exactly one space, get a line; it is drawn at
            // the label's right edge and runs the full height of the annotation canvas.
            if (tb != null && tb.Text == " ")
            {
                var x = Canvas.GetLeft(tb) + tb.ActualWidth;
                e.Canvas.Children.Add(new System.Windows.Shapes.Line()
                {
                    Stroke = tb.Foreground,
                    X1 = x,
                    X2 = x,
                    Y1 = 0,
                    Y2 = e.Canvas.Height
                });
            }
        }


        /// <summary>
        /// Adds a scroll bar when the category labels would be packed tighter than a fixed spacing,
        /// and otherwise resets both axes to full scale.
        /// </summary>
        void UpdateChartScale()
        {
            if (_elementChart.Data.Children.Count == 0)
                return;

            Axis axis = null;
            double containerHeight = 0;
            double scrollHeight = 0;

            // Pie charts have no category axis to scale.
            if (this.ChartType == Olap.ChartType.Pie)
                return;

            if (this.ChartType == Olap.ChartType.Bar)
            {
                axis = _elementChart.View.AxisY;
                containerHeight = _elementChart.ActualHeight;
                // Bar categories get 20 pixels each along the height; other types get 40 pixels
                // each along the width, because their labels are tilted.
                scrollHeight = 20;
            }
            else
            {
                axis = _elementChart.View.AxisX;
                containerHeight = _elementChart.ActualWidth;
                scrollHeight = 40;
            }

            // With grouped labels the built-in category axis may have no items, and scaling is
            // then skipped.
            if (axis.ItemsSource == null)
                return;

            IList items = axis.ItemsSource as IList;
            double totalHeight = scrollHeight * items.Count;

            // For example, 30 columns at 40 pixels need 1200 pixels; in an 800-pixel-wide chart
            // the scale becomes 800 / 1200 and a scroll bar moves the visible window. Grouped
            // label axes never get this scroll bar.
            if (totalHeight > containerHeight && !this.GroupAnnotations)
            {
                axis.ScrollBar = new AxisScrollBar();
                axis.Scale = containerHeight / totalHeight;
            }
            else
            {
                // Both built-in axes are reset, because the scroll bar may have been put on either
                // one depending on the chart type.
                Axis axisX2 = _elementChart.View.AxisX;
                Axis axisY2 = _elementChart.View.AxisY;
                axisY2.ScrollBar = null;
                axisX2.ScrollBar = null;
                _elementChart.View.AxisX.Scale = _elementChart.View.AxisY.Scale = 1;
            }
        }
        #endregion

        #region Dependency properties
        /// <summary>
        /// Identifies the <see cref="DataSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource",
            typeof(C1OlapPanel),
            typeof(C1OlapChart),
            new PropertyMetadata(new PropertyChangedCallback(OnDataSourcePropertyChanged)));

        /// <summary>
        /// Gets or sets the <see cref="C1OlapPanel"/> that provides data for this view.
        /// </summary>
        public C1OlapPanel DataSource
        {
            get { return (C1OlapPanel)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }
        /// <summary>
        /// Each registration's callback forwards to an instance handler with the old value; because
        /// the property is registered for this type, d is a C1OlapChart or a subclass.
        /// </summary>
        private static void OnDataSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (C1OlapPanel)e.OldValue;
            ctl.OnDataSourceChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ChartType"/> dependency property.
        /// </summary>
        [DefaultValue(Olap.ChartType.Bar)]
        public static readonly DependencyProperty ChartTypeProperty = DependencyProperty.Register(
            "ChartType",
            typeof(Olap.ChartType),
            typeof(C1OlapChart),
            new PropertyMetadata(Olap.ChartType.Bar, new PropertyChangedCallback(OnChartTypePropertyChanged)));

        /// <summary>
        /// Gets or sets the chart type.
        /// </summary>
        [DefaultValue(Olap.ChartType.Bar)]
        public Olap.ChartType ChartType
        {
            get { return (Olap.ChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }
        private static void OnChartTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (Olap.ChartType)e.OldValue;
            ctl.OnChartTypeChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="Stacked"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        public static readonly DependencyProperty StackedProperty = DependencyProperty.Register(
            "Stacked",
            typeof(bool),
            typeof(C1OlapChart),
            new PropertyMetadata(true, new PropertyChangedCallback(OnStackedPropertyChanged)));

        /// <summary>
        /// Picks the stacked variant of the chart type in UpdateChart; Scatter maps to XYPlot
        /// either way.
        /// </summary>
        [DefaultValue(true)]
        public bool Stacked
        {
            get { return (bool)GetValue(StackedProperty); }
            set { SetValue(StackedProperty, value); }
        }
        private static void OnStackedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            ctl.OnStackedChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ShowLegend"/> dependency property.
        /// </summary>
        [DefaultValue(Olap.ShowLegend.Automatic)]
        public static readonly DependencyProperty ShowLegendProperty = DependencyProperty.Register(
            "ShowLegend",
            typeof(Olap.ShowLegend),
            typeof(C1OlapChart),
            new PropertyMetadata(Olap.ShowLegend.Automatic, new PropertyChangedCallback(OnShowLegendPropertyChanged)));

        /// <summary>
        /// Gets or sets a value that indicates how the chart's legend is displayed.
        /// </summary>
        [DefaultValue(Olap.ShowLegend.Automatic)]
        public Olap.ShowLegend ShowLegend
        {
            get { return (Olap.ShowLegend)GetValue(ShowLegendProperty); }
            set { SetValue(ShowLegendProperty, value); }
        }
        private static void OnShowLegendPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (Olap.ShowLegend)e.OldValue;
            ctl.OnShowLegendChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ShowTitle"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register(
            "ShowTitle",
            typeof(bool),
            typeof(C1OlapChart),
            new PropertyMetadata(true, new PropertyChangedCallback(OnShowTitlePropertyChanged)));

        /// <summary>
        /// Only toggles title visibility; no rebuild follows a change.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }
        private static void OnShowTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            ctl.OnShowTitleChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ShowGridLines"/> dependency property.
        /// </summary>
        [DefaultValue(true)]
        public static readonly DependencyProperty ShowGridLinesProperty = DependencyProperty.Register(
            "ShowGridLines",
            typeof(bool),
            typeof(C1OlapChart),
            new PropertyMetadata(true, new PropertyChangedCallback(OnShowGridLinesPropertyChanged)));

        /// <summary>
        /// Gets or sets a value indicating whether gridlines are shown in the pivot view.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowGridLines
        {
            get { return (bool)GetValue(ShowGridLinesProperty); }
            set { SetValue(ShowGridLinesProperty, value); }
        }
        private static void OnShowGridLinesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            ctl.OnShowGridLinesChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="Palette"/> dependency property.
        /// </summary>
        [DefaultValue(ColorGeneration.DarkRainbow)]
        public static readonly DependencyProperty PaletteProperty = DependencyProperty.Register(
            "Palette",
            typeof(ColorGeneration),
            typeof(C1OlapChart),
            new PropertyMetadata(ColorGeneration.DarkRainbow, new PropertyChangedCallback(OnPalettePropertyChanged)));

        /// <summary>
        /// Applied to the inner chart at the end of every rebuild.
        /// </summary>
        [DefaultValue(ColorGeneration.DarkRainbow)]
        public ColorGeneration Palette
        {
            get { return (ColorGeneration)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }
        private static void OnPalettePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (ColorGeneration)e.OldValue;
            ctl.OnPaletteChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="MaxSeries"/> dependency property.
        /// </summary>
        [DefaultValue(100)]
        public static readonly DependencyProperty MaxSeriesProperty = DependencyProperty.Register(
            "MaxSeries",
            typeof(int),
            typeof(C1OlapChart),
            new PropertyMetadata(MAX_SERIES, new PropertyChangedCallback(OnMaxSeriesPropertyChanged)));

        /// <summary>
        /// Caps the number of series UpdateChart creates; the default comes from MAX_SERIES.
        /// </summary>
        [DefaultValue(100)]
        public int MaxSeries
        {
            get { return (int)GetValue(MaxSeriesProperty); }
            set { SetValue(MaxSeriesProperty, value); }
        }
        private static void OnMaxSeriesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (int)e.OldValue;
            ctl.OnMaxSeriesChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="MaxPoints"/> dependency property.
        /// </summary>
        [DefaultValue(100)]
        public static readonly DependencyProperty MaxPointsProperty = DependencyProperty.Register(
            "MaxPoints",
            typeof(int),
            typeof(C1OlapChart),
            new PropertyMetadata(MAX_POINTS, new PropertyChangedCallback(OnMaxPointsPropertyChanged)));

        /// <summary>
        /// Caps both the flat labels and each series' values unless ScrollPoints is set; the
        /// default comes from MAX_POINTS.
        /// </summary>
        [DefaultValue(100)]
        public int MaxPoints
        {
            get { return (int)GetValue(MaxPointsProperty); }
            set { SetValue(MaxPointsProperty, value); }
        }
        private static void OnMaxPointsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (int)e.OldValue;
            ctl.OnMaxPointsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ChartTotals"/> dependency property.
        /// </summary>
        [Description("Gets or sets whether the chart should include only totals.")]
        [DefaultValue(false)]
        public static readonly DependencyProperty ChartTotalsProperty = DependencyProperty.Register(
            "ChartTotals",
            typeof(bool),
            typeof(C1OlapChart),
            new PropertyMetadata(new PropertyChangedCallback(OnChartTotalsPropertyChanged)));

        /// <summary>
        /// Registered without a default in its metadata, so the value starts as false; when true
        /// and the engine shows totals columns, only those columns are plotted.
        /// </summary>
        [Description("Gets or sets whether the chart should include only totals.")]
        [DefaultValue(false)]
        public bool ChartTotals
        {
            get { return (bool)GetValue(ChartTotalsProperty); }
            set { SetValue(ChartTotalsProperty, value); }
        }
        private static void OnChartTotalsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            ctl.OnChartTotalsChanged(oldValue);
        }


        /// <summary>
        /// Identifies the <see cref="GroupAnnotations"/> dependency property.
        /// </summary>
        [DefaultValue(false)]
        public static readonly DependencyProperty GroupAnnotationsProperty = DependencyProperty.Register(
            "GroupAnnotations",
            typeof(bool),
            typeof(C1OlapChart),
            new PropertyMetadata(false, new PropertyChangedCallback(OnGroupAnnotationsPropertyChanged)));

        /// <summary>
        /// Uses one label axis per row field when the view has more than one row field, and turns
        /// off the size-driven scroll bar in UpdateChartScale.
        /// </summary>
        [DefaultValue(false)]
        public bool GroupAnnotations
        {
            get { return (bool)GetValue(GroupAnnotationsProperty); }
            set { SetValue(GroupAnnotationsProperty, value); }
        }
        private static void OnGroupAnnotationsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            ctl.OnGroupAnnotationsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="ScrollPoints"/> dependency property.
        /// </summary>
        [DefaultValue(false)]
        public static readonly DependencyProperty ScrollPointsProperty = DependencyProperty.Register(
            "ScrollPoints",
            typeof(bool),
            typeof(C1OlapChart),
            new PropertyMetadata(false, new PropertyChangedCallback(OnScrollPointsPropertyChanged)));

        /// <summary>
        /// Lifts the MaxPoints cap on points and labels; a scroll bar showing MaxPoints at a time
        /// is added once the view has more rows than that.
        /// </summary>
        [DefaultValue(false)]
        public bool ScrollPoints
        {
            get { return (bool)GetValue(ScrollPointsProperty); }
            set { SetValue(ScrollPointsProperty, value); }
        }
        private static void OnScrollPointsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1OlapChart;
            var oldValue = (bool)e.OldValue;
            ctl.OnScrollPointsChanged(oldValue);
        }
        #endregion

    }
}
