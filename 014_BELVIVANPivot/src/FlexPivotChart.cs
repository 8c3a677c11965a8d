/*
 * A WPF control that charts the current view of a pivot panel's engine. OnApplyTemplate looks up
 * the Root, Chart and Title template parts, then InitializeUI hooks size changes and builds the
 * chart once. Most property changes, and each Updated event of the DataSource panel, go through
 * UpdateChart, which clears and rebuilds every series from the engine's PivotTable and leaves out
 * total rows and columns unless ChartTotals selects the total columns. WriteXml and ReadXml
 * persist the display settings as attributes of a single FlexPivotChart element. ChartToCanvas
 * lays the chart out at a given size and clones its drawing for printing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using C1.Chart;
using C1.PivotEngine;
using BELVIVAN.Chart;
using BELVIVAN.Core;
using C1.CodeGeneration;

namespace BELVIVAN.Pivot
{
	/// <summary>
	/// Represents a class that encapsulates a specialized version of the <see cref="FlexChart"/> control.
	/// </summary>
	[C1Control]
	[C1TemplatePart(Name = _TEMPLATE_ROOT, Type = typeof(Grid))]
	[C1TemplatePart(Name = _TEMPLATE_CHART, Type = typeof(FlexChart))]
	[C1TemplatePart(Name = _TEMPLATE_TITLE, Type = typeof(TextBlock))]
	[TemplatePart(Name = _TEMPLATE_ROOT, Type = typeof(Grid))]
	[TemplatePart(Name = _TEMPLATE_CHART, Type = typeof(FlexChart))]
	[TemplatePart(Name = _TEMPLATE_TITLE, Type = typeof(TextBlock))]
	public class FlexPivotChart : Control, IComponent
	{
		#region Component Designer generated code

		/// <summary>
		/// Names the control template must give its parts; OnApplyTemplate looks each one up by
		/// these strings.
		/// </summary>
		private const string _TEMPLATE_ROOT = "Root";
		private const string _TEMPLATE_CHART = "Chart";
		private const string _TEMPLATE_TITLE = "Title";

		/// <summary>
		/// Null until OnApplyTemplate runs; UpdateChart returns early while the chart part is null.
		/// </summary>
		private Grid _elementRoot;
		private FlexChart _elementChart;
		private TextBlock _elementTitle;

		private DoubleCollection _solidLine;
		/// <summary>
		/// Title set by the user; null means UpdateChart and the ChartTitle setter show the
		/// engine's view title instead.
		/// </summary>
		private String _chartTitle;
		/// <summary>
		/// Read from the Root grid's resources under the key "_chartTooltip"; the "as" cast leaves
		/// it null when that resource is missing or is not a DataTemplate.
		/// </summary>
		private DataTemplate _tooltipTemplate;

		static FlexPivotChart()
		{
			// Points the default style key at this type so the theme style that carries the
			// control template is applied.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(FlexPivotChart), new FrameworkPropertyMetadata(typeof(FlexPivotChart)));
		}

		public FlexPivotChart()
		{
			Theme = ThemeEx.ForContext(this);

			// Licensing
			C1.Util.Licensing.LicenseHelper.Validate(typeof(FlexPivotChart), this);

			InitializeModel();
		}

		/// <summary>
		/// The template can be applied more than once, so the SizeChanged handler is unhooked
		/// first; without this it would be attached twice.
		/// </summary>
		public override void OnApplyTemplate()
		{
			if (IsUIInitialized)
			{
				FinalizeUI();
			}

			base.OnApplyTemplate();
			// Parts are fetched with "as", so a missing or mistyped part comes back as null rather
			// than throwing.
			IsUIInitialized = true;

			// find template parts
			_elementRoot = GetTemplateChild(_TEMPLATE_ROOT) as Grid;
			_elementChart = GetTemplateChild(_TEMPLATE_CHART) as FlexChart;
			_elementTitle = GetTemplateChild(_TEMPLATE_TITLE) as TextBlock;

			InitializeUI();
		}

		void InitializeModel()
		{
			_solidLine = new DoubleCollection();
			_solidLine.Clear();
			_solidLine.Add(1);
			new FlexChart();
		}

		/// <summary>
		/// Needs the Root part, because its resources are read directly. It then builds the chart
		/// for the first time.
		/// </summary>
		void InitializeUI()
		{
			_tooltipTemplate = _elementRoot.Resources["_chartTooltip"] as DataTemplate;
			SizeChanged += FlexPivotChart_SizeChanged;
			UpdateChart();
		}

		void FinalizeUI()
		{
			SizeChanged -= FlexPivotChart_SizeChanged;
		}

		#region IComponent Members

		/// <summary>
		/// Gets a value indicating whether the control has been disposed of.
		/// </summary>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Gets or sets a site of the component.
		/// </summary>
		public ISite Site { get; set; }

		/// <summary>
		/// Occurs when the control is disposed of by a call to the Dispose method.
		/// </summary>
		public event EventHandler Disposed;

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases all resources used by the control.
		/// </summary>
		public void Dispose()
		{
			// Unhooks size handling only if a template was applied, and clears the flag so a later
			// OnApplyTemplate does not unhook again. It then raises Disposed.
			if (IsUIInitialized)
			{
				FinalizeUI();
				IsUIInitialized = false;
			}

			Disposed?.Invoke(this, new EventArgs());
		}
		#endregion

		#endregion

		/// <summary>
		/// Identifies the <see cref="DataSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DataSourceProperty = DependencyPropertyEx.Register<FlexPivotChart, FlexPivotPanel>(nameof(DataSource)
			, null
			, null
			, (c, o, n) =>
			{
				// This is the only callback that receives the old and new values, because the old
				// panel's subscription has to be removed.
				c.OnDataSourceChanged(o, n);
			}
			, false
		);

		/// <summary>
		/// Carries the code generation attribute. The public property reads and writes the
		/// dependency property store, not this field, and the same holds for the fields below.
		/// </summary>
		[C1DependencyProperty(OnChangedNeedsValues = true)]
		FlexPivotPanel _dataSource;

		/// <summary>
		/// Gets or sets the pivot panel that provides the data shown in the chart.
		/// </summary>
		public FlexPivotPanel DataSource
		{
			get { return (FlexPivotPanel)GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}

		/// <summary>
		/// Moves the Updated subscription from the old panel to the new one, so that a pivot
		/// recalculation rebuilds the chart. Setting null leaves the chart with no series.
		/// </summary>
		void OnDataSourceChanged(FlexPivotPanel oldValue, FlexPivotPanel newValue)
		{
			if (oldValue != null)
			{
				oldValue.Updated -= _pivot_Updated;
			}
			// By the time this callback runs, DataSource already returns newValue.
			if (DataSource != null)
			{
				DataSource.Updated += _pivot_Updated;
			}
			UpdateChart();
		}

		/// <summary>
		/// Identifies the <see cref="ChartType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ChartTypeProperty = DependencyPropertyEx.Register<FlexPivotChart, ChartType>(nameof(ChartType)
			, ChartType.Bar
			, null
			, (c, o, n) =>
			{
				c.OnChartTypeChanged();
			}
			, false
		);

		[DefaultValue(ChartType.Bar)]
		[C1DependencyProperty]
		ChartType _chartType;

		/// <summary>
		/// Gets or sets the type of the chart.
		/// </summary>
		[DefaultValue(ChartType.Bar)]
		public ChartType ChartType
		{
			get { return (ChartType)GetValue(ChartTypeProperty); }
			set { SetValue(ChartTypeProperty, value); }
		}

		void OnChartTypeChanged()
		{
			UpdateChart();
		}

		/// <summary>
		/// Identifies the <see cref="Stacked"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StackedProperty = DependencyPropertyEx.Register<FlexPivotChart, bool>(nameof(Stacked)
			, true
			, null
			, (c, o, n) =>
			{
				c.OnStackedChanged();
			}
			, false
		);

		[DefaultValue(true)]
		[C1DependencyProperty]
		bool _stacked = true;

		/// <summary>
		/// Gets or sets whether the series are stacked.
		/// </summary>
		[DefaultValue(true)]
		public bool Stacked
		{
			get { return (bool)GetValue(StackedProperty); }
			set { SetValue(StackedProperty, value); }
		}

		void OnStackedChanged()
		{
			UpdateChart();
		}

		/// <summary>
		/// Identifies the <see cref="ShowLegend"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowLegendProperty = DependencyPropertyEx.Register<FlexPivotChart, ShowLegend>(nameof(ShowLegend)
			, ShowLegend.Automatic
			, null
			, (c, o, n) =>
			{
				c.OnShowLegendChanged();
			}
			, false
		);

		[DefaultValue(ShowLegend.Automatic)]
		[C1DependencyProperty]
		ShowLegend _showLegend;

		/// <summary>
		/// Gets or sets when the legend is shown.
		/// </summary>
		[DefaultValue(ShowLegend.Automatic)]
		public ShowLegend ShowLegend
		{
			get { return (ShowLegend)GetValue(ShowLegendProperty); }
			set { SetValue(ShowLegendProperty, value); }
		}

		void OnShowLegendChanged()
		{
			UpdateChart();
		}

		/// <summary>
		/// Identifies the <see cref="ShowTitle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowTitleProperty = DependencyPropertyEx.Register<FlexPivotChart, bool>(nameof(ShowTitle)
			, true
			, null
			, (c, o, n) =>
			{
				c.OnShowTitleChanged();
			}
			, false
		);

		[DefaultValue(true)]
		[C1DependencyProperty]
		bool _showTitle = true;

		/// <summary>
		/// Gets or sets whether the chart title is shown.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowTitle
		{
			get { return (bool)GetValue(ShowTitleProperty); }
			set { SetValue(ShowTitleProperty, value); }
		}

		/// <summary>
		/// Unlike the other settings, this only toggles the title part and does no rebuild. The
		/// chart Header, which UpdateChart also derives from ShowTitle, keeps its value until the
		/// next rebuild.
		/// </summary>
		void OnShowTitleChanged()
		{
			if (_elementTitle != null)
			{
				_elementTitle.Visibility = ShowTitle ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Identifies the <see cref="ShowGridLines"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowGridLinesProperty = DependencyPropertyEx.Register<FlexPivotChart, bool>(nameof(ShowGridLines)
			, true
			, null
			, (c, o, n) =>
			{
				c.OnShowGridLinesChanged();
			}
			, false
		);

		[DefaultValue(true)]
		[C1DependencyProperty]
		bool _showGridLines = true;

		/// <summary>
		/// Gets or sets whether the value axis shows grid lines.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowGridLines
		{
			get { return (bool)GetValue(ShowGridLinesProperty); }
			set { SetValue(ShowGridLinesProperty, value); }
		}

		void OnShowGridLinesChanged()
		{
			UpdateChart();
		}

		/// <summary>
		/// Identifies the <see cref="Palette"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PaletteProperty = DependencyPropertyEx.Register<FlexPivotChart, C1.Chart.Palette>(nameof(Palette)
			, C1.Chart.Palette.Standard
			, null
			, (c, o, n) =>
			{
				c.OnPaletteChanged();
			}
			, false
		);

		[C1DependencyProperty]
		C1.Chart.Palette _palette;

		/// <summary>
		/// Gets or sets the palette used to color the series.
		/// </summary>
		public C1.Chart.Palette Palette
		{
			get { return (C1.Chart.Palette)GetValue(PaletteProperty); }
			set { SetValue(PaletteProperty, value); }
		}

		void OnPaletteChanged()
		{
			UpdateChart();
		}

		/// <summary>
		/// Identifies the <see cref="MaxSeries"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxSeriesProperty = DependencyPropertyEx.Register<FlexPivotChart, int>(nameof(MaxSeries)
			, MAX_SERIES
			, null
			, (c, o, n) =>
			{
				c.OnMaxSeriesChanged();
			}
			, false
		);

		[DefaultValue(MAX_SERIES)]
		[C1DependencyProperty]
		int _maxSeries = MAX_SERIES;

		/// <summary>
		/// Gets or sets the maximum number of series shown in the chart.
		/// </summary>
		[DefaultValue(MAX_SERIES)]
		public int MaxSeries
		{
			get { return (int)GetValue(MaxSeriesProperty); }
			set { SetValue(MaxSeriesProperty, value); }
		}

		void OnMaxSeriesChanged()
		{
			UpdateChart();
		}

		/// <summary>
		/// Identifies the <see cref="MaxPoints"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxPointsProperty = DependencyPropertyEx.Register<FlexPivotChart, int>(nameof(MaxPoints)
			, MAX_POINTS
			, null
			, (c, o, n) =>
			{
				c.OnMaxPointsChanged();
			}
			, false
		);

		[DefaultValue(MAX_POINTS)]
		[C1DependencyProperty]
		int _maxPoints = MAX_POINTS;

		/// <summary>
		/// Gets or sets the maximum number of points shown per series.
		/// </summary>
		[DefaultValue(MAX_POINTS)]
		public int MaxPoints
		{
			get { return (int)GetValue(MaxPointsProperty); }
			set { SetValue(MaxPointsProperty, value); }
		}

		void OnMaxPointsChanged()
		{
			UpdateChart();
		}

		/// <summary>
		/// Default limits. MaxSeries caps the series loop in UpdateChart. MaxPoints caps the
		/// category labels and the points per series, and ScrollPoints lifts only the per-series
		/// cap.
		/// </summary>
		const int MAX_SERIES = 100;
		const int MAX_POINTS = 100;

		/// <summary>
		/// Identifies the <see cref="ChartTotals"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ChartTotalsProperty = DependencyPropertyEx.Register<FlexPivotChart, bool>(nameof(ChartTotals)
			, false
			, null
			, (c, o, n) =>
			{
				c.OnChartTotalsChanged();
			}
			, false
		);

		[Description("Gets or sets whether the chart should include only totals.")]
		[DefaultValue(false)]
		[C1DependencyProperty]
		bool _chartTotals;

		/// <summary>
		/// Gets or sets whether the chart should include only totals.
		/// </summary>
		[Description("Gets or sets whether the chart should include only totals.")]
		[DefaultValue(false)]
		public bool ChartTotals
		{
			get { return (bool)GetValue(ChartTotalsProperty); }
			set { SetValue(ChartTotalsProperty, value); }
		}

		void OnChartTotalsChanged()
		{
			UpdateChart();
		}

		/// <summary>
		/// Identifies the <see cref="ScrollPoints"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollPointsProperty = DependencyPropertyEx.Register<FlexPivotChart, bool>(nameof(ScrollPoints)
			, false
			, null
			, (c, o, n) =>
			{
				c.OnScrollPointsChanged();
			}
			, false
		);

		[DefaultValue(false)]
		[C1DependencyProperty]
		bool _scrollPoints;

		/// <summary>
		/// Gets or sets whether series ignore the <see cref="MaxPoints"/> limit.
		/// </summary>
		[DefaultValue(false)]
		public bool ScrollPoints
		{
			get { return (bool)GetValue(ScrollPointsProperty); }
			set { SetValue(ScrollPointsProperty, value); }
		}

		void OnScrollPointsChanged()
		{
			UpdateChart();
		}

		/// <summary>
		/// Gets a reference to the internal FlexChart control.
		/// </summary>
		public FlexChart ChartControl
		{
			// Null until the template has been applied.
			get { return _elementChart; }
		}

		/// <summary>
		/// Gets or sets the title shown above the chart.
		/// </summary>
		public String ChartTitle
		{
			get
			{
				return _chartTitle;
			}

			set
			{
				// Stored even before the template exists; UpdateChart reads it again for both the
				// chart Header and the title text. Setting it does not rebuild the chart.
				_chartTitle = value;
				if (_elementTitle != null)
				{
					// A null title falls back to the engine's view title, or to no title while no
					// DataSource is set.
					_elementTitle.Text = _chartTitle ?? DataSource?.C1PivotEngine.GetViewTitle();
				}
			}
		}

		#region Non-Generated Code

		/// <summary>
		/// Rebuilds the chart from scratch inside a BeginUpdate/EndUpdate pair. Every exit after
		/// BeginUpdate calls EndUpdate first so the pair stays balanced. With no DataSource or no
		/// defined view, the chart is left with no series.
		/// </summary>
		public void UpdateChart()
		{
			if (_elementChart == null)
				return;

			_elementChart.BeginUpdate();
			_elementChart.Series.Clear();

			if (DataSource == null)
			{
				_elementChart.EndUpdate();
				UpdateChartScale();
				return;
			}

			C1PivotEngine pivot = DataSource.C1PivotEngine;

			DataTable dt = pivot.PivotTable;
			// PivotTable is read before this check, but it is only used once a view is defined.
			if (!pivot.IsViewDefined)
			{
				_elementChart.EndUpdate();
				UpdateChartScale();
				return;
			}

			_elementTitle.Visibility  = ShowTitle ? Visibility.Visible: Visibility.Collapsed;
			_elementChart.Stacking = Stacked ? Stacking.Stacked : Stacking.None;

			// Maps the control's chart type onto the library's type one to one. A value outside
			// these five cases leaves the previous chart type in place.
			switch (ChartType)
			{
				case ChartType.Area:
					_elementChart.ChartType = C1.Chart.ChartType.Area;
					break;
				case ChartType.Bar:
					_elementChart.ChartType = C1.Chart.ChartType.Bar;
					break;
				case ChartType.Column:
					_elementChart.ChartType = C1.Chart.ChartType.Column;
					break;
				case ChartType.Line:
					_elementChart.ChartType = C1.Chart.ChartType.Line;
					break;
				case ChartType.Scatter:
					_elementChart.ChartType = C1.Chart.ChartType.Scatter;
					break;
			}

			IBindingList view = pivot.PivotDefaultView;
			Dictionary<DataRow, bool> totalRows = pivot.GetTotalRows();
			Dictionary<DataColumn, bool> totalCols = pivot.GetTotalColumns();

			// n counts the columns that are not totals and decides the automatic legend. For
			// example, 5 columns with 2 totals give n = 3, so the legend goes to the bottom. In
			// totals-only mode n is the number of value fields instead, so a single value field
			// gives n = 1 and no legend.
			int n = dt.Columns.Count;
			if (totalCols != null)
				n -= totalCols.Count;

			// Totals-only mode needs all three: ChartTotals, an engine that shows total columns,
			// and a non-null dictionary of total columns.
			bool showOnlyTotals = ChartTotals && pivot.ShowTotalsColumns != ShowTotals.None && totalCols != null;
			if (showOnlyTotals)
				n = pivot.ValueFields.Count;

			switch (ShowLegend)
			{
				case ShowLegend.Automatic:
					_elementChart.LegendPosition = (n > 1) ? Position.Bottom : Position.None;
					break;
				case ShowLegend.Always:
					_elementChart.LegendPosition = Position.Bottom;
					break;
				case ShowLegend.Never:
					_elementChart.LegendPosition = Position.None;
					break;
			}

			_tooltipTemplate = _elementRoot.Resources["_chartTooltip"] as DataTemplate;

			// Walks the columns in table order and stops once MaxSeries series exist. For example,
			// with MaxSeries = 2 and five eligible columns, only the first two are charted.
			// Totals-only mode takes total columns that have a pivot key; otherwise every column
			// that is not a total is taken.
			for (int i = 0; i < dt.Columns.Count && _elementChart.Series.Count < MaxSeries; i++)
			{
				DataColumn col = dt.Columns[i];
				if (showOnlyTotals)
				{
					PivotKey key = pivot.GetPivotKey(col);
					if (totalCols.ContainsKey(col) && key != null)
					{
						Series s = CreateSeries(view, col);
						_elementChart.Series.Add(s);
					}
				}
				else
				{
					if (totalCols == null || !totalCols.ContainsKey(col))
					{
						Series s = CreateSeries(view, col);
						_elementChart.Series.Add(s);
					}
				}
			}

			// In a Bar chart the categories run vertically, so the category role falls on the
			// chart's AxisY. Bar labels stay horizontal, other labels are tilted 45 degrees, and
			// grid lines appear only on the value axis.
			bool isBar = (ChartType == ChartType.Bar);

			var axisX = isBar ? _elementChart.AxisY : _elementChart.AxisX;
			var axisY = isBar ? _elementChart.AxisX : _elementChart.AxisY;
			axisX.LabelAngle = isBar ? 0 : 45;
			axisY.LabelAngle = 0;
			axisX.MajorGrid = false;
			axisY.MajorGrid = ShowGridLines;

			// Category labels come from the same view rows as the points in CreateSeries. Total
			// rows and rows without a pivot key are skipped, and at most MaxPoints labels are read
			// whatever ScrollPoints is set to.
			List<String> values = new List<string>();
			var columnLabels = pivot.PivotDefaultView;
			for (int i = 0; i < columnLabels.Count && i < MaxPoints; i++)
			{
			    var columnLabel = columnLabels[i] as DataRowView;
				if (totalRows == null || !totalRows.ContainsKey(columnLabel.Row))
				{
					PivotKey key = pivot.GetPivotKey(columnLabel.Row);
					if (key != null)
						values.Add(GetCaption(key));
				}
			}
			// Reversed for Bar to match the reversed point order in CreateSeries.
			if (isBar)
				values.Reverse();

			axisX.ItemsSource = values;
			// Clearing ItemsSource keeps the value axis numeric, formatted with the engine's value
			// field format.
			axisY.ItemsSource = null;
			axisY.Format = pivot.ValueField.Format;

			_elementChart.Header = (ShowTitle ? (_chartTitle ?? pivot.GetViewTitle()) : null);

			// Both axes are hidden when no series was added, for example when every column was a
			// total.
			axisY.Position = axisX.Position = (_elementChart.Series.Count > 0) ? Position.Left : Position.None;

			_elementTitle.Text = _chartTitle ?? pivot.GetViewTitle();

			_elementChart.Palette = Palette;

			_elementChart.LegendScrollBars = LegendScrollBars.Horizontal;

			_elementChart.EndUpdate();
			UpdateChartScale();
		}

		/// <summary>
		/// Exports the current state of a FlexPivotChart to an .xml file.
		/// </summary>
		/// <param name="path">Path to a settings file to write to.</param>
		public void WriteXml(String path)
		{
			// FileMode.Create overwrites an existing file. The writer settings come from the pivot
			// engine.
			using (FileStream fs = new FileStream(path, FileMode.Create))
			using (XmlWriter xw = XmlWriter.Create(fs, C1PivotEngine.GetXmlWriterSettings()))
			{
				WriteXml(xw);
			}
		}

		/// <summary>
		/// Exports the current state of a FlexPivotChart to an XmlWriter.
		/// </summary>
		/// <param name="xw">XmlWriter to write to.</param>
		public void WriteXml(XmlWriter xw)
		{
			// Writes seven attributes. MaxSeries, MaxPoints, ScrollPoints and ChartTitle are not
			// persisted. The palette goes out under the name "ColorGeneration", which ReadXml
			// reads back; booleans are written as "True" or "False".
			xw.WriteStartElement("FlexPivotChart");
			xw.WriteAttributeString("ChartType", ChartType.ToString());
			xw.WriteAttributeString("ColorGeneration", Palette.ToString());
			xw.WriteAttributeString("ShowTitle", ShowTitle.ToString());
			xw.WriteAttributeString("ShowLegend", this.ShowLegend.ToString());
			xw.WriteAttributeString("ShowGridLines", ShowGridLines.ToString());
			xw.WriteAttributeString("Stacked", Stacked.ToString());
			xw.WriteAttributeString("ChartTotals", ChartTotals.ToString());
			xw.WriteEndElement();
		}

		/// <summary>
		/// Loads the current state of a FlexPivotChart from an .xml file.
		/// </summary>
		/// <param name="path">Path to a settings file to read from.</param>
		public void ReadXml(String path)
		{
			// FileMode.Open throws if the file does not exist.
			using (FileStream fs = new FileStream(path, FileMode.Open))
			{
				XmlReader xr = XmlReader.Create(fs);
				ReadXml(xr);
			}
		}

		/// <summary>
		/// Loads the current state of a FlexPivotChart from an XmlReader.
		/// </summary>
		/// <param name="xr">XmlReader to read from.</param>
		public void ReadXml(XmlReader xr)
		{
			// Scans forward from the reader's current position. At a FlexPivotChart start element
			// it applies all seven attributes, passing each property's registered default to the
			// helper. It stops after a self-closing element or at the matching end tag; otherwise
			// it reads to the end of the input.
			while (!xr.EOF)
			{
				if (xr.NodeType == XmlNodeType.Element)
				{
					if (xr.Name == "FlexPivotChart")
					{
						// Each value goes through UpdateBinding, and the resulting property change
						// rebuilds the chart through its callback.
						UpdateBinding(ChartTypeProperty, nameof(ChartType), (ChartType)XmlHelper.GetEnumAttribute(xr, "ChartType", ChartType.Bar));
						UpdateBinding(PaletteProperty, nameof(Palette), (C1.Chart.Palette)XmlHelper.GetEnumAttribute(xr, "ColorGeneration", C1.Chart.Palette.Standard));
						UpdateBinding(ShowTitleProperty, nameof(ShowTitle), XmlHelper.GetBoolAttribute(xr, "ShowTitle", true));
						UpdateBinding(ShowLegendProperty, nameof(ShowLegend), (ShowLegend)XmlHelper.GetEnumAttribute(xr, "ShowLegend", ShowLegend.Automatic));
						UpdateBinding(ShowGridLinesProperty, nameof(ShowGridLines), XmlHelper.GetBoolAttribute(xr, "ShowGridLines", true));
						UpdateBinding(StackedProperty, nameof(Stacked), XmlHelper.GetBoolAttribute(xr, "Stacked", true));
						UpdateBinding(ChartTotalsProperty, nameof(ChartTotals), XmlHelper.GetBoolAttribute(xr, "ChartTotals", false));
						if (xr.IsEmptyElement)
						{
							break;
						}
					}
				}
				else
				{
					if (xr.NodeType == XmlNodeType.EndElement)
					{
						if (xr.Name == "FlexPivotChart")
						{
							break;
						}
					}
				}

				xr.Read();
			}
		}

		/// <summary>
		/// When the property is bound to a FlexPivotPage, the value is written to that page's
		/// property of the same name, and the binding brings it back. Any exception, for example a
		/// null binding expression when the property is unbound, makes it set this control's own
		/// property by reflection instead.
		/// </summary>
		void UpdateBinding(DependencyProperty property, string parentPropertyName, object value)
		{
			try
			{
				BindingExpression be = GetBindingExpression(property);
				FlexPivotPage page = be.DataItem as FlexPivotPage;
				typeof(FlexPivotPage).GetProperty(parentPropertyName).SetValue(page, value, null);
			}
			catch
			{
				typeof(FlexPivotChart).GetProperty(parentPropertyName).SetValue(this, value, null);
			}
		}

		private void FlexPivotChart_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Clips the root grid to the control's current size so chart drawing stays within its
			// bounds.
			RectangleGeometry rect = new RectangleGeometry();
			rect.Rect = new Rect(0, 0, ActualWidth, ActualHeight);
			_elementRoot.Clip = rect;

			// Column charts skip the rescale when the height is unchanged, and the other types
			// skip it when the width is unchanged. For example, a Bar chart resized only
			// vertically returns here.
			if (e.PreviousSize.Height == e.NewSize.Height && ChartType == ChartType.Column
				|| e.PreviousSize.Width == e.NewSize.Width && ChartType != ChartType.Column)
				return;

			UpdateChartScale();
		}

		/// <summary>
		/// Raised by the DataSource panel; every pivot update rebuilds the whole chart.
		/// </summary>
		private void _pivot_Updated(object sender, EventArgs e)
		{
			UpdateChart();
		}

		BELVIVAN.Chart.Axis AxisX
		{
			get
			{
				if (ChartType == ChartType.Column)
				{
					return _elementChart.AxisY;
				}
				return _elementChart.AxisX;
			}
		}

		BELVIVAN.Chart.Axis AxisY
		{
			get
			{
				if (ChartType == ChartType.Column)
				{
					return _elementChart.AxisX;
				}
				return _elementChart.AxisY;
			}
		}

		#region Helpers

		bool IsUIInitialized { get; set; }

		/// <summary>
		/// Builds one series from a single pivot column. Total rows are skipped, but X stays the
		/// row's index in the view, so rows [a, total, b] give the points (0, a) and (2, b). Y goes
		/// through GetDouble and is narrowed to float. Points stop at MaxPoints unless ScrollPoints
		/// is set.
		/// </summary>
		Series CreateSeries(IBindingList view, DataColumn col)
		{
			C1PivotEngine pivot = DataSource.C1PivotEngine;

			Series s = new Series();
			PivotKey key = pivot.GetPivotKey(col);
			s.SeriesName = GetCaption(key);

			List<Point> values = new List<Point>();
			Dictionary<DataRow, bool> totalRows = pivot.GetTotalRows();
			for (int i = 0; i < view.Count && (ScrollPoints || values.Count < MaxPoints); i++)
			{
			    var row = (view[i] as DataRowView).Row;
				if (totalRows == null || !totalRows.ContainsKey(row))
				{
					values.Add(new Point(i, (float)GetDouble(row[col])));
				}
			}

			// Bar series reverse their points.
			if (ChartType == ChartType.Bar)
				values.Reverse();

			s.ItemsSource = values;
			// The chart plots the Y property of each Point.
			s.Binding = "Y";
			return s;
		}

		/// <summary>
		/// Joins the key's formatted values with "; ". For example, a single value "East" with two
		/// value fields gives "East; Sales", while the values "East" and "Q1" give "East; Q1". A
		/// key with no values falls back to its value field caption, or to an empty string.
		/// </summary>
		string GetCaption(PivotKey key)
		{
			StringBuilder sb = new StringBuilder();
			switch (key.Values.Length)
			{
				case 0:
					if (key.ValueField != null)
					{
						sb.Append(key.ValueField.Caption);
						break;
					}
					break;
				case 1:
					sb.Append(key.GetFormattedValue(0));
					if (DataSource.C1PivotEngine.ValueFields.Count > 1 && key.ValueField != null)
						sb.AppendFormat("; {0}", key.ValueField.Caption);
					break;
				default:
					// multiple row (or column) fields: skip value headers
					for (int i = 0; i < key.Values.Length; i++)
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
		/// Null and DBNull become NaN, and a DateTime becomes its OLE Automation date number.
		/// Anything else is converted with the invariant culture, so the string "1.5" reads as 1.5
		/// under any current culture; a value that cannot be converted throws.
		/// </summary>
		static double GetDouble(object value)
		{
			double x;
			if (value == null || value == DBNull.Value)
			{
				x = double.NaN;
			}
			else if (value is double)
			{
				x = (double)value;
			}
			else if (value is DateTime)
			{
				x = ((DateTime)value).ToOADate();
			}
			else
			{
				x = (double)Convert.ChangeType(value, TypeCode.Double, CultureInfo.InvariantCulture);
			}
			return x;
		}

		void RemoveAxisScrollBars()
		{
		}

		int GetMergeIndex(PivotKey key1, PivotKey key2)
		{
			int index = -1;
			if (key1 != null && key2 != null && key1.Values.Length == key2.Values.Length)
			{
				for (int i = 0; i < key1.Values.Length; i++)
				{
					if (key1.GetFormattedValue(i) == key2.GetFormattedValue(i))
					{
						index = i;
					}
					else
					{
						break;
					}
				}
			}
			return index;
		}

		private void UpdateChartScale()
		{
		}

		#endregion

		#region Print Chart Image

		/// <summary>
		/// If the template was never applied, for example when the control was never shown, it is
		/// applied here and the chart is arranged at the requested size before the capture.
		/// </summary>
		internal Canvas GetChartPageImage(Size chartSize)
		{
			if (_elementChart == null)
			{
				ApplyTemplate();
				_elementChart.Arrange(new Rect(0, 0, chartSize.Width, chartSize.Height));
			}

			return ChartToCanvas(this, new Rect(0, 0, chartSize.Width, chartSize.Height));
		}

		/// <summary>
		/// Records the chart's current bounds relative to the control, widened by its margins, and
		/// lays the chart out at the requested rectangle. It then clones the chart's first Canvas
		/// child and lays the chart out again at the recorded bounds, which restores its on-screen
		/// layout.
		/// </summary>
		public static Canvas ChartToCanvas(FlexPivotChart pivotChart, Rect rect)
		{
			FlexChart chart = pivotChart._elementChart;
			Brush background = GetBackground(pivotChart);

			Rect chartRect = chart.TransformToVisual(pivotChart).TransformBounds(new Rect(0, 0, chart.ActualWidth, chart.ActualHeight));
			chartRect.X -= chart.Margin.Left;
			chartRect.Y -= chart.Margin.Top;
			chartRect.Width += chart.Margin.Left + chart.Margin.Right;
			chartRect.Height += chart.Margin.Top + chart.Margin.Bottom;

			chart.Measure(rect.Size);
			chart.Arrange(rect);
			chart.UpdateLayout();

			// The clone gets the nearest opaque ancestor background so the printed image is not
			// transparent, and it is placed at the rectangle's top-left corner.
			Canvas chartPageReportCanvas = ChartPrintHelper.Clone(ChartPrintHelper.FindVisualChild<Canvas>(chart));
			chartPageReportCanvas.Background = background;

			Canvas.SetLeft(chartPageReportCanvas, rect.Left);
			Canvas.SetTop(chartPageReportCanvas, rect.Top);

			chart.Measure(chartRect.Size);
			chart.Arrange(chartRect);
			chart.UpdateLayout();

			return chartPageReportCanvas;
		}

		/// <summary>
		/// Walks up the Parent chain. It returns the first Control or Border whose background is
		/// set, is not Transparent and whose opacity is not zero, and returns White once it runs
		/// out of parents.
		/// </summary>
		static Brush GetBackground(FrameworkElement el)
		{
			if (el == null) return Brushes.White;
			Control c = el as Control;
			if (c != null)
			{
				if (c.Background != null && !c.Background.Equals(Brushes.Transparent))
				{
					if (!c.Opacity.Equals(0))
						return c.Background;
				}
			}
			else
			{
				Border b = el as Border;
				if (b != null && b.Background != null && !b.Background.Equals(Brushes.Transparent))
				{
					if (!b.Opacity.Equals(0))
						return b.Background;
				}
			}
			return GetBackground(el.Parent as FrameworkElement);
		}

		#endregion

		#endregion

		internal ThemeEx Theme { get; set; }
	}
}
