/*
 * Hosts a FlexChart, or a FlexPie when the Pie type is chosen, inside a panel, and rebuilds it
 * from the pivot table of an attached C1FlexPivotPanel. Every display property setter and each
 * Updated event from the panel lead into UpdateChart. UpdateChart marks the chart dirty and builds
 * at once only while the control is visible and not inside ReadXml, or when a forced Update asks
 * for it; a hidden control rebuilds once it becomes visible. BuildChart turns pivot columns into
 * series and pivot rows into category points, SetupAxes writes the category labels, and
 * UpdateChartScale adds an axis scrollbar when those labels don't fit. BuildPieChart instead binds
 * one dynamic object per row, with one property per column. A context menu mirrors the display
 * properties, and a nested repainter saves chart colors, forces black text, and later restores
 * them.
 */
namespace C1.Win.FlexPivot
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Dynamic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using C1.Chart;
    using C1.Win.Chart;
    using C1.Win.Chart.Interaction;
    using C1.Win.FlexPivot.Localization;
    using C1.PivotEngine;

    /// <summary>
    /// Represents a custom chart control for visualizing FlexPivot data.
    /// </summary>
    [ToolboxBitmap(typeof(FlexPivotChart), "FlexPivotChart.png")]
    [C1Description("C1FlexPivotChart", "Represents a custom chart control for visualizing FlexPivot data.")]
    [Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design." + C1.Util.Licensing.ProductInfo.Suffix + ", Version=" + C1.Util.Licensing.ProductInfo.Version)]
    [DefaultProperty("DataSource")]
    public class FlexPivotChart : Panel, ISupportInitialize, IFlexPivotChart, Themes.Shared.IC1ThemeControl
    {
        /// <summary>
        /// Source of the pivot engine and its default view; null until DataSource is set, and both
        /// builders return early while it is null.
        /// </summary>
        private C1FlexPivotPanel _flexPivotPanel;   // the flexPivotPanel
        private ChartType _chartType = ChartType.Bar;       // chart type
        private ShowLegend _showLegend = ShowLegend.Automatic; // show legend
        private bool _showTitle;            // (bool) show chart title
        private bool _showGridlines;        // (bool) show X major gridlines
        private bool _stacked;              // (bool) stack series
        /// <summary>
        /// Set by every UpdateChart call and cleared only when BuildChart or BuildPieChart starts,
        /// so true means a build was requested but has not run yet; OnVisibleChanged and ReadXml
        /// check it to run the deferred build.
        /// </summary>
        private bool _dirty;                // lazy chart updates
        private bool _totals;               // (bool) show totals only
        /// <summary>
        /// Defaults for MaxSeries and MaxPoints; MAX_SERIES is also used as the thickness of the
        /// axis scrollbars in UpdateChartScale.
        /// </summary>
        private const int MAX_SERIES = 20;  // max number of series (for performance)
        private const int MAX_POINTS = 300; // max number of points (for performance)

#region ** instance data
        private FlexChart _chart;           // the chart
        /// <summary>
        /// Created lazily on the first Pie build and kept afterwards; while it is null, Chart
        /// returns null in Pie mode.
        /// </summary>
        private FlexPie _pieChart;          // the pie chart (for drill down from FlexChart)
        /// <summary>
        /// Exist only while UpdateChartScale shows a scrollbar on that axis; RemoveScrollbar resets
        /// them to null.
        /// </summary>
        private AxisScrollbar _sbarX;
        private AxisScrollbar _sbarY;

        private bool _useAxisScrollbar = false;
        private bool _showHierarchicalAxes = false;
        private bool _legendGroups = false;
        /// <summary>
        /// While true, UpdateChart only marks the chart dirty; ReadXml sets it for the duration of
        /// its property restore, and the panel's Updated handler clears it.
        /// </summary>
        private bool _isPivotUpdating;
        private int _maxSeries = MAX_SERIES;  // max number of series (for performance)
        private int _maxPoints = MAX_POINTS; // max number of points (for performance)
#endregion ** instance data

#region ** constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPivotChart"/> class.
        /// </summary>
        public FlexPivotChart()
        {
            // Runs before any child control is created, so a failed license check stops
            // construction early.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(FlexPivotChart), this);

            // create child chart control
            _chart = new FlexChart()
            {
                Dock = DockStyle.Fill
            };
            // The FlexChart is the child shown first; UpdateChart swaps it with the pie chart when
            // the type changes.
            this.Controls.Add(_chart);

            // initialize chart attributes
            ShowGridLines = true;
            // Each setter below triggers UpdateChart only when the value differs from the field
            // default. ShowGridLines, ShowTitle and Stacked change from false and rebuild, while
            // ChartType and ShowLegend already equal their defaults. Those rebuilds can reach
            // UpateContextMenu before InitializeContextMenu has created the menu items, which is
            // why that method checks each item for null.
            ShowTitle = true;
            ChartType = ChartType.Bar;
            ShowLegend = ShowLegend.Automatic;
            Stacked = true;

            // initialize control
            BackColor = Color.Transparent;
            // Only scrollbar sizing reacts to resizing; a full rebuild is not needed for a new
            // size.
            SizeChanged += Chart_SizeChanged;

            // context menu
            InitializeContextMenu();
        }
#endregion ** constructor

        /// <summary>
        /// Write-only override of the header text; null means the engine's generated view title is
        /// used. The setter updates the FlexChart header at once without a rebuild, and both
        /// builders reapply _chartTitle subject to ShowTitle on every build.
        /// </summary>
        public string ChartTitle
        {
            set
            {
                _chartTitle =  value;
                if (_chart.Header != null)
                {
                    // Null restores the engine's generated view title, or no title while no
                    // DataSource is set.
                    _chart.Header.Content = _chartTitle ?? DataSource?.PivotEngine.GetViewTitle();
                }
            }
        }
#region ** FlexPivotChart object model
        /// <summary>
        /// Gets or sets the chart type (Bar, Column, Line, Area, etc).
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotChart.ChartType", "Gets or sets the chart type (Bar, Column, Line, Area, etc).")]
        [DefaultValue(ChartType.Bar)]
        public ChartType ChartType
        {
            get { return _chartType; }
            set
            {
                // The same guard is used by the other display setters: assigning the current value
                // never triggers a rebuild.
                if (value != _chartType)
                {
                    _chartType = value;
                    // Pie versus any other type decides in UpdateChart whether the FlexChart or
                    // the FlexPie is shown and built.
                    UpdateChart();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether series should be stacked or placed side-by-side.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotChart.Stacked", "Gets or sets whether series should be stacked or placed side-by-side.")]
        [DefaultValue(true)]
        public bool Stacked
        {
            get { return _stacked; }
            set
            {
                if (value != _stacked)
                {
                    _stacked = value;
                    UpdateChart();
                }
            }
        }


        /// <summary>
        /// Gets or sets whether the chart includes a legend describing each series.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotChart.ShowLegend", "Gets or sets whether the chart includes a legend describing each series.")]
        [DefaultValue(ShowLegend.Automatic)]
        public ShowLegend ShowLegend
        {
            get { return _showLegend; }
            set
            {
                if (value != _showLegend)
                {
                    _showLegend = value;
                    UpdateChart();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the chart contains a title above the data.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotChart.ShowTitle", "Gets or sets whether the chart contains a title above the data.")]
        [DefaultValue(true)]
        public bool ShowTitle
        {
            get { return _showTitle; }
            set
            {
                if (value != _showTitle)
                {
                    _showTitle = value;
                    UpdateChart();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the chart includes gridlines along the X axis.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotChart.ShowGridLines", "Gets or sets whether the chart includes gridlines along the X axis.")]
        [DefaultValue(true)]
        public bool ShowGridLines
        {
            get { return _showGridlines; }
            set
            {
                if (value != _showGridlines)
                {
                    _showGridlines = value;
                    UpdateChart();
                }
            }
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        [DefaultValue(typeof(System.Drawing.Color), "Transparent")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets <see cref="C1FlexPivotPanel"/> to use to load data into the chart.
        /// </summary>
        [DefaultValue(null)]
        public C1FlexPivotPanel DataSource
        {
            get { return _flexPivotPanel; }
            set
            {
                // Unsubscribing first means that reassigning the same panel leaves a single
                // handler attached rather than two.
                if (_flexPivotPanel != null)
                {
                    _flexPivotPanel.Updated -= _pivot_Updated;
                }
                _flexPivotPanel = value;
                if (_flexPivotPanel != null)
                {
                    _flexPivotPanel.Updated += _pivot_Updated;
                }
                // Unlike the other setters, this one rebuilds even when the same panel is assigned
                // again.
                UpdateChart();
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of data series shown in the chart.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotChart.MaxSeries", "Gets or sets the maximum number of data series shown in the chart.")]
        [DefaultValue(MAX_SERIES)]
        public int MaxSeries
        {
            // Caps how many series BuildChart adds; the loop stops once _chart.Series reaches this
            // count, counting only the columns that were actually added. BuildPieChart does not
            // use it.
            get
            {
                return _maxSeries;
            }
            set
            {
                if (value != _maxSeries)
                {
                    _maxSeries = value;
                    UpdateChart();
                }
            }
        }


        /// <summary>
        /// Gets or sets the maximum number of points shown in each series.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotChart.MaxPoints", "Gets or sets the maximum number of points shown in each series.")]
        [DefaultValue(MAX_POINTS)]
        public int MaxPoints
        {
            // Caps how many rows of the pivot view are read, in both the FlexChart and the pie
            // build. Skipped total rows still count toward the cap, because the loops test the raw
            // row index.
            get
            {
                return _maxPoints;
            }
            set
            {
                if (value != _maxPoints)
                {
                    _maxPoints = value;
                    UpdateChart();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the chart should include only totals.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("C1FlexPivotChart.ChartTotals", "Gets or sets whether the chart should include only totals.")]
        [DefaultValue(false)]
        public bool ChartTotals
        {
            // When true and the engine shows total columns, only those total columns become series
            // or pie bindings; otherwise total columns are excluded.
            get { return _totals; }
            set
            {
                if (value != _totals)
                {
                    _totals = value;
                    UpdateChart();
                }
            }
        }

        /// <summary>
        /// Updates the chart with latest changes.
        /// </summary>
        public new void Update()
        {
            // forceUpdate bypasses the visibility and ReadXml checks, so this builds even on a
            // hidden control; base.Update then repaints any invalidated region.
            UpdateChart(forceUpdate: true);
            base.Update();
        }

        /// <summary>
        /// Gets and sets palette to use for styling series in the chart.
        /// </summary>
        public Palette Palette
        {
            get { return _chart.Palette; }
            set
            {
                _chart.Palette = value;
                // The pie chart, when it exists, gets the palette at once; BuildPieChart also
                // copies it from _chart on every pie build.
                if (_pieChart != null)
                {
                    _pieChart.Palette = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets colors list to use for styling series in the chart.
        /// </summary>
        public IList<System.Drawing.Brush> CustomPalette
        {
            get { return _chart.CustomPalette; }
            set
            {
                _chart.CustomPalette = value;
                if (_pieChart != null)
                {
                    _pieChart.CustomPalette = value;
                }
            }
        }

        /// <summary>
        /// Gets the chart control being used to display the data.
        /// </summary>
        public FlexChartBase Chart
        {
            // Null in Pie mode until the first pie build has created _pieChart; callers such as
            // Draw and ISupportInitialize guard against that.
            get { return (ChartType == ChartType.Pie) ? _pieChart : _chart; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to use axis scrollbart when number of labels is large.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("FlexPivotChart.UseAxisScrollbar", "Gets or sets the value indicating whether to use axis scrollbart when number of labels is large.")]
        [DefaultValue(false)]
        public bool UseAxisScrollbar
        {
            get
            {
                return _useAxisScrollbar;
            }
            set
            {
                if (_useAxisScrollbar != value)
                {
                    _useAxisScrollbar = value;
                    // These three settings call the public Update, so the chart is rebuilt even
                    // while hidden.
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the chart should group axis annotations for grouped data.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("FlexPivotChart.ShowHierarchicalAxes", "Gets or sets a value that determines whether the chart should group axis annotations for grouped data.")]
        [DefaultValue(false)]
        public bool ShowHierarchicalAxes
        {
            get
            {
                return _showHierarchicalAxes;
            }
            set
            {
                if (_showHierarchicalAxes != value)
                {
                    _showHierarchicalAxes = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determine whether to show groups in chart legend.
        /// </summary>
        [C1.Win.FlexPivot.Localization.C1Description("FlexPivotChart.LegendGroups", "Gets or sets a value that determine whether to show groups in chart legend.")]
        [DefaultValue(false)]
        public bool LegendGroups
        {
            get
            {
                return _legendGroups;
            }
            set
            {
                if (_legendGroups != value)
                {
                    _legendGroups = value;
                    Update();
                }
            }
        }
        /// <summary>
        /// Occurs before the chart is updated
        /// </summary>
        [C1Description("FlexPivotChart.Updating", "Occurs before the chart is updated")]
        public event EventHandler Updating;

        /// <summary>
        /// Raises the <see cref="Updating" /> event.
        /// </summary>
        protected virtual void OnUpdating()
        {
            // Raised by UpdateChart only when a build actually runs, never for a deferred request.
            Updating?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs after the chart has been updated
        /// </summary>
        [C1Description("FlexPivotChart.Updated", "Occurs after the chart has been updated")]
        public event EventHandler Updated;

        /// <summary>
        /// Raises the <see cref="Updated" /> event.
        /// </summary>
        protected virtual void OnUpdated()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }
#endregion ** C1FlexPivot object model

#region ** IFlexPivotChart Members
        [Obsolete("Use PivotEngine instead.")]
        C1.FlexPivot.C1FlexPivotEngine IFlexPivotChart.FlexPivotEngine
        {
            // Both engine accessors return null while no DataSource is attached.
            get { return DataSource?.FlexPivotEngine; }
        }

        C1.PivotEngine.C1PivotEngine IFlexPivotChart.PivotEngine
        {
            get { return DataSource?.PivotEngine; }
        }
        void IFlexPivotChart.Draw(Graphics g, Rectangle r)
        {
            // Renders whichever child chart is current into the given rectangle; nothing is drawn
            // when Chart is null.
            this.Chart?.DrawChart(g, r.Location, r.Size);
        }

        void IFlexPivotChart.SetForeColor()
        {
            // Saves the current colors before forcing black text, and holds the saver so
            // ResetForeColor can restore them. ResetForeColor depends on this call having run
            // first, because it uses _repainter without a null check.
            _repainter = new ChartRepainter(this);
            _repainter.SetForeColor();
        }

        void IFlexPivotChart.ResetForeColor()
        {
            _repainter.ResetForeColor();
            _repainter = null;
        }

        #endregion

        #region ** overrides
        protected override void Dispose(bool disposing)
        {
            if (_flexPivotPanel != null)
            {
                // Detaches from the panel so its later Updated events no longer reach this
                // control.
                _flexPivotPanel.Updated -= _pivot_Updated;
            }
            base.Dispose(disposing);
        }
#endregion ** overrides

#region ** events
        // one of the properties changed
        private void _pivot_Updated(object sender, EventArgs e)
        {
            // The panel finishing its own update also ends any suppression left from ReadXml, so
            // this rebuild is not deferred for that reason.
            _isPivotUpdating = false;
            UpdateChart();
        }

        // chart became visible
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // A request made while hidden only set _dirty; the build runs here on the first show.
            if (this.Visible && _dirty)
            {
                UpdateChart();
            }
        }

        // chart size changed
        private void Chart_SizeChanged(object sender, EventArgs e)
        {
            // Only re-evaluates scrollbars against the new size; the series and labels stay
            // unchanged.
            UpdateChartScale();
        }

        // copy
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // ctrl+C to copy the chart image
            if (keyData == (Keys.C | Keys.Control) && _chart != null)
            {
                // Uses Chart, so the image comes from the pie in Pie mode. The key is not
                // consumed, because the base result is still returned.
                this.Chart.SaveImage();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
#endregion ** events

#region ** Save and load Xml
        // save attributes to xml
        /// <summary>
        /// Write the control state to xml file.
        /// </summary>
        /// <param name="path">The path to the xml file to save.</param>
        public void WriteXml(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                // The engine's shared writer settings are used so this output has the same
                // formatting as the engine's own XML.
                using (XmlWriter xw = XmlWriter.Create(fs, C1.PivotEngine.C1PivotEngine.GetXmlWriterSettings()))
                {
                    WriteXml(xw);
                }
            }
        }

        /// <summary>
        /// Write the control state to xml writer.
        /// </summary>
        /// <param name="xw">The xml writer.</param>
        public void WriteXml(XmlWriter xw)
        {
            // Only these six display attributes are stored. Enums are written by name and booleans
            // as True or False, which is the form ReadXml parses back.
            xw.WriteStartElement("C1FlexPivotChart");
            xw.WriteAttributeString("ChartType", _chartType.ToString());
            xw.WriteAttributeString("ShowTitle", ShowTitle.ToString());
            xw.WriteAttributeString("ShowLegend", _showLegend.ToString());
            xw.WriteAttributeString("ShowGridLines", ShowGridLines.ToString());
            xw.WriteAttributeString("Stacked", Stacked.ToString());
            xw.WriteAttributeString("ChartTotals", ChartTotals.ToString());
            xw.WriteEndElement();
        }

        // read attributes from xml
        /// <summary>
        /// Restore the control state from xml file.
        /// </summary>
        /// <param name="path">The path to the xml file to load.</param>
        public void ReadXml(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                // The reader starts before the first node, so ReadXml(XmlReader) advances to the
                // chart element itself.
                XmlReader xr = XmlReader.Create(fs);
                ReadXml(xr);
            }
        }

        /// <summary>
        /// Restore the control state from xml reader.
        /// </summary>
        /// <param name="xr">The xml reader.</param>
        public void ReadXml(XmlReader xr)
        {
            // Suppresses rebuilds while each property setter runs, so restoring six attributes
            // does not rebuild the chart six times. Once the flag is cleared, a chart that a
            // setter marked dirty is rebuilt once.
            _isPivotUpdating = true;
            // The loop scans forward to the C1FlexPivotChart start element, applies its attributes
            // through the setters, and stops there without reading further. It also stops at a
            // matching end element or at the end of the stream, leaving the properties untouched.
            bool done = false;
            while (!done)
            {
                if (xr.NodeType == XmlNodeType.Element && xr.Name == "C1FlexPivotChart")
                {
                    // Each attribute that is absent falls back to the same default the constructor
                    // applies.
                    ChartType = (ChartType)XmlHelper.GetEnumAttribute(xr, "ChartType", ChartType.Bar);
                    ShowTitle = XmlHelper.GetBoolAttribute(xr, "ShowTitle", true);
                    ShowLegend = (ShowLegend)XmlHelper.GetEnumAttribute(xr, "ShowLegend", ShowLegend.Automatic);
                    ShowGridLines = XmlHelper.GetBoolAttribute(xr, "ShowGridLines", true);
                    Stacked = XmlHelper.GetBoolAttribute(xr, "Stacked", true);
                    ChartTotals = XmlHelper.GetBoolAttribute(xr, "ChartTotals", false);
                    done = true;
                }
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1FlexPivotChart")
                {
                    break;
                }
                // Short-circuits once the element is handled, so the reader stays positioned on
                // that element for the caller.
                done = done || !xr.Read();
            }
            _isPivotUpdating = false;
            // Only one rebuild runs after the restore, and none runs if every restored value
            // equaled the current one.
            if (_dirty)
            {
                UpdateChart();
            }
        }
        #endregion ** Save and load xml

#region ** Building Chart
        private void UpdateChart()
        {
            UpdateChart(forceUpdate: false);
        }

        private void UpdateChart(bool forceUpdate)
        {
            // Marked dirty before the visibility test, so a skipped build is remembered for
            // OnVisibleChanged or a later call.
            _dirty = true;
            // build now if we don't have to wait
            if ((this.Visible && !_isPivotUpdating) || forceUpdate)
            {
                // Listeners see Updating before the child controls are swapped or rebuilt.
                OnUpdating();

                // build chart using appropriate base class
                if (ChartType == ChartType.Pie)
                {
                    // create pie chart if necessary
                    if (_pieChart == null)
                    {
                        _pieChart = new FlexPie()
                        {
                            Dock = DockStyle.Fill
                        };
                    }

                    // display the right child chart
                    if (Controls.Contains(_chart))
                    {
                        // Only one child chart is in Controls at a time; the other stays alive but
                        // detached so it can be reattached without being recreated.
                        Controls.Remove(_chart);
                    }
                    if (!Controls.Contains(_pieChart))
                    {
                        Controls.Add(_pieChart);
                    }

                    // update pie chart
                    BuildPieChart();
                }
                else
                {
                    // display the right child chart
                    if (Controls.Contains(_pieChart))
                    {
                        Controls.Remove(_pieChart);
                    }
                    if (!Controls.Contains(_chart))
                    {
                        Controls.Add(_chart);
                    }

                    // update chart
                    BuildChart();
                }

                // Runs after each build so that menu checks follow changes made through code, not
                // only through menu clicks.
                UpateContextMenu();
                OnUpdated();
            }
        }

        // build chart
        private void BuildChart()
        {
            // Cleared first, so even an early return below counts as handling the pending request.
            // The series are cleared before that return, so a chart without a usable view shows
            // nothing.
            _dirty = false;

            _chart.Series.Clear();

            if (_flexPivotPanel == null || _flexPivotPanel.PivotEngine.PivotTable == null)
            {
                return;
            }
            var pivotEngine = _flexPivotPanel.PivotEngine;
            if (!pivotEngine.IsViewDefined)
            {
                return;
            }

            // The BeginUpdate and EndUpdate pair batches the series, axis and header changes into
            // one redraw.
            _chart.BeginUpdate();
            _chart.Stacking = Stacked ? Stacking.Stacked : Stacking.None;
            switch (ChartType)
            {
                case ChartType.Bar:
                    _chart.ChartType = C1.Chart.ChartType.Bar;
                    break;
                case ChartType.Column:
                    _chart.ChartType = C1.Chart.ChartType.Column;
                    break;
                case ChartType.Area:
                    _chart.ChartType = C1.Chart.ChartType.Area;
                    break;
                case ChartType.Line:
                    _chart.ChartType = C1.Chart.ChartType.LineSymbols;
                    break;
                // Scatter is drawn as a plain line, while Line gets LineSymbols; Pie never reaches
                // here because UpdateChart routes it to BuildPieChart.
                case ChartType.Scatter:
                    _chart.ChartType = C1.Chart.ChartType.Line;
                    break;
            }
            var pivTable = pivotEngine.PivotTable;
            var totalRows = pivotEngine.GetTotalRows();
            var totalCols = pivotEngine.GetTotalColumns();
            // Counts the non-total columns to decide the automatic legend. For example, 6 columns
            // with 2 totals leaves 4, so an Automatic legend is placed on the right.
            var valueFields = pivTable.Columns.Count;
            if (totalCols != null)
            {
                valueFields -= totalCols.Count;
            }
            // The totals mode applies only when the engine shows total columns at all; then the
            // legend count becomes the number of value fields, so a single value field hides an
            // Automatic legend.
            var showTotals = _totals && pivotEngine.ShowTotalsColumns != ShowTotals.None && totalCols != null;
            if (showTotals)
            {
                valueFields = pivotEngine.ValueFields.Count;
            }

            // build series
            switch (ShowLegend)
            {
                case ShowLegend.Automatic:
                    _chart.Legend.Position = valueFields > 1 ? Position.Right : Position.None;
                    break;
                case ShowLegend.Always:
                    _chart.Legend.Position = Position.Right;
                    break;
                case ShowLegend.Never:
                    _chart.Legend.Position = Position.None;
                    break;
            }
            // Columns are visited left to right, and the loop stops as soon as MaxSeries series
            // have been added, so later columns are dropped rather than sampled.
            for (int colIndex = 0; colIndex < pivTable.Columns.Count && _chart.Series.Count < MaxSeries; colIndex++)
            {
                var col = pivTable.Columns[colIndex];
                if (showTotals)
                {
                    // Total columns without a pivot key are skipped, because AddSeries needs a key
                    // to build the series caption.
                    if (totalCols.ContainsKey(col) && pivotEngine.GetPivotKey(col) != null)
                    {
                        AddSeries(col, totalRows);
                    }
                }
                else if (totalCols == null || !totalCols.ContainsKey(col))
                {
                    AddSeries(col, totalRows);
                }
            }

            // setup axes
            SetupAxes(totalRows);

            _chart.Header.Content = ShowTitle ? _chartTitle ?? pivotEngine.GetViewTitle() : null;
            // The header font is 1.3 times the control font; for example, a 9 pt font gives an
            // 11.7 pt title.
            _chart.Header.Style.Font = new Font(Font.Name, Font.Size * 1.3f, Font.Style);

            _chart.EndUpdate();

            // Runs after EndUpdate because it reads the label list that SetupAxes just assigned.
            UpdateChartScale();
        }

        // setup X and Y axes
        private void SetupAxes(Dictionary<DataRow, bool> totalRows)
        {
            var pivotEngine = _flexPivotPanel.PivotEngine;
            var bar = ChartType == ChartType.Bar;
            // For Bar the categories run along the vertical AxisY and the values along AxisX, and
            // other types swap them. The locals name the category axis "axisY" and the value axis
            // "axisX" whatever the orientation.
            var axisY = bar ? _chart.AxisY : _chart.AxisX;
            var axisX = bar ? _chart.AxisX : _chart.AxisY;

            // Horizontal bar labels stay level, while category labels under columns, lines and
            // areas are tilted 45 degrees to fit more of them.
            axisY.LabelAngle = bar ? 0 : 45;
            axisX.LabelAngle = 0;

            axisY.MajorGrid = false;
            axisX.MajorGrid = ShowGridLines;

            // Cleared on every build, so turning hierarchical axes off or dropping to one row
            // field removes old grouping.
            axisX.GroupProvider = axisY.GroupProvider = null;
            // Grouping needs at least two row fields; with one field there is only one level to
            // show.
            if (pivotEngine.RowFields.Count > 1 && ShowHierarchicalAxes)
            {
                var labels = new List<string>();
                var view = _flexPivotPanel.FlexPivotDefaultView;
                for (int i = 0; i < view.Count && i < MaxPoints; i++)
                {
                    var drv = view[i] as DataRowView;
                    // Total rows are skipped here and in AddSeries in the same way, so label index
                    // i matches the X of the i-th point.
                    if (totalRows == null || !totalRows.ContainsKey(drv.Row))
                    {
                        var key = pivotEngine.GetPivotKey(drv.Row);

                        // use last level key for axis labels
                        if (key != null)
                        {
                            // Only the innermost level's value becomes the label, because the
                            // group provider draws the outer levels as grouped annotations.
                            labels.Add(key.GetFormattedValue(key.Fields.Count - 1));
                        }
                    }
                }
                axisY.DataSource = labels;
                axisY.GroupProvider = new AxisGroupProvider(pivotEngine, (FlexChart)axisY.Chart, axisY);
                axisY.GroupSeparator = bar ? AxisGroupSeparator.Band : AxisGroupSeparator.Rule;
            }
            else
            {
                var labels = new List<string>();
                var view = _flexPivotPanel.FlexPivotDefaultView;
                for (int i = 0; i < view.Count && i < MaxPoints; i++)
                {
                    var drv = view[i] as DataRowView;
                    if (totalRows == null || !totalRows.ContainsKey(drv.Row))
                    {
                        var key = pivotEngine.GetPivotKey(drv.Row);

                        if (key != null)
                        {
                            // Full captions join all levels with "; ", for example "East; Q1".
                            labels.Add(GetCaption(key));
                        }
                    }
                }
                if (bar)
                {
                    // Reversing the labels puts the first pivot row at the top of a bar chart;
                    // AddSeries reverses the point X values to match.
                    labels.Reverse();
                }
                axisY.DataSource = labels;
            }

            axisX.DataSource = null;
            axisX.Format = pivotEngine.ValueField.Format;
            // With no series, both axes are hidden instead of showing empty scales.
            axisX.Position = axisY.Position = _chart.Series.Count > 0 ? Position.Auto : Position.None;
        }

        // add a series to the chart
        private void AddSeries(DataColumn col, Dictionary<DataRow, bool> totalRows)
        {
            var pivotEngine = _flexPivotPanel.PivotEngine;
            var series = new Series();
            // A thin stroke is set for every series type, so line and area outlines stay one pixel
            // wide.
            series.Style.StrokeWidth = 1;

            var key = pivotEngine.GetPivotKey(col);
            var caption = GetCaption(key);
            var idxSplitter = caption.IndexOf(';');
            // The caption is split at its first ';' into a legend group and a series name. For
            // example, "2023; Sales" gives group "2023" and name " Sales", keeping the space after
            // the separator. A leading ';' (index 0) does not split.
            if (LegendGroups && idxSplitter > 0)
            {
                series.LegendGroup = caption.Substring(0, idxSplitter);
                series.Name = caption.Substring(idxSplitter + 1);
            }
            else
            {
                series.Name = caption;
            }


            var view = pivotEngine.PivotDefaultView;
            var data = new List<PointF>();
            // iData counts only the rows that were added, so skipping total rows leaves no gap in
            // X; iRow also counts skipped rows toward MaxPoints.
            int iRow = 0, iData = 0;
            for (; iRow < view.Count && iRow < MaxPoints; iRow++)
            {
                var row = (view[iRow] as DataRowView).Row;
                if (totalRows == null || !totalRows.ContainsKey(row))
                {
                    // Missing cells become NaN through GetDouble, and a value that cannot be
                    // converted throws from that call.
                    data.Add(new PointF(iData++, (float)GetDouble(row[col])));
                }
            }
            if (ChartType == ChartType.Bar)
            {
                // The labels are reversed (SetupAxes); the points carry their X, so their X values
                // are reversed to match (reversing the list alone left each bar under another row's label).
                data = data.ConvertAll(p => new PointF(iData - 1 - p.X, p.Y));
            }
            // Points are bound by their X and Y members, so their position comes from the stored X
            // and not from list order.
            series.DataSource = data;
            series.Binding = "Y";
            series.BindingX = "X";
            if (string.IsNullOrEmpty(series.Name))
            {
                // A single space replaces an empty caption, so the series never has an empty name.
                series.Name = " ";
            }
            _chart.Series.Add(series);
        }
        /// <summary>
        /// Builds a display caption from a pivot key. No values gives the value field's caption, or
        /// empty when there is none. One value gives that value, plus "; " and the value field
        /// caption when the engine has several value fields, as in "East; Sales". More values are
        /// joined with "; ", as in "East; Q1". With escape set, commas become spaces, for example
        /// "1,234" gives "1 234", because the pie chart's Binding is a comma-separated list of
        /// these captions.
        /// </summary>
        string GetCaption(PivotKey key, bool escape = false)
        {
            var pivotEngine = _flexPivotPanel.PivotEngine;
            var sb = new StringBuilder();
            switch (key.Values.Length)
            {
                case 0:
                    if (key.ValueField != null)
                    {
                        sb.Append(key.ValueField.Caption);
                    }
                    break;
                case 1:
                    sb.Append(key.GetFormattedValue(0));
                    if (pivotEngine.ValueFields.Count > 1 && key.ValueField != null)
                    {
                        sb.AppendFormat("; {0}", key.ValueField.Caption);
                    }
                    break;
                default:
                    for (int i = 0; i < key.Values.Length; i++)
                    {
                        if (i > 0) sb.Append("; ");
                        sb.Append(key.GetFormattedValue(i));
                    }
                    break;
            }
            if (!escape)
            {
                return sb.ToString();
            }
            // remove commas and return
            return sb.ToString().Replace(',', ' ');
        }

        // convert value to double for saving to CSV
        private static double GetDouble(object value)
        {
            // Null and DBNull become NaN, which the chart leaves as a gap.
            if (value == null || value == DBNull.Value)
            {
                return double.NaN;
            }
            if (value is double)
            {
                return (double)value;
            }
            if (value is DateTime)
            {
                // Dates become OLE Automation day numbers; for example, 2000-01-01 at midnight
                // gives 36526.
                return ((DateTime)value).ToOADate();
            }
            // Other types go through Convert.ChangeType, which throws for values that cannot be
            // converted, such as a non-numeric string.
            return (double)Convert.ChangeType(value, typeof(double));
        }

        // Axis scaling and scrolling
        private void UpdateChartScale()
        {
            var bar = ChartType == ChartType.Bar;
            var axis = bar ? _chart.AxisY : _chart.AxisX;
            var labels = axis.DataSource as List<string>;
            // With the option off or no category labels, such as after a pie build or an empty
            // view, any existing scrollbars are removed.
            if (!UseAxisScrollbar || labels == null || labels.Count == 0)
            {
                RemoveScrollbar(false);
                RemoveScrollbar(true);
                return;
            }
            double pixels = 0d;
            using (var g = this.CreateGraphics())
            {
                // Each label is assumed to need 40 px across or 20 px vertically. Range is the
                // total space all labels would need along the category axis, compared with the
                // control's width or height.
                var size = new SizeF(40, 20);
                double range = 0;
                if (ChartType == ChartType.Bar)
                {
                    pixels = this.Height;
                    range = size.Height * labels.Count;
                }
                else
                {
                    pixels = this.Width;
                    range = size.Width * labels.Count;
                }
                // For example, 50 labels on a column chart 800 px wide need 2000 px, so a
                // scrollbar is added. The visible span is 50 * 800 / 2000 = 20 categories.
                if (range > pixels)
                {
                    var scrollbar = bar ? _sbarY : _sbarX;
                    if (scrollbar == null)
                    {
                        if (bar)
                        {
                            // The vertical category axis is pinned to the left before the
                            // scrollbar is attached to it.
                            axis.Position = C1.Chart.Position.Left;
                            scrollbar = _sbarY = new AxisScrollbar(axis)
                            {
                                Width = MAX_SERIES,
                                BackColor = SystemColors.ScrollBar
                            };
                        }
                        else
                        {
                            scrollbar = _sbarX = new AxisScrollbar(axis)
                            {
                                Height = MAX_SERIES,
                                BackColor = SystemColors.ScrollBar
                            };
                        }
                        // Only newly created scrollbars get the theme here; existing ones are
                        // updated by ThemeChanged.
                        _themeProxy?.ApplyThemeToObject(scrollbar);
                    }

                    // The half-unit margins put each category at an integer position centered in
                    // its slot: -0.5 to Count - 0.5.
                    scrollbar.Minimum = -0.5;
                    scrollbar.Maximum = labels.Count - 0.5;
                    if (bar)
                    {
                        // Bars start at the top of the reversed label list. For example, 50 labels
                        // at 600 px height need 1000 px, so the window runs from 49.5 - 30 = 19.5
                        // up to 49.5.
                        scrollbar.UpperValue = scrollbar.Maximum;
                        scrollbar.LowerValue = scrollbar.Maximum - labels.Count * pixels / range;
                    }
                    else
                    {
                        scrollbar.LowerValue = -0.5;
                        scrollbar.UpperValue = labels.Count * pixels / range;
                    }
                    // Any scrollbar left on the other axis, for example from before a switch
                    // between Bar and Column, is removed.
                    RemoveScrollbar(!bar);
                }
                else
                {
                    RemoveScrollbar(false);
                    RemoveScrollbar(true);
                }
            }
        }
        /// <summary>
        /// Detaches and hides the scrollbar, forgets it so that UpdateChartScale creates a fresh
        /// one next time, and resets the axis Min and Max to NaN so the axis no longer keeps the
        /// scrolled window. Refresh then repaints. If no scrollbar exists on that axis, nothing is
        /// done.
        /// </summary>
        private void RemoveScrollbar(bool y)
        {
            var scrollbar = y ? _sbarY : _sbarX;
            if (scrollbar != null)
            {
                scrollbar.Remove();
                scrollbar.Visible = false;
                if (y)
                {
                    _sbarY = null;
                    _chart.AxisY.Min = _chart.AxisY.Max = double.NaN;
                }
                else
                {
                    _sbarX = null;
                    _chart.AxisX.Min = _chart.AxisX.Max = double.NaN;
                }
                Refresh();
            }
        }
        #endregion

#region ** pie chart
        // build a pie chart on demand
        private void BuildPieChart()
        {
            // Cleared before the early returns, as in BuildChart; the pie keeps its previous data
            // when there is no view.
            _dirty = false;
            if (_flexPivotPanel == null || _flexPivotPanel.PivotEngine.PivotTable == null)
            {
                return;
            }
            var pivotEngine = _flexPivotPanel.PivotEngine;
            if (!pivotEngine.IsViewDefined)
            {
                return;
            }

            _pieChart.BeginUpdate();

            var pivTable = pivotEngine.PivotTable;
            // The total detection and the legend count repeat BuildChart's logic, so both chart
            // kinds show the same legend for the same pivot.
            var totalRows = pivotEngine.GetTotalRows();
            var totalCols = pivotEngine.GetTotalColumns();
            var valueFields = pivTable.Columns.Count;
            if (totalCols != null)
            {
                valueFields -= totalCols.Count;
            }
            var showTotals = _totals && pivotEngine.ShowTotalsColumns != ShowTotals.None && totalCols != null;
            if (showTotals)
            {
                valueFields = pivotEngine.ValueFields.Count;
            }

            // build series
            switch (ShowLegend)
            {
                case ShowLegend.Automatic:
                    // These assignments target the legend of _pieChart.
                    _pieChart.Legend.Position = valueFields > 1 ? Position.Right : Position.None;
                    break;
                case ShowLegend.Always:
                    _pieChart.Legend.Position = Position.Right;
                    break;
                case ShowLegend.Never:
                    _pieChart.Legend.Position = Position.None;
                    break;
            }

            // Each row becomes an ExpandoObject with "Name" holding the row caption and one
            // property per keyed column, named by its escaped caption. The Add call throws if two
            // columns produce the same caption.
            var data = new List<ExpandoObject>();
            var view = _flexPivotPanel.FlexPivotDefaultView;
            for (int iRow = 0; iRow < view.Count && iRow < MaxPoints; iRow++)
            {
                var drv = view[iRow] as DataRowView;
                if (totalRows == null || !totalRows.ContainsKey(drv.Row))
                {
                    var key = pivotEngine.GetPivotKey(drv.Row);
                    if (key != null)
                    {
                        IDictionary<string, object> item = new ExpandoObject();
                        item.Add("Name", GetCaption(key));
                        for (int iCol = 0; iCol < pivTable.Columns.Count; iCol++)
                        {
                            var col = pivTable.Columns[iCol];
                            var vf = pivotEngine.GetPivotKey(col);
                            if (vf != null)
                            {
                                var name = GetCaption(vf, true);
                                if (string.IsNullOrEmpty(name))
                                {
                                    name = " ";
                                }
                                // Every keyed column is stored, totals included; the Binding
                                // string built below selects which columns are shown.
                                item.Add(name, GetDouble(drv.Row[col]));
                            }
                        }
                        data.Add(item as ExpandoObject);
                    }
                }
            }
            // Becomes the comma-separated list of property names that the pie binds to, such as
            // "Sales,Cost". Captions are escaped so that a comma inside a caption cannot split one
            // name into two.
            string colsToUse = "";
            for (int colIndex = 0; colIndex < pivTable.Columns.Count; colIndex++)
            {
                var col = pivTable.Columns[colIndex];
                if (showTotals)
                {
                    if (totalCols.ContainsKey(col) && pivotEngine.GetPivotKey(col) != null)
                    {
                        if (!string.IsNullOrEmpty(colsToUse)) colsToUse += ",";
                        colsToUse += GetCaption(pivotEngine.GetPivotKey(col), true);
                    }
                }
                else if (totalCols == null || !totalCols.ContainsKey(col))
                {
                    if (!string.IsNullOrEmpty(colsToUse)) colsToUse += ",";
                    var caption = GetCaption(pivotEngine.GetPivotKey(col), true);
                    // A single space replaces an empty caption, which matches the property name
                    // stored in each row object.
                    if (string.IsNullOrEmpty(caption))
                    {
                        caption = " ";
                    }
                    colsToUse += caption;
                }
            }
            _pieChart.Binding = colsToUse;
            _pieChart.BindingName = "Name";
            _pieChart.DataSource = data;
            // The engine's value format is inserted into the tooltip template; for example, a
            // format of "n0" gives "{name}:{value:n0}".
            _pieChart.ToolTip.Content = "{name}:{value:" + pivotEngine.ValueField.Format + "}";
            _pieChart.Header.Content = ShowTitle ? _chartTitle ?? pivotEngine.GetViewTitle() : null;
            _pieChart.Header.Style.Font = new Font(Font.Name, Font.Size * 1.3f, Font.Style);

            // The pie copies the FlexChart's palettes on each build, so slices use the same colors
            // as the series would.
            _pieChart.Palette = _chart.Palette;
            _pieChart.CustomPalette = _chart.CustomPalette;
            _pieChart.EndUpdate();
        }
        #endregion

#region ** ISupportInitialize
        void ISupportInitialize.BeginInit()
        {
            // Forwards initialization to whichever child chart is current; in Pie mode before the
            // pie exists, Chart is null and nothing is forwarded.
            var iSupportInitialize = Chart as ISupportInitialize;
            if (iSupportInitialize != null)
            {
                iSupportInitialize.BeginInit();
            }
        }

        void ISupportInitialize.EndInit()
        {
            var iSupportInitialize = Chart as ISupportInitialize;
            if (iSupportInitialize != null)
            {
                iSupportInitialize.EndInit();
            }
        }
#endregion

#region ** context menu
        /// <summary>
        /// Initialize <see cref="ContextMenuStrip"/> of the <see cref="FlexPivotChart"/>.
        /// </summary>
        protected virtual void InitializeContextMenu()
        {
            ContextMenuStrip cms = new ContextMenuStrip();

            // copy to clipboard menu
            this.miCopy = new ToolStripMenuItem(Strings.Copy, null, new EventHandler((s, e) =>
            {
                // paste to word/outlook/excel works better without copying to metafile
                this.Chart.SaveImage(_chart.Width, _chart.Height);
            }));

            // stack series menu
            this.miStacked = new ToolStripMenuItem(Strings.Stacked, null, new EventHandler((s, e) =>
            {
                Stacked = !Stacked;
            }))
            {
                // CheckOnClick flips the check mark itself; UpateContextMenu then resets it from
                // the property after the rebuild, so the two stay in step.
                CheckOnClick = true
            };

            // show title menu
            this.miShowTitle = new ToolStripMenuItem(Strings.ShowTitle, null, new EventHandler((s, e) =>
            {
                ShowTitle = !ShowTitle;
            }))
            {
                CheckOnClick = true
            };

            // show gridlines menu
            this.miShowGridLines = new ToolStripMenuItem(Strings.ShowGridLines, null, new EventHandler((s, e) =>
            {
                ShowGridLines = !ShowGridLines;
            }))
            {
                CheckOnClick = true
            };

            // show legend menu
            var shownames = Strings.ShowLegendOptions.Split('|');
            // The localized names are '|'-separated and are matched to enum members by their
            // integer value inside MenuItemFromEnum.
            this.miShowLegend = MenuItemFromEnum<ShowLegend>(Strings.ShowLegend, shownames, new Action<ShowLegend>(val =>
            {
                this.ShowLegend = val;
            }));

            // chart type menu
            var typenames = Strings.ChartTypes.Split('|');
            this.miChartTypes = MenuItemFromEnum<ChartType>(Strings.ChartType, typenames, new Action<ChartType>(val =>
            {
                this.ChartType = val;
            }));

            // Menu order: chart type, legend, separator, title, gridlines, stacked, separator,
            // copy.
            cms.Items.Add(miChartTypes);
            cms.Items.Add(miShowLegend);
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(miShowTitle);
            cms.Items.Add(miShowGridLines);
            cms.Items.Add(miStacked);
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(miCopy);

            this.ContextMenuStrip = cms;
        }

        /// <summary>
        /// Updates the state of context menu items of the <see cref="FlexPivotChart"/>.
        /// </summary>
        protected virtual void UpateContextMenu()
        {
            if (miStacked != null)
            {
                // Stacking and gridlines have no effect on the pie, so those items are hidden in
                // Pie mode rather than disabled.
                miStacked.Visible = (ChartType != ChartType.Pie);
                miStacked.Checked = Stacked;
            }
            if (miShowGridLines != null)
            {
                miShowGridLines.Visible = ChartType != ChartType.Pie;
                miShowGridLines.Checked = ShowGridLines;
            }
            if (miShowTitle != null)
            {
                miShowTitle.Checked = ShowTitle;
            }
            if (miChartTypes != null)
            {
                foreach (ToolStripMenuItem mi in miChartTypes.DropDownItems)
                {
                    // Each submenu item carries its enum value in Tag, so exactly the item equal
                    // to the current value is checked.
                    mi.Checked = ((ChartType)mi.Tag == ChartType);
                }
            }
            if (miShowLegend != null)
            {
                foreach (ToolStripMenuItem mi in miShowLegend.DropDownItems)
                {
                    mi.Checked = ((ShowLegend)mi.Tag == ShowLegend);
                }
            }
        }

        #region context menu data
        /// <summary>
        /// Protected so a derived control can adjust these items after InitializeContextMenu; each
        /// stays null if an override doesn't create it.
        /// </summary>
        protected ToolStripMenuItem miCopy;
        protected ToolStripMenuItem miStacked;
        protected ToolStripMenuItem miShowTitle;
        protected ToolStripMenuItem miShowGridLines;
        protected ToolStripMenuItem miShowLegend;
        protected ToolStripMenuItem miChartTypes;
        /// <summary>
        /// Null means the engine's generated view title is used for the header.
        /// </summary>
        private string _chartTitle;
        private ChartRepainter _repainter;
#endregion
        /// <summary>
        /// Builds a parent item with one child for each member of T, labeled by names[integer
        /// value] when that index exists and by the member name otherwise. For example, with two
        /// names, a member whose value is 2 shows its enum name. A click checks only the clicked
        /// sibling and then passes that child's member to the action.
        /// </summary>
        ToolStripMenuItem MenuItemFromEnum<T>(string text, string[] names, Action<T> action)
            where T : Enum
        {
            var parent = new ToolStripMenuItem(text);
            foreach (T item in Enum.GetValues(typeof(T)))
            {
                var index = Convert.ToInt32(item);
                var mi = new ToolStripMenuItem((names != null) && (index < names.Length) ? names[index] : item.ToString(),
                            null, new EventHandler((s, e) =>
                            {
                                foreach (ToolStripMenuItem other in parent.DropDownItems)
                                {
                                    other.Checked = (other == s);
                                }
                                if (action != null)
                                {
                                    action(item);
                                }
                            }
                        ));
                // Tag stores the member so UpateContextMenu can compare it with the current
                // property value.
                mi.Tag = item;
                parent.DropDownItems.Add(mi);
            }
            return parent;
        }
        #endregion

        /// <summary>
        /// Set by ThemeChanged; UpdateChartScale uses it to theme scrollbars created later.
        /// </summary>
        internal Themes.Shared.C1ThemeProxy _themeProxy { get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // A null theme keeps the previous proxy for future scrollbars, while existing
            // scrollbars still receive the null theme.
            if (theme != null)
            {
                _themeProxy = new Themes.Shared.C1ThemeProxy(theme);
            }
            _sbarX?.ThemeChanged(theme);
            _sbarY?.ThemeChanged(theme);
        }

        Size IFlexPivotChart.Size
        {
            get
            {
                return Size;
            }
        }

        /// <summary>
        /// Snapshots the current child chart's text, legend, header, footer, label, axis and grid
        /// colors, forces black text and gray grids, and later puts the snapshot back. Colors that
        /// were Empty are stored as null, and on restore their stroke is cleared instead of set.
        /// The grid colors are stored as they are, even when Empty.
        /// </summary>
        private class ChartRepainter
        {
            private FlexPivotChart _chart;
            private Color? _color;
            private Color? _legendColor;
            private Color? _headerColor;
            private Color? _footerColor;
            private Color? _labelColor;
            private Color? _xColor;
            private Color _xMajorColor;
            private Color _xMinorColor;
            private Color? _yColor;
            private Color _yMajorColor;
            private Color _yMinorColor;
            public ChartRepainter(FlexPivotChart chart)
            {
                _chart = chart;
                SaveDefaults();
            }
            void SaveDefaults()
            {
                // The snapshot is taken from whichever chart is current when SetForeColor is
                // called; for a FlexPie the FlexChart-only colors are skipped.
                var chart = _chart.Chart;
                var fc = chart as FlexChart;
                if (!chart.ForeColor.IsEmpty)
                {
                    _color = chart.ForeColor;
                }
                else
                {
                    _color = null;
                }
                if (!chart.Legend.Style.StrokeColor.IsEmpty)
                {
                    _legendColor = chart.Legend.Style.StrokeColor;
                }
                else
                {
                    _legendColor = null;
                }
                if (!chart.Header.Style.StrokeColor.IsEmpty)
                {
                    _headerColor = chart.Header.Style.StrokeColor;
                }
                else
                {
                    _headerColor = null;
                }
                if (!chart.Footer.Style.StrokeColor.IsEmpty)
                {
                    _footerColor = chart.Footer.Style.StrokeColor;
                }
                else
                {
                    _footerColor = null;
                }

                if (fc != null)
                {
                    if (!fc.DataLabel.Style.StrokeColor.IsEmpty)
                    {
                        _labelColor = fc.DataLabel.Style.StrokeColor;
                    }
                    else
                    {
                        _labelColor = null;
                    }
                    if (!fc.AxisX.Style.StrokeColor.IsEmpty)
                    {
                        _xColor = fc.AxisX.Style.StrokeColor;
                    }
                    else
                    {
                        _xColor = null;
                    }
                    _xMajorColor = fc.AxisX.MajorGridStyle.StrokeColor;
                    _xMinorColor = fc.AxisX.MinorGridStyle.StrokeColor;
                    if (!fc.AxisY.Style.StrokeColor.IsEmpty)
                    {
                        _yColor = fc.AxisY.Style.StrokeColor;
                    }
                    else
                    {
                        _yColor = null;
                    }
                    _yMajorColor = fc.AxisY.MajorGridStyle.StrokeColor;
                    _yMinorColor = fc.AxisY.MinorGridStyle.StrokeColor;
                }
            }
            public void SetForeColor()
            {
                var black = Color.Black;
                var gray = Color.Gray;
                var chart = _chart.Chart;
                var fc = _chart.Chart as FlexChart;
                // Batching the changes gives one redraw for all the color assignments.
                chart.BeginUpdate();

                chart.ForeColor = black;
                chart.Legend.Style.StrokeColor = black;
                chart.Header.Style.StrokeColor = black;
                chart.Footer.Style.StrokeColor = black;
                if (fc != null)
                {
                    fc.DataLabel.Style.StrokeColor = black;
                    fc.AxisX.Style.StrokeColor = black;
                    fc.AxisX.MajorGridStyle.StrokeColor = gray;
                    fc.AxisX.MinorGridStyle.StrokeColor = gray;
                    fc.AxisY.Style.StrokeColor = black;
                    fc.AxisY.MajorGridStyle.StrokeColor = gray;
                    fc.AxisY.MinorGridStyle.StrokeColor = gray;
                }
                chart.EndUpdate();
            }
            public void ResetForeColor()
            {
                var chart = _chart.Chart;
                var fc = _chart.Chart as FlexChart;
                chart.BeginUpdate();
                if (_color != null)
                {
                    chart.ForeColor = _color.Value;
                }
                else
                {
                    // With no saved color, the foreground returns to its default through
                    // ResetForeColor rather than being set to Empty.
                    chart.ResetForeColor();
                }
                if (_legendColor != null)
                {
                    chart.Legend.Style.StrokeColor = _legendColor.Value;
                }
                else
                {
                    // Clearing Stroke removes the explicit color, so the chart uses its own
                    // default again.
                    chart.Legend.Style.Stroke = null;
                }
                if (_headerColor != null)
                {
                    chart.Header.Style.StrokeColor = _headerColor.Value;
                }
                else
                {
                    chart.Header.Style.Stroke = null;
                }
                if (_footerColor != null)
                {
                    chart.Footer.Style.StrokeColor = _footerColor.Value;
                }
                else
                {
                    chart.Footer.Style.Stroke = null;
                }
                if (fc != null)
                {
                    if (_labelColor != null)
                    {
                        fc.DataLabel.Style.StrokeColor = _labelColor.Value;
                    }
                    else
                    {
                        fc.DataLabel.Style.Stroke = null;
                    }
                    if (_xColor != null)
                    {
                        fc.AxisX.Style.StrokeColor = _xColor.Value;
                    }
                    else
                    {
                        fc.AxisX.Style.Stroke = null;
                    }
                    // Grid colors are restored directly, because they were saved without an Empty
                    // check.
                    fc.AxisX.MajorGridStyle.StrokeColor = _xMajorColor;
                    fc.AxisX.MinorGridStyle.StrokeColor = _xMinorColor;
                    if (_yColor != null)
                    {
                        fc.AxisY.Style.StrokeColor = _yColor.Value;
                    }
                    else
                    {
                        fc.AxisY.Style.Stroke = null;
                    }
                    fc.AxisY.MajorGridStyle.StrokeColor = _yMajorColor;
                    fc.AxisY.MinorGridStyle.StrokeColor = _yMinorColor;
                }
                // Ends the batch on the chart returned by Chart, which is the same object
                // BeginUpdate was called on unless the chart type changed in between.
                _chart.Chart.EndUpdate();
            }
        }
    }
}
