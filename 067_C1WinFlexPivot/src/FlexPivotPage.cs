/*
 * Combines a pivot field panel, a pivot grid, a chart and a raw-data grid into one control, with a
 * toolbar, menus and a status strip. Most settings are not stored here: they pass straight through
 * to the panel, the grid, the chart or the pivot engine. Events from the engine and the panel are
 * re-raised as this control's own events. Anything that changes the view goes through
 * OnViewDefinitionChanged, which serializes the whole state to XML and raises
 * ViewDefinitionChanged only when that text differs from the last text seen. The _initializing
 * counter holds back binding of the raw-data grid until the outermost EndInit, and the same XML
 * format backs WriteXml, ReadXml and the ViewDefinition string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using C1.Chart;
using C1.Win.Command;
 using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util.BaseControls;
using C1.Win.Themes.Shared;
using C1.PivotEngine;
using C1.Win.FlexPivot.Localization;
using System.Text;
namespace C1.Win.FlexPivot
{
	/// <summary>
	/// Provides a complete user interface for FlexPivot applications.
	/// </summary>
	[C1Description("PivotPage", "Provides a complete user interface for FlexPivot applications.")]
	[DefaultProperty("DataSource")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(FlexPivotPage), "FlexPivotPage.png")]
	[ComplexBindingProperties("DataSource", "DataMember")]
	[Docking(DockingBehavior.AutoDock)]
	[Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
	#region " obfuscation "
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	#endregion
	public class FlexPivotPage : C1BasePanel, ISupportInitialize, IC1ThemeControl
	{
		/// <summary>
		/// Print document built from this page in the constructor. It is exposed as Document, saved
		/// and loaded as one XML section, and used by the preview, print and report-options
		/// commands.
		/// </summary>
		private C1FlexPivotPrintDocument _doc;
		/// <summary>
		/// Receives the undo and redo CalviNix objects, so it can only be built after
		/// InitializeComponent has created them. Every EndInit clears it.
		/// </summary>
		private PivotPageUndoStack _undo;
		/// <summary>
		/// Nesting depth of BeginInit/EndInit. While it is above zero, the DataSource and
		/// DataMember setters and the DataEngine connection handler leave the raw-data grid
		/// unbound.
		/// </summary>
		private int _initializing;
		/// <summary>
		/// XML text from the last time ViewDefinitionChanged was raised. It starts null and
		/// WriteXml always writes a root element, so the first call to OnViewDefinitionChanged
		/// always raises the event.
		/// </summary>
		private string _lastViewDefinition;
		/// <summary>
		/// Theme last passed to ThemeChanged. It is reset to null when no proxy can be built from
		/// that theme, and it is handed to the preview dialog and the report options dialog.
		/// </summary>
		private object _theme;

		/// <summary>
		/// Keys looked up in the theme proxy by ThemeChanged. Each lookup there supplies its own
		/// fallback value, except the font, which is reset when its key is absent.
		/// </summary>
		private const string c_BackColor = "WinForms\\Containers\\BackColor";
		private const string c_ForeColor = "WinForms\\Containers\\ForeColor";
		private const string c_Font = "WinForms\\Containers\\Font";
		private const string c_BackgroundImage = "WinForms\\Containers\\BackgroundImage";
		private const string c_BackgroundImageLayout = "WinForms\\Containers\\BackgroundImageLayout";

		/// <summary>
		/// Delegates to the licensing provider, and is hidden from the editor's member lists.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
				{ C1.Util.Licensing.ProviderInfo.ShowAboutBox(this); }

		/// <summary>
		/// When false, the selection label is no longer refreshed and keeps whatever text it last
		/// showed.
		/// </summary>
		bool _showSelectionStatus = true;
		/// <summary>
		/// Backing value for ShowRawData. The setter also adds or removes the raw-data tab page to
		/// match it.
		/// </summary>
		bool _showRawData = true;

		/// <summary>
		/// Read by ProcessCmdKey. When false, the Ctrl shortcuts are not mapped to the toolbar
		/// items at all.
		/// </summary>
		bool _shortcutsEnabled = true;

		public FlexPivotPage()
		{
            // Licensing is validated before any child control is created.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(FlexPivotPage), this);
			InitializeComponent();
			// Localization runs after InitializeComponent because it needs the child controls to
			// exist.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, "Forms.C1FlexPivotPage");

			// The print document and the undo stack are created only after the designer code has
			// run, since both depend on members it builds.
			_doc = new C1FlexPivotPrintDocument(this);
			_undo = new PivotPageUndoStack(this, _cmdUndo, _cmdRedo);

			// Menu captions come from a '|'-separated localized list indexed by each ChartType's
			// integer value. For example, with three captions in the list, a type whose value is 5
			// shows its enum name instead.
			string[] chartTypes = Strings.ChartTypes.Split('|');
			foreach (ChartType ct in Enum.GetValues(typeof(ChartType)))
			{
				string text = (int)ct < chartTypes.Length ? chartTypes[(int)ct] : ct.ToString();
				// The enum value is kept in UserData so that cmdChartType_Click and UpdateMenus
				// can cast it back. Checked starts on the chart's current type.
				var cmd = new CalviNix { Text = text, UserData = ct, Checked = _fpChart.ChartType == ct};
				cmd.Click += new ClickEventHandler(cmdChartType_Click);
				_commandHolder.Commands.Add(cmd);
				var link = new CalviNixLink(cmd);
				_cmChartType.CommandLinks.Add(link);
			}

			// Palette.Custom is skipped, so the palette menu offers only the named palettes.
			foreach (Palette pal in Enum.GetValues(typeof(Palette)))
			{
				if(pal == Palette.Custom)
				{
					continue;
				}
				var cmd = new CalviNix { Text = pal.ToString(), UserData = pal, Checked = _fpChart.Palette == pal };
				cmd.Click += new ClickEventHandler(cmdPallete_Click);
				_commandHolder.Commands.Add(cmd);
				var link = new CalviNixLink(cmd);
				_cmChartPalette.CommandLinks.Add(link);
			}
			// These subscriptions are the ones Dispose removes. Adding another here needs a
			// matching removal there.
			var engine = FlexPivotPanel.PivotEngine;
			engine.Updating += new EventHandler(_fp_Updating);
            engine.Updated += new EventHandler(_fp_Updated);
			engine.LoadedFields += new EventHandler(_fp_LoadedFields);
			this.FlexPivotPanel.DataSourceChanged += new EventHandler(FlexPivotPanel_DataSourceChanged);
			this.FlexPivotPanel.ViewDefinitionChanged += new EventHandler(FlexPivotPanel_ViewDefinitionChanged);
			this.FlexPivotPanel.DataEngineConnectionChanged += new EventHandler(FlexPivotPanel_DataEngineConnectionChanged);
			// The raw-data grid shares the page's BindingContext, so its binding resolves through
			// the same context as the page itself.
			_pgRawData.BindingContext = this.BindingContext;
			// Sorting redraws the chart. A column resize goes through the view-definition check,
			// so it raises the event only if the serialized XML changed.
			FlexPivotGrid.AfterSort += new SortColEventHandler(FlexPivotGrid_AfterSort);
			FlexPivotGrid.AfterResizeColumn += new RowColEventHandler(FlexPivotGrid_AfterResizeColumn);
		}
		private void _fp_Updating(object sender, EventArgs e)
        {
			OnUpdating(e);
        }
		private void _fp_Updated(object sender, EventArgs e)
		{
			// Refreshes the selection or record-count text after each engine update, then forwards
			// the event.
			if (this.ShowSelectionStatus)
			{
				_labelSelection.Text = GetSelectionMessage();
			}
			OnUpdated(e);
		}
		private void _fp_LoadedFields(object sender, EventArgs e)
		{
			OnLoadedFields(e);
		}
		void FlexPivotPanel_ViewDefinitionChanged(object sender, EventArgs e)
		{
			OnViewDefinitionChanged(e);
		}
		void FlexPivotPanel_DataSourceChanged(object sender, EventArgs e)
		{
			OnDataSourceChanged(e);
		}
		void FlexPivotPanel_DataEngineConnectionChanged(object sender, EventArgs e)
		{
			// While initialization is under way, rebinding is left to EndInit. EndInit binds to
			// the panel's DataSource and DataMember rather than to the engine view used here.
			if(_initializing <= 0)
			{
				this.RawDataGrid.SetDataBinding(FlexPivotPanel.PivotEngine.DataEngineView, string.Empty);
			}
			OnDataEngineConnectionChanged(e);
		}
		void FlexPivotGrid_AfterResizeColumn(object sender, RowColEventArgs e)
		{
			OnViewDefinitionChanged(e);
		}

		void FlexPivotGrid_AfterSort(object sender, SortColEventArgs e)
		{
			FlexPivotChart.Update();
		}
		#region ** ISupportInitialize

		/// <summary>
		/// Counts nesting, opens an engine batch update and starts panel initialization. EndInit
		/// undoes these steps in the opposite order.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_initializing++;
			PivotEngine.BeginUpdate();
			((ISupportInitialize)FlexPivotPanel).BeginInit();
		}
		void ISupportInitialize.EndInit()
		{
			_initializing--;
			((ISupportInitialize)FlexPivotPanel).EndInit();
			PivotEngine.EndUpdate();

			// Only the outermost EndInit binds the raw-data grid. The undo stack, however, is
			// cleared on every EndInit, nested or not.
			if(_initializing <= 0)
			{
				RawDataGrid.SetDataBinding(FlexPivotPanel.DataSource, FlexPivotPanel.DataMember);
			}
			_undo.Clear();
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Stored only in the panel. The raw-data grid is rebound to the same source and member
		/// unless initialization is in progress.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1FlexPivotPage.DataSource", "Gets or sets the object that contains the data to be analyzed.")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[AttributeProvider(typeof(IListSource))]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		public object DataSource
		{
			get { return FlexPivotPanel.DataSource; }
			set
			{
				FlexPivotPanel.DataSource = value;

				if (_initializing <= 0)
				{
					RawDataGrid.SetDataBinding(FlexPivotPanel.DataSource, FlexPivotPanel.DataMember);
				}
			}
		}
		/// <summary>
		/// Same pattern as DataSource: the panel keeps the value and the raw grid is rebound
		/// outside initialization.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1FlexPivotPage.DataMember", "Gets or sets the specific list in a DataSource object to be analyzed.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string DataMember
		{
			get { return FlexPivotPanel.DataMember; }
			set
			{
				FlexPivotPanel.DataMember = value;

				if (_initializing <= 0)
				{
					RawDataGrid.SetDataBinding(FlexPivotPanel.DataSource, FlexPivotPanel.DataMember);
				}
			}
		}
		/// <summary>
		/// Kept for compatibility and hidden from the designer. It forwards to the panel's property
		/// of the same name.
		/// </summary>
		[C1Category("Grid")]
		[C1Description("C1FlexPivotPage.ShowTotalsRows", "Gets or sets the type of total rows to include in the output table.")]
		[DefaultValue(ShowTotals.Grand)]
		[Obsolete("Use ShowTotalsForRows instead.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.FlexPivot.ShowTotals ShowTotalsRows
		{
			get { return FlexPivotPanel.ShowTotalsRows; }
			set { FlexPivotPanel.ShowTotalsRows = value; }
		}
		[C1Category("Grid")]
		[C1Description("C1FlexPivotPage.ShowTotalsColumns", "Gets or sets the type of total columns to include in the output table.")]
		[DefaultValue(ShowTotals.Grand)]
		[Obsolete("Use ShowTotalsForColumns instead.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.FlexPivot.ShowTotals ShowTotalsColumns
		{
			get { return FlexPivotPanel.ShowTotalsColumns; }
			set { FlexPivotPanel.ShowTotalsColumns = value; }
		}
		[C1Category("Grid")]
		[C1Description("C1FlexPivotPage.ShowTotalsRows", "Gets or sets the type of total rows to include in the output table.")]
		[DefaultValue(ShowTotals.Grand)]
		public ShowTotals ShowTotalsForRows
		{
			get { return FlexPivotPanel.ShowTotalsForRows; }
			set { FlexPivotPanel.ShowTotalsForRows = value; }
		}
		[C1Category("Grid")]
		[C1Description("C1FlexPivotPage.ShowTotalsColumns", "Gets or sets the type of total columns to include in the output table.")]
		[DefaultValue(ShowTotals.Grand)]
		public ShowTotals ShowTotalsForColumns
		{
			get { return FlexPivotPanel.ShowTotalsForColumns; }
			set { FlexPivotPanel.ShowTotalsForColumns = value; }
		}
		/// <summary>
		/// These grid options live in the panel, and this page stores none of them.
		/// </summary>
		[C1Category("Grid")]
		[C1Description("C1FlexPivotPage.ShowZeros", "Whether to display zero values or leave the cells empty.")]
		[DefaultValue(true)]
		public bool ShowZeros
		{
			get { return FlexPivotPanel.ShowZeros; }
			set { FlexPivotPanel.ShowZeros = value; }
		}
		[C1Category("Grid")]
		[C1Description("C1FlexPivotPage.TotalsBeforeData", "Whether to display row and column totals before regular data rows and columns.")]
		[DefaultValue(false)]
		public bool TotalsBeforeData
		{
			get { return FlexPivotPanel.TotalsBeforeData; }
			set { FlexPivotPanel.TotalsBeforeData = value; }
		}

		[C1Category("Behavior")]
		[C1Description("C1FlexPivotPage.ShowRawData", "Whether the page should include a tab showing the raw data.")]
		[DefaultValue(true)]
		public bool ShowRawData
		{
			get { return _showRawData; }
			// The Contains checks make repeated sets harmless: setting true twice adds the tab
			// page once, and setting false when the page is absent does nothing.
			set
			{
				_showRawData = value;
				if (value)
				{
					if (!_tab.TabPages.Contains(_pgRawData)) { _tab.TabPages.Add(_pgRawData); }
				}
				else
				{
					if (_tab.TabPages.Contains(_pgRawData)) { _tab.TabPages.Remove(_pgRawData); }
				}
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1FlexPivotPage.RawGridLimit", "Maximum raw data rows to show when connected to C1 DataEngine.")]
		[DefaultValue(10000)]
		public int RawGridLimit
        {
			get { return FlexPivotPanel.RawViewLimit; }
			set 
            { 
				// Leaves the panel untouched when the limit is unchanged.
				if (RawGridLimit == value) { return; }
                FlexPivotPanel.RawViewLimit = value;
            }
        }

		[C1Category("Grid")]
		[C1Description("C1FlexPivotPage.ShowDetailOnRightClick", "Whether to show the detail records when the user right-clicks a cell.")]
		[DefaultValue(false)]
		public bool ShowDetailOnRightClick
		{
			get { return FlexPivotGrid.ShowDetailOnRightClick; }
			set { FlexPivotGrid.ShowDetailOnRightClick = value; }
		}

		[C1Category("Chart")]
		[C1Description("C1FlexPivotPage.ChartType", "Determines the type of chart to create.")]
		[DefaultValue(ChartType.Bar)]
		public ChartType ChartType
		{
			get { return FlexPivotChart.ChartType; }
			set { FlexPivotChart.ChartType = value; }
		}

		[C1Category("Chart")]
		[C1Description("C1FlexPivotPage.Palette", "Determines the color scheme for the chart.")]
		[DefaultValue(Palette.Standard)]
		public Palette Palette
		{
			get { return FlexPivotChart.Palette; }
			set { FlexPivotChart.Palette = value; }
		}

		[C1Category("Chart")]
		[C1Description("C1FlexPivotPage.ShowTitle", "Whether the chart should include a title.")]
		[DefaultValue(true)]
		public bool ShowTitle
		{
			get { return FlexPivotChart.ShowTitle; }
			set { FlexPivotChart.ShowTitle = value; }
		}
		[C1Category("Chart")]
		[C1Description("C1FlexPivotPage.ShowLegend", "Whether the chart should include a legend.")]
		[DefaultValue(ShowLegend.Automatic)]
		public ShowLegend ShowLegend
		{
			get { return FlexPivotChart.ShowLegend; }
			set { FlexPivotChart.ShowLegend = value; }
		}
		[C1Category("Chart")]
		[C1Description("C1FlexPivotPage.ShowGridLines", "Whether the chart should include gridlines along the X axis.")]
		[DefaultValue(true)]
		public bool ShowGridLines
		{
			get { return FlexPivotChart.ShowGridLines; }
			set { FlexPivotChart.ShowGridLines = value; }
		}

		[C1Category("Chart")]
		[C1Description("C1FlexPivotPage.Stacked", "Whether the chart series should be stacked or placed side-by-side.")]
		[DefaultValue(true)]
		public bool Stacked
		{
			get { return FlexPivotChart.Stacked; }
			set { FlexPivotChart.Stacked = value; }
		}

		[C1Category("Chart")]
		[C1Description("C1FlexPivotPage.ChartTotals", "Whether the chart should display only totals.")]
		[DefaultValue(false)]
		public bool ChartTotals
		{
			get { return FlexPivotChart.ChartTotals; }
			// Turning chart totals on also switches engine column totals from Nothing to Grand. A
			// setting of Subtotals or Grand is left alone, and turning chart totals off never
			// changes the engine.
			set
			{
				FlexPivotChart.ChartTotals = value;
				if (value && PivotEngine.ShowTotalsColumns == ShowTotals.Nothing)
				{
					PivotEngine.ShowTotalsColumns = ShowTotals.Grand;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1FlexPivotPrintDocument Document
        {
            get { return _doc; }
        }

		[C1Description("C1FlexPivotPage.ShortcutsEnabled", "Whether the page should handle shortcut keys (open/save/undo/redo).")]
		[DefaultValue(true)]
		public bool ShortcutsEnabled
		{
			get { return _shortcutsEnabled; }
			set { _shortcutsEnabled = value; }
		}

		[C1Description("C1FlexPivotPage.ShowUndoRedo", "Whether the toolbar should include undo/redo buttons.")]
		[DefaultValue(true)]
		public bool ShowUndoRedo
		{
			get { return _cmdUndo.Visible; }
			// Visibility is read from the undo item alone, and the setter applies the same value
			// to both undo and redo.
			set { if (value != ShowUndoRedo) { _cmdUndo.Visible = _cmdRedo.Visible = value; } }
		}

		#endregion

		#region ** events

		/// <summary>
		/// Occurs before the output table is updated.
		/// </summary>
		[C1Description("C1FlexPivotPage.Updating", "Occurs before the output table is updated")]
		public event EventHandler Updating;

		/// <summary>
        /// Raises the <see cref="Updating"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnUpdating(EventArgs e)
        {
			if(Updating != null)
				Updating(this, e);
        }

		/// <summary>
		/// Occurs after the output table has been updated.
		/// </summary>
		[C1Description("C1FlexPivotPage.Updated", "Occurs after the output table has been updated")]
		public event EventHandler Updated;


		/// <summary>
        /// Raises the <see cref="Updated"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnUpdated(EventArgs e)
        {
			if(Updated != null)
				Updated(this, e);
        }

		/// <summary>
		/// Occurs after the fields have been loaded.
		/// </summary>
		[C1Description("C1FlexPivotPage.LoadedFields", "Occurs after the fields have been loaded")]
		public event EventHandler LoadedFields;

		/// <summary>
        /// Raises the <see cref="LoadedFields"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnLoadedFields(EventArgs e)
        {
			if(LoadedFields != null)
				LoadedFields(this, e);
        }

		/// <summary>
		/// Occurs when the value of the ViewDefinition property changes.
		/// </summary>
		[C1Description("C1FlexPivotPage.ViewDefinitionChanged", "Occurs when the value of the ViewDefinition property changes.")]
		public event EventHandler ViewDefinitionChanged;

		/// <summary>
        /// Raises the <see cref="ViewDefinitionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnViewDefinitionChanged(EventArgs e)
        {
			// Each call serializes the engine, print document and chart through ViewDefinition and
			// compares the result with the last text, so calls that changed nothing raise no
			// event. An override that skips the base call also skips updating _lastViewDefinition.
			string viewDefinition = ViewDefinition;
			if (viewDefinition != _lastViewDefinition)
			{
				_lastViewDefinition = viewDefinition;
				if (ViewDefinitionChanged != null)
					ViewDefinitionChanged(this, e);
			}
        }


		/// <summary>
		/// Occurs when the data source changes.
		/// </summary>
		[C1Description("C1FlexPivotPage.DataSourceChanged", "Occurs when the data source changes.")]
		public event EventHandler DataSourceChanged;

		/// <summary>
        /// Raises the <see cref="DataSourceChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDataSourceChanged(EventArgs e)
        {
			if(DataSourceChanged != null)
				DataSourceChanged(this, e);
        }


		/// <summary>
		/// Occurs when a DataEngine table is connected.
		/// </summary>
		[C1Description("C1FlexPivotPage.DataEngineConnectionChanged", "Occurs when a DataEngine table is connected.")]
		public event EventHandler DataEngineConnectionChanged;

		/// <summary>
        /// Raises the <see cref="DataEngineConnectionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDataEngineConnectionChanged(EventArgs e)
        {
			if(DataEngineConnectionChanged != null)
				DataEngineConnectionChanged(this, e);
        }

		#endregion

		/// <summary>
		/// The toolbar height follows the font with a 26-pixel floor. A font height of 12 gives 26,
		/// and a font height of 20 gives 30.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			_toolbar.Height = Math.Max(26, Font.Height + 10);
			_statusStrip.Font = this.Font;
			
			base.OnFontChanged(e);
		}

		#region ** object model

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1FlexPivotPanel FlexPivotPanel
		{
			get { return _fpPanel; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use PivotEngine instead.")]
		public C1.FlexPivot.C1FlexPivotEngine FlexPivotEngine
		{
			get { return FlexPivotPanel.FlexPivotEngine; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.PivotEngine.C1PivotEngine PivotEngine
		{
			get { return FlexPivotPanel.PivotEngine; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DockingTab TabControl
		{
			get { return _tab; }
		}

        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1ToolBar ToolBar
        {
            get { return _toolbar; }
        }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CalviNix CommandOpen
		{
			get { return _cmdOpen; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CalviNix CommandSave
		{
			get { return _cmdSave; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CalviNixMenu MenuGrid
		{
			get { return _cmGrid; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CalviNixMenu MenuChart
		{
			get { return _cmChart; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CalviNixMenu MenuReport
		{
			get { return _cmReport; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStripStatusLabel LabelStatus
		{
			get { return _labelStatus; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolStripStatusLabel LabelSelection
		{
			get { return _labelSelection; }
		}

		[C1Category("Grid")]
		[DefaultValue(true)]
		[C1Description("C1FlexPivotPage.ShowSelectionStatus", "Gets or sets whether the control should show the sum of the selected cells in the status bar.")]
		public bool ShowSelectionStatus
		{
			get { return _showSelectionStatus; }
			set { _showSelectionStatus = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1FlexPivotGrid FlexPivotGrid
		{
			get { return _fpGrid; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FlexPivotChart FlexPivotChart
		{
			get { return _fpChart; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1FlexGrid RawDataGrid
		{
			get { return _rawDataGrid; }
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// Handlers are removed with new delegate instances. This works because delegate
			// equality compares target and method, so these match the ones added in the
			// constructor.
			if (FlexPivotPanel != null)
			{
				if (PivotEngine != null)
				{
					PivotEngine.Updating -= new EventHandler(_fp_Updating);
					PivotEngine.Updated -= new EventHandler(_fp_Updated);
					PivotEngine.LoadedFields -= new EventHandler(_fp_LoadedFields);
				}
				FlexPivotPanel.DataSourceChanged -= new EventHandler(FlexPivotPanel_DataSourceChanged);
				FlexPivotPanel.ViewDefinitionChanged -= new EventHandler(FlexPivotPanel_ViewDefinitionChanged);
				FlexPivotPanel.DataEngineConnectionChanged -= new EventHandler(FlexPivotPanel_DataEngineConnectionChanged);
			}

			if (FlexPivotGrid != null)
			{
				FlexPivotGrid.AfterSort -= new SortColEventHandler(FlexPivotGrid_AfterSort);
				FlexPivotGrid.AfterResizeColumn -= new RowColEventHandler(FlexPivotGrid_AfterResizeColumn);
			}

			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Only an exact Ctrl+O, S, Z or Y maps to an item, so Ctrl+Shift+Z matches nothing. A
		/// mapped item runs only if it is visible and enabled, which means Ctrl+Z does nothing
		/// while undo is disabled, as it is at start. The base result is still returned.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (ShortcutsEnabled)
			{
				CalviNix cmd = null;
				switch (keyData)
				{
					case Keys.O | Keys.Control: cmd = _cmdOpen; break;
					case Keys.S | Keys.Control: cmd = _cmdSave; break;
					case Keys.Z | Keys.Control: cmd = _cmdUndo; break;
					case Keys.Y | Keys.Control: cmd = _cmdRedo; break;
				}
				if (cmd != null && cmd.Visible && cmd.Enabled)
				{
					cmd.PerformClick();
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#region ** event handlers for commands
        /// <summary>
        /// ReadXml applies sections as it reads them. An exception partway through leaves the
        /// sections already read in place and only shows the message.
        /// </summary>
        void _cmdOpen_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = Strings.FileDialogFilter;
                dlg.DefaultExt = Strings.FileDialogDefaultExt;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						ReadXml(dlg.FileName);
					}
					catch (Exception x)
					{
						MessageBox.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}
		void _cmdSave_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = Strings.FileDialogFilter;
                dlg.DefaultExt = Strings.FileDialogDefaultExt;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						WriteXml(dlg.FileName);
					}
					catch (Exception x)
					{
						MessageBox.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}
		/// <summary>
		/// The lower-cased extension of the chosen name selects the format, and any unlisted
		/// extension is written as tab-separated text.
		/// </summary>
		void _cmdExport_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = Strings.ExportDialogFilter;
				dlg.DefaultExt = ".xlsx";
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						switch (Path.GetExtension(dlg.FileName).ToLower())
						{
							case ".xlsx":
								// .xlsx is saved with the OpenXml flag and .xls without it, both
								// together with fixed cells and merged ranges, so headers appear
								// in the file.
								FlexPivotGrid.SaveGrid(dlg.FileName, FileFormatEnum.Excel, FileFlags.IncludeFixedCells | FileFlags.SaveMergedRanges | FileFlags.OpenXml, Encoding.UTF8);
								break;
							case ".xls":
								FlexPivotGrid.SaveGrid(dlg.FileName, FileFormatEnum.Excel, FileFlags.IncludeFixedCells | FileFlags.SaveMergedRanges, Encoding.UTF8);
								break;
							case ".csv":
                                FlexPivotGrid.SaveGrid(dlg.FileName, FileFormatEnum.TextComma, FileFlags.IncludeFixedCells, Encoding.UTF8);
								break;
							case ".txt":
							default:
                                FlexPivotGrid.SaveGrid(dlg.FileName, FileFormatEnum.TextTab, FileFlags.IncludeFixedCells, Encoding.UTF8);
								break;
						}
					}
					catch (Exception x)
					{
						MessageBox.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}
		/// <summary>
		/// These commands only set the panel value. Their check marks are synced later by
		/// UpdateMenus when the grid menu pops up.
		/// </summary>
		private void _cmdRowGrandTotals_Click(object sender, ClickEventArgs e)
		{
			FlexPivotPanel.ShowTotalsForRows = ShowTotals.Grand;
		}
		private void _cmdRowSubtotals_Click(object sender, ClickEventArgs e)
		{
			FlexPivotPanel.ShowTotalsForRows = ShowTotals.Subtotals;
		}
		private void _cmdRowNoTotals_Click(object sender, ClickEventArgs e)
		{
			FlexPivotPanel.ShowTotalsForRows = ShowTotals.Nothing;
		}

		private void _cmdColGrandTotals_Click(object sender, ClickEventArgs e)
		{
			FlexPivotPanel.ShowTotalsForColumns = ShowTotals.Grand;
		}
		private void _cmdColSubtotals_Click(object sender, ClickEventArgs e)
		{
			FlexPivotPanel.ShowTotalsForColumns = ShowTotals.Subtotals;
		}
		private void _cmdColNoTotals_Click(object sender, ClickEventArgs e)
		{
			FlexPivotPanel.ShowTotalsForColumns = ShowTotals.Nothing;
		}
		private void _cmdShowZeros_Click(object sender, ClickEventArgs e)
		{
			// Toggles the panel setting. The check mark follows on the next menu popup.
			FlexPivotPanel.ShowZeros = !FlexPivotPanel.ShowZeros;
		}
		private void _cmdTotalsBeforeData_Click(object sender, ClickEventArgs e)
		{
			FlexPivotPanel.TotalsBeforeData = !FlexPivotPanel.TotalsBeforeData;
		}
		/// <summary>
		/// The chart toggles report the change through OnViewDefinitionChanged themselves, while
		/// the grid commands above make no such call.
		/// </summary>
		private void _cmdShowTitle_Click(object sender, ClickEventArgs e)
		{
			FlexPivotChart.ShowTitle = !FlexPivotChart.ShowTitle;
			OnViewDefinitionChanged(EventArgs.Empty);
		}
		private void _cmdShowGridLines_Click(object sender, ClickEventArgs e)
		{
			FlexPivotChart.ShowGridLines = !FlexPivotChart.ShowGridLines;
			OnViewDefinitionChanged(EventArgs.Empty);
		}

		private void _cmdStacked_Click(object sender, ClickEventArgs e)
		{
			FlexPivotChart.Stacked = !FlexPivotChart.Stacked;
			OnViewDefinitionChanged(EventArgs.Empty);
		}

		private void _cmdChartTotals_Click(object sender, ClickEventArgs e)
		{
			FlexPivotChart.ChartTotals = !FlexPivotChart.ChartTotals;
			OnViewDefinitionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// The chart type changes, and the change is reported, only when it differs from the
		/// current type. The check marks are re-synced either way, so only the clicked link stays
		/// checked (links are compared by reference).
		/// </summary>
		private void cmdChartType_Click(object sender, ClickEventArgs e)
		{
			if (FlexPivotChart.ChartType != (ChartType)e.CallerLink.Command.UserData)
			{
				FlexPivotChart.ChartType = (ChartType)e.CallerLink.Command.UserData;
				OnViewDefinitionChanged(EventArgs.Empty);
			}
			foreach (CalviNixLink cl in _cmChartType.CommandLinks)
			{
				cl.Command.Checked = cl == e.CallerLink;
			}
		}
		
		/// <summary>
		/// Same flow as the chart type menu, applied to the palette value stored in UserData.
		/// </summary>
		private void cmdPallete_Click(object sender, ClickEventArgs e)
		{
			if (FlexPivotChart.Palette != (Palette)e.CallerLink.Command.UserData)
			{
				FlexPivotChart.Palette = (Palette)e.CallerLink.Command.UserData;
				OnViewDefinitionChanged(EventArgs.Empty);
			}
			foreach (CalviNixLink cl in _cmChartPalette.CommandLinks)
			{
				cl.Command.Checked = cl == e.CallerLink;
			}
		}

		#endregion

		#region ** menus
		/// <summary>
		/// Syncs every check mark from the live settings just before a menu opens.
		/// </summary>
		private void _cmGrid_Popup(object sender, EventArgs e)
		{
			UpdateMenus();
		}
		private void _cmChart_Popup(object sender, EventArgs e)
		{
			UpdateMenus();
		}
		/// <summary>
		/// Clicking the Report button itself opens the preview, just like its Preview item.
		/// </summary>
		private void _cmReport_Click(object sender, ClickEventArgs e)
		{
			_cmdPreview_Click(sender, e);
		}
		private void _cmdPreview_Click(object sender, ClickEventArgs e)
		{
			// The preview gets the page's font and, when one is set, its theme. Document is
			// cleared after the dialog closes, before the using block disposes the dialog.
			using (var dlg = new C1FlexPivotPrintPreviewDialog(this.TopLevelControl))
			{
				dlg.Font = this.Font;
				dlg.Document = Document;
                if (_theme != null)
                {
                    dlg.ApplyTheme(_theme);
                }
				dlg.ShowDialog(this);
				dlg.Document = null;
			}
		}
		private void _cmdPrint_Click(object sender, C1.Win.Command.ClickEventArgs e)
		{
			using (var dlg = new PrintDialog())
			{
				// Printing uses the same Document the preview shows, with the printer settings
				// chosen in the dialog.
				dlg.Document = Document;
				if(dlg.ShowDialog(this) == DialogResult.OK)
				{
					dlg.Document.Print();
				}
			}
		}
		private void _cmdReportOptions_Click(object sender, C1.Win.Command.ClickEventArgs e)
		{
			// The view check runs only when the options dialog returns OK, so cancelled edits
			// raise nothing.
			if (Document.ShowOptions(_theme) == DialogResult.OK)
			{
				OnViewDefinitionChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region ** work methods
		/// <summary>
		/// Switching tabs changes whether a selection sum applies, since GetSelectionMessage adds
		/// one only on the grid tab.
		/// </summary>
		private void _tab_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.ShowSelectionStatus)
			{
				_labelSelection.Text = GetSelectionMessage();
			}
		}
		private void _fpGrid_SelChange(object sender, EventArgs e)
		{
			if (this.ShowSelectionStatus)
			{
				_labelSelection.Text = GetSelectionMessage();
			}
		}

		/// <summary>
		/// After the splitter is dragged, focus returns to the field panel.
		/// </summary>
		void _splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
		{
			_fpPanel.Focus();
		}

		/// <summary>
        /// Saves the <see cref="FlexPivotPage"/>'s state to a file in XML format.
        /// </summary>
        /// <param name="path">File path to save to.</param>
		public void WriteXml(string path)
		{
			// FileMode.Create overwrites an existing file, and the writer settings come from the
			// pivot engine.
			using (var st = new FileStream(path, FileMode.Create))
			using (var xw = XmlWriter.Create(st, C1PivotEngine.GetXmlWriterSettings()))
			{
				WriteXml(xw);
			}
		}

        /// <summary>
        /// Saves the <see cref="FlexPivotPage"/>'s state to a <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="xw"><see cref="XmlWriter"/> to save to.</param>
        public void WriteXml(XmlWriter xw)
        {
			// The sections are written as engine, print document, then chart, inside one root
			// element. ReadXml does not depend on this order.
			xw.WriteStartElement("C1FlexPivotPage");
			this.PivotEngine.WriteXml(xw);
			Document.WriteXml(xw);
			this.FlexPivotChart.WriteXml(xw);
			xw.WriteEndElement();
        }

        /// <summary>
        /// Loads the <see cref="FlexPivotPage"/>'s state from a file.
        /// </summary>
        /// <param name="path">File path.</param>
		public void ReadXml(string path)
		{
			// FileMode.Open throws when the file is missing. The open command reports that through
			// its message box.
			using (var st = new FileStream(path, FileMode.Open))
			{
				var xr = XmlReader.Create(st);
				ReadXml(xr);
			}
		}

        /// <summary>
        /// Loads a <see cref="FlexPivotPage"/>'s state from a <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="xr"><see cref="XmlReader"/> to read from.</param>
		public void ReadXml(XmlReader xr)
		{
			// Walks the nodes and hands each known element to the matching reader as a subtree.
			// The older engine element name is accepted alongside the current one, and unknown
			// elements are skipped. Without a closing root element, reading continues to EOF.
			while (!xr.EOF)
			{
				if (xr.NodeType == XmlNodeType.Element)
				{
					switch (xr.Name)
					{
						case "C1FlexPivotEngine": // for backward compatibility
						case "C1PivotEngine":
						this.PivotEngine.ReadXml(xr.ReadSubtree());
							break;
						case "C1FlexPivotPrintDocument":
							if (Document != null)
							{
								Document.ReadXml(xr.ReadSubtree());
							}
							break;
						case "C1FlexPivotChart":
							this.FlexPivotChart.ReadXml(xr.ReadSubtree());
							break;
					}
				}
				// Stopping at the root's closing tag leaves any content after it unread for the
				// caller.
				if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1FlexPivotPage")
					break;
				xr.Read();
			}
		}

		/// <summary>
        /// Gets or sets this FlexPivot view definition as an XML string.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ViewDefinition
		{
			// The writer must be disposed before ToString so that its buffered output reaches the
			// StringBuilder.
			get
			{
				StringBuilder sb = new StringBuilder();
                using (var xw = XmlWriter.Create(sb, C1PivotEngine.GetXmlWriterSettings()))
                {
                    WriteXml(xw);
                }
                return sb.ToString();
			}
			set
			{
				// A null value makes StringReader throw before anything is loaded. A valid value
				// is applied first, then checked against the last definition.
				XmlReader xr = XmlReader.Create(new StringReader(value));
				ReadXml(xr);
				OnViewDefinitionChanged(EventArgs.Empty);
			}
		}
		/// <summary>
		/// Builds the status text from a record count plus an optional selection sum. The count
		/// comes from IList.Count or, when connected, from the DataEngine view's size. A source
		/// that is not an IList, such as a DataTable, gives no count text while no DataEngine is
		/// connected. The result is empty when the engine has no data.
		/// </summary>
		string GetSelectionMessage()
        {
			var engine = this.PivotEngine;
			string message = string.Empty;
			if (engine != null)
			{
				if (engine.DataSource != null || engine.IsDataEngineConnected)
				{
					var list = engine.DataSource as System.Collections.IList;
					if (list != null)
					{
						message = string.Format(Strings.RecordCount, list.Count);
					}
                    else if(engine.IsDataEngineConnected)
                    {
                        message = string.Format(Strings.RecordCount, engine.DataEngineView.Size);
                    }
					// The sum is added only on the pivot grid tab, with at least one value field
					// and a selection of more than one cell.
					if (_tab.SelectedTab == _pgFlexPivotGrid && engine.ValueFields.Count > 0)
					{
						if (!FlexPivotGrid.Selection.IsSingleCell)
						{
							double sum = FlexPivotGrid.Aggregate(AggregateEnum.Sum);
							// A zero sum is left out, so a selection holding 5 and -5 shows the
							// count alone.
							if (sum != 0)
							{
								// The value field's format is used only for numeric field types.
								// Otherwise a null format gives the default double formatting, for
								// example 15 for cells holding 10 and 5.
								var format = C1.PivotEngine.Internal.Types.IsNumeric(engine.ValueField.Type) ? engine.ValueField.Format : null;
								message += string.Format(Strings.SelectionSum, sum.ToString(format));
							}
						}
					}
				}
			}
			return message;
        }
		/// <summary>
		/// Check marks are derived from the current settings rather than kept in step when a
		/// setting changes. The chart type and palette items compare the live chart value with each
		/// item's UserData.
		/// </summary>
		void UpdateMenus()
		{
			_cmdRowGrandTotals.Checked = (this.ShowTotalsForRows == ShowTotals.Grand);
			_cmdRowSubtotals.Checked = (this.ShowTotalsForRows == ShowTotals.Subtotals);
			_cmdRowNoTotals.Checked = (this.ShowTotalsForRows == ShowTotals.Nothing);
			_cmdColGrandTotals.Checked = (this.ShowTotalsForColumns == ShowTotals.Grand);
			_cmdColSubtotals.Checked = (this.ShowTotalsForColumns == ShowTotals.Subtotals);
			_cmdColNoTotals.Checked = (this.ShowTotalsForColumns == ShowTotals.Nothing);
			_cmdShowZeros.Checked = this.ShowZeros;
			_cmdTotalsBeforeData.Checked = this.TotalsBeforeData;

			_cmdShowTitle.Checked = this.ShowTitle;
			_cmdStacked.Checked = this.Stacked;
			_cmdShowGridLines.Checked = this.ShowGridLines;
			_cmdChartTotals.Checked = this.ChartTotals;

			foreach (CalviNixLink link in _cmChartType.CommandLinks)
			{
				link.Command.Checked = this.FlexPivotChart.ChartType == (ChartType)link.Command.UserData;
			}

			foreach (CalviNixLink link in _cmChartPalette.CommandLinks)
			{
				link.Command.Checked = this.FlexPivotChart.Palette == (Palette)link.Command.UserData;
			}
		}
		#endregion

		/// <summary>
		/// The theme is kept even if none of its values can be read. If the proxy cannot be built,
		/// the theme is treated as absent and _theme goes back to null, yet the child controls
		/// below still receive the original newTheme.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ThemeChanged(object newTheme)
		{
            _theme = newTheme;
			C1ThemeProxy themeObject = null;
			if (newTheme != null)
			{
				try
				{
					themeObject = new C1ThemeProxy(newTheme);
				}
				catch
				{
					themeObject = null;
                    _theme = null;
				}
			}
			// With no usable theme, the page, the status strip and both labels are reset to
			// default colors, image and font.
			if (themeObject == null)
			{
				ResetControlTheme(this);
				ResetControlTheme(_statusStrip);
				ResetControlTheme(_labelSelection);
				ResetControlTheme(_labelStatus);
			}
			else
			{
				// theme other properties where possible
				try { BackColor = themeObject.GetColor(c_BackColor, SystemColors.Control); }
				catch { }
				try { ForeColor = themeObject.GetColor(c_ForeColor, SystemColors.ControlText); }
				catch { }
				// Each property is applied in its own try block, so one missing or bad entry does
				// not stop the rest. A theme without a font resets the page font to its default.
				try
				{
					if (themeObject.HasValue(c_Font))
                    {
                        Font = themeObject.GetFont(c_Font);
                    }
                    else
                    {
                        ResetFont();
                    }
				}
				catch { }
				try { BackgroundImage = themeObject.GetImage(c_BackgroundImage, null); }
				catch { }
				try { BackgroundImageLayout = themeObject.GetEnum(c_BackgroundImageLayout, ImageLayout.Tile); }
				catch { }
				// additionally, theme the controls
				themeObject.ApplyThemeToObject(_statusStrip);
				themeObject.ApplyThemeToObject(_labelSelection);
				themeObject.ApplyThemeToObject(_labelStatus);
			}
			// The tab control, toolbar, panel, both grids and the chart are themed after the
			// page's own properties are set.
			_tab.ThemeChanged(newTheme);
			_toolbar.ThemeChanged(newTheme);
			_tab.ThemeChanged(newTheme);
			_fpPanel.ThemeChanged(newTheme);
			_fpGrid.ThemeChanged(newTheme);
			_fpChart.ThemeChanged(newTheme);
			_rawDataGrid.ThemeChanged(newTheme);
		}
		/// <summary>
		/// Control and ToolStripItem share no base class with these members, hence the two
		/// overloads. Each reset runs in its own try block so one failure does not skip the
		/// remaining resets.
		/// </summary>
		void ResetControlTheme(Control control)
		{
			try { control.ResetForeColor(); }
			catch { }
			try { control.BackgroundImage = null; }
			catch { }
			try { control.BackgroundImageLayout = ImageLayout.None; }
			catch { }
			try { control.ResetBackColor(); }
			catch { }
			try { control.ResetFont(); }
			catch { }
		}
		void ResetControlTheme(ToolStripItem item)
		{
			try { item.ResetForeColor(); }
			catch { }
			try { item.BackgroundImage = null; }
			catch { }
			try { item.BackgroundImageLayout = ImageLayout.None; }
			catch { }
			try { item.ResetBackColor(); }
			catch { }
			try { item.ResetFont(); }
			catch { }
		}

		#region ** designer

		private IContainer components;
		private StatusStrip _statusStrip;
		private C1DockingTab _tab;
		private C1DockingTabPage _pgFlexPivotGrid;
		private C1DockingTabPage _pgFlexPivotChart;
		/// <summary>
		/// Removed from and re-added to the tab control by ShowRawData, so it is not always among
		/// the tab pages.
		/// </summary>
		private C1DockingTabPage _pgRawData;
		private SplitContainer _splitContainer;
		private C1FlexPivotGrid _fpGrid;
		private FlexPivotChart _fpChart;
		private C1FlexGrid _rawDataGrid;
		/// <summary>
		/// Returned by FlexPivotPanel. The pivot grid and the chart both use it as their
		/// DataSource.
		/// </summary>
		private C1FlexPivotPanel _fpPanel;
		private ToolStripStatusLabel _labelSelection;
		private ToolStripStatusLabel _labelStatus;
		private C1ToolBar _toolbar;
		/// <summary>
		/// Holds the designer-created items plus the chart type and palette items that the
		/// constructor adds.
		/// </summary>
		private CalviNixHolder _commandHolder;
		private CalviNixLink _cmlOpen;
		private CalviNix _cmdOpen;
		private CalviNix _cmdSave;
		private CalviNix _cmdExport;
		private CalviNix _cmdUndo;
		private CalviNix _cmdRedo;
		private CalviNixMenu _cmGrid;
		private CalviNixLink _cmlSubotalRows;
		private CalviNixMenu _cmSubotalRows;
		private CalviNixLink _cmlRowGrandTotals;
		private CalviNixLink _cmlSubotalCols;
		private CalviNixMenu _cmSubotalCols;
		private CalviNixLink _cmlColGrandTotals;
		private CalviNixMenu _cmChart;
		private CalviNixLink _cmlChartType;
		private CalviNixMenu _cmReport;
		private CalviNixLink _cmlPreview;
		private CalviNix _cmdShowZeros;
		private CalviNix _cmdTotalsBeforeData;
		/// <summary>
		/// Empty after InitializeComponent. The constructor fills it with one link per ChartType.
		/// </summary>
		private CalviNixMenu _cmChartType;
		/// <summary>
		/// Filled in the constructor with one link per Palette except Custom.
		/// </summary>
		private CalviNixMenu _cmChartPalette;
		private CalviNix _cmdShowTitle;
		private CalviNix _cmdShowGridLines;
		private CalviNix _cmdStacked;
		private CalviNix _cmdChartTotals;
		private CalviNix _cmdPreview;
		private CalviNix _cmdPrint;
		private CalviNix _cmdReportOptions;
		private CalviNixLink _cmlSave;
		private CalviNixLink _cmlExport;
		private CalviNixLink _cmlUndo;
		private CalviNixLink _cmlRedo;
		private CalviNixLink cmlGrid;
		private CalviNixLink _cmlShowZeros;
		private CalviNixLink _cmlTotalsBeforeData;
		private CalviNixLink _cmlChart;
		private CalviNixLink _cmlReport;
		private CalviNixLink _cmlChartPalette;
		private CalviNixLink _cmlShowTitle;
		private CalviNixLink _cmlShowGridLines;
		private CalviNixLink _cmlStacked;
		private CalviNixLink _cmlChartTotals;
		private CalviNix _cmdRowGrandTotals;
		private CalviNixLink _cmlPrint;
		private CalviNixLink _cmlReportOptions;
		private CalviNix _cmdRowSubtotals;
		private CalviNix _cmdRowNoTotals;
		private CalviNix _cmdColGrandTotals;
		private CalviNix _cmdColSubtotals;
		private CalviNix _cmdColNoTotals;
		private CalviNixLink _cmlRowSubtotals;
		private CalviNixLink _cmlRowNoTotals;
		private CalviNixLink _cmlColSubtotals;
		private CalviNixLink _cmlColNoTotals;

		/// <summary>
		/// Creates and wires all child controls with layout and initialization suspended, applies
		/// the localized resources, and binds the pivot grid and the chart to the field panel. The
		/// toolbar's SortOrder values put open, save, export, undo, redo, grid, chart and report in
		/// that order.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FlexPivotPage));
			this._splitContainer = new SplitContainer();
			this._fpPanel = new C1FlexPivotPanel();
			this._tab = new C1DockingTab();
			this._pgFlexPivotGrid = new C1DockingTabPage();
			this._fpGrid = new C1FlexPivotGrid();
			this._pgFlexPivotChart = new C1DockingTabPage();
			this._fpChart = new FlexPivotChart();
			this._pgRawData = new C1DockingTabPage();
			this._rawDataGrid = new C1FlexGrid();
			this._statusStrip = new StatusStrip();
			this._labelStatus = new ToolStripStatusLabel();
			this._labelSelection = new ToolStripStatusLabel();
			this._toolbar = new C1ToolBar();
			this._commandHolder = new CalviNixHolder();
			this._cmdOpen = new CalviNix();
			this._cmdSave = new CalviNix();
			this._cmdExport = new CalviNix();
			this._cmdUndo = new CalviNix();
			this._cmdRedo = new CalviNix();
			this._cmGrid = new CalviNixMenu();
			this._cmlSubotalRows = new CalviNixLink();
			this._cmSubotalRows = new CalviNixMenu();
			this._cmlRowGrandTotals = new CalviNixLink();
			this._cmdRowGrandTotals = new CalviNix();
			this._cmlRowSubtotals = new CalviNixLink();
			this._cmdRowSubtotals = new CalviNix();
			this._cmlRowNoTotals = new CalviNixLink();
			this._cmdRowNoTotals = new CalviNix();
			this._cmlSubotalCols = new CalviNixLink();
			this._cmSubotalCols = new CalviNixMenu();
			this._cmlColGrandTotals = new CalviNixLink();
			this._cmdColGrandTotals = new CalviNix();
			this._cmlColSubtotals = new CalviNixLink();
			this._cmdColSubtotals = new CalviNix();
			this._cmlColNoTotals = new CalviNixLink();
			this._cmdColNoTotals = new CalviNix();
			this._cmlShowZeros = new CalviNixLink();
			this._cmdShowZeros = new CalviNix();
			this._cmlTotalsBeforeData = new CalviNixLink();
			this._cmdTotalsBeforeData = new CalviNix();
			this._cmChart = new CalviNixMenu();
			this._cmlChartType = new CalviNixLink();
			this._cmChartType = new CalviNixMenu();
			this._cmlChartPalette = new CalviNixLink();
			this._cmChartPalette = new CalviNixMenu();
			this._cmlShowTitle = new CalviNixLink();
			this._cmdShowTitle = new CalviNix();
			this._cmlShowGridLines = new CalviNixLink();
			this._cmdShowGridLines = new CalviNix();
			this._cmlStacked = new CalviNixLink();
			this._cmdStacked = new CalviNix();
			this._cmlChartTotals = new CalviNixLink();
			this._cmdChartTotals = new CalviNix();
			this._cmReport = new CalviNixMenu();
			this._cmlPreview = new CalviNixLink();
			this._cmdPreview = new CalviNix();
			this._cmlPrint = new CalviNixLink();
			this._cmdPrint = new CalviNix();
			this._cmlReportOptions = new CalviNixLink();
			this._cmdReportOptions = new CalviNix();
			this._cmlReport = new CalviNixLink();
			this._cmlOpen = new CalviNixLink();
			this._cmlSave = new CalviNixLink();
			this._cmlExport = new CalviNixLink();
			this._cmlUndo = new CalviNixLink();
			this._cmlRedo = new CalviNixLink();
			this.cmlGrid = new CalviNixLink();
			this._cmlChart = new CalviNixLink();
			((ISupportInitialize)this._splitContainer).BeginInit();
			this._splitContainer.Panel1.SuspendLayout();
			this._splitContainer.Panel2.SuspendLayout();
			this._splitContainer.SuspendLayout();
			((ISupportInitialize)this._fpPanel).BeginInit();
			((ISupportInitialize)this._tab).BeginInit();
			this._tab.SuspendLayout();
			this._pgFlexPivotGrid.SuspendLayout();
			((ISupportInitialize)this._fpGrid).BeginInit();
			this._pgFlexPivotChart.SuspendLayout();
			this._pgRawData.SuspendLayout();
			((ISupportInitialize)this._rawDataGrid).BeginInit();
			this._statusStrip.SuspendLayout();
			((ISupportInitialize)this._commandHolder).BeginInit();
			this.SuspendLayout();
			// 
			// _splitContainer
			// 
			resources.ApplyResources(this._splitContainer, "_splitContainer");
			this._splitContainer.FixedPanel = FixedPanel.Panel1;
			this._splitContainer.Name = "_splitContainer";
			this._splitContainer.Panel1.Controls.Add(this._fpPanel);
			resources.ApplyResources(this._splitContainer.Panel1, "_splitContainer.Panel1");
			this._splitContainer.Panel2.Controls.Add(this._tab);
			this._splitContainer.SplitterMoved += new SplitterEventHandler(this._splitContainer_SplitterMoved);
			// 
			// _fpPanel
			// 
			resources.ApplyResources(this._fpPanel, "_fpPanel");
			this._fpPanel.Name = "_fpPanel";
			// 
			// _tab
			// 
			this._tab.Controls.Add(this._pgFlexPivotGrid);
			this._tab.Controls.Add(this._pgFlexPivotChart);
			this._tab.Controls.Add(this._pgRawData);
			resources.ApplyResources(this._tab, "_tab");
			this._tab.Name = "_tab";
			this._tab.TabsShowFocusCues = false;
			this._tab.TabsSpacing = 0;
			this._tab.SelectedIndexChanged += new EventHandler(this._tab_SelectedIndexChanged);
			// 
			// _pgFlexPivotGrid
			// 
			this._pgFlexPivotGrid.Controls.Add(this._fpGrid);
			resources.ApplyResources(this._pgFlexPivotGrid, "_pgFlexPivotGrid");
			this._pgFlexPivotGrid.Name = "_pgFlexPivotGrid";
			// 
			// _fpGrid
			// 
			this._fpGrid.AllowMerging = AllowMergingEnum.Spill;
			this._fpGrid.AllowMergingFixed = AllowMergingEnum.Custom;
			this._fpGrid.BorderStyle = C1.Win.FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			resources.ApplyResources(this._fpGrid, "_fpGrid");
			this._fpGrid.DataSource = this._fpPanel;
			this._fpGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this._fpGrid.Name = "_fpGrid";
			this._fpGrid.Rows.Count = 1;
			this._fpGrid.StyleInfo = resources.GetString("_fpGrid.StyleInfo");
			this._fpGrid.SubtotalBackground = Color.Empty;
			this._fpGrid.SelChange += new EventHandler(this._fpGrid_SelChange);
			// 
			// _pgFlexPivotChart
			// 
			this._pgFlexPivotChart.Controls.Add(this._fpChart);
			resources.ApplyResources(this._pgFlexPivotChart, "_pgFlexPivotChart");
			this._pgFlexPivotChart.Name = "_pgFlexPivotChart";
			// 
			// _fpChart
			// 
			this._fpChart.DataSource = this._fpPanel;
			resources.ApplyResources(this._fpChart, "_fpChart");
			this._fpChart.Name = "_fpChart";
			// 
			// _pgRawData
			// 
			this._pgRawData.Controls.Add(this._rawDataGrid);
			resources.ApplyResources(this._pgRawData, "_pgRawData");
			this._pgRawData.Name = "_pgRawData";
			// 
			// _rawDataGrid
			// 
			this._rawDataGrid.AllowEditing = false;
			this._rawDataGrid.AutoClipboard = true;
			this._rawDataGrid.BorderStyle = C1.Win.FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this._rawDataGrid.ClipboardCopyMode = ClipboardCopyModeEnum.DataOnly;
			resources.ApplyResources(this._rawDataGrid, "_rawDataGrid");
			this._rawDataGrid.Name = "_rawDataGrid";
			// 
			// _statusStrip
			// 
			this._statusStrip.Items.AddRange(new ToolStripItem[] {
				this._labelStatus,
				this._labelSelection});
			resources.ApplyResources(this._statusStrip, "_statusStrip");
			this._statusStrip.Name = "_statusStrip";
			this._statusStrip.SizingGrip = false;
			// 
			// _labelStatus
			// 
			this._labelStatus.Name = "_labelStatus";
			resources.ApplyResources(this._labelStatus, "_labelStatus");
			this._labelStatus.Spring = true;
			// 
			// _labelSelection
			// 
			this._labelSelection.Name = "_labelSelection";
			resources.ApplyResources(this._labelSelection, "_labelSelection");
			// 
			// _toolbar
			// 
			resources.ApplyResources(this._toolbar, "_toolbar");
			this._toolbar.CommandHolder = this._commandHolder;
			this._toolbar.CommandLinks.AddRange(new CalviNixLink[] {
				this._cmlOpen,
				this._cmlSave,
				this._cmlExport,
				this._cmlUndo,
				this._cmlRedo,
				this.cmlGrid,
				this._cmlChart,
				this._cmlReport});
			this._toolbar.Movable = false;
			this._toolbar.Name = "_toolbar";
			// 
			// _commandHolder
			// 
			this._commandHolder.Commands.Add(this._cmdOpen);
			this._commandHolder.Commands.Add(this._cmdSave);
			this._commandHolder.Commands.Add(this._cmdExport);
			this._commandHolder.Commands.Add(this._cmdUndo);
			this._commandHolder.Commands.Add(this._cmdRedo);
			this._commandHolder.Commands.Add(this._cmGrid);
			this._commandHolder.Commands.Add(this._cmChart);
			this._commandHolder.Commands.Add(this._cmReport);
			this._commandHolder.Commands.Add(this._cmSubotalRows);
			this._commandHolder.Commands.Add(this._cmSubotalCols);
			this._commandHolder.Commands.Add(this._cmdShowZeros);
			this._commandHolder.Commands.Add(this._cmdTotalsBeforeData);
			this._commandHolder.Commands.Add(this._cmChartType);
			this._commandHolder.Commands.Add(this._cmChartPalette);
			this._commandHolder.Commands.Add(this._cmdShowTitle);
			this._commandHolder.Commands.Add(this._cmdShowGridLines);
			this._commandHolder.Commands.Add(this._cmdStacked);
			this._commandHolder.Commands.Add(this._cmdChartTotals);
			this._commandHolder.Commands.Add(this._cmdPreview);
			this._commandHolder.Commands.Add(this._cmdPrint);
			this._commandHolder.Commands.Add(this._cmdReportOptions);
			this._commandHolder.Commands.Add(this._cmdRowGrandTotals);
			this._commandHolder.Commands.Add(this._cmdRowSubtotals);
			this._commandHolder.Commands.Add(this._cmdRowNoTotals);
			this._commandHolder.Commands.Add(this._cmdColGrandTotals);
			this._commandHolder.Commands.Add(this._cmdColSubtotals);
			this._commandHolder.Commands.Add(this._cmdColNoTotals);
			this._commandHolder.Owner = this;
			// 
			// _cmdOpen
			// 
			this._cmdOpen.Image = (Image)resources.GetObject("_cmdOpen.Image");
			this._cmdOpen.Name = "_cmdOpen";
			resources.ApplyResources(this._cmdOpen, "_cmdOpen");
			this._cmdOpen.Click += new ClickEventHandler(this._cmdOpen_Click);
			// 
			// _cmdSave
			// 
			this._cmdSave.Image = (Image)resources.GetObject("_cmdSave.Image");
			this._cmdSave.Name = "_cmdSave";
			resources.ApplyResources(this._cmdSave, "_cmdSave");
			this._cmdSave.Click += new ClickEventHandler(this._cmdSave_Click);
			// 
			// _cmdExport
			// 
			this._cmdExport.Image = (Image)resources.GetObject("_cmdExport.Image");
			this._cmdExport.Name = "_cmdExport";
			resources.ApplyResources(this._cmdExport, "_cmdExport");
			this._cmdExport.Click += new ClickEventHandler(this._cmdExport_Click);
			// 
			// _cmdUndo
			// 
			this._cmdUndo.Enabled = false;
			this._cmdUndo.Image = (Image)resources.GetObject("_cmdUndo.Image");
			this._cmdUndo.Name = "_cmdUndo";
			resources.ApplyResources(this._cmdUndo, "_cmdUndo");
			// 
			// _cmdRedo
			// 
			this._cmdRedo.Enabled = false;
			this._cmdRedo.Image = (Image)resources.GetObject("_cmdRedo.Image");
			this._cmdRedo.Name = "_cmdRedo";
			resources.ApplyResources(this._cmdRedo, "_cmdRedo");
			// 
			// _cmGrid
			// 
			this._cmGrid.CommandLinks.AddRange(new CalviNixLink[] {
				this._cmlSubotalRows,
				this._cmlSubotalCols,
				this._cmlShowZeros,
				this._cmlTotalsBeforeData});
			this._cmGrid.HideNonRecentLinks = false;
			this._cmGrid.Image = (Image)resources.GetObject("_cmGrid.Image");
			this._cmGrid.Name = "_cmGrid";
			resources.ApplyResources(this._cmGrid, "_cmGrid");
			this._cmGrid.ShowToolTips = true;
			this._cmGrid.Popup += new EventHandler(this._cmGrid_Popup);
			// 
			// _cmlSubotalRows
			// 
			this._cmlSubotalRows.Command = this._cmSubotalRows;
			// 
			// _cmSubotalRows
			// 
			this._cmSubotalRows.CommandLinks.AddRange(new CalviNixLink[] {
				this._cmlRowGrandTotals,
				this._cmlRowSubtotals,
				this._cmlRowNoTotals});
			this._cmSubotalRows.HideNonRecentLinks = false;
			this._cmSubotalRows.Image = (Image)resources.GetObject("_cmSubotalRows.Image");
			this._cmSubotalRows.Name = "_cmSubotalRows";
			resources.ApplyResources(this._cmSubotalRows, "_cmSubotalRows");
			this._cmSubotalRows.ShowToolTips = true;
			// 
			// _cmlRowGrandTotals
			// 
			this._cmlRowGrandTotals.Command = this._cmdRowGrandTotals;
			// 
			// _cmdRowGrandTotals
			// 
			this._cmdRowGrandTotals.Checked = true;
			this._cmdRowGrandTotals.Name = "_cmdRowGrandTotals";
			resources.ApplyResources(this._cmdRowGrandTotals, "_cmdRowGrandTotals");
			this._cmdRowGrandTotals.Click += new ClickEventHandler(this._cmdRowGrandTotals_Click);
			// 
			// _cmlRowSubtotals
			// 
			this._cmlRowSubtotals.Command = this._cmdRowSubtotals;
			this._cmlRowSubtotals.SortOrder = 1;
			// 
			// _cmdRowSubtotals
			// 
			this._cmdRowSubtotals.Name = "_cmdRowSubtotals";
			resources.ApplyResources(this._cmdRowSubtotals, "_cmdRowSubtotals");
			this._cmdRowSubtotals.Click += new ClickEventHandler(this._cmdRowSubtotals_Click);
			// 
			// _cmlRowNoTotals
			// 
			this._cmlRowNoTotals.Command = this._cmdRowNoTotals;
			this._cmlRowNoTotals.SortOrder = 2;
			// 
			// _cmdRowNoTotals
			// 
			this._cmdRowNoTotals.Name = "_cmdRowNoTotals";
			resources.ApplyResources(this._cmdRowNoTotals, "_cmdRowNoTotals");
			this._cmdRowNoTotals.Click += new ClickEventHandler(this._cmdRowNoTotals_Click);
			// 
			// _cmlSubotalCols
			// 
			this._cmlSubotalCols.Command = this._cmSubotalCols;
			this._cmlSubotalCols.SortOrder = 1;
			// 
			// _cmSubotalCols
			// 
			this._cmSubotalCols.CommandLinks.AddRange(new CalviNixLink[] {
				this._cmlColGrandTotals,
				this._cmlColSubtotals,
				this._cmlColNoTotals});
			this._cmSubotalCols.HideNonRecentLinks = false;
			this._cmSubotalCols.Image = (Image)resources.GetObject("_cmSubotalCols.Image");
			this._cmSubotalCols.Name = "_cmSubotalCols";
			resources.ApplyResources(this._cmSubotalCols, "_cmSubotalCols");
			this._cmSubotalCols.ShowToolTips = true;
			// 
			// _cmlColGrandTotals
			// 
			this._cmlColGrandTotals.Command = this._cmdColGrandTotals;
			// 
			// _cmdColGrandTotals
			// 
			this._cmdColGrandTotals.Checked = true;
			this._cmdColGrandTotals.Name = "_cmdColGrandTotals";
			resources.ApplyResources(this._cmdColGrandTotals, "_cmdColGrandTotals");
			this._cmdColGrandTotals.Click += new ClickEventHandler(this._cmdColGrandTotals_Click);
			// 
			// _cmlColSubtotals
			// 
			this._cmlColSubtotals.Command = this._cmdColSubtotals;
			this._cmlColSubtotals.SortOrder = 1;
			// 
			// _cmdColSubtotals
			// 
			this._cmdColSubtotals.Name = "_cmdColSubtotals";
			resources.ApplyResources(this._cmdColSubtotals, "_cmdColSubtotals");
			this._cmdColSubtotals.Click += new ClickEventHandler(this._cmdColSubtotals_Click);
			// 
			// _cmlColNoTotals
			// 
			this._cmlColNoTotals.Command = this._cmdColNoTotals;
			this._cmlColNoTotals.SortOrder = 2;
			// 
			// _cmdColNoTotals
			// 
			this._cmdColNoTotals.Name = "_cmdColNoTotals";
			resources.ApplyResources(this._cmdColNoTotals, "_cmdColNoTotals");
			this._cmdColNoTotals.Click += new ClickEventHandler(this._cmdColNoTotals_Click);
			// 
			// _cmlShowZeros
			// 
			this._cmlShowZeros.Command = this._cmdShowZeros;
			this._cmlShowZeros.Delimiter = true;
			this._cmlShowZeros.SortOrder = 2;
			// 
			// _cmdShowZeros
			// 
			this._cmdShowZeros.Checked = true;
			this._cmdShowZeros.Name = "_cmdShowZeros";
			resources.ApplyResources(this._cmdShowZeros, "_cmdShowZeros");
			this._cmdShowZeros.Click += new ClickEventHandler(this._cmdShowZeros_Click);
			// 
			// _cmlTotalsBeforeData
			// 
			this._cmlTotalsBeforeData.Command = this._cmdTotalsBeforeData;
			this._cmlTotalsBeforeData.SortOrder = 3;
			// 
			// _cmdTotalsBeforeData
			// 
			this._cmdTotalsBeforeData.Checked = true;
			this._cmdTotalsBeforeData.Name = "_cmdTotalsBeforeData";
			resources.ApplyResources(this._cmdTotalsBeforeData, "_cmdTotalsBeforeData");
			this._cmdTotalsBeforeData.Click += new ClickEventHandler(this._cmdTotalsBeforeData_Click);
			// 
			// _cmChart
			// 
			this._cmChart.CommandLinks.AddRange(new CalviNixLink[] {
				this._cmlChartType,
				this._cmlChartPalette,
				this._cmlShowTitle,
				this._cmlShowGridLines,
				this._cmlStacked,
				this._cmlChartTotals});
			this._cmChart.HideNonRecentLinks = false;
			this._cmChart.Image = (Image)resources.GetObject("_cmChart.Image");
			this._cmChart.Name = "_cmChart";
			resources.ApplyResources(this._cmChart, "_cmChart");
			this._cmChart.ShowToolTips = true;
			this._cmChart.Popup += new EventHandler(this._cmChart_Popup);
			// 
			// _cmlChartType
			// 
			this._cmlChartType.Command = this._cmChartType;
			// 
			// _cmChartType
			// 
			this._cmChartType.HideNonRecentLinks = false;
			this._cmChartType.Name = "_cmChartType";
			resources.ApplyResources(this._cmChartType, "_cmChartType");
			this._cmChartType.ShowToolTips = true;
			// 
			// _cmlChartPalette
			// 
			this._cmlChartPalette.Command = this._cmChartPalette;
			this._cmlChartPalette.SortOrder = 1;
			// 
			// _cmChartPalette
			// 
			this._cmChartPalette.HideNonRecentLinks = false;
			this._cmChartPalette.Name = "_cmChartPalette";
			resources.ApplyResources(this._cmChartPalette, "_cmChartPalette");
			this._cmChartPalette.ShowToolTips = true;
			// 
			// _cmlShowTitle
			// 
			this._cmlShowTitle.Command = this._cmdShowTitle;
			this._cmlShowTitle.Delimiter = true;
			this._cmlShowTitle.SortOrder = 2;
			// 
			// _cmdShowTitle
			// 
			this._cmdShowTitle.Checked = true;
			this._cmdShowTitle.Name = "_cmdShowTitle";
			resources.ApplyResources(this._cmdShowTitle, "_cmdShowTitle");
			this._cmdShowTitle.Click += new ClickEventHandler(this._cmdShowTitle_Click);
			// 
			// _cmlShowGridLines
			// 
			this._cmlShowGridLines.Command = this._cmdShowGridLines;
			this._cmlShowGridLines.SortOrder = 3;
			// 
			// _cmdShowGridLines
			// 
			this._cmdShowGridLines.Checked = true;
			this._cmdShowGridLines.Name = "_cmdShowGridLines";
			resources.ApplyResources(this._cmdShowGridLines, "_cmdShowGridLines");
			this._cmdShowGridLines.Click += new ClickEventHandler(this._cmdShowGridLines_Click);
			// 
			// _cmlStacked
			// 
			this._cmlStacked.Command = this._cmdStacked;
			this._cmlStacked.SortOrder = 4;
			// 
			// _cmdStacked
			// 
			this._cmdStacked.Checked = true;
			this._cmdStacked.Name = "_cmdStacked";
			resources.ApplyResources(this._cmdStacked, "_cmdStacked");
			this._cmdStacked.Click += new ClickEventHandler(this._cmdStacked_Click);
			// 
			// _cmlChartTotals
			// 
			this._cmlChartTotals.Command = this._cmdChartTotals;
			this._cmlChartTotals.SortOrder = 5;
			// 
			// _cmdChartTotals
			// 
			this._cmdChartTotals.Name = "_cmdChartTotals";
			resources.ApplyResources(this._cmdChartTotals, "_cmdChartTotals");
			this._cmdChartTotals.Click += new ClickEventHandler(this._cmdChartTotals_Click);
			// 
			// _cmReport
			// 
			this._cmReport.CommandLinks.AddRange(new CalviNixLink[] {
				this._cmlPreview,
				this._cmlPrint,
				this._cmlReportOptions});
			this._cmReport.HideNonRecentLinks = false;
			this._cmReport.Image = (Image)resources.GetObject("_cmReport.Image");
			this._cmReport.Name = "_cmReport";
			resources.ApplyResources(this._cmReport, "_cmReport");
			this._cmReport.ShowToolTips = true;
			this._cmReport.Click += new ClickEventHandler(this._cmReport_Click);
			// 
			// _cmlPreview
			// 
			this._cmlPreview.Command = this._cmdPreview;
			// 
			// _cmdPreview
			// 
			this._cmdPreview.Image = (Image)resources.GetObject("_cmdPreview.Image");
			this._cmdPreview.Name = "_cmdPreview";
			resources.ApplyResources(this._cmdPreview, "_cmdPreview");
			this._cmdPreview.Click += new ClickEventHandler(this._cmdPreview_Click);
			// 
			// _cmlPrint
			// 
			this._cmlPrint.Command = this._cmdPrint;
			this._cmlPrint.SortOrder = 1;
			// 
			// _cmdPrint
			// 
			this._cmdPrint.Image = (Image)resources.GetObject("_cmdPrint.Image");
			this._cmdPrint.Name = "_cmdPrint";
			resources.ApplyResources(this._cmdPrint, "_cmdPrint");
			this._cmdPrint.Click += new ClickEventHandler(this._cmdPrint_Click);
			// 
			// _cmlReportOptions
			// 
			this._cmlReportOptions.Command = this._cmdReportOptions;
			this._cmlReportOptions.Delimiter = true;
			this._cmlReportOptions.SortOrder = 2;
			// 
			// _cmdReportOptions
			// 
			this._cmdReportOptions.Image = (Image)resources.GetObject("_cmdReportOptions.Image");
			this._cmdReportOptions.Name = "_cmdReportOptions";
			resources.ApplyResources(this._cmdReportOptions, "_cmdReportOptions");
			this._cmdReportOptions.Click += new ClickEventHandler(this._cmdReportOptions_Click);
			// 
			// toolbar links
			// 
			this._cmlOpen.Command = this._cmdOpen;
			this._cmlSave.Command = this._cmdSave;
			this._cmlSave.SortOrder = 1;
			this._cmlExport.Command = this._cmdExport;
			this._cmlExport.SortOrder = 2;
			this._cmlUndo.Command = this._cmdUndo;
			this._cmlUndo.Delimiter = true;
			this._cmlUndo.SortOrder = 3;
			this._cmlRedo.Command = this._cmdRedo;
			this._cmlRedo.SortOrder = 4;
			this.cmlGrid.ButtonLook = ButtonLookFlags.TextAndImage;
			this.cmlGrid.Command = this._cmGrid;
			this.cmlGrid.Delimiter = true;
			this.cmlGrid.SortOrder = 5;
			this._cmlChart.ButtonLook = ButtonLookFlags.TextAndImage;
			this._cmlChart.Command = this._cmChart;
			this._cmlChart.SortOrder = 6;
			this._cmlReport.ButtonLook = ButtonLookFlags.TextAndImage;
			this._cmlReport.Command = this._cmReport;
			this._cmlReport.SortOrder = 7;
			// 
			// FlexPivotPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this._splitContainer);
			this.Controls.Add(this._statusStrip);
			this.Controls.Add(this._toolbar);
			this.Name = "PivotPage";
			this._splitContainer.Panel1.ResumeLayout(false);
			this._splitContainer.Panel2.ResumeLayout(false);
			((ISupportInitialize)this._splitContainer).EndInit();
			this._splitContainer.ResumeLayout(false);
			((ISupportInitialize)this._fpPanel).EndInit();
			((ISupportInitialize)this._tab).EndInit();
			this._tab.ResumeLayout(false);
			this._pgFlexPivotGrid.ResumeLayout(false);
			((ISupportInitialize)this._fpGrid).EndInit();
			this._pgFlexPivotChart.ResumeLayout(false);
			this._pgRawData.ResumeLayout(false);
			((ISupportInitialize)this._rawDataGrid).EndInit();
			this._statusStrip.ResumeLayout(false);
			this._statusStrip.PerformLayout();
			((ISupportInitialize)this._commandHolder).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

    }
}
