using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Xml;
using C1.Util.Licensing;
using BELVIVAN;
using BELVIVAN.Olap;
using BELVIVAN.Olap.Resources;
using BELVIVAN.C1Chart;
using BELVIVAN.FlexGrid;
using Microsoft.Win32;
using C1.Olap;

namespace BELVIVAN.Olap
{
	/// <summary>
	/// Presents an OLAP-based data analysis tool that combines a C1OlapPanel, C1FlexGrid,
	/// and C1Chart controls with a menu with commands for import/export, printing, and chart styling options.
	/// For example:
	/// <code>
	///&lt;olap:C1OlapPage ItemsSource="{Binding}"Name="c1OlapPage1"Height="300"Width="600"ShowRawData="True"ShortcutsEnabled="True"ShowUndoRedo="True" ChartType="Bar"Stacked="True"ShowLegend="Automatic"ShowTitle="True"ShowGridLines="True"Palette="Office2007" MaxSeries="100"MaxPoints="100" ChartTotals="False" ShowDetailOnRightClick="True"/&gt;
	///</code>
	/// </summary>
	[LicenseProvider]
	[TemplatePart(Name = RootElementName, Type = typeof(Grid))]
	[TemplatePart(Name = OlapPanelElementName, Type = typeof(C1OlapPanel))]
	[TemplatePart(Name = OlapGridElementName, Type = typeof(C1OlapGrid))]
	[TemplatePart(Name = OlapChartElementName, Type = typeof(C1OlapChart))]
	[TemplatePart(Name = RawDataGridElementName, Type = typeof(C1FlexGrid))]
	[TemplatePart(Name = MainMenuElementName, Type = typeof(C1Menu))]
	[TemplatePart(Name = MenuPaletteElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuChartTypeElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuOpenElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuSaveElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuUndoElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuRedoElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuPrintElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuPrintOptionsElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuTRGrandElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuTRSubElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuTRNoneElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuTCGrandElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuTCSubElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuTCNoneElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuZerosElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuTitleElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuGridlinesElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuStackedElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuTotalsOnlyElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = TabElementName, Type = typeof(System.Windows.Controls.TabControl))]
	[TemplatePart(Name = TabGridElementName, Type = typeof(TabItem))]
	[TemplatePart(Name = TabChartElementName, Type = typeof(TabItem))]
	[TemplatePart(Name = TabRawDataElementName, Type = typeof(TabItem))]
	[TemplatePart(Name = MenuExportElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = MenuGroupAnnoElementName, Type = typeof(C1MenuItem))]
	public partial class C1OlapPage : Control
	{
		#region Ctor

		private string _lastViewDefinition;
		private ReportOptions _reportOptions;
		private bool _isLoaded;
		// These are the defaults for MaxSeries and MaxPoints, which the chart binds to.
		const int MAX_SERIES = 100, MAX_POINTS = 100;

		#endregion

		#region User's Events

		/// <summary>
		///  Occurs when if changes OLAP engine performs an update.
		/// </summary>
		public event EventHandler Updating;
		/// <summary>
		/// Called when if changes OLAP engine performs an update.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnUpdating(EventArgs e)
		{
			if (this.Updating != null)
			{
				this.Updating(this, e);
			}
		}
		/// <summary>
		/// Occurs when OLAP engine completes an update.
		/// </summary>
		public event EventHandler Updated;
		/// <summary>
		/// Called when OLAP engine completes an update.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnUpdated(EventArgs e)
		{
			if (this.Updated != null)
			{
				this.Updated(this, e);
			}
			// When the raw data grid has no DataSource binding and does not already show the
			// engine's data source, it is pointed at that data source after an update.
			if (_elementRawDataGrid != null
				&& _elementRawDataGrid.GetBindingExpression(C1FlexGrid.ItemsSourceProperty) == null
				&& (object)_elementRawDataGrid.ItemsSource != this.OlapPanel.OlapEngine.DataSource)
			{
				_elementRawDataGrid.ItemsSource = this.OlapPanel.OlapEngine.DataSource;
			}
		}
		/// <summary>
		/// Occurs when OLAP engine loads the data fields.
		/// </summary>
		public event EventHandler LoadedFields;
		/// <summary>
		/// Called when OLAP engine loads the data fields.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnLoadedFields(EventArgs e)
		{
			if (this.LoadedFields != null)
			{
				this.LoadedFields(this, e);
			}
		}
		/// <summary>
		/// Occurs when changes view definition.
		/// </summary>
		public event EventHandler ViewDefinitionChanged;
		/// <summary>
		/// Called when changes view definition.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnViewDefinitionChanged(EventArgs e)
		{
			// The definition is serialized to XML and compared as a string, so the event is raised
			// only when the text really differs. Repeated notifications, such as several column
			// resizes that end in the same layout, raise it once. The first call always raises it,
			// because the cached value starts as null.
			var vd = this.ViewDefinition;
			if (vd != _lastViewDefinition)
			{
				// The cache is updated before listeners run, so a listener that calls this again
				// with the same definition does not raise the event a second time.
				_lastViewDefinition = vd;
				if (ViewDefinitionChanged != null)
				{
					ViewDefinitionChanged(this, e);
				}
			}
		}
		/// <summary>
		/// Occurs when changes data source.
		/// </summary>
		public event EventHandler DataSourceChanged;
		/// <summary>
		/// Called when changes data source.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (this.DataSourceChanged != null)
			{
				this.DataSourceChanged(this, e);
			}
		}

		#endregion

		#region Dependency Properties

		/// <summary>
		/// Identifies the DataSource dependency property.
		/// </summary>
		public static readonly DependencyProperty DataSourceProperty =
			DependencyProperty.Register("DataSource", typeof(object), typeof(C1OlapPage), null);

		/// <summary>
		/// Gets or sets the <see cref="IEnumerable"/> that holds a collection used as a data source.
		/// </summary>
		public object DataSource
		{
			get { return GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}

		/// <summary>
		/// Identifies the ShowRawData dependency property.
		/// </summary>
		[Category("Behavior")]
		[Description("Whether the page should include a tab showing the raw data.")]
		[DefaultValue(true)]
		public static readonly DependencyProperty ShowRawDataProperty =
			DependencyProperty.Register("ShowRawData", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(true, OnShowRawDataPropertyChanged));

		/// <summary>
		/// Gets or sets a value indicating whether the page should include a tab that contains
		/// a view of the raw data, or whether all the information should come from chart/grid.
		/// </summary>
		[Category("Behavior")]
		[Description("Whether the page should include a tab showing the raw data.")]
		[DefaultValue(true)]
		public bool ShowRawData
		{
			get { return (bool)GetValue(ShowRawDataProperty); }
			set { SetValue(ShowRawDataProperty, value); }
		}

		private static void OnShowRawDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (bool)e.OldValue;
			control.OnShowRawDataChanged(oldValue);
		}

