/*
 * Exposes a Gantt control's project and schedule settings by forwarding each property to the
 * backing `_project` and `_schedule` objects, while the bar-height settings are stored locally and
 * rebind the grid when they change. It also maps command-button values onto toolbar view-model
 * commands and clears the undo and redo stacks. It keeps grid rows and chart rows in step by
 * index, recomputing row visibility in passes for filter state, summary parents and collapsed
 * ancestors. Edit handlers lock the toolbar and context menus for the length of a cell edit.
 * Header sizing and chart repaint are skipped while initializing or while updates are suppressed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using C1.GanttView;
using C1.Schedule;
using C1.Schedule.Localization;
using BELVIVAN;
using BELVIVAN.Core;
using BELVIVAN.Grid;
using BELVIVAN.Ribbon;

namespace BELVIVAN.GanttView
{
	/// <summary>
	/// The main component of RenvaLin.
	/// </summary>
	public partial class RenvaLin : System.Windows.Controls.Control, System.ComponentModel.IComponent, IDisposable
	{
		#region Options

		/// <summary>
		/// Gets RenvaLin options.
		/// </summary>
		[C1Description("RenvaLin.Options", "Gets RenvaLin options.")]
		[C1Category("Appearance")]
		[TypeConverter(typeof(Options.OptionsTypeConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Xml.Serialization.XmlElement(ElementName = "options")]
		public Options Options
		{
			// Read-only, because the options object itself lives in `_options`. Content
			// serialization persists its members rather than replacing the instance.
			get { return _options; }
		}
		#endregion 

		#region Properties - Project

		/// <summary>
		/// Indicates whether the project is scheduled from its start date or from its finish date.
		/// </summary>
		[C1Description("RenvaLin.ScheduleFrom", "Indicates whether the project is scheduled from its start date or from its finish date.")]
		[C1Category("Project")]
		[DefaultValue(ScheduleFrom.ProjectStartDate)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ScheduleFrom ScheduleFrom
		{
			// Both accessors go straight to the project, with no check or change notification
			// here.
			get { return _project.ScheduleFrom; }
			set { _project.ScheduleFrom = value; }
		}

		/// <summary>
		/// Specifies the start date of the project.
		/// </summary>
		[C1Description("RenvaLin.StartDate", "Specifies the start date of the project.")]
		[C1Category("Project")]
		public DateTime StartDate
		{
			get { return _project.StartDate; }
			set
			{
				// In design mode an `ArgumentOutOfRangeException` from the project is absorbed and
				// the start falls back to today. For example, a value the project rejects leaves
				// `StartDate == DateTime.Today`. At run time the same exception reaches the
				// caller.
				if(IsDesignMode)
				{
					try
					{
						_project.StartDate = value;
					}
					catch (ArgumentOutOfRangeException)
					{
						_project.StartDate = DateTime.Today;
					}
				}
				else
					_project.StartDate = value;
			}
		}

		/// <summary>
		/// Specifies the finish date of the project.
		/// </summary>
		[C1Description("RenvaLin.FinishDate", "Specifies the finish date of the project.")]
		[C1Category("Project")]
		public DateTime FinishDate
		{
			get { return _project.FinishDate; }
			set
			{
				// The finish date gets the same treatment as the start. A rejected value in the
				// designer becomes `DateTime.Today`, and at run time the exception propagates.
				if(IsDesignMode)
				{
					try
					{
						_project.FinishDate = value;
					}
					catch (ArgumentOutOfRangeException)
					{
						_project.FinishDate = DateTime.Today;
					}
				}
				else
					_project.FinishDate = value;
			}
		}

		#endregion
		#region Properties - Schedule
		/// <summary>
		/// Occurs when the value of the CultureInfo property changes.
		/// </summary>
		[C1Description("RenvaLin.CultureInfoChanged", "Occurs when the value of the CultureInfo property changes.")]
		[C1Category("Schedule")]
		public event EventHandler CultureInfoChanged;

		/// <summary>
		/// Checks for subscribers before invoking. An override must call this base method or
		/// `CultureInfoChanged` is not raised.
		/// </summary>
		protected virtual void OnCultureInfoChanged(EventArgs e)
		{
			if (CultureInfoChanged != null)
				CultureInfoChanged(this, e);
		}

		/// <summary>
		/// Lets other parts of the control raise the event with `EventArgs.Empty` without reaching
		/// the protected virtual method.
		/// </summary>
		internal void RaiseCultureInfoChanged()
		{
			OnCultureInfoChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Specifies the default work week.
		/// </summary>
		[C1Description("RenvaLin.DefaultWorkWeek", "Specifies the default work week.")]
		[C1Category("Schedule")]
		[TypeConverter(typeof(BaseWorkWeekConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        
		public BaseWorkWeek DefaultWorkWeek
		{
			// Returns the schedule's own object, so edits made through it change the schedule
			// directly. No setter exists.
			get { return _schedule.DefaultWorkWeek; }
		}

		/// <summary>
		/// If true, current user regional settings override the selected culture.
		/// </summary>
		[C1Description("RenvaLin.UserCultureOverride", "If true, current user regional settings override the selected culture.")]
		[C1Category("Schedule")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool UserCultureOverride
		{
			// Forwarded to the schedule, where its effect on `CultureInfo` is decided.
			get { return _schedule.UserCultureOverride; }
			set { _schedule.UserCultureOverride = value; }
		}

		/// <summary>
		/// The collection of calendars that identify working times.
		/// </summary>
		[C1Description("RenvaLin.CustomCalendars", "The collection of calendars that identify working times.")]
		[C1Category("Schedule")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        
		public CustomCalendarCollection CustomCalendars
		{
			// Returns the schedule's live collection, so additions and removals act on the
			// schedule itself.
			get { return _schedule.CustomCalendars; }
		}

		/// <summary>
		/// The collection of default calendar exceptions.
		/// </summary>
		[C1Description("RenvaLin.CalendarExceptions", "The collection of default calendar exceptions.")]
		[C1Category("Schedule")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        
		public CalendarExceptionCollection CalendarExceptions
		{
			get { return _schedule.CalendarExceptions; }
		}

		/// <summary>
		/// Specifies the default days off work.
		/// </summary>
		[C1Description("RenvaLin.DefaultDaysOff", "Specifies the default days off work.")]
		[C1Category("Schedule")]
		[DefaultValue(WeekDays.Weekends)]
		public WeekDays DefaultDaysOff
		{
			set 
			{ 
				// No range check is made here, so any value reaches the schedule unchanged.
				_schedule.DefaultDaysOff = value;
			}
			get 
			{ 
				return _schedule.DefaultDaysOff;
			}
		}

		/// <summary>
		/// Specifies the number of working days in a month.
		/// </summary>
		[C1Description("RenvaLin.DaysPerMonth", "Specifies the number of working days in a month.")]
		[C1Category("Schedule")]
		[DefaultValue(20)]
		public int DaysPerMonth
		{
			set 
			{ 
				// No validation happens in this wrapper. The declared default of 20 only tells the
				// designer what to omit from serialization.
				_schedule.DaysPerMonth = value;
			}
			get 
			{ 
				return _schedule.DaysPerMonth;
			}
		}

		/// <summary>
		/// Specifies the default day working times.
		/// </summary>
		[C1Description("RenvaLin.DefaultWorkingTimes", "Specifies the default day working times.")]
		[C1Category("Schedule")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public WorkingTimes DefaultWorkingTimes
		{
			get { return _schedule.DefaultWorkingTimes; }
		}

		/// <summary>
		/// Specifies the culture ID used by the component.
		/// </summary>
		[C1Description("RenvaLin.Culture", "Specifies the culture ID used by the component.")]
		[C1Category("Schedule")]
		[DefaultValue(0)]
		[TypeConverter(typeof(CultureConverter))]
		[Localizable(true)]
		public int Culture
		{
			set
			{
				// Stored as an integer culture code, where 0 is the declared default.
				// `CultureInfo` below reads the resulting culture back from the schedule.
				_schedule.CultureCode = value;
			}
			get
			{
				return _schedule.CultureCode;
			}
		}

        /// <summary>
        /// The first working day of the week.
        /// </summary>
        [C1Description("RenvaLin.FirstDayOfWeek", "The first working day of the week.")]
        [C1Category("Schedule")]
        [DefaultValue(DayofWeek.Default)]
        [Localizable(true)]
        public DayofWeek FirstDayOfWeek
        {
            set
            {
                // Forwarded unchanged; `DayofWeek.Default` is the designer default.
                _schedule.FirstDayOfWeek = value;
            }
            get
            {
                return _schedule.FirstDayOfWeek;
            }
        }

		/// <summary>
		/// Specifies the number of work hours per day.
		/// </summary>
		[C1Description("RenvaLin.HoursPerDay", "Specifies the number of work hours per day.")]
		[C1Category("Schedule")]
		[DefaultValue(8d)]
		public double HoursPerDay
		{
			set
			{
				// Forwarded without checking it against `HoursPerWeek` or `DaysPerMonth`. Keeping
				// them consistent is left to the schedule.
				_schedule.HoursPerDay = value;
			}
			get
			{
				return _schedule.HoursPerDay;
			}
		}

		/// <summary>
		/// Specifies the number of work hours per week.
		/// </summary>
		[C1Description("RenvaLin.HoursPerWeek", "Specifies the number of work hours per week.")]
		[C1Category("Schedule")]
		[DefaultValue(40d)]
		public double HoursPerWeek
		{
			// Forwarded; 40 is the designer default.
			set { _schedule.HoursPerWeek = value; }
			get { return _schedule.HoursPerWeek; }
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Globalization.CultureInfo CultureInfo
		{
			// Derived from the schedule's culture settings. It is hidden from the property grid
			// and never serialized, so `Culture` and `UserCultureOverride` are what persist.
			get { return _schedule.CultureInfo; }
		}
		#endregion
		#region Properties - Layout
		/// <summary>
		/// Gets or sets whether all bar heights will be adapted according to C1GantView Font.
		/// </summary>
		[C1Description("RenvaLin.BarHeightAdaptive", "Gets or sets whether all bar heights will be adapted according to C1GantView Font.")]
		[C1Category("Layout")]
		[DefaultValue(false)]
		public bool AdaptiveBarHeight
		{
			get
			{
				return _adaptiveBarHeight;
			}
			set
			{
				// The equality guard keeps repeated assignments of the same value from calling
				// `RebindGrid(true)`, which rebuilds the grid rows.
				if (_adaptiveBarHeight != value)
				{
					_adaptiveBarHeight = value;
					RebindGrid(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether all bar heights will be adapted according to C1GantView Font.
		/// </summary>
		[C1Description("RenvaLin.BarHeightAdaptive", "Gets or sets whether all bar heights will be adapted according to C1GantView Font.")]
		[C1Category("Layout")]
		[DefaultValue(11d)]
		public double BarHeight
		{
			get
			{
				// While adaptive, the height is recomputed from the current font on every read and
				// `_barHeight` is ignored. Assigning `BarHeight` still stores the value and
				// rebinds, but the stored number only takes effect once `AdaptiveBarHeight` is
				// false.
				if (AdaptiveBarHeight)
					return GetAdaptiveBarHeight(this.FontFamily, this.FontSize, this.FontWeight);
				return _barHeight;
			}
			set
			{
				if (_barHeight != value)
				{
					_barHeight = value;
					RebindGrid(true);
				}
			}
		}
		#endregion

		#region Properties - Internal		

		/// <summary>
		/// Set to whether `GroupDefinition` has any items, both in `RefreshTaskModel` and when the
		/// group list changes.
		/// </summary>
		internal bool Grouping
		{
			get;
			set;
		}

		internal bool SplittingTask
		{
			get;
			set;
		}

		/// <summary>
		/// While true, `Grid_AfterSelChange` does not sync the selected row or raise selection
		/// events.
		/// </summary>
		internal bool Sorting
		{
			get { return _sorting; }
		}

		/// <summary>
		/// `UpdateHeaderHeight` does nothing while this is true, and `UpdatingSuppressed` also
		/// includes it.
		/// </summary>
		internal bool Initializing
		{
			get { return _initializing; }
		}

		internal bool ThemeApplied
		{
			get;
			set;
		}

		internal bool Inserting
		{
			get
			{
				return _inserting;
			}
			set
			{
				_inserting = value;
			}
		}

		/// <summary>
		/// Evaluated on each access instead of being cached, so the answer follows the element's
		/// current host.
		/// </summary>
		internal bool IsDesignMode
		{
			get { return PlatformIndependent.IsInDesignMode(this); }
		}

		internal GridView Grid
		{
			get
			{
				return _elementGridView;
			}
		}

		internal GanttChartView Chart
		{
			get
			{
				return _elementGanttChartView;
			}
		}

		internal int Version
		{
			get
			{
				return _version;
			}
			set
			{
				_version = value;
			}
		}

		/// <summary>
		/// Created lazily on first access, and `Filter_Filtered` is subscribed at that moment only.
		/// Later accesses return the cached handler, so the handler is never subscribed twice.
		/// </summary>
		internal TaskFilterHandler Filter
		{
			get
			{
				if (_filter == null)
				{
					_filter = new TaskFilterHandler(this);
					_filter.Filtered += Filter_Filtered;
				}
				return _filter;
			}
		}
		/// <summary>
		/// A fixed 28, used as the lower bound for the column-header row height.
		/// </summary>
		internal double DefaultRowHeight
		{
			get { return 28d; }
		}
		internal TaskModel TaskModel
		{
			get { return _project.TaskModel; }
		}

		internal Brush ActualViewHeaderForeground
		{
			get { return  _actualViewHeaderForeground; }
		}
		#endregion

		/// <summary>
		/// Simulates clicking toolstrip button.
		/// </summary>
		/// <param name="button">Button to click.</param>
		public void ClickButton(CommandButton button)
		{
			// Without a toolbar element the call does nothing. Otherwise each listed enum value
			// runs exactly one view-model command with this control as the parameter, and any
			// value not listed falls through without effect.
			if (_elementMainToolBar != null)
			{
				ToolBarViewModel vm = _elementMainToolBar.DataContext as ToolBarViewModel;
				switch (button)
				{
					case CommandButton.LoadFromXml:
						vm.LoadCommand.Execute(this);
						break;
					case CommandButton.SaveAsXml:
						vm.SaveCommand.Execute(this);
						break;
					case CommandButton.GridColumns:
						vm.ShowGridColumnsDialogCommand.Execute(this);
						break;
					case CommandButton.MoveTaskUp:
						vm.MoveTaskUpCommand.Execute(this);
						break;
					case CommandButton.MoveTaskDown:
						vm.MoveTaskDownCommand.Execute(this);
						break;
					case CommandButton.TaskInfo:
						vm.ShowTaskInfoDialogCommand.Execute(this);
						break;
					case CommandButton.AddTask:
						vm.AddTaskCommand.Execute(this);
						break;
					case CommandButton.AddBlankRow:
						vm.AddBlankRowCommand.Execute(this);
						break;
					case CommandButton.DeleteTask:
						vm.DeleteTaskCommand.Execute(this);
						break;
					case CommandButton.ProjectInfo:
						vm.ShowProjectInfoDialogCommand.Execute(this);
						break;
					case CommandButton.WorkingTime:
						vm.ShowWorkingTimeDialogCommand.Execute(this);
						break;
					case CommandButton.Resources:
						vm.ShowResourceDialogCommand.Execute(this);
						break;
					case CommandButton.Timescale:
						vm.ShowTimescaleDialogCommand.Execute(this);
						break;
					case CommandButton.BarStyles:
						vm.ShowBarStylesDialogCommand.Execute(this);
						break;
					case CommandButton.ProgressLines:
						vm.ShowProgressLineDialogCommand.Execute(this);
						break;
					case CommandButton.ScrollToTask:
						vm.ScrollToTaskCommand.Execute(this);
						break;
					case CommandButton.Zoom:
						vm.ShowZoomDialogCommand.Execute(this);
						break;
					case CommandButton.ZoomEntireProject:
						vm.ZoomEntireProjectCommand.Execute(this);
						break;
					case CommandButton.ZoomSelectedTask:
						vm.ZoomSelectedTaskCommand.Execute(this);
						break;
					case CommandButton.ZoomIn:
						vm.ZoomInCommand.Execute(this);
						break;
					case CommandButton.ZoomOut:
						vm.ZoomOutCommand.Execute(this);
						break;
					case CommandButton.Print:
						vm.PrintCommand.Execute(this);
						break;
					case CommandButton.AddSummaryTask:
						vm.AddSummaryTask.Execute(this);
						break;
					case CommandButton.Outdent:
						vm.OutdentTaskCommand.Execute(this);
						break;
					case CommandButton.Indent:
						vm.IndentTaskCommand.Execute(this);
						break;
					case CommandButton.ShowProjectSummary:
						vm.ShowProjectSummary.Execute(this);
						break;
					case CommandButton.Group:
						vm.ShowGroupByCommand.Execute(this);
						break;
					case CommandButton.NoFilter:
						vm.NoFilterCommand.Execute(this);
						break;
					case CommandButton.CompletedTasksFilter:
						vm.FilterByCompletedTasksCommand.Execute(this);
						break;
					case CommandButton.DateRangeFilter:
						vm.FilterByDateRangeCommand.Execute(this);
						break;
					case CommandButton.IncompleteTasksFilter:
						vm.FilterByIncompleteTasksCommand.Execute(this);
						break;
					case CommandButton.LateTasksFilter:
						vm.FilterByLateTasksCommand.Execute(this);
						break;
					case CommandButton.MilestonesFilter:
						vm.FilterByMilestoneTasksCommand.Execute(this);
						break;
					case CommandButton.SummaryTasksFilter:
						vm.FilterBySummaryTasksCommand.Execute(this);
						break;
					case CommandButton.TasksWithDurationOnlyFilter:
						vm.FilterByDurationOnlyTasksCommand.Execute(this);
						break;
					case CommandButton.UsingResourceFilter:
						vm.FilterByUsingResourceCommand.Execute(this);
						break;
					case CommandButton.AdvancedFilter:
						vm.ShowAdvancedFilterCommand.Execute(this);
						break;
					case CommandButton.MoreFilters:
						vm.ShowMoreFiltersCommand.Execute(this);
						break;
					case CommandButton.ShowRelatedSummaryTasks:
						vm.ShowRelatedSummaryRowsCommand.Execute(this);
						break;
					case CommandButton.SortByName:
						vm.SortByNameCommand.Execute(this);
						break;
					case CommandButton.SortByStartDate:
						vm.SortByStartCommand.Execute(this);
						break;
					case CommandButton.SortByFinishDate:
						vm.SortByFinishCommand.Execute(this);
						break;
					case CommandButton.SortByDuration:
						vm.SortByDurationCommand.Execute(this);
						break;
					case CommandButton.RemoveSort:
						vm.NoSortCommand.Execute(this);
						break;
					case CommandButton.SortBy:
						vm.ShowSortDialogCommand.Execute(this);
						break;
					case CommandButton.Undo:
						vm.UndoCommand.Execute(this);
						break;
					case CommandButton.Redo:
						vm.RedoCommand.Execute(this);
						break;
					case CommandButton.FieldStyles:
						vm.ShowFieldStylesDialogCommand.Execute(this);
						break;
					case CommandButton.Import:
						vm.ImportCommand.Execute(this);
						break;
					case CommandButton.Export:
						vm.ExportCommand.Execute(this);
						break;
				}
			}
		}

		/// <summary>
		/// Clears undo and redo command stack.
		/// </summary>
		/// <remarks>
		/// Due to current limitation, it is recommended to clear undo and redo command stack after loading schedule data,
		/// It is because schedule data such as bars, groups, resources etc. are canged/added/removed when loading and 
		/// they might not be restored successfully.
		/// </remarks>
		public void ClearUndoRedo()
		{
			// Both stacks are emptied and their entries disposed. The commands' `CanExecute` is
			// then forced false so the Undo and Redo buttons show as unavailable.
			_undoCommands.ClearAndDispose();
			_redoCommands.ClearAndDispose();
			if (_elementMainToolBar != null)
			{
				ToolBarViewModel vm = _elementMainToolBar.DataContext as ToolBarViewModel;
				if (vm != null)
				{
					((vm.RedoCommand as GanttViewCommand)).CanExecute = false;
					((vm.UndoCommand as GanttViewCommand)).CanExecute = false;
				}
			}
		}
		internal void UpdateDefaultRowHeight()
		{
			// Row height changes are handled entirely by resizing the header row.
			UpdateHeaderHeight();
		}

		internal void UpdateHeaderHeight()
		{
			if (!Initializing)
			{
				// The header height is the larger of the chart's computed header height and 28.
				// For example, a chart value of 40 gives 40 and a value of 20 gives 28. The same
				// height goes to the first header row of both the chart and the grid so the two
				// headers line up.
				double height = Math.Max(_elementGanttChartView.UpdateHeaderHeight(), DefaultRowHeight);
				_elementGanttChartView.ColumnHeaders.Rows[0].Height = new System.Windows.GridLength(height);
				_elementGridView.ColumnHeaders.Rows[0].Height = new System.Windows.GridLength(height);
			}
		}

		internal double GetAdaptiveBarHeight(FontFamily fontFamily, double fontSize, FontWeight fontWeight)
		{
			const double initialBarHeight = 11d;
			// Scales the base height of 11 by how much taller text is in the given font than in a
			// default `TextBlock`. For example, a default text height of 16 and a font height of
			// 24 give 24 / 16 * 11 = 16.5.
			System.Windows.Controls.TextBlock tb = new System.Windows.Controls.TextBlock();
			tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			double heightK = tb.DesiredSize.Height;
			tb.FontFamily = fontFamily;
			tb.FontSize = fontSize;
			tb.FontWeight = fontWeight;
			tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			return ((tb.DesiredSize.Height / heightK)) * initialBarHeight;
		}

		internal bool UpdatingSuppressed
		{
			// True during initialization or whenever the `_updating` counter is nonzero, so nested
			// update sections all keep suppression until the count returns to zero.
			get { return this._initializing || this._updating != 0; }
		}

		internal void UpdateCollapseStatus()
		{
            GridRowCollection rows = _elementGridView.Rows;

			// First pass: each task row's visibility is set straight from `task.IsFilterd`. Rows
			// without a task are left untouched.
			for (int i = 0; i < rows.Count; i++)
			{
				BaseTask task = Util.GetRowBaseTask(rows[i]);
				if (task != null)
				{
					MarkRowVisibleState(i, task.IsFilterd);
				}
			}

			// Update visible for summary.

			FilterDefinition temp = this.FilterDefinition;
			// The second pass runs only when a filter is active. It walks from the bottom up, so
			// child rows below a summary are settled before the summary above them is examined.
			if (temp.CurrentFilter != null)
			{
                for (int i = rows.Count - 1; i >= 0; i--)
                {
                    GridRow row = rows[i];
                    BaseTask task = Util.GetRowBaseTask(row);
                    if (task != null)
                    {
                        bool visiable = row.IsVisible;
						if (task.Summary)
						{
							if (task.OutlineChildren.Count > 0)
							{
								// Summaries that did not pass the filter, and group rows, are
								// shown only if some outline child passed the filter or is already
								// visible. For example, summary A on row 0 fails the filter, child
								// B on row 1 passes, and related summary rows are on, so A is
								// shown. With related summary rows off, an ordinary summary of
								// that kind stays hidden.
								if (!task.IsFilterd || task is GroupTask)
								{
									bool withVisibleChild = false;
									if (temp.ShowRelatedSummaryRows || task is GroupTask || task is AliasTask)
									{
										foreach (BaseTask childTask in task.OutlineChildren)
										{
											int index = IndexOfTask(childTask);
											if (childTask.IsFilterd || rows[index].IsVisible)
											{
												withVisibleChild = true;
												break;
											}
										}
									}
									visiable = withVisibleChild;
								}
							}
						}
                        MarkRowVisibleState(i, visiable);
                    }

                }
            }

			// Third pass: a row still visible is hidden when any ancestor is collapsed. Rows
			// hidden earlier stay hidden, because only visible rows are touched.
			for (int i = 0; i < rows.Count; i++)
			{
				GridRow row = rows[i];
				BaseTask task = Util.GetRowBaseTask(row);
				if (task != null)
				{
					if(row.IsVisible)
                        MarkRowVisibleState(i, !task.AncestorIsCollapsed);
				}
			}
			// Both views are refreshed only once, after all three passes.
			_elementGridView.Refresh();
			_elementGanttChartView.Refresh();
		}

		private void MarkRowVisibleState(int rowIndex, bool isVisible)
		{
			// The grid row is always updated. The chart row is updated only when the chart is
			// visible and has that index, because the chart can hold fewer rows than the grid.
			_elementGridView.Rows[rowIndex].IsVisible = isVisible;
			if (_elementGanttChartView.IsVisible)
				if (rowIndex < _elementGanttChartView.Rows.Count)
					_elementGanttChartView.Rows[rowIndex].IsVisible = isVisible;
		}

		internal void RefreshTaskModel()
		{
			// Recomputes `Grouping` before refreshing the model, so the rebuilt rows reflect the
			// current group list. Afterwards the first row is selected if there are at least two
			// rows, otherwise the index is -1. For example, a single row gives -1.
			Grouping = GroupDefinition.Items.Count > 0;
			_project.TaskModel.Refresh();
			this.SelectedTaskIndex = (_elementGridView.Rows.Count > 1) ? 0 : -1;
			CheckSelectedTask();
		}

		private void Grid_AfterSelChange(object sender, GridCellRangeEventArgs e)
		{
			// The toolbar state is refreshed the first time any selection changes, and
			// `_firstSelect` is cleared so this happens only once.
			if (_firstSelect)
			{
				_firstSelect = false;
				UpdateToolStripItemState();
			}

			if (!_inserting && !_sorting)
			{
				FlexGrid grid = sender as FlexGrid;
                
                // GanttChart may has less rows when handling Itemsource update
                int visualRowCount = Math.Min(_elementGridView.Rows.Count, _elementGanttChartView.Rows.Count);
                if (grid.Selection != null && grid.Selection.Row < visualRowCount)
				{
					_elementGridView.Row = grid.Selection.Row;
				}
				// `SelectedIndexChanged` is raised only when the grid itself fired, the grid is
				// not rebinding and the index differs from `_lastSelectedIndex`. This stops
				// duplicate events. In every other case only the toolbar state is refreshed.
				if (sender == this._elementGridView && !this._elementGridView.RebindingGrid && !_sorting && _lastSelectedIndex != this.SelectedTaskIndex)
				{
					_lastSelectedIndex = this.SelectedTaskIndex;
					this.RaiseSelectedIndexChanged();
				}
				else
					UpdateToolStripItemState();
			}
		}

		private void Grid_StartEdit(object sender, GridCellEditEventArgs e)
		{
			// The `_editMode` guard captures the toolbar's enabled state only once per edit. A
			// second start-edit therefore cannot record the already-disabled state as the one to
			// restore.
			if (!this._editMode)
			{
				_editMode = true;
				_prevTbEnabled = _elementMainToolBar.IsEnabled;
				_elementMainToolBar.IsEnabled = false;
				_elementGridView.ContextMenu.IsEnabled = false;
				_elementGanttChartView.ContextMenu.IsEnabled = false;
			}
		}

		private void Grid_LeaveEdit(object sender, GridCellEditEventArgs e)
		{
			if (this._editMode)
			{
				// The toolbar and both context menus all receive the toolbar's saved state. The
				// menus do not get back a separate value of their own.
				_elementMainToolBar.IsEnabled = _prevTbEnabled;
				_elementGridView.ContextMenu.IsEnabled = _prevTbEnabled;
				_elementGanttChartView.ContextMenu.IsEnabled = _prevTbEnabled;
				_editMode = false;
			}
		}

		private void GroupDefinition_MaintainHierarchyChanged(object sender, EventArgs e)
		{
			// Keeps the ribbon toggle in step, and makes related summary rows follow
			// `MaintainHierarchy`. The task model is rebuilt only when groups exist and
			// initialization has finished.
			if (_elementMainToolBar != null)
				(_elementMainToolBar.FindName("MenuMaintainHierarchy") as C1ToggleButtonTool).IsChecked = GroupDefinition.MaintainHierarchy;

			FilterDefinition.ShowRelatedSummaryRows = GroupDefinition.MaintainHierarchy;
			if (GroupDefinition.Items.Count > 0 && !_initializing)
				this.RefreshTaskModel();
		}
		private void GroupDefinition_ListChanged(object sender, EventArgs e)
		{
			// Recomputes `Grouping` and the menu check marks whenever the group list changes.
			Grouping = GroupDefinition.Items.Count > 0;
			UpdateGroupCheckMark();
		}

		internal void UpdateGroupCheckMark()
		{
			if (_elementMainToolBar != null)
			{
				BELVIVAN.Ribbon.C1ToggleButtonTool menuTaskMode = this._elementMainToolBar.FindName("MenuTaskMode") as C1ToggleButtonTool;
				BELVIVAN.Ribbon.C1ToggleButtonTool menuTaskComplete = this._elementMainToolBar.FindName("MenuTaskComplete") as C1ToggleButtonTool;
				BELVIVAN.Ribbon.C1ToggleButtonTool menuDuration = this._elementMainToolBar.FindName("MenuDuration") as C1ToggleButtonTool;
				BELVIVAN.Ribbon.C1ToggleButtonTool menuMilestones = this._elementMainToolBar.FindName("MenuMilestones") as C1ToggleButtonTool;
				BELVIVAN.Ribbon.C1ToggleButtonTool menuResource = this._elementMainToolBar.FindName("MenuResource") as C1ToggleButtonTool;
				BELVIVAN.Ribbon.C1ToggleButtonTool menuStatus = this._elementMainToolBar.FindName("MenuStatus") as C1ToggleButtonTool;
				BELVIVAN.Ribbon.C1ToggleButtonTool menuConstraintType = this._elementMainToolBar.FindName("MenuConstraintType") as C1ToggleButtonTool;
				// Every group toggle is cleared first. Then exactly one is checked, by the group's
				// type, when there is a single group item. With no groups, or with several, all
				// the toggles stay unchecked.
				menuTaskMode.IsChecked = false;
				menuTaskComplete.IsChecked = false;
				menuStatus.IsChecked = false;
				menuDuration.IsChecked = false;
				menuMilestones.IsChecked = false;
				menuResource.IsChecked = false;
				menuConstraintType.IsChecked = false;

				if (_elementMainToolBar != null)
					if (GroupDefinition.Items.Count == 1)
					{
						BaseGroup group = GroupDefinition.Items[0];
						(this._elementMainToolBar.FindName("MenuTaskMode") as C1ToggleButtonTool).IsChecked = group is TaskModeGroup;
						(this._elementMainToolBar.FindName("MenuTaskComplete") as C1ToggleButtonTool).IsChecked = group is TaskCompleteGroup;
						(this._elementMainToolBar.FindName("MenuDuration") as C1ToggleButtonTool).IsChecked = group is DurationGroup;
						(this._elementMainToolBar.FindName("MenuMilestones") as C1ToggleButtonTool).IsChecked = group is MilestonesGroup;
						(this._elementMainToolBar.FindName("MenuResource") as C1ToggleButtonTool).IsChecked = group is ResourceGroup;
						(this._elementMainToolBar.FindName("MenuStatus") as C1ToggleButtonTool).IsChecked = group is StatusGroup;
						(this._elementMainToolBar.FindName("MenuConstraintType") as C1ToggleButtonTool).IsChecked = group is ConstraintTypeGroup;
					}
			}
		}

		internal string FormatDateTime(DateTime v, string format)
		{
			// Formats with the control's culture plus the schedule's fiscal-year start month and
			// year-naming setting, so fiscal-year formats match the schedule.
			return Util.FormatDateTime(v, format, CultureInfo, this._schedule.FirstMonthOfFY, this._schedule.UseStartingYearForFY);
		}

		internal void UpdateView()
		{
			// The chart is repainted only when neither initialization nor an update section is in
			// progress. Changes made during suppression rely on a later repaint.
			if (!UpdatingSuppressed)
				this._elementGanttChartView.Invalidate();
		}
	}
}
