/*
 * Implements construction, teardown, designer initialization and XML persistence for the Gantt
 * control. The constructor builds the project, schedule, columns, timescale, print and storage
 * objects, then hooks one shared set of mouse, key and paint handlers onto five child controls.
 * The `_initializing` flag is shared state: it is raised during construction, designer
 * initialization and disposal, and `UpdatingSuppressed` reads it. Saving writes a `ganttView`
 * element with scalar settings as attributes, then child elements for each sub-object, then the
 * serialized `Options`. Loading reads the same names back, between `BeginUpdate`/`EndUpdate` and a
 * suspended task model.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Drawing.Design;
using System.Xml;

using C1.Win.SuperTooltip;
using C1.Win.GanttView.Localization;
using C1.Win.GanttView.Printing;
using C1.Win.Themes.Shared;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Provides a graphical diagram of schedule that helps in project management tasks.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(RenvaLin), "RenvaLin.png")]
    [LicenseProvider(typeof(LicenseProvider))]
	[C1Description("RenvaLin", "Provides a graphical diagram of schedule that helps in project management tasks.")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[Designer("C1.Win.GanttView.Design.RenvaLinDesigner, C1.Win.GanttView.6.Design, Version=6.0.20223.584")]
	[ComVisible(true)]
	public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IServiceProvider, IC1ThemeControl
	{
		private int     _defaultRowHeight	= 19;
		private int     _gridWidth			= 300;
		private int     _version			= 1;

		/// <summary>
		/// Starts at -1 together with `_isZoomFactorDirty` set to true.
		/// </summary>
		private float	_zoomFactor			= -1;

		private Color   _marqueeColor		= Preset.DefaultMarqueeColor;
		private Color   _todayLineColor		= Preset.DefaultTodayColor;
		private Color   _startFinishLineColor = Preset.DefaultStartFinishColor;
		private Color   _nonworkingTimeColor= Preset.DefaultNWTColor;
		private Color   _toolbarBackColor	= Color.Empty;
		/// <summary>
		/// These colors start as `Color.Empty`; the constructor then calls the matching `Reset`
		/// methods for most of them.
		/// </summary>
		private Color   _fixedBackColor		= Color.Empty, _fixedCellBorderColor = Color.Empty, _fixedForeColor = Color.Empty, _cellBorderColor = Color.Empty,
						_highlightBackColor = Color.Empty, _highlightForeColor = Color.Empty,
						_emptyAreaBackColor	= Color.Empty, _splitterColor = Color.Empty, _gridForeColor = Color.Empty,
						_barTextForeColor	= Color.Empty;
		private Color	_groupBackColor		= Preset.DefaultGroupBackColor;
		private string	_lastToolTip		= string.Empty;

		private bool	_showNonworkingTime = true;
		private bool	_showStartFinish	= true;
		private bool	_showToday			= true;
		private bool	_showLinks			= true;
		private bool	_isZoomFactorDirty	= true;
		/// <summary>
		/// Starts at -1 before any row has been recorded as selected.
		/// </summary>
		private int		_lastSelectedIndex	= -1;
		private int		_barHeight			= 11;

		/// <summary>
		/// Looked up once for the type because the field is static readonly. `GetMethod` returns
		/// null if no non-public instance method with this name exists.
		/// </summary>
		private static readonly MethodInfo _ssForeColor = typeof(RenvaLin).GetMethod("ShouldSerializeForeColor", BindingFlags.NonPublic | BindingFlags.Instance);

		/// <summary>
		/// Creates a new instance of the RenvaLin class.
		/// </summary>
		public RenvaLin()
		{
			// `_options` is created before license validation and before anything else in the
			// constructor.
			_options = new Options(this);
			C1.Util.Licensing.ProviderInfo.Validate(typeof(RenvaLin), this);

			// Stays true until after the color resets below, so `UpdatingSuppressed` is true while
			// those properties are set.
			_initializing = true;
			_ambVisualStyle = new AmbientProperty<VisualStyle>(this, "VisualStyle", VisualStyle.Custom);
			// With `Opaque` set, WinForms does not paint the background, so the control's own
			// painting must cover its whole area.
			SetStyle(ControlStyles.Opaque, true);
			InitializeComponent();
			// Must follow `InitializeComponent`, because it assigns `Text` to the tool strip and
			// menu items created there.
			Localize();

			_project = new Project(this);
			_schedule = new Schedule(this);

			_columns = new ColumnCollection(this);
			// Any change to the column list rebuilds the grid without adjusting the chart's scroll
			// position.
			_columns.ListChanged += (s, e) =>
			{
				IgnoreChartScrollingAdjust();
				RebindGrid(false);
			};

			_timescale = new Timescale(this);
			_progressLine = new ProgressLine(this);

			_printInfo = new PrintInfo(this);
			_printInfo.BeforePrint += (s, e) => { OnBeforePrint(e); };
			_printInfo.BeforePrintPreview += (s, e) => { OnBeforePrintPreview(e); };
			// Read once here, so the button reflects `IsPrintingEnabled` as it stood at
			// construction.
			tsbPrint.Enabled = _printInfo.IsPrintingEnabled;

			_grid.AttachGanttView(this);
			// Uses the `_gridWidth` field default of 300, the same value `SaveInner` and
			// `LoadInner` treat as the default.
			_grid.Width = _gridWidth;

			_chart.AttachGanttView(this);

			// Show chart in initial load of DesignTime
			_chartVisible = true;

			// Register events
			foreach (Control ctrl in new Control[]{ _toolStrip, _borderLabel, _grid, _splitter, _chart })
			{
				// Every listed child routes its input and paint events to the same handlers, so
				// each handler receives events from the toolbar, border label, grid, splitter and
				// chart alike.
				ctrl.MouseMove		+= new MouseEventHandler(element_MouseMove);
				ctrl.MouseDown		+= new MouseEventHandler(element_MouseDown);
				ctrl.MouseUp		+= new MouseEventHandler(element_MouseUp);
				ctrl.MouseClick		+= new MouseEventHandler(element_MouseClick);
				ctrl.MouseDoubleClick += new MouseEventHandler(element_MouseDoubleClick);
				ctrl.MouseWheel		+= new MouseEventHandler(element_MouseWheel);
				ctrl.MouseHover		+= new EventHandler(element_MouseHover);
				ctrl.KeyDown		+= new KeyEventHandler(element_KeyDown);
				ctrl.KeyUp			+= new KeyEventHandler(element_KeyUp);
				ctrl.KeyPress		+= new KeyPressEventHandler(element_KeyPress);
				ctrl.Paint			+= new PaintEventHandler(element_Paint);
			}

			// These resets run while `_initializing` is still true.
			ResetBackColor();
			ResetToolbarBackColor();
			ResetSplitterColor();
			ResetCellBorderColor();
			ResetFixedBackColor();
			ResetFixedForeColor();
			ResetFixedCellBorderColor();
			ResetHighlightBackColor();
			ResetHighlightForeColor();
			ResetEmptyAreaBackColor();

			RightToLeft = RightToLeft.No;

			_grid.Tree.Indent = 10;
			// Cleared before the undo/redo stacks and data storage exist, so those are created
			// with updates no longer suppressed.
			_initializing = false;

			_undoCommands = new CommandStack();
			_redoCommands = new CommandStack();

			_dataStorage = new C1.GanttView.RenvaLinStorage(this);
			// The control implements `ISite`, so the storage's site is the control itself.
			_dataStorage.Site = this;

			_superTooltip = new C1SuperTooltip();
			Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
			// The image is registered under the key "SplitTask" from a manifest resource embedded
			// in this assembly.
			_superTooltip.Images.Add("SplitTask", new Bitmap(asm.GetManifestResourceStream("C1.Win.GanttView.Resources.Misc.SplitTask.png")));
			// Tooltips appear at once and stay up for 60000 ms, that is 60 seconds.
			_superTooltip.InitialDelay = 0;
			_superTooltip.AutoPopDelay = 60000;
		}

		/// <summary>
		/// Disposes of the resources (other than memory) used by the <see cref="RenvaLin"/>.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources;
		/// false to release only unmanaged resource.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Raised first so that changes caused by the disposals below are treated as
				// initialization.
				_initializing = true;
				_progressLine.Dispose();
				_project.Dispose();
				// Both command stacks are emptied and their commands disposed.
				_undoCommands.ClearAndDispose();
				_redoCommands.ClearAndDispose();

				if (components != null)
					components.Dispose();

			}
			// Called in every case, so the base control releases its resources whether or not
			// `disposing` is true.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Copies the localized captions from `Strings.GanttView` onto the tool strip buttons,
		/// drop-downs and context and grid menu items.
		/// </summary>
		private void Localize()
		{
			// ToolStrip
			tsbLoadFromXml.Text				= Strings.GanttView.LoadFromXml;
			tsbSaveAsXml.Text				= Strings.GanttView.SaveAsXml;
			tsbUndo.Text					= Strings.GanttView.Undo;
			tsbRedo.Text					= Strings.GanttView.Redo;
			tsbGridColumns.Text				= Strings.GanttView.GridColumns;
			tsbMoveTaskUp.Text				= Strings.GanttView.MoveTaskUp;
			tsbMoveTaskDown.Text			= Strings.GanttView.MoveTaskDown;
			tsbTaskInfo.Text				= Strings.GanttView.TaskInformation;
			tsbFieldStyles.Text				= Strings.GanttView.FieldStyles;
			tsbAddTask.Text					= Strings.GanttView.AddTask;
			tsbAddSummaryTask.Text			= Strings.GanttView.AddSummaryTask;
			tsbAddBlankRow.Text				= Strings.GanttView.AddBlankRow;
			tsbDeleteTask.Text				= Strings.GanttView.DeleteTask;
			tsbIndentTask.Text				= Strings.GanttView.IndentTask;
			tsbResources.Text				= Strings.GanttView.ProjectResources;
			tsbProjectInfo.Text				= Strings.GanttView.ProjectInformation;
			tsbWorkingTime.Text				= Strings.GanttView.ChangeWorkingTime;
			tsbTimescale.Text				= Strings.GanttView.Timescale;
			tsbBarStyles.Text				= Strings.GanttView.BarStyles;
			tsbProgressLine.Text			= Strings.GanttView.ProgressLine;

			tsbOutdentTask.Text				= Strings.GanttView.OutdentTask;			
			tsbScrollToTask.Text			= Strings.GanttView.ScrollToTask;			
			tsbShowProjectSummary.Text		= Strings.GanttView.ShowProjectSummary;
			
			cmTimescale.Text				= Strings.GanttView.Timescale;
			cmZoom.Text						= Strings.GanttView.ZoomDialog;
			tsmZoomDialog.Text				= Strings.GanttView.ZoomDialog;
			ddbZoom.Text					= Strings.GanttView.Zoom;
			tsmZoomIn.Text					= Strings.GanttView.ZoomIn;
			tsmZoomOut.Text					= Strings.GanttView.ZoomOut;
			tsbZoomSelectedTask.Text		= Strings.GanttView.ZoomSelectedTask;
			tsbZoomEntireProject.Text		= Strings.GanttView.ZoomEntireProject;

			tsbPrint.Text					= Strings.GanttView.Print;

			tsdFilter.Text					= Strings.GanttView.Filter;
			tsdGroupBy.Text					= Strings.GanttView.GroupBy;
			tsdSort.Text					= Strings.GanttView.Sort;

			// Group, Filter & Sort
			tsmTaskMode.Text				= Strings.GanttView.GroupBy_TaskMode;
			tsmTaskComplete.Text			= Strings.GanttView.GroupBy_TaskCompleteVsTaskIncomplete;
			tsmDuration.Text				= Strings.GanttView.GroupBy_Duration;
			tsmMilestones.Text				= Strings.GanttView.GroupBy_Milestones;
			tsmResource.Text				= Strings.GanttView.GroupBy_Resource;
			tsmStatus.Text					= Strings.GanttView.GroupBy_Status;
			tsmConstraintType.Text			= Strings.GanttView.GroupBy_ConstraintType;
			tsmClearGroup.Text				= Strings.GanttView.GroupBy_ClearGroup;
			tsmNewGroupBy.Text				= Strings.GanttView.GroupBy_NewGroupBy;
			tsmMaintainHierarchy.Text				= Strings.GanttView.GroupBy_MaintainHierarchy;

			tsmNoFilter.Text				= Strings.GanttView.NoFilter;
			tsmCompletedTasksFilter.Text	= Strings.GanttView.CompletedTasks;
			tsmDateRangeFilter.Text			= Strings.GanttView.DateRange;
			tsmIncompleteTasksFilter.Text	= Strings.GanttView.IncompleteTasks;
			tsmLateTasksFilter.Text			= Strings.GanttView.LateTasks;
			tsmMilestonesFilter.Text		= Strings.GanttView.Milestones;
			tsmSummaryTasksFilter.Text		= Strings.GanttView.SummaryTasks;
			tsmDurationOnlyTasksFilter.Text	= Strings.GanttView.TasksWithDurationOnly;
			tsmUsingResourceFilter.Text		= Strings.GanttView.UsingResource;
			tsmAdvancedFilter.Text			= Strings.GanttView.AdvancedFilter;
			tsmMoreFilters.Text				= Strings.GanttView.MoreFilters;
			tsmShowRelatedSummaryRows.Text	= Strings.GanttView.ShowRelatedSummaryRows;

			tsmSortByName.Text				= Strings.GanttView.SortByName;
			tsmSortByStartDate.Text			= Strings.GanttView.SortByStartDate;
			tsmSortByFinishDate.Text		= Strings.GanttView.SortByFinishDate;
			tsmSortByDuration.Text			= Strings.GanttView.SortByDuration;
			tsmRemoveSort.Text				= Strings.GanttView.RemoveSort;
			tsmSortBy.Text					= Strings.GanttView.SortBy;

			// Context Menu
			cmTaskInfo.Text					= Strings.GanttView.TaskInformation;
			cmWorkingTime.Text				= Strings.GanttView.ChangeWorkingTime;
			cmBarStyles.Text				= Strings.GanttView.BarStyles;
			cmProgressLine.Text				= Strings.GanttView.ProgressLine;
			
			// Grid Menu
			gmGridColumns.Text				= Strings.GanttView.Columns;
			gmTaskInfo.Text					= Strings.GanttView.TaskInformation;
			gmFieldStyles.Text				= Strings.GanttView.FieldStyles;
			gmAddBlankRow.Text				= Strings.GanttView.AddBlankRow;
			gmAddTask.Text					= Strings.GanttView.AddTask;
			gmAddSummaryTask.Text			= Strings.GanttView.AddSummaryTask;
			gmDeleteTask.Text				= Strings.GanttView.DeleteTask;
			gmScrollToTask.Text				= Strings.GanttView.ScrollToTask;
			gmMoveUp.Text					= Strings.GanttView.MoveUp;
			gmMoveDown.Text					= Strings.GanttView.MoveDown;

			cmSplitTask.Text				= Strings.GanttView.SplitTask;
		
			// Split task related localizations
			tsbSplitTask.Text				= Strings.GanttView.SplitTask;
			tsbInactive.Text				= Strings.GanttView.Inactive;
			
			cmLinkInfo.Text				= Strings.GanttView.LinkInformation;
			
			cmLayout.Text				= Strings.GanttView.LayoutFormCaption;
		}

		#region ** overrides

		/// <summary>
		/// Pairs with `EndInit`: the child grid and chart enter init mode, `_initializing` is
		/// raised, and zoom-factor change notification is suspended until `EndInit` resumes it.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_grid.BeginInit();
			_chart.BeginInit();

			_initializing = true;
			SuspendZoomFactorChanged();
		}

		void ISupportInitialize.EndInit()
		{
			// force using caption of field as column captions
			foreach (BaseColumn column in _columns)
			{
				// Columns with an empty caption get one. A `TaskPropertyColumn` initializes
				// itself; any other column is cast to `CustomFieldColumn`, and its `Name` becomes
				// the caption.
				if (string.IsNullOrEmpty(column.Caption))
				{
					if (column is TaskPropertyColumn)
						(column as TaskPropertyColumn).InitColumn();
					else
						column.Caption = (column as CustomFieldColumn).Name;
				}
			}

			// Resumed while `_initializing` is still true.
			ResumeZoomFactorChanged();

			// The flag is cleared before culture setup, row-height update and rescheduling, so
			// these steps run with updates no longer suppressed by initialization.
			_initializing = false;
            _schedule.SetupCultureInfo();

            UpdateDefaultRowHeight();
			_project.RescheduleTasks();

			RefreshTaskModel();

			// The children leave init mode only after the task model is refreshed.
			_grid.EndInit();
			_chart.EndInit();

			// Rebinding is enabled here, and the grid is then rebound once with `true`.
			_allowRebinding = true;
			RebindGrid(true);
		}

		#endregion

		#region ** Xml IO

		/// <summary>
		/// Saves the data to xml file.
		/// </summary>
		/// <param name="fileName">path</param>
		public void SaveXml(string fileName)
		{
			SaveXml(fileName, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Saves the data to xml file using the given encoding.
		/// </summary>
		/// <param name="fileName">path</param>
		/// <param name="encoding">The text encoding.</param>
		public void SaveXml(string fileName, System.Text.Encoding encoding)
		{
			// Kept outside the `try` so the `finally` can close a writer that was created even if
			// saving throws; it stays null if `Create` itself fails.
			XmlWriter writer = null;
			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = encoding;
				settings.Indent = true;

				writer = XmlWriter.Create(fileName, settings);
				SaveXml(writer);
				// Flushed before `Close` in the `finally`.
				writer.Flush();
			}
			finally
			{
				if (writer != null)
					writer.Close();
			}
		}

		/// <summary>
		/// Saves the data to stream.
		/// </summary>
		/// <param name="stream">The target stream.</param>
		public void SaveXml(Stream stream)
		{
			SaveXml(stream, System.Text.Encoding.UTF8);
		}

		/// <summary>
		/// Saves the data to stream using the given encoding.
		/// </summary>
		/// <param name="stream">The target stream.</param>
		/// <param name="encoding">The text encoding.</param>
		public void SaveXml(Stream stream, System.Text.Encoding encoding)
		{
			// The writer is built with default `CloseOutput` (false), so closing it in the
			// `finally` leaves the caller's stream open.
			XmlWriter writer = null;
			try
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = encoding;
				settings.Indent = true;

				writer = XmlWriter.Create(stream, settings);
				SaveXml(writer);
				writer.Flush();
			}
			finally
			{
				if (writer != null)
					writer.Close();
			}
		}

		/// <summary>
		/// Saves the data to XML writer.
		/// </summary>
		/// <param name="writer">XmlWriter object</param>
		public void SaveXml(XmlWriter writer)
		{
			// Only the element is written, not an XML declaration, so a caller passing its own
			// writer controls the document start. `LoadXml(XmlDocument)` looks for this element
			// name.
			writer.WriteStartElement("ganttView");
			SaveInner(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Loads the data from xml file.
		/// </summary>
		/// <param name="fileName">The xml file's path.</param>
		public void LoadXml(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			// `XmlDocument.Load` throws on a missing file or malformed XML before any control
			// state changes.
			doc.Load(fileName);
			LoadXml(doc);
		}

		/// <summary>
		/// Loads the data from stream.
		/// </summary>
		/// <param name="stream">The xml stream.</param>
		public void LoadXml(Stream stream)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			LoadXml(doc);
		}

		/// <summary>
		/// Loads the data from an xml document.
		/// </summary>
		/// <param name="doc">The xml document.</param>
		public void LoadXml(XmlDocument doc)
		{
			// Selected relative to the document node, so only a root element named `ganttView` is
			// found. Without it an `XmlException` is thrown before any state changes.
			XmlNode node = doc.SelectSingleNode("ganttView");
			if(node == null)
				throw new XmlException(DesignStrings.GanttViewNotFound);

			// Updates and the task model are suspended for the whole load; the `finally` resumes
			// both and refreshes, even if `LoadInner` throws partway.
			BeginUpdate();
			_project.TaskModel.SuspendTaskModel();
			try
			{
				LoadInner(node);
				// Reached only when loading succeeds, so a failed load leaves the chart's
				// scrolling-adjust flag as it was.
				_chart.IgnoreScrollingAdjust = false;
			}
			finally
			{
				EndUpdate();
				_project.TaskModel.ResumeTaskModel();
				RefreshTaskModel();
				UpdateSortCheckMark();
			}
		}

		/// <summary>
		/// All scalar settings are written as attributes before any child element. `XmlWriter` only
		/// accepts attributes while the start tag is still open, so moving them below the
		/// sub-object saves would fail. The last argument of each `XmlUtil.Write` is the same
		/// default that `LoadInner` passes when reading.
		/// </summary>
		private void SaveInner(XmlWriter writer)
		{
			// version
			XmlUtil.Write(writer, "version", 1, 0);
			// GridWidth
			XmlUtil.Write(writer, "gridWidth", GridWidth, 300);

			// Show/Hide

			// Show Nonworking Time
			XmlUtil.Write(writer, "showNonworkingTime", ShowNonworkingTime, true);
			// Colors are written only when their `ShouldSerialize` method returns true, and fonts
			// only when their field is non-null.
			if (ShouldSerializeNonworkingTimeColor())
				writer.WriteAttributeString("nonworkingTimeColor", Util.FormatColor(NonworkingTimeColor));

			// Show Start-Finish Dates
			XmlUtil.Write(writer, "showStartFinish", ShowStartFinish, true);
			if (ShouldSerializeStartFinishLineColor())
				writer.WriteAttributeString("startFinishLineColor", Util.FormatColor(StartFinishLineColor));

			// Show Today
			XmlUtil.Write(writer, "showToday", ShowToday, true);

			// Show Links
			XmlUtil.Write(writer, "showLinks", ShowLinks, true);

			// Color
			// Today Color
			if (ShouldSerializeTodayLineColor())
				writer.WriteAttributeString("todayLineColor", Util.FormatColor(TodayLineColor));

			// Marquee Color
			if (ShouldSerializeMarqueeColor())
				writer.WriteAttributeString("marqueeColor", Util.FormatColor(MarqueeColor));			
			
			// Bar Text Color
			if (ShouldSerializeBarTextForeColor())
				writer.WriteAttributeString("barTextForeColor", Util.FormatColor(BarTextForeColor));			

			// Font:
			// Bar Text Font
			if (_barTextFont != null)
				writer.WriteAttributeString("barTextFont", Util.FormatFont(_barTextFont));			

			// GroupFont
			if (_groupFont != null)
				writer.WriteAttributeString("groupFont", Util.FormatFont(_groupFont));

			// SummaryFont
			if (_summaryFont != null)
				writer.WriteAttributeString("summaryFont", Util.FormatFont(_summaryFont));

			// GroupBackColor
			if (ShouldSerializeGroupBackColor())
				writer.WriteAttributeString("groupBackColor", Util.FormatColor(_groupBackColor));

			// BarHeight:
			if (ShouldSerializeBarHeight())
				XmlUtil.Write(writer, "barHeight", _barHeight, 11);
			// Written unconditionally, unlike `barHeight`, which depends on
			// `ShouldSerializeBarHeight`.
			XmlUtil.Write(writer, "adaptiveBarHeight", _adaptiveBarHeight, false);

			// Timescale
			Timescale.Save(writer, "timescale");
			ProgressLine.Save(writer, "progressLine");
			Schedule.Save(writer, "schedule");
			Project.Save(writer, "project");
			Columns.Save(writer, "columns");
			// gd
			GroupDefinition.Save(writer, "groupDefinition");
			// fd
			FilterDefinition.Save(writer, "filterDefinition");

			// options & design time properties are saved using the XMLSerializer:
			System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
			// Mapping the empty prefix to the empty namespace stops `XmlSerializer` from adding
			// xsi/xsd namespace declarations to the options element.
			ns.Add("", "");
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Options));
			serializer.Serialize(writer, Options, ns);
		}

		/// <summary>
		/// Reads the attributes and child elements written by `SaveInner`. A missing attribute
		/// falls back to the default given here, for example gridWidth 300 and barHeight 11.
		/// </summary>
		private void LoadInner(XmlNode node)
		{
			// version
			Version = XmlUtil.Read(node, "version", 1);
			GridWidth = XmlUtil.Read(node, "gridWidth", 300);

			// Show/Hide...
			ShowNonworkingTime = XmlUtil.Read(node, "showNonworkingTime", true);
			ShowStartFinish = XmlUtil.Read(node, "showStartFinish", true);
			ShowToday = XmlUtil.Read(node, "showToday", true);
			ShowLinks = XmlUtil.Read(node, "showLinks", true);
			
			// BarHeight:
			_barHeight = XmlUtil.Read(node, "barHeight", 11);
			_adaptiveBarHeight = XmlUtil.Read(node, "adaptiveBarHeight", false);

			// Color..., etc
			if (!ThemeApplied)
			{
				string str = XmlUtil.Read(node, "nonworkingTimeColor", string.Empty);
				// An absent attribute resets the color rather than keeping the current one, so
				// loading a file saved with default colors clears custom colors. For example, no
				// `todayLineColor` attribute leads to `ResetTodayLineColor()`.
				if (str.Length > 0) NonworkingTimeColor = Util.ParseColor(str);
				else ResetNonworkingTimeColor();

				str = XmlUtil.Read(node, "startFinishLineColor", string.Empty);
				if (str.Length > 0) StartFinishLineColor = Util.ParseColor(str);
				else ResetStartFinishLineColor();

				str = XmlUtil.Read(node, "todayLineColor", string.Empty);
				if (str.Length > 0) TodayLineColor = Util.ParseColor(str);
				else ResetTodayLineColor();

				str = XmlUtil.Read(node, "marqueeColor", string.Empty);
				if (str.Length > 0) MarqueeColor = Util.ParseColor(str);
				else ResetMarqueeColor();

				str = XmlUtil.Read(node, "barTextForeColor", string.Empty);
				if (str.Length > 0) BarTextForeColor = Util.ParseColor(str);
				else ResetBarTextForeColor();

				str = XmlUtil.Read(node, "barTextFont", string.Empty);
				// A missing font attribute sets the font to null, matching `SaveInner`, which
				// writes a font only when its field is non-null.
				if (str.Length > 0) BarTextFont = Util.ParseFont(str);
				else BarTextFont = null;
				
				// Font...
				str = XmlUtil.Read(node, "groupFont", string.Empty);
				if (str.Length > 0) GroupFont = Util.ParseFont(str);
				else GroupFont = null;

				str = XmlUtil.Read(node, "summaryFont", string.Empty);
				if (str.Length > 0) SummaryFont = Util.ParseFont(str);
				else SummaryFont = null;

				str = XmlUtil.Read(node, "groupBackColor", string.Empty);
				if (str.Length > 0) GroupBackColor = Util.ParseColor(str);
				else ResetGroupBackColor();
			}

			// sub-nodes
			Timescale.Load(XmlUtil.GetSubNode(node, "timescale"));
			ProgressLine.Load(XmlUtil.GetSubNode(node, "progressLine"));
			Schedule.Load(XmlUtil.GetSubNode(node, "schedule"));
			GroupDefinition.Load(XmlUtil.GetSubNode(node, "groupDefinition"));
			FilterDefinition.Load(XmlUtil.GetSubNode(node, "filterDefinition"));
			Project.Load(XmlUtil.GetSubNode(node, "project"));
			Columns.Load(XmlUtil.GetSubNode(node, "columns"));

			// deserialize options & design time properties
			XmlNode optionsNode = XmlUtil.GetSubNode(node, "options");
			// `GetSubNode` returns the `EmptyNode` sentinel when the element is missing. In that
			// case the existing `_options` is kept.
			if (optionsNode != XmlUtil.EmptyNode)
			{
				System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(Options));
				// The options element is re-parsed from its `OuterXml` text, and the result
				// replaces `_options` with a new object. The `as` cast yields null if the result
				// is not an `Options`.
				_options = serializer.Deserialize(new StringReader(optionsNode.OuterXml)) as Options;
			}
		}
		#endregion

		internal bool Initializing
		{
			get { return _initializing; }
		}
			
		internal bool UpdatingSuppressed
		{
			// True during construction, designer initialization, disposal, or while `_updating` is
			// non-zero.
			get { return _initializing || _updating != 0; }
		}

		internal int Version
		{
			get{ return _version; }
			set{ _version = value; }
		}

		internal bool IsDesignMode
		{
			get { return DesignMode; }
		}

		internal bool Grouping
		{
			get { return _grouping; }
			set 
			{				
				// The field is assigned only when the value changes; no notification is raised
				// either way.
				if (_grouping != value)
				{
					_grouping = value;
				}
			}
		}

		/// <summary>
		/// The RenvaLinStorage object. 
		/// </summary>
		[C1Category("Data")]
		[C1Description("RenvaLin.DataStorage", "The RenvaLinStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1.GanttView.RenvaLinStorage DataStorage
		{
			get { return _dataStorage; }
		}

		/// <summary>
		/// The object which encapsulates all project information, including access to tasks, resources and working costs.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Project Project
		{
			get { return _project; }
		}

		/// <summary>
		/// The object which encapsulates all schedule information.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public Schedule Schedule
		{
			get { return _schedule; }
		}
	}
}