		/// <summary>
		/// Identifies the ShortcutsEnabled dependency property.
		/// </summary>
		[Description("Whether the page should handle shortcut keys (open/save/undo/redo).")]
		[DefaultValue(true)]
		public static readonly DependencyProperty ShortcutsEnabledProperty =
			DependencyProperty.Register("ShortcutsEnabled", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets a value indicating whether the page should handle shortcut keys.
		/// </summary>
		[Description("Whether the page should handle shortcut keys (open/save/undo/redo).")]
		[DefaultValue(true)]
		public bool ShortcutsEnabled
		{
			get { return (bool)GetValue(ShortcutsEnabledProperty); }
			set { SetValue(ShortcutsEnabledProperty, value); }
		}

		/// <summary>
		/// Identifies the ShowUndoRedo dependency property.
		/// </summary>
		[Description("Whether the toolbar should include undo/redo buttons.")]
		[DefaultValue(true)]
		public static readonly DependencyProperty ShowUndoRedoProperty =
			DependencyProperty.Register("ShowUndoRedo", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(true, OnShowUndoRedoPropertyChanged));

		/// <summary>
		/// Gets or sets a value indicating whether the toolbar should include undo/redo buttons.
		/// </summary>
		[Description("Whether the toolbar should include undo/redo buttons.")]
		[DefaultValue(true)]
		public bool ShowUndoRedo
		{
			get { return (bool)GetValue(ShowUndoRedoProperty); }
			set { SetValue(ShowUndoRedoProperty, value); }
		}

		private static void OnShowUndoRedoPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (bool)e.OldValue;
			control.OnShowUndoRedoChanged(oldValue);
		}

		/// <summary>
		/// Identifies the ChartType dependency property.
		/// </summary>
		[Category("Chart")]
		[Description("Determines the type of chart to create.")]
		[DefaultValue(ChartType.Bar)]
		public static readonly DependencyProperty ChartTypeProperty =
			DependencyProperty.Register("ChartType", typeof(ChartType), typeof(C1OlapPage),
			new PropertyMetadata(ChartType.Bar, OnChartTypePropertyChanged));

		/// <summary>
		/// Gets or sets a value indicating the type of chart to show.
		/// </summary>
		[Category("Chart")]
		[Description("Determines the type of chart to create.")]
		[DefaultValue(ChartType.Bar)]
		public ChartType ChartType
		{
			get { return (ChartType)GetValue(ChartTypeProperty); }
			set { SetValue(ChartTypeProperty, value); }
		}

