/*
 * Declares the private state that the RenvaLin partial control class keeps across its parts. This
 * state includes the toolbar buttons, drop-down and context-menu items, and the grid, splitter,
 * chart and border-label child controls. It also holds the project, schedule, timescale and font
 * objects, plus flags and counters for modes such as editing, grouping, sorting and read-only. The
 * fields carry no logic here: reference fields start as null and value fields at their defaults,
 * except the chart-visibility flag, which starts true.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Text;
using System.Resources;
using System.Drawing.Drawing2D;
using System.Xml.XPath;

using C1.Win.FlexGrid;
using C1.Win.SuperTooltip;
using C1.Win.GanttView.Printing;
using C1.Win.GanttView.Localization;
using C1.Win.Themes.Shared;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Represents the base implementation for the RenvaLin 
	/// control, which provides a graphical diagram of a schedule 
	/// that helps in project management tasks.
	/// </summary>
	// The class attributes stand once, in RenvaLin.ConstructionAndXml.cs (with the constructor).
	public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IServiceProvider, IC1ThemeControl
	{
		#region Fields

		/// <summary>
		/// The doubled backslash is a C# escape, so the string holds the control name followed by a
		/// single backslash, and any text appended to it comes after that separator.
		/// </summary>
		private const string sRoot = "RenvaLin\\";

		private IContainer components;

		/// <summary>
		/// Each toolbar button and separator is kept as its own field, so one button can be
		/// enabled, hidden or handled without looking it up in the ToolStrip's item collection.
		/// </summary>
		private ToolStrip _toolStrip;
		private ToolStripButton tsbGridColumns;
		private GridView _grid;
		private Splitter _splitter;
		private ChartView _chart;
		private Label _borderLabel;
		private ToolStripButton tsbBarStyles;
		private ToolStripButton tsbTaskInfo;
		private ToolStripButton tsbResources;
		private ToolStripButton tsbTimescale;
		private ToolStripButton tsbWorkingTime;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton tsbProjectInfo;
		private ToolStripButton tsbLoadFromXml;
		private ToolStripButton tsbSaveAsXml;
		private ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton tsbAddTask;
		private System.Windows.Forms.ToolStripButton tsbDeleteTask;
		/// <summary>
		/// The grid and the chart have separate context menus, and each one's items are declared as
		/// their own fields after it.
		/// </summary>
		private ContextMenuStrip gridContextMenu;
		private ToolStripMenuItem gmTaskInfo;
		private ContextMenuStrip chartContextMenu;
		private ToolStripMenuItem cmTaskInfo;
		private ToolStripMenuItem cmLinkInfo;
		private ToolStripMenuItem cmBarStyles;
		private ToolStripMenuItem gmGridColumns;
		private ToolStripMenuItem gmAddTask;
		/// <summary>
		/// This item alone among the menu items is internal rather than private, so other types in
		/// the same assembly can reach it directly.
		/// </summary>
		internal ToolStripMenuItem gmDeleteTask;
		private ToolStripMenuItem cmTimescale;
		private ToolStripMenuItem cmWorkingTime;
		private ToolStripSeparator gmSep2;
		private System.Windows.Forms.ToolStripButton tsbMoveTaskUp;
		private System.Windows.Forms.ToolStripButton tsbMoveTaskDown;
		private System.Windows.Forms.ToolStripMenuItem gmMoveUp;
		private System.Windows.Forms.ToolStripMenuItem gmMoveDown;
		private ToolTip chartToolTip;
		private ToolStripButton tsbAddBlankRow;
		private ToolStripMenuItem gmAddBlankRow;
		private ToolStripButton tsbScrollToTask;
		private ToolStripMenuItem gmScrollToTask;
		private ToolStripSeparator gmSep1;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripSeparator toolStripSeparator7;
		private ToolStripSeparator toolStripSeparator8;
		private ToolStripSeparator toolStripSeparator6;
		private ToolStripButton tsbProgressLine;
		private ToolStripMenuItem cmProgressLine;
		private ToolStripSeparator chartSep1;
		/// <summary>
		/// A drop-down button whose zoom-out, zoom-in and zoom-dialog items follow it as separate
		/// fields.
		/// </summary>
		private ToolStripDropDownButton ddbZoom;
		private ToolStripMenuItem tsmZoomOut;
		private ToolStripMenuItem tsmZoomIn;
		private ToolStripSeparator toolStripSeparator9;
		private ToolStripMenuItem tsmZoomDialog;
		private ToolStripMenuItem cmZoom;
		private ToolStripSeparator toolStripSeparator10;
		private ToolStripButton tsbZoomSelectedTask;
		private ToolStripButton tsbZoomEntireProject;
		private ToolStripSeparator toolStripSeparator11;
		private ToolStripButton tsbPrint;
		private ToolStripButton tsbAddSummaryTask;
		private ToolStripButton tsbIndentTask;
		private ToolStripButton tsbOutdentTask;
		private ToolStripButton tsbShowProjectSummary;
		private ToolStripDropDownButton tsdGroupBy;
		private ToolStripMenuItem tsmTaskMode;
		private ToolStripMenuItem tsmDuration;
		private ToolStripMenuItem tsmMilestones;
		private ToolStripMenuItem tsmResource;
		private ToolStripMenuItem tsmStatus;
		private ToolStripMenuItem tsmTaskComplete;
		private ToolStripMenuItem tsmConstraintType;
		private ToolStripSeparator toolStripSeparator12;
		private ToolStripMenuItem tsmClearGroup;
		private ToolStripMenuItem tsmMaintainHierarchy;
		private ToolStripMenuItem tsmNewGroupBy;
		private ToolStripMenuItem gmAddSummaryTask;
		private ToolStripDropDownButton tsdFilter;
		private ToolStripMenuItem tsmNoFilter;
		private ToolStripMenuItem tsmCompletedTasksFilter;
		private ToolStripMenuItem tsmDateRangeFilter;
		private ToolStripMenuItem tsmIncompleteTasksFilter;
		private ToolStripMenuItem tsmLateTasksFilter;
		private ToolStripMenuItem tsmMilestonesFilter;
		private ToolStripMenuItem tsmSummaryTasksFilter;
		private ToolStripMenuItem tsmDurationOnlyTasksFilter;
		private ToolStripMenuItem tsmUsingResourceFilter;
		private ToolStripSeparator toolStripSeparator13;
		private ToolStripMenuItem tsmShowRelatedSummaryRows;
		private ToolStripMenuItem tsmAdvancedFilter;
		private ToolStripMenuItem tsmMoreFilters;
		private ToolStripDropDownButton tsdSort;
		private ToolStripMenuItem tsmSortByName;
		private ToolStripMenuItem tsmSortByStartDate;
		private ToolStripMenuItem tsmSortByFinishDate;
		private ToolStripMenuItem tsmSortByDuration;
		private ToolStripSeparator toolStripSeparator14;
		private ToolStripMenuItem tsmRemoveSort;
		private ToolStripMenuItem tsmSortBy;
		private ToolStripButton tsbUndo;
		private ToolStripSeparator toolStripSeparator15;
		private ToolStripButton tsbRedo;
		private ToolStripMenuItem gmFieldStyles;
		private ToolStripButton tsbFieldStyles;
		private ToolStripSeparator toolStripSeparator16;
		private ToolStripMenuItem cmSplitTask;
		private ToolStripButton tsbInactive;
		private ToolStripMenuItem cmLayout;
		private ToolStripButton tsbSplitTask;

		#region fields declarations from designer for this
		private Project _project;
		private Schedule _schedule;
		/// <summary>
		/// Being an int rather than a bool, it can hold a count, such as a nesting depth, and not
		/// just an on or off state.
		/// </summary>
		private int _updating;
		private ColumnCollection _columns;
		private Timescale _timescale;
		private ProgressLine _progressLine;
		private PrintInfo _printInfo;
		private bool _enablePrinting;
		/// <summary>
		/// Four separate Font fields let fixed cells, bar text, group rows and summary rows each
		/// carry their own font instead of sharing one.
		/// </summary>
		private Font _fixedFont;
		private Font _barTextFont;
		private Font _groupFont;
		private Font _summaryFont;
		private AmbientProperty<VisualStyle> _ambVisualStyle;
		#endregion fields declarations from designer for this

		/// <summary>
		/// These guard and mode flags default to false, so a new control starts outside every such
		/// mode.
		/// </summary>
		private bool _initializing;
		private bool _allowRebinding;
		private bool _inserting;
		private bool _spMoving;
		private bool _editMode;
		private bool _deadlineMode;
		private bool _prevTbEnabled;
		/// <summary>
		/// Only the chart pane's visibility starts true; the paired change flag is set to false
		/// explicitly, which equals its default.
		/// </summary>
		private bool _chartVisible = true;
		private bool _chartVisibleIsChanging = false;
		private bool _ignoreZoomFactorChanged;
		private bool _isZoomFactorAssignBySetMethod;
		private bool _showProjectSummary;
		private bool _grouping;
		private bool _sorting;
		private bool _readOnly;
		/// <summary>
		/// This int defaults to 0, not to a no-selection value such as -1, so before any sort is
		/// recorded it names the first index.
		/// </summary>
		private int _selectedIndexBeforeSort;

		/// <summary>
		/// Grouping and filtering each keep a definition object, and filtering also keeps a
		/// separate TaskFilterHandler instance alongside its definition.
		/// </summary>
		private GroupDefinition _groupDefinition;
		private FilterDefinition _filterDefinition;
		private TaskFilterHandler _filter;

#pragma warning disable 0169,0414
		/// <summary>
		/// Undo and redo history are held in two separate CommandStack instances.
		/// </summary>
		private CommandStack _undoCommands;
		private CommandStack _redoCommands;
#pragma warning restore 0169,0414
		/// <summary>
		/// The full namespace C1.GanttView differs from this file's C1.Win.GanttView namespace, so
		/// the qualification selects that type without a using directive.
		/// </summary>
		private C1.GanttView.RenvaLinStorage _dataStorage;

		private HitTestChartInfo _hitTestChartInfo;

		// bar height
		private bool _adaptiveBarHeight;

		#region fields for themes
		/// <summary>
		/// Theme state groups a super tooltip component, an options object and two fonts, one plain
		/// and one themed, so the plain font stays available alongside the themed one.
		/// </summary>
		private C1SuperTooltip _superTooltip;

		private Options _options;
		private Font _font;
		private Font _themedFont;


		/// <summary>
		/// Defaults to false, so a new control counts as unthemed until the flag is set.
		/// </summary>
		private bool _themeApplied;
		#endregion

		#endregion Fields
	}
}