		private static void OnChartTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (ChartType)e.OldValue;
			control.OnChartTypeChanged(oldValue);
		}

		/// <summary>
		/// Identifies the Stacked dependency property.
		/// </summary>
		[Category("Chart")]
		[Description("Whether series should be stacked or placed side-by-side.")]
		[DefaultValue(true)]
		public static readonly DependencyProperty StackedProperty =
			DependencyProperty.Register("Stacked", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(true, OnStackedPropertyChanged));

		/// <summary>
		/// Gets or sets a value indicating whether to stack chart series or place them side-by-side.
		/// </summary>
		[Category("Chart")]
		[Description("Whether series should be stacked or placed side-by-side.")]
		[DefaultValue(true)]
		public bool Stacked
		{
			get { return (bool)GetValue(StackedProperty); }
			set { SetValue(StackedProperty, value); }
		}

		private static void OnStackedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (bool)e.OldValue;
			control.OnStackedChanged(oldValue);
		}

		/// <summary>
		/// Identifies the ShowLegend dependency property.
		/// </summary>
		[Category("Chart")]
		[Description("Whether the chart should include a legend.")]
		[DefaultValue(ShowLegend.Automatic)]
		public static readonly DependencyProperty ShowLegendProperty =
			DependencyProperty.Register("ShowLegend", typeof(ShowLegend), typeof(C1OlapPage),
			new PropertyMetadata(ShowLegend.Automatic));

		/// <summary>
		/// Gets or sets a value indicating whether to show a legend in the chart.
		/// </summary>
		[Category("Chart")]
		[Description("Whether the chart should include a legend.")]
		[DefaultValue(ShowLegend.Automatic)]
		public ShowLegend ShowLegend
		{
			get { return (ShowLegend)GetValue(ShowLegendProperty); }
			set { SetValue(ShowLegendProperty, value); }
		}

		/// <summary>
		/// Identifies the ShowTitle dependency property.
		/// </summary>
		[Category("Chart")]
		[Description("Whether the chart should include a title.")]
		[DefaultValue(true)]
		public static readonly DependencyProperty ShowTitleProperty =
			DependencyProperty.Register("ShowTitle", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(true, OnShowTitlePropertyChanged));

		/// <summary>
		/// Gets or sets a value indicating whether to show a title in the chart.
		/// </summary>
		[Category("Chart")]
		[Description("Whether the chart should include a title.")]
		[DefaultValue(true)]
		public bool ShowTitle
		{
			get { return (bool)GetValue(ShowTitleProperty); }
			set { SetValue(ShowTitleProperty, value); }
		}

		private static void OnShowTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (bool)e.OldValue;
			control.OnShowTitleChanged(oldValue);
		}

		/// <summary>
		/// Identifies the ShowGridLines dependency property.
		/// </summary>
		[Category("Chart")]
		[Description("Whether the chart should include gridlines along the X axis.")]
		[DefaultValue(true)]
		public static readonly DependencyProperty ShowGridLinesProperty =
			DependencyProperty.Register("ShowGridLines", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(true, OnShowGridLinesPropertyChanged));

		/// <summary>
		/// Gets or sets a value indicating whether the chart should include gridlines
		/// along the horizontal axis.
		/// </summary>
		[Category("Chart")]
		[Description("Whether the chart should include gridlines along the X axis.")]
		[DefaultValue(true)]
		public bool ShowGridLines
		{
			get { return (bool)GetValue(ShowGridLinesProperty); }
			set { SetValue(ShowGridLinesProperty, value); }
		}

		private static void OnShowGridLinesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (bool)e.OldValue;
			control.OnShowGridLinesChanged(oldValue);
		}

		/// <summary>
		/// Identifies the Palette dependency property.
		/// </summary>
		[Category("Chart")]
		[Description("Determines the color scheme for the chart.")]
		[DefaultValue(ColorGeneration.Office2007)]
		public static readonly DependencyProperty PaletteProperty =
			DependencyProperty.Register("Palette", typeof(ColorGeneration), typeof(C1OlapPage),
			new PropertyMetadata(ColorGeneration.Office2007, OnPalettePropertyChanged));

		/// <summary>
		/// Gets or sets a <see cref="ColorGeneration"/> object
		/// that defines the type of color pallette that the chart should use.
		/// </summary>
		[Category("Chart")]
		[Description("Determines the color scheme for the chart.")]
		[DefaultValue(ColorGeneration.Office2007)]
		public ColorGeneration Palette
		{
			get { return (ColorGeneration)GetValue(PaletteProperty); }
			set { SetValue(PaletteProperty, value); }
		}

		private static void OnPalettePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (ColorGeneration)e.OldValue;
			control.OnPaletteChanged(oldValue);
		}

		/// <summary>
		/// Identifies the MaxSeries dependency property.
		/// </summary>
		[DefaultValue(MAX_SERIES)]
		public static readonly DependencyProperty MaxSeriesProperty =
			DependencyProperty.Register("MaxSeries", typeof(int), typeof(C1OlapPage),
			new PropertyMetadata(MAX_SERIES));

		/// <summary>
		/// Gets or sets a value indicating the maximum number of series to show in the chart.
		/// </summary>
		[DefaultValue(MAX_SERIES)]
		public int MaxSeries
		{
			get { return (int)GetValue(MaxSeriesProperty); }
			set { SetValue(MaxSeriesProperty, value); }
		}

		/// <summary>
		/// Identifies the MaxPoints dependency property.
		/// </summary>
		[DefaultValue(MAX_POINTS)]
		public static readonly DependencyProperty MaxPointsProperty =
			DependencyProperty.Register("MaxPoints", typeof(int), typeof(C1OlapPage),
			new PropertyMetadata(MAX_POINTS));

		/// <summary>
		/// Gets or sets a value indicating the maximum number of data points to show in the chart.
		/// </summary>
		[DefaultValue(MAX_POINTS)]
		public int MaxPoints
		{
			get { return (int)GetValue(MaxPointsProperty); }
			set { SetValue(MaxPointsProperty, value); }
		}

		/// <summary>
		/// Identifies the ChartTotals dependency property.
		/// </summary>
		[Description("Gets or sets whether the chart should include only totals.")]
		[DefaultValue(false)]
		public static readonly DependencyProperty ChartTotalsProperty =
			DependencyProperty.Register("ChartTotals", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(OnChartTotalsPropertyChanged));

		/// <summary>
		/// Gets or sets a value indicating whether the chart should include total rows and columns.
		/// If true, total rows and columns are added, if necessary.
		/// If false, total rows and columns are removed, if they are present.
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
			var control = d as C1OlapPage;
			var oldValue = (bool)e.OldValue;
			control.OnChartTotalsChanged(oldValue);
		}

		/// <summary>
		/// Identifies the ShowDetailOnRightClick dependency property.
		/// </summary>
		[Category("Grid")]
		[Description("Whether to show the detail records when the user right-clicks a cell.")]
		[DefaultValue(true)]
		public static readonly DependencyProperty ShowDetailOnRightClickProperty =
			DependencyProperty.Register("ShowDetailOnRightClick", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets a value indicating whether to show the detail records for a cell when the user
		/// right-clicks it.
		/// </summary>
		[Category("Grid")]
		[Description("Whether to show the detail records when the user right-clicks a cell.")]
		[DefaultValue(true)]
		public bool ShowDetailOnRightClick
		{
			get { return (bool)GetValue(ShowDetailOnRightClickProperty); }
			set { SetValue(ShowDetailOnRightClickProperty, value); }
		}

		/// <summary>
		/// Identifies the SubtotalBackground dependency property.
		/// </summary>
		[DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
		public static readonly DependencyProperty SubtotalBackgroundProperty =
			DependencyProperty.Register("SubtotalBackground", typeof(Brush), typeof(C1OlapPage),
			new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xff, 0xdc, 0xe6, 0xfa))));

		/// <summary>
		/// Gets or sets a <see cref="Brush"/> for subtotal cells.
		/// </summary>
		[DefaultValue(typeof(SolidColorBrush), "#ffdce6fa")]
		public Brush SubtotalBackground
		{
			get { return (Brush)GetValue(SubtotalBackgroundProperty); }
			set { SetValue(SubtotalBackgroundProperty, value); }
		}

		/// <summary>
		/// Identifies the CollapsibleSubtotals dependency property.
		/// </summary>
		[DefaultValue(true)]
		public static readonly DependencyProperty CollapsibleSubtotalsProperty =
			DependencyProperty.Register("CollapsibleSubtotals", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(true));

		/// <summary>
		/// Gets or sets whether the cell headers should include buttons to collapse/expand levels.
		/// </summary>
		[DefaultValue(true)]
		public bool CollapsibleSubtotals
		{
			get { return (bool)GetValue(CollapsibleSubtotalsProperty); }
			set { SetValue(CollapsibleSubtotalsProperty, value); }
		}

		/// <summary>
		/// Identifies the ShowTotalsRows dependency property.
		/// </summary>
		[DefaultValue(ShowTotals.GrandTotals)]
		public static readonly DependencyProperty ShowTotalsRowsProperty =
			DependencyProperty.Register("ShowTotalsRows", typeof(ShowTotals), typeof(C1OlapPage),
			new PropertyMetadata(ShowTotals.GrandTotals, OnShowTotalsRowsPropertyChanged));

		/// <summary>
		/// Gets or sets a value indicating whether to include row totals for the <see cref="P:BELVIVAN.Olap.C1OlapGrid.RowFields" />.
		/// </summary>
		[DefaultValue(ShowTotals.GrandTotals)]
		public ShowTotals ShowTotalsRows
		{
			get { return (ShowTotals)GetValue(ShowTotalsRowsProperty); }
			set { SetValue(ShowTotalsRowsProperty, value); }
		}

		private static void OnShowTotalsRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (ShowTotals)e.OldValue;
			control.OnShowTotalsRowsChanged(oldValue);
		}

		/// <summary>
		/// Identifies the ShowTotalsColumns dependency property.
		/// </summary>
		[DefaultValue(ShowTotals.GrandTotals)]
		public static readonly DependencyProperty ShowTotalsColumnsProperty =
			DependencyProperty.Register("ShowTotalsColumns", typeof(ShowTotals), typeof(C1OlapPage),
			new PropertyMetadata(ShowTotals.GrandTotals, OnShowTotalsColumnsPropertyChanged));

		/// <summary>
		/// Gets or sets a value indicating whether to include column totals for the <see cref="P:BELVIVAN.Olap.C1OlapGrid.ColumnFields" />.
		/// </summary>
		[DefaultValue(ShowTotals.GrandTotals)]
		public ShowTotals ShowTotalsColumns
		{
			get { return (ShowTotals)GetValue(ShowTotalsColumnsProperty); }
			set { SetValue(ShowTotalsColumnsProperty, value); }
		}

		private static void OnShowTotalsColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (ShowTotals)e.OldValue;
			control.OnShowTotalsColumnsChanged(oldValue);
		}

		/// <summary>
		/// Identifies the ShowZeros dependency property.
		/// </summary>
		[DefaultValue(true)]
		public static readonly DependencyProperty ShowZerosProperty =
			DependencyProperty.Register("ShowZeros", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(true, OnShowZerosPropertyChanged));

		/// <summary>
		/// Gets or sets a value indicating whether to show zero values
		/// as empty cells or as zeros.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowZeros
		{
			get { return (bool)GetValue(ShowZerosProperty); }
			set { SetValue(ShowZerosProperty, value); }
		}

		private static void OnShowZerosPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (bool)e.OldValue;
			control.OnShowZerosChanged(oldValue);
		}

		/// <summary>
		/// Identifies the GroupAnnotations dependency property.
		/// </summary>
		[Category("Chart")]
		[Description("Whether the chart should group axes annotations for grouped data.")]
		[DefaultValue(false)]
		public static readonly DependencyProperty GroupAnnotationsProperty =
			DependencyProperty.Register("GroupAnnotations", typeof(bool), typeof(C1OlapPage),
			new PropertyMetadata(false, OnGroupAnnotationsPropertyChanged));

		/// <summary>
		/// Gets or sets whether the chart should group axes annotations for grouped data.
		/// </summary>
		[Category("Chart")]
		[Description("Whether the chart should group axes annotations for grouped data.")]
		[DefaultValue(false)]
		public bool GroupAnnotations
		{
			get { return (bool)GetValue(GroupAnnotationsProperty); }
			set { SetValue(GroupAnnotationsProperty, value); }
		}

		private static void OnGroupAnnotationsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1OlapPage;
			var oldValue = (bool)e.OldValue;
			control.OnGroupAnnotationsChanged(oldValue);
		}

		/// <summary>
		/// Identifies the ScrollPoints dependency property.
		/// </summary>
		[Category("Chart")]
		[Description("Whether the chart should display an axis scroll bar when the number of data points is greater than MaxPoints.")]
		[DefaultValue(false)]
		public static readonly DependencyProperty ScrollPointsProperty =
			DependencyProperty.Register("ScrollPoints", typeof(bool), typeof(C1OlapPage),
			 new PropertyMetadata(false));

		/// <summary>
		/// Gets or sets whether the chart should display an axis scroll bar when the number of data
		/// points is greater than MaxPoints.
		/// </summary>
		[Category("Chart")]
		[Description("Whether the chart should display an axis scroll bar when the number of data points is greater than MaxPoints.")]
		[DefaultValue(false)]
		public bool ScrollPoints
		{
			get { return (bool)GetValue(ScrollPointsProperty); }
			set { SetValue(ScrollPointsProperty, value); }
		}

		#region Static Ctor

		/// <summary>
		/// Initializes static members of the <see cref="C1OlapPage"/> class.
		/// </summary>
		static C1OlapPage()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1OlapPage),
				 new FrameworkPropertyMetadata(typeof(C1OlapPage)));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1OlapPage"/> class.
		/// </summary>
		public C1OlapPage()
		{
			SetCustomDefaultValues();
		}

		private void SetCustomDefaultValues()
		{
			// The licence is checked before anything else in the constructor, so it runs for every
			// instance.
			LicenseHelper.License(typeof(C1OlapPage), this);
			// These are the starting print settings: grid and chart included, raw data left out.
			// ViewTitle, Date, Page and PageCount are header and footer placeholders. ReadXml can
			// replace them from a saved view.
			_reportOptions = new ReportOptions()
			{
				IncludeGrid = true,
				IncludeChart = true,
				IncludeRawData = false,
				Margin = new Thickness(0),
				ChartScale = BELVIVAN.FlexGrid.ScaleMode.SinglePage,
				GridScale = BELVIVAN.FlexGrid.ScaleMode.PageWidth,
				RawDataScale = BELVIVAN.FlexGrid.ScaleMode.PageWidth,
				ShowFooterSeparator = true,
				ShowHeaderSeparator = true,
				HeaderCenter = "&[ViewTitle]",
				HeaderRight = "&[Date]",
				FooterRight = "Page &[Page] of &[PageCount]"
			};
			// Applying the template when loaded makes sure the parts exist and
			// OnAfterApplyTemplate runs even when the template was not applied earlier. Focus is
			// given so the page can receive key input.
			this.Loaded += (s, e) =>
			{
				this.ApplyTemplate();
				this.Focus();
			};
		}

		// Runs only after every required template part was found. Everything below dereferences
		// those parts without null checks. Optional parts, such as the totals and title menu
		// items, may be null, and CheckMenuItem allows for that.
		void OnAfterApplyTemplate()
		{
			_isLoaded = true;

			_elementMainMenu.ItemClick += C1Menu_ItemClick;

			// The undo stack is created and not stored. It stays alive through the menus and page
			// it was given.
			new OlapPageUndoStack(this, _elementMenuUndo, _elementMenuRedo);

			var olap = _elementOlapPanel.OlapEngine;
			olap.Updating += this._olap_Updating;
			olap.Updated += this._olap_Updated;
			olap.LoadedFields += this._olap_LoadedFields;

			_elementOlapPanel.DataSourceChanged += _olapPanel_DataSourceChanged;
			_elementOlapPanel.ViewDefinitionChanged += _olapPanel_ViewDefinitionChanged;

			//Add chart types
			var chartTypes = BELVIVAN.Olap.Resources.Resources.ChartTypes.Split('|');
			// Menu headers come from a '|' separated resource list that is matched by position to
			// the ChartType enum order. The list must have at least as many entries as the enum
			// has values, or the index runs past its end.
			int i = 0;
			foreach (ChartType item in Util.GetEnumValues(typeof(ChartType)))
			{
				var mi = new C1MenuItem();
				mi.Header = chartTypes[i++];
				mi.Tag = item;
				mi.IsCheckable = true;
				mi.IsChecked = item == _elementOlapChart.ChartType;
				_elementMenuChartType.Items.Add(mi);
			}

			//Add color generation settings
			foreach (ColorGeneration item in Util.GetEnumValues(typeof(ColorGeneration)))
			{
				var mi = new C1MenuItem();
				mi.Header = item.ToString();
				mi.Tag = item;
				mi.IsCheckable = true;
				mi.IsChecked = item == _elementOlapChart.Palette;
				_elementMenuPalette.Items.Add(mi);
			}

			// respond to changes to the column widths and sort orders
			_elementOlapGrid.SortedColumn += _olapGrid_SortedColumn;
			_elementOlapGrid.ResizedColumn += _olapGrid_ResizedColumn;

			// autosize row headers to fit new content
			_elementOlapGrid.Loaded += _elementOlapGrid_Loaded;

			// add the data source
			_elementOlapGrid.DataSource = _elementOlapPanel;
			_elementOlapChart.DataSource = _elementOlapPanel;

			// setup menu
			BindChildElements();
			SynchronizeMenu();
			// Shows or hides the raw data tab according to ShowRawData. Property changes made
			// before the template was applied were ignored while _isLoaded was false.
			OnShowRawDataChanged(false);
		}
		void _elementOlapGrid_Loaded(object sender, RoutedEventArgs e)
		{
			// adjust header heights
			_elementOlapGrid.AutoSizeFixedRows(0, _elementOlapGrid.ColumnHeaders.Rows.Count - 1, 4);
		}
		private void BindChildElements()
		{
			// bind flex grid that shows the original data
			_elementRawDataGrid.SetBinding(C1FlexGrid.ItemsSourceProperty, CreateBinding("DataSource"));

			// bind olap panel
			_elementOlapPanel.SetBinding(C1OlapPanel.DataSourceProperty, CreateBinding("DataSource"));

			// chart settings
			_elementOlapChart.SetBinding(C1OlapChart.ChartTypeProperty, CreateBinding("ChartType"));
			_elementOlapChart.SetBinding(C1OlapChart.StackedProperty, CreateBinding("Stacked"));
			_elementOlapChart.SetBinding(C1OlapChart.ShowLegendProperty, CreateBinding("ShowLegend"));
			_elementOlapChart.SetBinding(C1OlapChart.ShowTitleProperty, CreateBinding("ShowTitle"));
			_elementOlapChart.SetBinding(C1OlapChart.ShowGridLinesProperty, CreateBinding("ShowGridLines"));
			_elementOlapChart.SetBinding(C1OlapChart.PaletteProperty, CreateBinding("Palette"));
			_elementOlapChart.SetBinding(C1OlapChart.MaxSeriesProperty, CreateBinding("MaxSeries"));
			_elementOlapChart.SetBinding(C1OlapChart.MaxPointsProperty, CreateBinding("MaxPoints"));
			_elementOlapChart.SetBinding(C1OlapChart.ChartTotalsProperty, CreateBinding("ChartTotals"));
			_elementOlapChart.SetBinding(C1OlapChart.GroupAnnotationsProperty, CreateBinding("GroupAnnotations"));
			_elementOlapChart.SetBinding(C1OlapChart.ScrollPointsProperty, CreateBinding("ScrollPoints"));

			// bindings for the grid
			_elementOlapGrid.SetBinding(C1OlapGrid.ShowDetailOnRightClickProperty, CreateBinding("ShowDetailOnRightClick"));
			_elementOlapGrid.SetBinding(C1OlapGrid.SubtotalBackgroundProperty, CreateBinding("SubtotalBackground"));
			_elementOlapGrid.SetBinding(C1OlapGrid.CollapsibleSubtotalsProperty, CreateBinding("CollapsibleSubtotals"));

			// bindings for the OlapPanel
			_elementOlapPanel.SetBinding(C1OlapPanel.ShowTotalsColumnsProperty, CreateBinding("ShowTotalsColumns"));
			_elementOlapPanel.SetBinding(C1OlapPanel.ShowTotalsRowsProperty, CreateBinding("ShowTotalsRows"));
			_elementOlapPanel.SetBinding(C1OlapPanel.ShowZerosProperty, CreateBinding("ShowZeros"));

			// undo/redo buttons visibility
			_elementMenuUndo.SetBinding(UIElement.VisibilityProperty,
				new Binding("ShowUndoRedo") { Source = this, Converter = new VisibilityConverter() });
			_elementMenuRedo.SetBinding(UIElement.VisibilityProperty,
				new Binding("ShowUndoRedo") { Source = this, Converter = new VisibilityConverter() });
	}
		private Binding CreateBinding(string path)
		{
			return new Binding(path)
			{
				Source = this,
				Mode = BindingMode.TwoWay
			};
		}

		#endregion

		#region Public Events

		/// <summary>
		/// Gets the <see cref="C1OlapPanel"/> control that defines view and displays filter data.
		/// </summary>
		public C1OlapPanel OlapPanel
		{
			get
			{
				return _elementOlapPanel;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1OlapGrid"/> control that shows the OLAP results as a table.
		/// </summary>
		public C1OlapGrid OlapGrid
		{
			get
			{
				return _elementOlapGrid;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1FlexGrid"/> control that shows the raw data.
		/// </summary>
		public C1FlexGrid RawDataGrid
		{
			get
			{
				return _elementRawDataGrid;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1OlapChart"/> control that shows the OLAP results as a chart.
		/// </summary>
		public C1OlapChart OlapChart
		{
			get
			{
				return _elementOlapChart;
			}
		}

		/// <summary>
		/// Gets the <see cref="OlapEngine"/> that actually performs the calculations
		/// behind the pivot control.
		/// </summary>
		public C1.Olap.C1OlapEngine OlapEngine
		{
			get
			{
				return this.OlapPanel.OlapEngine;
			}
		}

		/// <summary>
		/// Gets reference to the menu at the top of the control.
		/// </summary>
		public C1Menu MainMenu
		{
			get { return _elementMainMenu; }
		}

		/// <summary>
		/// Gets or sets an XML string defining the current view.
		/// </summary>
		public string ViewDefinition
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				// The same writer settings as the engine are used, so the text matches what
				// WriteXml produces for a file.
				using (XmlWriter xw = XmlWriter.Create(sb, C1OlapEngine.GetXmlWriterSettings()))
				{
					WriteXml(xw);
				}
				return sb.ToString();
			}
			set
			{
				// Setting this applies the view and then raises ViewDefinitionChanged only if the
				// serialized text differs. A null value fails when the StringReader is created.
				XmlReader xr = XmlReader.Create(new StringReader(value));
				ReadXml(xr);
				OnViewDefinitionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Writes the control's state into an XML file.
		/// </summary>
		/// <param name="path">Name of file to write into.</param>
		public void WriteXml(string path)
		{
			// FileMode.Create overwrites an existing file.
			using (FileStream fs = new FileStream(path, FileMode.Create))
			using (XmlWriter xw = XmlWriter.Create(fs, C1OlapEngine.GetXmlWriterSettings()))
			{
				WriteXml(xw);
			}
		}

		/// <summary>
		/// Writes the control's state into an XML file.
		/// </summary>
		/// <param name="xw">The stream to write to.</param>
		public void WriteXml(XmlWriter xw)
		{
			// Children are written in the order engine, report options, chart. ReadXml matches
			// them by name, so that order does not affect reading.
			xw.WriteStartElement("C1OlapPage");
			this.OlapEngine.WriteXml(xw);
			_reportOptions.WriteXml(xw);
			this.OlapChart.WriteXml(xw);
			xw.WriteEndElement();
		}

		/// <summary>
		/// Reads a previously stored state from an XML file.
		/// </summary>
		/// <param name="path">Name of file to read from.</param>
		public void ReadXml(string path)
		{
			using (FileStream fs = new FileStream(path, FileMode.Open))
			{
				XmlReader xr = XmlReader.Create(fs);
				ReadXml(xr);
			}
		}

		/// <summary>
		/// Reads a previously stored state from an XML file.
		/// </summary>
		/// <param name="xr">The stream to read from.</param>
		public void ReadXml(XmlReader xr)
		{
			// Walks the whole reader and hands each known child element to its owner as a subtree.
			// Unknown elements are passed over. Reading stops at the closing C1OlapPage tag, so
			// this works on a standalone document and on one embedded in a larger stream. The
			// element names must match the ones written by WriteXml and by the engine, print
			// options and chart writers.
			while (!xr.EOF)
			{
				if (xr.NodeType == XmlNodeType.Element)
				{
					switch (xr.Name)
					{
						case "C1OlapEngine":
							// ReadSubtree confines each child reader to one element, so a child
							// that reads too far cannot run into its siblings.
							this.OlapEngine.ReadXml(xr.ReadSubtree());
							break;
						// Report options are matched on the element name C1OlapPrintDocument, not
						// on the name of the options type.
						case "C1OlapPrintDocument":
							_reportOptions.ReadXml(xr.ReadSubtree());
							break;
						case "C1OlapChart":
							this.OlapChart.ReadXml(xr.ReadSubtree());
							break;
					}
				}
				// This check comes after the switch, so when the page is the outer element its own
				// start tag is handled first and reading only ends at its matching end tag.
				if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapPage")
				{
					break;
				}
				xr.Read();
			}
		}

		/// <summary>
		/// Shows a dialog used to define the print report options (headers, footers, 
		/// grid/chart scale mode, etc).
		/// Changes are applied to the report to be printed, not to the current document.
		/// </summary>
		public void ShowReportOptions()
		{
			var win = new C1Window();
			win.Header = BELVIVAN.Olap.Resources.Resources.DocumentOptions;
			win.FontFamily = this.FontFamily;
			win.FontSize = this.FontSize;
			// The dialog edits the shared options object directly, so changes apply to the next
			// print and to later saves.
			win.Content = new C1OlapReportOptions(_reportOptions);
			win.Width = 600;
			win.Height = 350;
			win.CenterOnScreen();
			win.ModalBackground = Util.ModalBackground;
			win.ShowModal();
		}

		#endregion

		#region Events Handling

		// Re-charting after a grid sort lets the chart follow the new row and column order.
		private void _olapGrid_SortedColumn(object sender, CellRangeEventArgs e)
		{
			// notify the chart that the column ordering has changed
			// (this will force that rows and columns be correctly reordered when charting)
			_elementOlapChart.UpdateChart();
		}
		private void _olapGrid_ResizedColumn(object sender, CellRangeEventArgs e)
		{
			// notify listeners that the view has changed (resized columns)
			OnViewDefinitionChanged(e);
		}
		private void _olapPanel_ViewDefinitionChanged(object sender, EventArgs e)
		{
			// notify listeners that the view has changed (axes, measures, show zeros/totals)
			OnViewDefinitionChanged(e);
		}
		private void _olapPanel_DataSourceChanged(object sender, EventArgs e)
		{
			OnDataSourceChanged(e);
		}
		private void C1Menu_ItemClick(object sender, SourcedEventArgs e)
		{
			var mi = e.Source as C1MenuItem;
			// These items are built at runtime with no name, so they are identified by their
			// parent menu. The enum value comes from Tag, and only the clicked item is left
			// checked.
			if (mi.ParentItem == _elementMenuChartType)
			{
				this.ChartType = (ChartType)mi.Tag;
				foreach (C1MenuItem item in mi.ParentItem.Items)
				{
					item.IsChecked = item == mi;
				}
				return;
			}
			if (mi.ParentItem == _elementMenuPalette)
			{
				this.Palette = (ColorGeneration)mi.Tag;
				foreach (C1MenuItem item in mi.ParentItem.Items)
				{
					item.IsChecked = item == mi;
				}
				return;
			}

			// Open and Save exchange the same XML text as the ViewDefinition property, so a saved
			// file can be assigned back to it as it is.
			var filter = BELVIVAN.Olap.Resources.Resources.FileDialogFilter;
			if (mi == _elementMenuOpen)
			{
				var dlg = new OpenFileDialog();
				dlg.Filter = filter;
				// ShowDialog returns a nullable bool. Value is false when the dialog is cancelled.
				if (dlg.ShowDialog().Value)
				{
					using (var reader = new FileInfo(dlg.FileName).OpenText())
					{
						var viewdefinition = reader.ReadToEnd();
						this.ViewDefinition = viewdefinition;
					}
				}
				return;
			}
			if (mi == _elementMenuSave)
			{
				var dlg = new SaveFileDialog();
				dlg.Filter = filter;
				dlg.DefaultExt = BELVIVAN.Olap.Resources.Resources.DefaultExtension;
				if (dlg.ShowDialog().Value)
				{
					using (var writer = new StreamWriter(dlg.OpenFile()))
					{
						writer.Write(this.ViewDefinition);
					}
				}
				return;
			}
			if (mi == _elementMenuExport)
			{
				try
				{
					var dlg = new SaveFileDialog();
					dlg.Filter = BELVIVAN.Olap.Resources.Resources.ExportDialogFilter;
					dlg.DefaultExt = BELVIVAN.Olap.Resources.Resources.ExportDialogDefaultExt;
					if (dlg.ShowDialog().Value)
					{
						using (var stream = dlg.OpenFile())
						{
							// The export format is chosen from the file extension, compared in
							// lower case. Any extension other than .html or .csv is written as
							// plain text.
							switch (System.IO.Path.GetExtension(dlg.SafeFileName).ToLower())
							{
								case ".html":
									this.OlapGrid.Save(stream, FileFormat.Html);
									break;
								case ".csv":
									this.OlapGrid.Save(stream, FileFormat.Csv);
									break;
								default:
									this.OlapGrid.Save(stream, FileFormat.Text);
									break;
							}
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
				}
				return;
			}
			if (mi == _elementMenuPrint)
			{
				// Printing uses the page's own report options, the same object that the options
				// dialog edits and that WriteXml saves.
				var printer = new PrintManager();
				printer.Print(this, _reportOptions);
				return;
			}
			if (mi == _elementMenuPrintOptions)
			{
				ShowReportOptions();
				return;
			}

			// Items handled here are told apart by template part name. Only checkable items reach
			// this point, and the item's new checked state becomes the property value.
			if (mi.IsCheckable)
			{
				var @checked = mi.IsChecked;
				switch (mi.Name)
				{
					// stacked
					case MenuStackedElementName:
						this.Stacked = @checked;
						break;
					// gridlines
					case MenuGridlinesElementName:
						this.ShowGridLines = @checked;
						break;
					// chart title
					case MenuTitleElementName:
						this.ShowTitle = @checked;
						break;
					// totals row
					case MenuTRGrandElementName:
						// Set back to checked, because clicking an item that is already checked
						// would otherwise clear it. The row and column totals items behave like
						// radio groups, and SynchronizeMenu clears the other items in the group.
						this.ShowTotalsRows = ShowTotals.GrandTotals;
						mi.IsChecked = true;
						break;
					case MenuTRSubElementName:
						this.ShowTotalsRows = ShowTotals.Subtotals;
						mi.IsChecked = true;
						break;
					case MenuTRNoneElementName:
						this.ShowTotalsRows = ShowTotals.None;
						mi.IsChecked = true;
						break;
					// total column
					case MenuTCGrandElementName:
						this.ShowTotalsColumns = ShowTotals.GrandTotals;
						mi.IsChecked = true;
						break;
					case MenuTCSubElementName:
						this.ShowTotalsColumns = ShowTotals.Subtotals;
						mi.IsChecked = true;
						break;
					case MenuTCNoneElementName:
						this.ShowTotalsColumns = ShowTotals.None;
						mi.IsChecked = true;
						break;
					// Zeros
					case MenuZerosElementName:
						this.ShowZeros = @checked;
						break;
					// totals only
					case MenuTotalsOnlyElementName:
						var setting = @checked;
						this.ChartTotals = setting;
						var olap = this.OlapPanel.OlapEngine;
						// Turning totals-only on when column totals are None (0) would leave the
						// chart nothing to plot. In that case grand column totals are switched on
						// in the engine. Turning it off never changes the engine's totals.
						if (setting!=false&&(int)(olap.ShowTotalsColumns)==0)
						{
							olap.ShowTotalsColumns=ShowTotals.GrandTotals;
						}

						break;
					//group annotations
					case MenuGroupAnnoElementName:
						this.GroupAnnotations = @checked;
						break;
				}
			}
		}
		private void _olap_Updating(object sender, EventArgs e)
		{
			OnUpdating(e);
		}
		// Runs after every engine update. While the panel's totals and zeros bindings are present,
		// the engine's current values are copied back into the page's properties, so changes made
		// inside the engine reach the page and its menu. When a binding has been cleared, the page
		// value is left as it is.
		private void _olap_Updated(object sender, EventArgs e)
		{
			// update properties after panel binding is removed (DR 32947)
			if (this._elementOlapPanel.GetBindingExpression(C1OlapPanel.ShowZerosProperty) != null)
			{
				this.ShowZeros = this.OlapEngine.ShowZeros;
			}
			if (this._elementOlapPanel.GetBindingExpression(C1OlapPanel.ShowTotalsRowsProperty) != null)
			{
				this.ShowTotalsRows = this.OlapEngine.ShowTotalsRows;
			}
			if (this._elementOlapPanel.GetBindingExpression(C1OlapPanel.ShowTotalsColumnsProperty) != null)
			{
				this.ShowTotalsColumns = this.OlapEngine.ShowTotalsColumns;
			}
			//DR 34697
			if (_elementRawDataGrid != null)
			{
				// Raw data column headers are renamed to the engine field captions, matched
				// through each column's bound property name. A column with no matching field
				// throws from the lookup, and the empty catch skips it, so one unknown column
				// never stops the rest from being renamed.
				foreach (var col in _elementRawDataGrid.Columns)
				{
					try
					{
						var bindinpath = col.BoundPropertyName;
						col.Header = _elementOlapPanel.OlapEngine.Fields[bindinpath].Caption;
					}
					catch
					{
					}
				}
			}
			// This is raised last, so Updated listeners see the synced properties and the renamed
			// headers.
			OnUpdated(e);
		}
		private void _olap_LoadedFields(object sender, EventArgs e)
		{
			OnLoadedFields(e);
		}

		#endregion

		#region Helpers

		// This does nothing until the template is loaded. The Contains checks let repeated calls
		// with the same value leave the tab collection unchanged.
		private void OnShowRawDataChanged(bool oldValue)
		{
			if (_isLoaded)
			{
				if (ShowRawData)
				{
					if (!_elementTab.Items.Contains(_elementTabRawData))
					{
						_elementTab.Items.Add(_elementTabRawData);
					}
				}
				else
				{
					if (_elementTab.Items.Contains(_elementTabRawData))
					{
						_elementTab.Items.Remove(_elementTabRawData);
					}
				}
			}
		}

		// Brings the checked state of every menu item into line with the current property values,
		// whatever caused the change. Before the template is loaded this does nothing.
		private void SynchronizeMenu()
		{
			if (_isLoaded)
			{
				foreach (FrameworkElement item in _elementMenuChartType.Items)
				{
					CheckMenuItem(item, (ChartType)item.Tag == ChartType);
				}
				foreach (FrameworkElement item in _elementMenuPalette.Items)
				{
					CheckMenuItem(item, (ColorGeneration)item.Tag == Palette);
				}
				CheckMenuItem(_elementMenuTitle, ShowTitle);
				CheckMenuItem(_elementMenuGridlines, ShowGridLines);
				CheckMenuItem(_elementMenuStacked, Stacked);
				CheckMenuItem(_elementMenuTotalsOnly, ChartTotals);
				CheckMenuItem(_elementMenuGroupAnno, GroupAnnotations);
				CheckMenuItem(_elementMenuTRGrand, ShowTotalsRows == ShowTotals.GrandTotals);
				CheckMenuItem(_elementMenuTRSub, ShowTotalsRows == ShowTotals.Subtotals);
				CheckMenuItem(_elementMenuTRNone, ShowTotalsRows == ShowTotals.None);
				CheckMenuItem(_elementMenuTCGrand, ShowTotalsColumns == ShowTotals.GrandTotals);
				CheckMenuItem(_elementMenuTCSub, ShowTotalsColumns == ShowTotals.Subtotals);
				CheckMenuItem(_elementMenuTCNone, ShowTotalsColumns == ShowTotals.None);
				CheckMenuItem(_elementMenuZeros, ShowZeros);
			}
		}

		// Items that are null, not C1MenuItem or not checkable are skipped, so optional template
		// parts can be missing.
		private void CheckMenuItem(object item, bool value)
		{
			var mi = item as C1MenuItem;
			if (mi != null && mi.IsCheckable)
			{
				mi.IsChecked = value;
			}
		}

		void OnChartTotalsChanged(bool oldValue)
		{
			SynchronizeMenu();
		}

		void OnChartTypeChanged(ChartType oldValue)
		{
			SynchronizeMenu();
		}

		void OnPaletteChanged(ColorGeneration oldValue)
		{
			SynchronizeMenu();
		}

		void OnShowGridLinesChanged(bool oldValue)
		{
			SynchronizeMenu();
		}

		void OnShowTitleChanged(bool oldValue)
		{
			SynchronizeMenu();
		}

		void OnShowTotalsColumnsChanged(ShowTotals oldValue)
		{
			SynchronizeMenu();
		}

		void OnShowTotalsRowsChanged(ShowTotals oldValue)
		{
			SynchronizeMenu();
		}

		void OnShowUndoRedoChanged(bool oldValue)
		{
			SynchronizeMenu();
		}

		void OnShowZerosChanged(bool oldValue)
		{
			SynchronizeMenu();
		}
		void OnStackedChanged(bool oldValue)
		{
			SynchronizeMenu();
		}
		private void OnGroupAnnotationsChanged(bool oldValue)
		{
			SynchronizeMenu();
		}

		#endregion

		#endregion
	}
}

namespace BELVIVAN.Olap
{
	partial class C1OlapPage
	{
		#region Implementation

		internal Grid _elementRoot;
		internal const string RootElementName = "Root";
		internal C1OlapPanel _elementOlapPanel;
		internal const string OlapPanelElementName = "OlapPanel";
		internal C1OlapGrid _elementOlapGrid;
		internal const string OlapGridElementName = "OlapGrid";
		internal C1OlapChart _elementOlapChart;
		internal const string OlapChartElementName = "OlapChart";
		internal C1FlexGrid _elementRawDataGrid;
		internal const string RawDataGridElementName = "RawDataGrid";
		internal C1Menu _elementMainMenu;
		internal const string MainMenuElementName = "MainMenu";
		internal C1MenuItem _elementMenuPalette;
		internal const string MenuPaletteElementName = "MenuPalette";
		internal C1MenuItem _elementMenuChartType;
		internal const string MenuChartTypeElementName = "MenuChartType";
		internal C1MenuItem _elementMenuOpen;
		internal const string MenuOpenElementName = "MenuOpen";
		internal C1MenuItem _elementMenuSave;
		internal const string MenuSaveElementName = "MenuSave";
		internal C1MenuItem _elementMenuUndo;
		internal const string MenuUndoElementName = "MenuUndo";
		internal C1MenuItem _elementMenuRedo;
		internal const string MenuRedoElementName = "MenuRedo";
		internal C1MenuItem _elementMenuPrint;
		internal const string MenuPrintElementName = "MenuPrint";
		internal C1MenuItem _elementMenuPrintOptions;
		internal const string MenuPrintOptionsElementName = "MenuPrintOptions";
		internal C1MenuItem _elementMenuTRGrand;
		internal const string MenuTRGrandElementName = "MenuTRGrand";
		internal C1MenuItem _elementMenuTRSub;
		internal const string MenuTRSubElementName = "MenuTRSub";
		internal C1MenuItem _elementMenuTRNone;
		internal const string MenuTRNoneElementName = "MenuTRNone";
		internal C1MenuItem _elementMenuTCGrand;
		internal const string MenuTCGrandElementName = "MenuTCGrand";
		internal C1MenuItem _elementMenuTCSub;
		internal const string MenuTCSubElementName = "MenuTCSub";
		internal C1MenuItem _elementMenuTCNone;
		internal const string MenuTCNoneElementName = "MenuTCNone";
		internal C1MenuItem _elementMenuZeros;
		internal const string MenuZerosElementName = "MenuZeros";
		internal C1MenuItem _elementMenuTitle;
		internal const string MenuTitleElementName = "MenuTitle";
		internal C1MenuItem _elementMenuGridlines;
		internal const string MenuGridlinesElementName = "MenuGridlines";
		internal C1MenuItem _elementMenuStacked;
		internal const string MenuStackedElementName = "MenuStacked";
		internal C1MenuItem _elementMenuTotalsOnly;
		internal const string MenuTotalsOnlyElementName = "MenuTotalsOnly";
		internal System.Windows.Controls.TabControl _elementTab;
		internal const string TabElementName = "Tab";
		internal TabItem _elementTabGrid;
		internal const string TabGridElementName = "TabGrid";
		internal TabItem _elementTabChart;
		internal const string TabChartElementName = "TabChart";
		internal TabItem _elementTabRawData;
		internal const string TabRawDataElementName = "TabRawData";
		internal C1MenuItem _elementMenuExport;
		internal const string MenuExportElementName = "MenuExport";
		internal C1MenuItem _elementMenuGroupAnno;
		internal const string MenuGroupAnnoElementName = "MenuGroupAnno";

		/// <summary>
		/// Provides a derived class with an implementation of <see cref="M:System.Windows.FrameworkElement.OnApplyTemplate" />
		/// that is called when the parent <see cref="T:System.Windows.ControlTemplate" /> is applied to the current instance.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Each lookup adds to errors when a required part is missing. After one pass, all
			// missing parts are reported together.
			string errors = string.Empty;
			base.OnApplyTemplate();

			// Get template children
			_elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);
			_elementOlapPanel = GetTemplateChild<C1OlapPanel>(OlapPanelElementName, true, ref errors);
			_elementOlapGrid = GetTemplateChild<C1OlapGrid>(OlapGridElementName, true, ref errors);
			_elementOlapChart = GetTemplateChild<C1OlapChart>(OlapChartElementName, true, ref errors);
			_elementRawDataGrid = GetTemplateChild<C1FlexGrid>(RawDataGridElementName, true, ref errors);
			_elementMainMenu = GetTemplateChild<C1Menu>(MainMenuElementName, true, ref errors);
			_elementMenuPalette = GetTemplateChild<C1MenuItem>(MenuPaletteElementName, true, ref errors);
			_elementMenuChartType = GetTemplateChild<C1MenuItem>(MenuChartTypeElementName, true, ref errors);
			_elementMenuOpen = GetTemplateChild<C1MenuItem>(MenuOpenElementName, true, ref errors);
			_elementMenuSave = GetTemplateChild<C1MenuItem>(MenuSaveElementName, true, ref errors);
			_elementMenuUndo = GetTemplateChild<C1MenuItem>(MenuUndoElementName, true, ref errors);
			_elementMenuRedo = GetTemplateChild<C1MenuItem>(MenuRedoElementName, true, ref errors);
			_elementMenuPrint = GetTemplateChild<C1MenuItem>(MenuPrintElementName, true, ref errors);
			_elementMenuPrintOptions = GetTemplateChild<C1MenuItem>(MenuPrintOptionsElementName, true, ref errors);
			_elementMenuTRGrand = GetTemplateChild<C1MenuItem>(MenuTRGrandElementName, false, ref errors);
			_elementMenuTRSub = GetTemplateChild<C1MenuItem>(MenuTRSubElementName, false, ref errors);
			_elementMenuTRNone = GetTemplateChild<C1MenuItem>(MenuTRNoneElementName, false, ref errors);
			_elementMenuTCGrand = GetTemplateChild<C1MenuItem>(MenuTCGrandElementName, false, ref errors);
			_elementMenuTCSub = GetTemplateChild<C1MenuItem>(MenuTCSubElementName, false, ref errors);
			_elementMenuTCNone = GetTemplateChild<C1MenuItem>(MenuTCNoneElementName, false, ref errors);
			_elementMenuZeros = GetTemplateChild<C1MenuItem>(MenuZerosElementName, false, ref errors);
			_elementMenuTitle = GetTemplateChild<C1MenuItem>(MenuTitleElementName, false, ref errors);
			_elementMenuGridlines = GetTemplateChild<C1MenuItem>(MenuGridlinesElementName, false, ref errors);
			_elementMenuStacked = GetTemplateChild<C1MenuItem>(MenuStackedElementName, false, ref errors);
			_elementMenuTotalsOnly = GetTemplateChild<C1MenuItem>(MenuTotalsOnlyElementName, false, ref errors);
			_elementTab = GetTemplateChild<System.Windows.Controls.TabControl>(TabElementName, true, ref errors);
			_elementTabGrid = GetTemplateChild<TabItem>(TabGridElementName, false, ref errors);
			_elementTabChart = GetTemplateChild<TabItem>(TabChartElementName, false, ref errors);
			_elementTabRawData = GetTemplateChild<TabItem>(TabRawDataElementName, true, ref errors);
			_elementMenuExport = GetTemplateChild<C1MenuItem>(MenuExportElementName, true, ref errors);
			_elementMenuGroupAnno = GetTemplateChild<C1MenuItem>(MenuGroupAnnoElementName, false, ref errors);

			// Verify Errors
			if (!string.IsNullOrEmpty(errors))
			{
				// Without a template there is nothing to wire up, so the control stays inert and
				// no exception is thrown.
				if (Template == null)
				{
					// Control isn't using a template at all.
					return;
				}
				// A missing part only throws at runtime. In the designer it is allowed, and
				// OnAfterApplyTemplate is skipped.
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1OlapPage.\nDetails: {0}", errors));
				}
			}
			else
			{
				// Perform logic that cannot be accomplished in
				// a style due to XAML restrictions.
				OnAfterApplyTemplate();
			}
		}

		T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			// A child of the wrong type is returned as null through the 'as' cast.
			// VerifyTemplateChild is the one that records the mismatch.
			DependencyObject child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Looks up a named resource on a root element and adds to errors when a required one is
		/// missing. Nothing in this class calls it.
		/// </summary>
		static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
		#endregion
	}
}
